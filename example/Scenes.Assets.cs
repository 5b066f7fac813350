// Placeholders for the art, sound and other assets the scene files point at, the project's locales,
// and the localized strings the scripts read, with their English text.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public static partial class Scenes
{
    /// <summary>A blank sprite, size × size world units (1 pixel per unit), pivot in the middle.</summary>
    public static UnityEngine.Sprite Spr(int size = 64) => UnityEngine.Sprite.Create(new Texture2D(size, size), new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f), 1f);

    /// <summary>A silent clip of the given length.</summary>
    public static AudioClip Clip(string name, float seconds = 0.5f) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    public static Material Mat(string name) => new Material(Shader.Find("Sprites/Default")) { name = name };

    public static TMP_FontAsset Font(string name) => new TMP_FontAsset(name);

    public static AudioMixer Mixer(string name) => new AudioMixer(name);

    /// <summary>The game's languages, in the order its language setting indexes them.</summary>
    static readonly (string code, string name)[] Languages =
    {
        ("en", "English"), ("en-pir", "English (Pirate)"), ("es", "Spanish"), ("pt", "Portuguese"),
        ("zh", "Chinese (Simplified)"), ("zh-Hant", "Chinese (Traditional)"), ("ja", "Japanese"), ("ko", "Korean"),
        ("de", "German"), ("pl", "Polish"), ("ru", "Russian"), ("fr", "French"), ("fi", "Finnish"), ("it", "Italian"),
        ("uk", "Ukrainian"), ("tr", "Turkish"), ("ro", "Romanian"), ("cs", "Czech"), ("sv", "Swedish"),
    };

    /// <summary>The project's locales (once a process, as the project's settings), English the project locale.</summary>
    static void RegisterLocales()
    {
        LocalesProvider p = LocalizationSettings.AvailableLocales;
        if (p.Locales.Count > 0) return;
        foreach (var (code, name) in Languages)
            p.Locales.Add(new Locale { Identifier = code, LocaleName = $"{name} ({code})", SortOrder = (ushort)p.Locales.Count });
        LocalizationSettings.ProjectLocale = p.GetLocale("en");
    }

    /// <summary>A localized string from the "UI" table with its English text.</summary>
    public static LocalizedString L(string key, string english) => new LocalizedString("UI", key).Set("en", english);
}
