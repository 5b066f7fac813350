/*
 * Slides a compact and a full currency panel in and out of view as a three-state tab, cycled by
 * the SwapCurrencyDisplay input action. Start resets the state to none and advances once, so the
 * first visible state depends on the stored balances and currentCourse. Each state change moves
 * both panels toward sibling markers named InPos and OutPos through Utilities.ObjectLerp and
 * records activeTab. updateLocation replays that state whenever the rect size changes. CashDisplay
 * also reads currentCourse and shows the course timer while it is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;

public class CurrencyDisplayController : Singleton<CurrencyDisplayController>
{
    [SerializeField]
    private Transform miniDisplay;
    [SerializeField]
    private Transform fullDisplay;

    private InputAction swapAction;

    // Start is called before the first frame update
    void Start()
    {
        // With throwIfNotFound set to false, a missing action yields null and Update then fails
        // every frame, so the action must exist in the project-wide actions.
        swapAction = InputSystem.actions.FindAction("SwapCurrencyDisplay", false);
        activeTab = CurrencyTabs.none;
        currentCourse = null;
        swapTab();
    }

    // Update is called once per frame
    void Update()
    {
        // Presses are ignored unless the time scale is exactly 1, so a paused or slowed game keeps
        // its current panel.
        if(swapAction.WasPressedThisFrame() && Time.timeScale == 1)
        {
            swapTab();
        }
    }

    /// <summary>
    /// Cycle: none goes to full when green or atomic power is positive and no course is active,
    /// otherwise to mini. Mini goes to full when either power is positive, otherwise to none. Full
    /// always goes to none. With both powers at 0, presses alternate between mini and none.
    /// </summary>
    private void swapTab()
    {
        switch (activeTab)
        {
            case CurrencyTabs.none:
                if(globalStats.currencyLookup[globalStats.Currencies.GreenPower] > 0 || globalStats.currencyLookup[globalStats.Currencies.AtomicPower] > 0)
                {
                    // Only the none state checks currentCourse, so from mini the full panel can
                    // still be reached during a course.
                    if (currentCourse == null)
                    {
                        swapToFullDisplay();
                        return;
                    }
                }
                swapToMiniDisplay();
                break;

            case CurrencyTabs.miniDisplay:
                if (globalStats.currencyLookup[globalStats.Currencies.GreenPower] > 0 || globalStats.currencyLookup[globalStats.Currencies.AtomicPower] > 0)
                {
                    swapToFullDisplay();
                    break;
                }
                swapToNoDisplay();
                break;

            case CurrencyTabs.fullDisplay:
                swapToNoDisplay();
                break;
        }
    }

    public enum CurrencyTabs
    {
        none,
        miniDisplay,
        fullDisplay
    }

    /// <summary>
    /// Start overwrites this initializer by setting none before the first swap.
    /// </summary>
    public CurrencyTabs activeTab = CurrencyTabs.miniDisplay;

    private void updateLocation()
    {
        switch (activeTab)
        {
            case CurrencyTabs.none:
                swapToNoDisplay();
                return;

            case CurrencyTabs.miniDisplay:
                swapToMiniDisplay();
                return;

            case CurrencyTabs.fullDisplay:
                swapToFullDisplay();
                return;
        }
    }

    /// <summary>
    /// Any exception while repositioning is discarded, for example the null reference when an InPos
    /// or OutPos child is missing.
    /// </summary>
    private void OnRectTransformDimensionsChange()
    {
        try
        {
            updateLocation();
        }
        catch
        {
            return;
        }
    }

    public void swapToMiniDisplay()
    {
        // Each panel's parent must have children named InPos and OutPos, which Find looks up on
        // every call.
        Singleton<Utilities>.Instance.ObjectLerp(miniDisplay, miniDisplay.parent.Find("InPos").localPosition, lerpRate);
        Singleton<Utilities>.Instance.ObjectLerp(fullDisplay, fullDisplay.parent.Find("OutPos").localPosition, lerpRate);
        activeTab = CurrencyTabs.miniDisplay;
    }

    public void swapToFullDisplay()
    {
        // While vman is active, the mini panel is left where it is and only the full panel moves.
        if (!VmanScript.isCurrentlyVman)
        {
            Singleton<Utilities>.Instance.ObjectLerp(miniDisplay, miniDisplay.parent.Find("OutPos").localPosition, lerpRate);
        }
        Singleton<Utilities>.Instance.ObjectLerp(fullDisplay, fullDisplay.parent.Find("InPos").localPosition, lerpRate);
        activeTab = CurrencyTabs.fullDisplay;
    }

    public void swapToNoDisplay()
    {
        if (!VmanScript.isCurrentlyVman)
        {
            Singleton<Utilities>.Instance.ObjectLerp(miniDisplay, miniDisplay.parent.Find("OutPos").localPosition, lerpRate);
        }
        Singleton<Utilities>.Instance.ObjectLerp(fullDisplay, fullDisplay.parent.Find("OutPos").localPosition, lerpRate);
        activeTab = CurrencyTabs.none;
    }

    public courseScript currentCourse = null;

    /// <summary>
    /// Passed unchanged to every ObjectLerp call.
    /// </summary>
    [SerializeField]
    private float lerpRate;
}
