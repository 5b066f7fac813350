/*
 * Shows the atomic-power income per second and its cap, easing both numbers each frame toward the
 * live values in globalStats, plus how many white atoms remain until the next tier. The three
 * texts start hidden while the white-atom count is zero, and UpdateDisplay reveals them.
 */
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Localization;

public class NPperSecDisplay : MonoBehaviour {


    double currentDisplayedValue, currentDisplayedCap;

    [SerializeField] TMPro.TMP_Text displayText, capText, untilNextTierText;
    [SerializeField] LocalizedString capString, untilNextTierString;

    void Start() {
        // The per-tick reward is multiplied by 50 to give the per-second figure that is shown with
        // the /s suffix.
        currentDisplayedValue = (Singleton<globalStats>.Instance.NPrewardPerTick*50);
        currentDisplayedCap = (Singleton<globalStats>.Instance.NPrewardCap);
        if (Singleton<globalStats>.Instance.AtomCountInTermsOfWhiteAtoms == 0) {
            displayText.gameObject.SetActive(false);
            untilNextTierText.gameObject.SetActive(false);
            capText.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A lerp factor of deltaTime*5 closes about 8% of the gap per frame at 60 fps, so the
        // number glides instead of jumping.
        currentDisplayedValue = math.lerp(currentDisplayedValue, Singleton<globalStats>.Instance.lastAppliedNpRewardPerTick*50, Time.deltaTime*5);
        currentDisplayedCap = math.lerp(currentDisplayedCap, Singleton<globalStats>.Instance.NPrewardCap, Time.deltaTime*5);
        displayText.text = CashDisplay.updateCashDisplay(currentDisplayedValue, globalStats.Currencies.AtomicPower, "0.00e0").Item1 + "/s";
        capText.text = string.Format(capString.GetLocalizedString(), CashDisplay.updateCashDisplay(currentDisplayedCap, globalStats.Currencies.AtomicPower, "0.00e0").Item1);

    }

    public void UpdateDisplay(int nextTier) {
        displayText.gameObject.SetActive(true);
        untilNextTierText.gameObject.SetActive(true);
        capText.gameObject.SetActive(true);
        // The remaining count is Factorial(1 + nextTier) halved, minus the current white-atom
        // count.
        untilNextTierText.text = string.Format(untilNextTierString.GetLocalizedString(), CashDisplay.updateCashDisplay(Singleton<Utilities>.Instance.Factorial(1 + nextTier) / 2d - Singleton<globalStats>.Instance.AtomCountInTermsOfWhiteAtoms, globalStats.Currencies.regularNumber, "0.00e0").Item1);
    }
}
