// Placeholders for the art, sound and other assets the scene files point at, and the localized
// strings the scripts read, with their English text.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Localization;

public static partial class Scenes
{
    /// <summary>A blank sprite, size × size world units (1 pixel per unit), pivot in the middle.</summary>
    public static UnityEngine.Sprite Spr(int size = 64) => UnityEngine.Sprite.Create(new Texture2D(size, size), new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f), 1f);

    /// <summary>A silent clip of the given length.</summary>
    public static AudioClip Clip(string name, float seconds = 0.5f) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    public static Material Mat(string name) => new Material(Shader.Find("Sprites/Default")) { name = name };

    public static TMP_FontAsset Font(string name) => new TMP_FontAsset(name);

    public static AudioMixer Mixer(string name) => new AudioMixer(name);

    /// <summary>A localized string from the "UI" table with its English text.</summary>
    public static LocalizedString L(string key, string english) => new LocalizedString("UI", key).Set("en", english);
}
