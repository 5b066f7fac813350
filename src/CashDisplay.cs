/*
 * Formats game currency amounts as short, colour-tagged TextMeshPro strings and keeps an on-screen
 * cash counter easing toward the stored cash balance. Static tables map each currency to a colour
 * and to a short per-locale marker. Awake gathers the marker tables into currencyLocalisations,
 * which updateCashDisplay needs before it can format any currency other than regularNumber. Each
 * frame, Update shows the vman timer if one is running, otherwise the current course's timer,
 * otherwise the eased cash value passed through updateCashDisplay. Both formatters pick a
 * power-of-thousand bracket, round to two decimals and append rich-text suffixes drawn at 85%
 * size.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class CashDisplay : MonoBehaviour
{

    [SerializeField]
    private TMPro.TMP_Text display;
    /// <summary>
    /// The eased value actually shown on screen. It trails the stored cash balance and is never
    /// written back to it.
    /// </summary>
    private double displayedCash;
    /// <summary>
    /// Multiplied by Time.deltaTime to give the per-frame easing fraction. Larger values close the
    /// gap faster, and a product above 1 makes the shown value overshoot because math.lerp does not
    /// clamp.
    /// </summary>
    [SerializeField]
    private float lerpRate;

    /// <summary>
    /// Text colour for each currency, read by GetCurrencyColor and updateCashDisplay. regularNumber
    /// has no entry here, so both methods handle it before indexing.
    /// </summary>
    [SerializeField]
    public static Dictionary<globalStats.Currencies, Color> currencyColours = new Dictionary<globalStats.Currencies, Color>()
    {
        {globalStats.Currencies.Cash, new Color(1, 0.4156863f, 0) },
        {globalStats.Currencies.GreenPower, new Color(0, 0.8679245f, 0.3661625f) },
        {globalStats.Currencies.AtomicPower, new Color(0.59f, 0.33f, 0.94f) },
        {globalStats.Currencies.CloneDust, new Color(0.7019608f, 0.5651464f, 0.3671255f) },
        {globalStats.Currencies.RedPower, new Color(0.8588235f, 0.3215686f, 0.2745098f) },
        {globalStats.Currencies.BluePower, new Color(0.59f, 0.33f, 0.94f) },
    };

    /// <summary>
    /// Each marker table maps every currency except regularNumber to the suffix shown after an
    /// amount for one locale. A table takes effect only through the locale code Awake assigns it
    /// to.
    /// </summary>
    public static Dictionary<globalStats.Currencies, string> ENCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "gp"},
        {globalStats.Currencies.AtomicPower, "np"},
        {globalStats.Currencies.CloneDust, "cd"},
        {globalStats.Currencies.RedPower, "rp"},
        {globalStats.Currencies.BluePower, "bp"},
    };
    public static Dictionary<globalStats.Currencies, string> EN_PIRCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "gp"},
        {globalStats.Currencies.AtomicPower, "np"},
        {globalStats.Currencies.CloneDust, "cd"},
        {globalStats.Currencies.RedPower, "rp"},
        {globalStats.Currencies.BluePower, "bp"},
    };
    public static Dictionary<globalStats.Currencies, string> ESCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "pv"},
        {globalStats.Currencies.AtomicPower, "pa"},
        {globalStats.Currencies.CloneDust, "pc"},
        {globalStats.Currencies.RedPower, "pr"},
        {globalStats.Currencies.BluePower, "pa"},
    };

    public static Dictionary<globalStats.Currencies, string> PTCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "ev"},
        {globalStats.Currencies.AtomicPower, "en"},
        {globalStats.Currencies.CloneDust, "pc"},
        {globalStats.Currencies.RedPower, "evm"},
        {globalStats.Currencies.BluePower, "ea"},
    };

    public static Dictionary<globalStats.Currencies, string> CNtCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "gp"},
        {globalStats.Currencies.AtomicPower, "np"},
        {globalStats.Currencies.CloneDust, "cd"},
        {globalStats.Currencies.RedPower, "rp"},
        {globalStats.Currencies.BluePower, "bp"},
    };
    public static Dictionary<globalStats.Currencies, string> CNsCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "gp"},
        {globalStats.Currencies.AtomicPower, "np"},
        {globalStats.Currencies.CloneDust, "cd"},
        {globalStats.Currencies.RedPower, "rp"},
        {globalStats.Currencies.BluePower, "bp"},
    };


    public static Dictionary<globalStats.Currencies, string> JACurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "gp"},
        {globalStats.Currencies.AtomicPower, "np"},
        {globalStats.Currencies.CloneDust, "cd"},
        {globalStats.Currencies.RedPower, "rp"},
        {globalStats.Currencies.BluePower, "bp"},
    };

    public static Dictionary<globalStats.Currencies, string> KOCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "gp"},
        {globalStats.Currencies.AtomicPower, "np"},
        {globalStats.Currencies.CloneDust, "cd"},
        {globalStats.Currencies.RedPower, "rp"},
        {globalStats.Currencies.BluePower, "bp"},
    };

    public static Dictionary<globalStats.Currencies, string> DECurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "ge"},
        {globalStats.Currencies.AtomicPower, "ne"},
        {globalStats.Currencies.CloneDust, "ks"},
        {globalStats.Currencies.RedPower, "re"},
        {globalStats.Currencies.BluePower, "be"},
    };

    public static Dictionary<globalStats.Currencies, string> PLCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "ze"},
        {globalStats.Currencies.AtomicPower, "ae"},
        {globalStats.Currencies.CloneDust, "pk"},
        {globalStats.Currencies.RedPower, "ce"},
        {globalStats.Currencies.BluePower, "ne"},
    };
    public static Dictionary<globalStats.Currencies, string> RUCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "Вт"},
        {globalStats.Currencies.GreenPower, "ЗЭ"},
        {globalStats.Currencies.AtomicPower, "ЯЭ"},
        {globalStats.Currencies.CloneDust, "ПК"},
        {globalStats.Currencies.RedPower, "КЭ"},
        {globalStats.Currencies.BluePower, "СЭ"},
    };
    public static Dictionary<globalStats.Currencies, string> FRCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "év"},
        {globalStats.Currencies.AtomicPower, "én"},
        {globalStats.Currencies.CloneDust, "pc"},
        {globalStats.Currencies.RedPower, "ér"},
        {globalStats.Currencies.BluePower, "éb"},
    };
    public static Dictionary<globalStats.Currencies, string> ITCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "ev"},
        {globalStats.Currencies.AtomicPower, "ea"},
        {globalStats.Currencies.CloneDust, "pc"},
        {globalStats.Currencies.RedPower, "er"},
        {globalStats.Currencies.BluePower, "eb"},
    };
    public static Dictionary<globalStats.Currencies, string> UKCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "Вт"},
        {globalStats.Currencies.GreenPower, "Зе"},
        {globalStats.Currencies.AtomicPower, "Яе"},
        {globalStats.Currencies.CloneDust, "Пк"},
        {globalStats.Currencies.RedPower, "Че"},
        {globalStats.Currencies.BluePower, "Бе"},
    };
    public static Dictionary<globalStats.Currencies, string> FICurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "vv"},
        {globalStats.Currencies.AtomicPower, "av"},
        {globalStats.Currencies.CloneDust, "kp"},
        {globalStats.Currencies.RedPower, "pv"},
        {globalStats.Currencies.BluePower, "sv"},
    };
    public static Dictionary<globalStats.Currencies, string> TRCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "yg"},
        {globalStats.Currencies.AtomicPower, "ng"},
        {globalStats.Currencies.CloneDust, "kt"},
        {globalStats.Currencies.RedPower, "kg"},
        {globalStats.Currencies.BluePower, "mg"},
    };
    public static Dictionary<globalStats.Currencies, string> CZCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "p"},
        {globalStats.Currencies.GreenPower, "ze"},
        {globalStats.Currencies.AtomicPower, "ae"},
        {globalStats.Currencies.CloneDust, "kp"},
        {globalStats.Currencies.RedPower, "če"},
        {globalStats.Currencies.BluePower, "me"},
    };
    public static Dictionary<globalStats.Currencies, string> ROCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "puv"},
        {globalStats.Currencies.AtomicPower, "pun"},
        {globalStats.Currencies.CloneDust, "prc"},
        {globalStats.Currencies.RedPower, "pur"},
        {globalStats.Currencies.BluePower, "pua"},
    };
    public static Dictionary<globalStats.Currencies, string> SVCurrencyMarkers = new Dictionary<globalStats.Currencies, string>()
    {
        {globalStats.Currencies.Cash, "w"},
        {globalStats.Currencies.GreenPower, "gk"},
        {globalStats.Currencies.AtomicPower, "nk"},
        {globalStats.Currencies.CloneDust, "kd"},
        {globalStats.Currencies.RedPower, "rk"},
        {globalStats.Currencies.BluePower, "bk"},
    };

    /// <summary>
    /// Maps a locale identifier code to its marker table. It is null until some CashDisplay has run
    /// Awake, and each later Awake replaces it with a new dictionary holding the same tables.
    /// </summary>
    public static Dictionary<string, Dictionary<globalStats.Currencies, string>> currencyLocalisations;

    /// <summary>
    /// Keys must match LocalizationSettings.SelectedLocale.Identifier.Code exactly. If the selected
    /// locale's code is absent, updateCashDisplay throws KeyNotFoundException for every real
    /// currency.
    /// </summary>
    private void Awake()
    {
        currencyLocalisations = new Dictionary<string, Dictionary<globalStats.Currencies, string>>()
        {
            {"en", ENCurrencyMarkers},
            {"en-pir", EN_PIRCurrencyMarkers},

            {"es", ESCurrencyMarkers},
            {"pt", PTCurrencyMarkers},

            {"zh", CNsCurrencyMarkers},
            {"zh-Hant", CNtCurrencyMarkers},

            {"ja", JACurrencyMarkers},
            {"ko", KOCurrencyMarkers},

            {"de", DECurrencyMarkers},
            {"pl", PLCurrencyMarkers},
            {"ru", RUCurrencyMarkers},
            {"fr", FRCurrencyMarkers},
            {"it", ITCurrencyMarkers},
            {"fi", FICurrencyMarkers},
            {"uk", UKCurrencyMarkers},
            {"tr", TRCurrencyMarkers},
            {"cs", CZCurrencyMarkers},
            {"ro", ROCurrencyMarkers},
            {"sv", SVCurrencyMarkers},
        };
    }

    /// <summary>
    /// Priority order is vman timer, then course timer, then cash. While either timer is shown,
    /// displayedCash is not advanced, so when the timer ends the counter resumes easing from the
    /// value it last had.
    /// </summary>
    private void Update()
    {
        if (VmanScript.isCurrentlyVman)
        {
            // Remaining vman time is shown with two decimals and a seconds suffix, so 3.456
            // becomes "3.46s".
            display.text = VmanScript.vmanTimeLeft.ToString("0.00") + "s";
            return;
        }
        // The course timer is mirrored only when the controller exists and has a course. Its text
        // is copied as-is and the text colour is left unchanged.
        if (Singleton<CurrencyDisplayController>.Instance != null && Singleton<CurrencyDisplayController>.Instance.currentCourse != null)
        {
            display.text = Singleton<CurrencyDisplayController>.Instance.currentCourse.currentTimeDisplay.text;
            return;
        }
        // Moves displayedCash toward the stored cash by the fraction deltaTime*lerpRate of the
        // remaining gap. With lerpRate 5 at 60 fps the fraction is about 0.083, so counting from 0
        // toward 1000 the first frame shows about 83 and the second about 160.
        displayedCash = math.lerp(displayedCash, globalStats.currencyLookup[globalStats.Currencies.Cash], Time.deltaTime * lerpRate);
        
        // Cash is formatted with updateCashDisplay, so the counter gets the locale marker and also
        // the Cash colour from the returned tuple.
        var displayStrings = CashDisplay.updateCashDisplay(displayedCash, globalStats.Currencies.Cash);
        display.text = displayStrings.Item1;
        display.color = displayStrings.Item2;
    }

    /// <summary>
    /// regularNumber returns white. Any other currency must have an entry in currencyColours, or
    /// the indexer throws.
    /// </summary>
    public static Color GetCurrencyColor(globalStats.Currencies currency)
    {
        if(currency == globalStats.Currencies.regularNumber)
        {
            return Color.white;
        }
        return currencyColours[currency];
    }


    /// <summary>
    /// Uses the same bracket scheme as updateCashDisplay, but the suffix is only the bracket letter
    /// and the caller chooses the formats. Worked case: 1,234,567 fails the P, T and G tests and
    /// passes M. Its scaled value 1.234567 becomes math.round(123.4567)/100 = 1.23, printed "1.23"
    /// with a small M. Rounding happens after the bracket is picked, so 999,999 becomes 1000.00
    /// with a K.
    /// </summary>
    public static string FormatTextNoMarker(double cash, string singleDigitDisplay = "0.00", string multiDigitDisplay = ".00")
    {
        
        double cashToProcess = cash;
        string unit;
        double value = 69696969696969;
        string output = "UNDEFINED";
 
        // currency is too high to convert
        if (cashToProcess >= 1E18)
        {
            // From 1E18 upward the scientific format is fixed here and ignores both format
            // parameters, and no letter is appended.
            output = cashToProcess.ToString("0.00e0");
        }
        // currency is quadrillions
        else if (cashToProcess / 1E+15 >= 1)
        {
            unit = "<size=85%>P</size>";
            value = cashToProcess / 1E+15;
            value = math.round(value * 100) / 100;
            // multiDigitDisplay is used by every bracket branch. With the default ".00", a scaled
            // value always lies between 1 and 1000, so its integer digits are kept.
            output = value.ToString(multiDigitDisplay) + unit;
        }
        // currency is trillions
        else if (cashToProcess / 1E+12 >= 1)
        {
            unit = "<size=85%>T</size>";
            value = cashToProcess / 1E+12;
            value = math.round(value * 100) / 100;
            output = value.ToString(multiDigitDisplay) + unit;
        }
        // currency is billions
        else if (cashToProcess / 1E+09 >= 1)
        {
            unit = "<size=85%>G</size>";
            value = cashToProcess / 1E+09;
            value = math.round(value * 100) / 100;
            output = value.ToString(multiDigitDisplay) + unit;
        }
        // currency is millions
        else if (cashToProcess / 1E+06 >= 1)
        {
            unit = "<size=85%>M</size>";
            value = cashToProcess / 1E+06;
            value = math.round(value * 100) / 100;
            output = value.ToString(multiDigitDisplay) + unit;
        }
        // currency is thousands
        else if (cashToProcess / 1E+03 >= 1)
        {
            unit = "<size=85%>K</size>";
            value = cashToProcess / 1E+03;
            value = math.round(value * 100) / 100;
            output = value.ToString(multiDigitDisplay) + unit;
        }
        // currency is a number
        else if (cashToProcess > 0)
        {
            // Only values strictly between 0 and 1000 reach this branch, and they are formatted
            // with singleDigitDisplay. For example, 7.5 with "0.00" gives "7.50".
            output = cashToProcess.ToString(singleDigitDisplay);
        }
        else
        {
            // Zero, negative values and NaN fail every comparison above and produce an empty
            // string, whereas updateCashDisplay prints 0 for them.
            output = "";
        }

        return output;
    }

    /// <summary>
    /// Returns the formatted text and its colour. For regularNumber the colour stays black and no
    /// marker is added. Any other currency takes its colour and the marker from the selected
    /// locale's table, which requires Awake to have filled currencyLocalisations first. A call with
    /// zero or a negative amount can also reset the stored balance.
    /// </summary>
    public static Tuple<string, Color> updateCashDisplay(double cash, globalStats.Currencies currency, string scientificFormat = "0.00e0")
    {
        Color currentCashTextColour = Color.black;

        string currentCurrencyStr = "UNDEFINED";
        if (currency == globalStats.Currencies.regularNumber)
        {
            currentCurrencyStr = "";
        }
        else
        {
            currentCashTextColour = currencyColours[currency];
            // The table is chosen from the locale selected at call time, so a language switch
            // changes the suffixes on the next formatted value with no extra step.
            currentCurrencyStr = currencyLocalisations[LocalizationSettings.SelectedLocale.Identifier.Code][currency];
        }


        double cashToProcess = cash;
        // The default suffix is the bare marker inside the 85% size tag. The scientific and
        // below-thousand branches use it unchanged. The bracket branches rebuild it with the
        // letter before the marker: 2,500 gives "2.50" followed by the size tag holding K and the
        // marker.
        string unit = "<size=85%>" + currentCurrencyStr + "</size>";
        double value = 69696969696969;
        string output = "UNDEFINED";
        // currency is too high to convert
        if (cashToProcess >= 1E18)
        {
            // scientificFormat applies only here, at 1E18 and above.
            output = cashToProcess.ToString(scientificFormat) + unit;
        }
        // currency is quadrillions
        else if (cashToProcess / 1E+15 >= 1)
        {
            unit = "<size=85%>P" + currentCurrencyStr + "</size>";
            value = cashToProcess / 1E+15;
            value = math.round(value * 100) / 100;
            // The bracket branches here always format with ".00" rather than a parameter.
            output = value.ToString(".00") + unit;
        }
        // currency is trillions
        else if (cashToProcess / 1E+12 >= 1)
        {
            unit = "<size=85%>T" + currentCurrencyStr + "</size>";
            value = cashToProcess / 1E+12;
            value = math.round(value * 100) / 100;
            output = value.ToString(".00") + unit;
        }
        // currency is billions
        else if (cashToProcess / 1E+09 >= 1)
        {
            unit = "<size=85%>G" + currentCurrencyStr + "</size>";
            value = cashToProcess / 1E+09;
            value = math.round(value * 100) / 100;
            output = value.ToString(".00") + unit;
        }
        // currency is millions
        else if (cashToProcess / 1E+06 >= 1)
        {
            unit = "<size=85%>M" + currentCurrencyStr + "</size>";
            value = cashToProcess / 1E+06;
            value = math.round(value * 100) / 100;
            output = value.ToString(".00") + unit;
        }
        // currency is thousands
        else if (cashToProcess / 1E+03 >= 1)
        {
            unit = "<size=85%>K" + currentCurrencyStr + "</size>";
            value = cashToProcess / 1E+03;
            value = math.round(value * 100) / 100;
            output = value.ToString(".00") + unit;
        }
        // cash is just a number
        else if (cashToProcess > 0)
        {
            value = cashToProcess;
            // Below one thousand, AtomicPower keeps two decimals, so 12.3 prints "12.30". Every
            // other currency is rounded to a whole number and printed with default formatting, so
            // 12.6 prints "13".
            if(currency == globalStats.Currencies.AtomicPower)
            {
                output = value.ToString("0.00") + unit;
            }
            else
            {
                value = math.round(value);
                output = value.ToString() + unit;
            }

        }
        else
        {
            // cash is zero or negative - just output zero
            output = 0.ToString() + unit;
            // The clamp checks the stored balance of this currency, not the cash argument, so any
            // display call that lands here zeroes a negative stored balance as a side effect.
            // regularNumber is excluded from the check.
            if (currency != globalStats.Currencies.regularNumber && globalStats.currencyLookup[currency] < 0)
            {
                Debug.Log("Currency was negative");
                globalStats.currencyLookup[currency] = 0;
            }
        }

        return new Tuple<string, Color>(output, currentCashTextColour);
    }
}
