/*
 * Fills three text fields from localized format strings and a multiplier readout from global run
 * values. It refreshes once at start, then every second while this object's renderer is visible.
 */
using UnityEngine;
using UnityEngine.Localization;
public class VmanStatsDisplayer : MonoBehaviour
{
    [SerializeField]
    private TMPro.TMP_Text durationText;
    [SerializeField]
    private TMPro.TMP_Text scoreText;
    [SerializeField]
    private TMPro.TMP_Text multText;
    [SerializeField]
    private LocalizedString durationString;
    [SerializeField]
    private LocalizedString scoreString;
    [SerializeField]
    private LocalizedString multString;
    [SerializeField]
    private TMPro.TMP_Text multDisplay;
    void Start()
    {
        RecalcVmanStats();
    }
    private void OnBecameVisible()
    {
        // Repeats start one second after the renderer becomes visible and are cancelled when it
        // becomes invisible, so a hidden panel stops refreshing.
        InvokeRepeating("RecalcVmanStats", 1f, 1f);
    }

    private void OnBecameInvisible()
    {
        CancelInvoke("RecalcVmanStats");
    }

    public void RecalcVmanStats()
    {
        // Shown duration is the base effect plus upgrade level times the per-level effect; e.g.
        // base 30, level 2, effect 5 gives 40.
        durationText.text = string.Format(durationString.GetLocalizedString(), globalStats.globalUpgradeBaseEffectDict[globalStats.globalUpgradeSet.vmanTime] + globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.vmanTime]*globalStats.globalUpgradeEffectDict[globalStats.globalUpgradeSet.vmanTime]);
        scoreText.text = string.Format(scoreString.GetLocalizedString(), globalStats.Instance.vmanScore);
        multText.text = multString.GetLocalizedString();
        multDisplay.text = CashDisplay.FormatTextNoMarker(globalStats.Instance.vmanMult, "0", "0.00") + "x";
    }
}
