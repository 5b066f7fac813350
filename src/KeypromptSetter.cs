using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

//so why this was made separately to the other version is because the above one modifies the game state
//(saving and loading the player prefs)
//and doing anything like that in a button tooltip is likely to cause massive issues
//similarly, doing the error checking with is probably infeasible because we would have to re-get all the keybinds repeatedly whenever
//a new one came in
public class KeypromptSetter : MonoBehaviour
{
    /// <summary>
    /// This runs as a listener on controlsChangedEvent, so the prompt follows the device in use.
    /// </summary>
    public void updateText(PlayerInput input)
    {
        string displayString = "";
        switch (input.currentControlScheme)
        {
            case "Keyboard&Mouse":
                //text when the player is using a keyboard and a mouse (increases performance slightly becaue we dont have to fetch the controller value
                //every time. a minor thing but it lets us forego the if statement.
                displayString = actionToPrompt.action.bindings[0].ToDisplayString();
                // Glyph text needs fonts[1] and plain text needs fonts[0], so fonts needs at least
                // two entries.
                if (keyGlyphDict.ContainsKey(displayString))
                {
                    displayString = keyGlyphDict[displayString];
                    stringToSet.font = fonts[1];
                }
                else
                {
                    displayString = displayString.ToUpper();
                    stringToSet.font = fonts[0];
                }
                break;
            case "Gamepad":
                displayString = actionToPrompt.action.bindings[1].ToDisplayString();
                // An unmapped button keeps its display string.
                if (buttonGlyphDict.ContainsKey(displayString))
                {
                    displayString = buttonGlyphDict[displayString];
                }
                stringToSet.font = fonts[1];
                break;
            // An unknown scheme logs and leaves the prompt empty.
            default:
                Debug.Log("Unrecognised!");
                break;
        }
        stringToSet.text = displayString;
    }

    //performant because calling a void like this and then having it run immmediately then
    //subsribe to any future changes is quick and easy and doesnt involve overhead
    //we want this to happen before the first frame
    void Start()
    {
        _playerInput = FindFirstObjectByType<PlayerInput>();
        // The listener is added before stringToSet is assigned; this only works because the event
        // fires after Start finishes.
        _playerInput.controlsChangedEvent.AddListener(updateText);
        stringToSet = GetComponent<TMP_Text>();
        buttonGlyphDict = Singleton<ButtonToGlyphDict>.Instance.buttonToGlyphDict;
        keyGlyphDict = Singleton<ButtonToGlyphDict>.Instance.keyToGlyphDict;
        string displayString = "";
        // The first prompt always shows the keyboard binding until the first controls change.
        displayString = actionToPrompt.action.bindings[0].ToDisplayString();
        if (keyGlyphDict.ContainsKey(displayString))
        {
            displayString = keyGlyphDict[displayString];
            stringToSet.font = fonts[1];
        }
        else
        {
            displayString = displayString.ToUpper();
            stringToSet.font = fonts[0];
        }
        stringToSet.text = displayString;
    }

    //---- VARIABLES: ----

    //the component that details what a given instance of any player is using to control the game
    private PlayerInput _playerInput;
    //the action that we reference
    [SerializeField]
    private InputActionReference actionToPrompt;
    //the textmesh we are going to set
    private TMP_Text stringToSet;

    //fonts for the keyboard and controller glyphs that we want to use (one monospace, one with the kerning specified per glyph)
    [SerializeField]
    private TMP_FontAsset[] fonts;

    //a dictionary for key codes to unity glyphs. this isnt updating often so we want to store it
    //in here instead and have it only called once
    private Dictionary<string, string> buttonGlyphDict;
    private Dictionary<string, string> keyGlyphDict;
}
