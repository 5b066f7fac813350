/*
 * Shows the CloneDust balance and the green-power multiplier derived from it as localized text,
 * refreshed once at Start and every 0.2 s while visible.
 */
using UnityEngine;
using UnityEngine.Localization;
using static globalStats;

public class RubbleDisplayScript : MonoBehaviour
{
    [SerializeField]
    TMPro.TMP_Text rubbleReadout;
    [SerializeField]
    TMPro.TMP_Text rubbleGpEffectCalc;
    [SerializeField]
    TMPro.TMP_Text rubbleNpEffectCalc;

    [SerializeField]
    LocalizedString rubbleReadoutString;
    [SerializeField]
    LocalizedString rubbleGpEffectCalctString;
    [SerializeField]
    LocalizedString rubbleNpEffectString;

    bool hasDisplayedThisSession = false;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        UpdateDisplay();
    }

    void UpdateDisplay()
    {
        // The texts stay blank until a positive balance has been shown once; after that the flag
        // keeps the readout up even when the balance drops to zero.
        if (globalStats.currencyLookup[Currencies.CloneDust] <= 0 && !hasDisplayedThisSession)
        {
            rubbleReadout.text = "";
            rubbleGpEffectCalc.text = "";
            return;
        }

        hasDisplayedThisSession = true;
        string rubbleReadoutCurrency = CashDisplay.updateCashDisplay(globalStats.currencyLookup[Currencies.CloneDust], globalStats.Currencies.CloneDust, "0.00e0").Item1;
        // An empty formatted amount is shown as "0".
        if (rubbleReadoutCurrency == "")
        {
            rubbleReadoutCurrency = "0";
        }
        rubbleReadout.text = string.Format(rubbleReadoutString.GetLocalizedString(), rubbleReadoutCurrency);


        // The multiplier is recalculated before it is read so that it reflects the current
        // balance.
        globalStats.Instance.RecalcCloneDustMult();
        string holder = CashDisplay.FormatTextNoMarker(globalStats.Instance.CloneDustGpCdMult, "0.00", ".00");
        if (holder == "")
        {
            // An empty result falls back to "1", the neutral multiplier.
            holder = "1";
        }
        rubbleGpEffectCalc.text = string.Format(rubbleGpEffectCalctString.GetLocalizedString(), holder);
    }

    private void OnBecameVisible()
    {
        InvokeRepeating("UpdateDisplay", 0.2f, 0.2f);
        rubbleReadout.color = CashDisplay.GetCurrencyColor(globalStats.Currencies.CloneDust);
        rubbleGpEffectCalc.color = CashDisplay.GetCurrencyColor(globalStats.Currencies.GreenPower);
        rubbleNpEffectCalc.color = CashDisplay.GetCurrencyColor(globalStats.Currencies.AtomicPower);
        // Colours are set per currency each time the object becomes visible, and the atomic-power
        // line is hidden each time as well.
        rubbleNpEffectCalc.gameObject.SetActive(false);
    }

    private void OnBecameInvisible()
    {
        CancelInvoke("UpdateDisplay");
    }
}
