// Stand-in for Unity's Localization package (UnityEngine.Localization): locales, the selected locale, and strings whose per-locale text the scene sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier : IEquatable<LocaleIdentifier>
    {
        public string Code { get; }
        public LocaleIdentifier(string code) { Code = code; }
        /// <summary>The .NET culture for the code, or null for codes .NET does not know (e.g. "en-pir").</summary>
        public CultureInfo CultureInfo
        {
            get { try { return Code == null ? null : CultureInfo.GetCultureInfo(Code, true); } catch (CultureNotFoundException) { return null; } }
        }
        public bool Equals(LocaleIdentifier o) => Code == o.Code;
        public override bool Equals(object o) => o is LocaleIdentifier l && Equals(l);
        public override int GetHashCode() => Code?.GetHashCode() ?? 0;
        public override string ToString() => Code;
        public static implicit operator LocaleIdentifier(string code) => new LocaleIdentifier(code);
    }

    public class Locale : Object
    {
        public LocaleIdentifier Identifier { get; set; }
        public string LocaleName { get => name; set => name = value; }
        public ushort SortOrder { get; set; }
        public override string ToString() => LocaleName;
    }

    /// <summary>A string with a text per locale code, set by the scene (Set); GetLocalizedString answers for the
    /// selected locale, falling back to the parent language (e.g. "en" for "en-pir") and then to "en", and formats
    /// arguments with the locale's culture where .NET knows it.</summary>
    [Serializable]
    public class LocalizedString
    {
        public delegate void ChangeHandler(string value);

        public TableReference TableReference;
        public TableEntryReference TableEntryReference;
        /// <summary>Arguments used when GetLocalizedString is called with none.</summary>
        public IList<object> Arguments;
        Dictionary<string, string> texts = new Dictionary<string, string>();
        [NonSerialized] ChangeHandler handlers;

        public LocalizedString() { }
        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            TableReference = tableReference; TableEntryReference = entryReference;
        }

        /// <summary>Sets the text for a locale code (host-facing); listeners are told if the shown text changed.</summary>
        public LocalizedString Set(string code, string text)
        {
            string before = handlers != null ? GetLocalizedString() : null;
            texts[code] = text;
            if (handlers != null && before != GetLocalizedString()) RefreshString();
            return this;
        }

        public string GetLocalizedString() => GetLocalizedString(Arguments?.ToArray() ?? Array.Empty<object>());
        /// <summary>The selected locale's text, formatted with the arguments as string.Format does (when there are any).</summary>
        public string GetLocalizedString(params object[] arguments)
        {
            Locale locale = LocalizationSettings.SelectedLocale;
            string text = Lookup(locale?.Identifier.Code);
            if (text == null)
                return $"No translation found for '{TableEntryReference}' in {TableReference}";
            if (arguments == null || arguments.Length == 0) return text;
            return string.Format(locale?.Identifier.CultureInfo ?? CultureInfo.CurrentCulture, text, arguments);
        }
        string Lookup(string code)
        {
            for (string c = code; !string.IsNullOrEmpty(c); c = c.Contains('-') ? c.Substring(0, c.LastIndexOf('-')) : null)
                if (texts.TryGetValue(c, out string t)) return t;
            return texts.TryGetValue("en", out string en) ? en : null;
        }

        /// <summary>Raised with the current text when a handler is added, when the locale changes and on RefreshString.</summary>
        public event ChangeHandler StringChanged
        {
            add
            {
                if (value == null) return;
                if (handlers == null) LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
                handlers += value;
                value(GetLocalizedString());
            }
            remove
            {
                if (handlers == null) return;
                handlers -= value;
                if (handlers == null) LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
            }
        }
        void OnLocaleChanged(Locale locale) => RefreshString();
        public bool RefreshString()
        {
            if (handlers == null) return false;
            handlers(GetLocalizedString());
            return true;
        }
        public override string ToString() => $"{TableReference}/{TableEntryReference}";
    }
}

namespace UnityEngine.Localization.Tables
{
    [Serializable]
    public struct TableReference
    {
        public string TableCollectionName;
        public static implicit operator TableReference(string name) => new TableReference { TableCollectionName = name };
        public override string ToString() => TableCollectionName ?? "";
    }

    [Serializable]
    public struct TableEntryReference
    {
        public string Key;
        public long KeyId;
        public static implicit operator TableEntryReference(string key) => new TableEntryReference { Key = key };
        public override string ToString() => Key ?? KeyId.ToString();
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
        public Locale GetLocale(LocaleIdentifier id) => Locales.FirstOrDefault(l => l.Identifier.Code == id.Code);
    }

    public static class LocalizationSettings
    {
        /// <summary>The project's locales; the host adds them, as the project's settings hold them.</summary>
        public static LocalesProvider AvailableLocales { get; } = new LocalesProvider();
        /// <summary>The project's default locale (the host sets it).</summary>
        public static Locale ProjectLocale { get; set; }

        static Locale selected;
        /// <summary>Starts as the project locale; setting another locale raises SelectedLocaleChanged.</summary>
        public static Locale SelectedLocale
        {
            get => selected ??= ProjectLocale;
            set
            {
                if (ReferenceEquals(value, SelectedLocale)) return;
                selected = value;
                SelectedLocaleChanged?.Invoke(SelectedLocale);
            }
        }
        public static event Action<Locale> SelectedLocaleChanged;
    }
}

namespace UnityEngine.Localization.Components
{
    public class LocalizedMonoBehaviour : MonoBehaviour { }

    /// <summary>Shows its StringReference in a text: its update event is raised with the text, and Target (the host sets
    /// it; default: the TMP_Text on the same object) gets it, whenever the string, its text or the locale changes.</summary>
    public class LocalizeStringEvent : LocalizedMonoBehaviour
    {
        [Serializable] public class UnityEventString : UnityEvent<string> { }

        [SerializeField] LocalizedString m_StringReference = new LocalizedString();
        [SerializeField] UnityEventString m_UpdateString = new UnityEventString();
        public TMP_Text Target;
        [NonSerialized] bool listening;

        public LocalizedString StringReference
        {
            get => m_StringReference;
            set
            {
                bool was = listening;
                Unlisten();
                m_StringReference = value;
                if (was || isActiveAndEnabled) Listen();
            }
        }

        protected virtual void OnEnable() => Listen();
        protected virtual void OnDisable() => Unlisten();
        void Listen()
        {
            if (listening || m_StringReference == null) return;
            listening = true;
            m_StringReference.StringChanged += UpdateString;
        }
        void Unlisten()
        {
            if (!listening) return;
            listening = false;
            m_StringReference.StringChanged -= UpdateString;
        }
        protected virtual void UpdateString(string value)
        {
            m_UpdateString.Invoke(value);
            TMP_Text t = Target != null ? Target : GetComponent<TMP_Text>();
            if (t != null) t.text = value;
        }
    }
}
