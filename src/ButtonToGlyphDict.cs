/*
 * Holds two lookup tables that turn input names into display strings, one for controller buttons
 * and one for keyboard keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonToGlyphDict : Singleton<ButtonToGlyphDict>
{
    public Dictionary<string, string> buttonToGlyphDict = new Dictionary<string, string>
    {
        {"X",  "↤" },
        { "Y", "↥" },
        { "B", "↦" },
        { "A", "↧" },
        {"Start", "⇸" },
    };
    /// <summary>
    /// Some keys, such as A, B, X and Y, also appear in the button table with other values, so
    /// callers must pick the table by input device.
    /// </summary>
    public Dictionary<string, string> keyToGlyphDict = new Dictionary<string, string>
    {
        {"Shift",  "␩" },
        {"Left Shift", "␩" },
        { "Escape", "\u242F" }, { "Space", "\u243A" },
        { "A", "Ａ" }, { "B", "Ｂ" }, { "C", "Ｃ" }, { "D", "Ｄ" }, { "E", "Ｅ" },
        { "F", "Ｆ" }, { "G", "Ｇ" }, { "H", "Ｈ" }, { "I", "Ｉ" }, { "J", "Ｊ" },
        { "K", "Ｋ" }, { "L", "Ｌ" }, { "M", "Ｍ" }, { "N", "Ｎ" }, { "O", "Ｏ" },
        { "P", "Ｐ" }, { "Q", "Ｑ" }, { "R", "Ｒ" }, { "S", "Ｓ" }, { "T", "Ｔ" },
        { "U", "Ｕ" }, { "V", "Ｖ" }, { "W", "Ｗ" }, { "X", "Ｘ" }, { "Y", "Ｙ" },
        { "Z", "Ｚ" },
    };

}
