/*
 * Reassigns InputSystem.actions to the referenced PlayerInput on request, and is reachable through
 * the singleton Instance.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerinputBugWorkaround : Singleton<PlayerinputBugWorkaround>
{
    [SerializeField] private PlayerInput shittyFuckingBuggedThing;
    public void refreshPlayerInput()
    {
        shittyFuckingBuggedThing.actions = InputSystem.actions;
    }
}
