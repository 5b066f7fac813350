/*
 * Shows and rebinds one input action's keyboard and controller bindings. A rebind starts only when
 * the matching control scheme is active: the action map is disabled, a waiting popup is shown and
 * an interactive rebind runs. finishBinding then re-enables the map, refreshes the labels, hides
 * the popup and disposes the operation. updateText turns binding display strings into glyphs
 * through the shared glyph dictionaries.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class KeybindSetterItemScript : MonoBehaviour
{
    [SerializeField]
    private InputActionReference action;
    /// <summary>
    /// For a composite action, this is the index in the action's bindings of the part this item
    /// edits; the composite entry itself sits at 0 and its parts follow it.
    /// </summary>
    [SerializeField]
    private int compositeActionPart;
    [SerializeField]
    private TMP_Text keyboardButtonDisplay;
    [SerializeField]
    private TMP_Text controllerButtonDisplay;
    [SerializeField]
    private GameObject waitingForInputPopup;

    private Dictionary<string, string> keyGlyphDict;
    private Dictionary<string, string> buttonGlyphDict;

    private PlayerInput _playerInput;

    private void Start()
    {
        _playerInput = FindFirstObjectByType<PlayerInput>();
        updateText();
    }
    public void setNewKeyboardBind()
    {
        if (_playerInput.currentControlScheme == "Keyboard&Mouse")
        {
            if (action.action.bindings[0].isComposite)
            {
                // The map is disabled first because the Input System does not allow an enabled
                // action to be rebound interactively.
                action.action.actionMap.Disable();
                waitingForInputPopup.SetActive(true);
                action.action.PerformInteractiveRebinding().WithBindingGroup("Keyboard&Mouse").WithTargetBinding(compositeActionPart).OnComplete(finishBinding).Start();
            }
            else
            {
                action.action.actionMap.Disable();
                waitingForInputPopup.SetActive(true);
                // Non-composite actions are expected to keep the keyboard binding at index 0 and
                // the controller binding at index 1, which is how updateText reads them.
                action.action.PerformInteractiveRebinding().WithBindingGroup("Keyboard&Mouse").WithTargetBinding(0).OnComplete(finishBinding).Start();
            }


        }
    }

    public void setNewControllerBind()
    {
        if (_playerInput.currentControlScheme == "Gamepad")
        {
            action.action.actionMap.Disable();
            waitingForInputPopup.SetActive(true);
            action.action.PerformInteractiveRebinding().WithBindingGroup("Gamepad").WithTargetBinding(1).OnComplete(finishBinding).Start();
        }
    }
    private void finishBinding(InputActionRebindingExtensions.RebindingOperation operation)
    {
        action.action.actionMap.Enable();
        updateText();
        waitingForInputPopup.SetActive(false);
        // The rebinding operation holds resources until it is disposed, so it is released here
        // once the rebind is done.
        operation.Dispose();
    }

    private void updateText()
    {
        buttonGlyphDict = Singleton<ButtonToGlyphDict>.Instance.buttonToGlyphDict;
        keyGlyphDict = Singleton<ButtonToGlyphDict>.Instance.keyToGlyphDict;
        //updating key
        InputAction curr = action;
        string keyString = "";
        string controllerString = "";
        // Composite actions only update the keyboard label and the saved preference; the
        // controller label keeps whatever text it had.
        if (curr.bindings[0].isComposite)
        {
            keyString = action.action.bindings[compositeActionPart].ToDisplayString();

            //summary: this is written to PlayerPrefs for somewhat potentially obscure legacy reasons.
            //you dont have to leave this here anymore, its safe to write to the save files in Application.persistentDataPath instead of PlayerPrefs.
            PlayerPrefs.SetString(action.action.ToString() + compositeActionPart.ToString(), action.action.bindings[compositeActionPart].ToDisplayString());
        }
        else
        {
            keyString = action.action.bindings[0].ToDisplayString();
            controllerString = action.action.bindings[1].ToDisplayString();
            try
            {
                // An unmapped button makes the indexer throw, and the catch keeps the raw display
                // string.
                controllerString = buttonGlyphDict[controllerString];
            } catch
            {
                Debug.Log(controllerButtonDisplay);
            }

            controllerButtonDisplay.text = controllerString;
        }
        if (keyGlyphDict.ContainsKey(keyString))
        {
            keyString = keyGlyphDict[keyString];
        }
        else
        {
            // Keys with no glyph are shown in upper case.
            keyString = keyString.ToUpper();
        }
        keyboardButtonDisplay.text = keyString;
        // An empty binding string is shown as "NONE".
        if (keyboardButtonDisplay.text == "")
        {
            keyboardButtonDisplay.text = "NONE";
        }
        if (controllerButtonDisplay.text == "")
        {
            controllerButtonDisplay.text = "NONE";
        }
    }
}
