/*
 * Lets the player, while standing in this trigger, push the move stick up or down to travel to a
 * linked teleporter they have already visited. On entry, the teleporter's ID is added to the
 * global visited list. If the teleporter upgrade is unlocked, entry also starts polling input
 * every 0.02 s through manualUpdate and fades the prompts in. On exit, polling stops and a
 * repeating fade-out starts, which cancels itself once every prompt is transparent. Teleport loads
 * the destination zone and shifts the player and camera by the offset between the two anchors. It
 * then starts a failsafe on the destination that keeps pulling the player back until its trigger
 * sees them enter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using Steamworks;

public class TeleporterScript : MonoBehaviour
{

    public Transform teleportPosition;
    public int zone;

    /// <summary>
    /// Alpha added or removed per 0.02 s tick, so 0.1 takes a prompt from transparent to opaque in
    /// ten ticks, about 0.2 s.
    /// </summary>
    [SerializeField] private float promptFadeRate = 0.1f;
    /// <summary>
    /// Index 0 is the up prompt and index 1 the down prompt; both indexes are read directly, so at
    /// least two entries are required.
    /// </summary>
    [SerializeField] private SpriteRenderer[] prompts;

    /// <summary>
    /// When false and teleporters are still locked, entering does not record this teleporter as
    /// visited.
    /// </summary>
    [SerializeField] private bool PickUpCpWhileInactive = true;

    public int ID;

    Movement player;
    [SerializeField] TeleporterScript upTeleporter;
    [SerializeField] TeleporterScript downTeleporter;
    [SerializeField] GameObject[] objectsToDeactivateIfDisabled;


    InputAction moveAction;

    /// <summary>
    /// Set once the stick has rested near center, so a stick already held up or down on arrival
    /// cannot fire a teleport.
    /// </summary>
    bool StickVectorHasBeenNeutral = false;

    /// <summary>
    /// Cleared by TeleGlitchFailsafe and set on every player entry; the failsafe reads it to learn
    /// whether the player landed in this trigger.
    /// </summary>
    bool hasEnteredSinceLastTp = false;


    private void Start()
    {
        moveAction = InputSystem.actions.FindAction("Move");
        for (int i = 0; i < prompts.Length; i++)
        {
            prompts[i].color = new Color(1, 1, 1, 0);
            prompts[i].gameObject.SetActive(false);
        }
    }

    void manualUpdate()
    {
        float input = moveAction.ReadValue<Vector2>().y;
        // Fade-in runs only while an active prompt is still below full opacity; once both are at
        // alpha 1 the block is skipped.
        if ((prompts[0].gameObject.activeInHierarchy && prompts[0].color != new Color(1,1,1,1)) || (prompts[1].gameObject.activeInHierarchy && prompts[1].color != new Color(1, 1, 1, 1)))
        {
            for(int i = 0; i<prompts.Length; i++)
            {
                if(prompts[i].gameObject.activeInHierarchy)
                {
                    prompts[i].color += new Color(0, 0, 0, promptFadeRate);
                    if (prompts[i].color.a >= 1)
                    {
                        prompts[i].color = new Color(1, 1, 1, 1);
                    }
                }
            }
        }
        // The flag is updated only after this check, so the stick must have been under 0.2 on an
        // earlier tick. After that, 0.8 up selects upTeleporter and -0.8 selects downTeleporter,
        // while 0.5 does nothing.
        if (StickVectorHasBeenNeutral)
        {
            if(input > 0.7)
            {
                Teleport(upTeleporter);
            }
            else if (input < -0.7)
            {
                Teleport(downTeleporter);
            }
        }
        if(Mathf.Abs(input) < 0.2)
        {
            StickVectorHasBeenNeutral = true;
        } 
    }

    void FadeOutPrompts()
    {
        // Keeps fading while any active prompt still has alpha; once none do, the else branch
        // hides them all and stops the repeating invoke started on exit.
        if ((prompts[0].gameObject.activeInHierarchy && prompts[0].color != new Color(1, 1, 1, 0)) || (prompts[1].gameObject.activeInHierarchy && prompts[1].color != new Color(1, 1, 1, 0)))
        {
            for (int i = 0; i < prompts.Length; i++)
            {
                if (prompts[i].gameObject.activeInHierarchy)
                {
                    prompts[i].color -= new Color(0, 0, 0, promptFadeRate);
                    if (prompts[i].color.a <= 0) 
                    { 
                        prompts[i].color = new Color(1,1,1,0);
                    }
                }
            }
        }
        else
        {
            for(int i =0; i < prompts.Length;i++)
            {
                prompts[i].color = new Color(1, 1, 1, 0);
                prompts[i].gameObject.SetActive(false) ;
            }
            CancelInvoke("FadeOutPrompts");
        }
    }


    private void Teleport(TeleporterScript destination)
    {
        //prevent null, prevent unvisited
        if (destination == null || !Singleton<globalStats>.Instance.visitedTeleporters.Contains(destination.ID)) return;

        // The achievement is recorded only when Steam has started; otherwise the teleport proceeds
        // without it.
        if (SteamManager.Initialized)
        {
            SteamUserStats.SetAchievement("ACH_TELEPORT");
            SteamUserStats.StoreStats();
        }

        // The coroutine runs on this component but works on the destination's fields. Its first
        // step clears the destination's entry flag before the player is moved there.
        StartCoroutine(destination.TeleGlitchFailsafe(player));

        Singleton<ZoneLoader>.Instance.LoadZone(destination.zone,false);
        // Keeps the player's position relative to the anchor. For example, a source anchor at
        // (0,0), a destination at (10,50) and a player at (1,2) put the player at (11,52).
        player.transform.position = player.transform.position - teleportPosition.position + destination.teleportPosition.position;
        player.cam.Translate(destination.teleportPosition.position-teleportPosition.position);

        
        // Passing the current alphas lets partly faded prompts continue at the destination instead
        // of restarting from zero.
        destination.activatePrompts(prompts[0].color.a, prompts[1].color.a);
    }


    /// <summary>
    /// Shows only prompts whose linked teleporter exists and has been visited, starting them at the
    /// given alpha.
    /// </summary>
    void activatePrompts(float upAlpha = 0, float downAlpha = 0)
    {
        if (upTeleporter != null && Singleton<globalStats>.Instance.visitedTeleporters.Contains(upTeleporter.ID))
        {
            prompts[0].gameObject.SetActive(true);
            prompts[0].color = new Color(1, 1, 1, upAlpha);
        }

        if (downTeleporter != null && Singleton<globalStats>.Instance.visitedTeleporters.Contains(downTeleporter.ID))
        {
            prompts[1].gameObject.SetActive(true);
            prompts[1].color = new Color(1, 1, 1, downAlpha);
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.gameObject.CompareTag("Player")) return;
        else 
        {
            hasEnteredSinceLastTp = true;

            // Returns early only when teleporters are locked and pickup while inactive is off; in
            // every other case the visit is recorded.
            if((globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.unlockTeleporters] == 0) && !PickUpCpWhileInactive) { return; }

            if (!Singleton<globalStats>.Instance.visitedTeleporters.Contains(ID)) { Singleton<globalStats>.Instance.visitedTeleporters.Add(ID); }
           
           
            // Input polling and prompts start only once the teleporter upgrade is unlocked.
            if (globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.unlockTeleporters] != 0)
            {
                player = collision.GetComponent<Movement>();

                //Begin Checking NOT only for if in range, but also checks for input
                InvokeRepeating("manualUpdate", 0, 0.02f);

                // Stops a fade-out still running from a recent exit so it does not fight the
                // fade-in.
                CancelInvoke("FadeOutPrompts");
                activatePrompts(prompts[0].color.a, prompts[1].color.a);
            }
                

        }

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.gameObject.CompareTag("Player")) return;
        else 
        { 
            CancelInvoke("manualUpdate");
            InvokeRepeating("FadeOutPrompts", 0, 0.02f);
            // Resetting here means the next entry again needs the stick centered before a teleport
            // can fire.
            StickVectorHasBeenNeutral = false;
        }

    }

    /// <summary>
    /// The listed objects are shown only if the upgrade is unlocked and at least one linked
    /// teleporter is visited; otherwise they are hidden.
    /// </summary>
    public void updateVisuals()
    {
        if(((upTeleporter != null && Singleton<globalStats>.Instance.visitedTeleporters.Contains(upTeleporter.ID)) || 
            (downTeleporter != null && Singleton<globalStats>.Instance.visitedTeleporters.Contains(downTeleporter.ID))))
        {
            if (globalStats.globalUpgradeDict[globalStats.globalUpgradeSet.unlockTeleporters]!=0)
            {
                for(int i = 0; i < objectsToDeactivateIfDisabled.Length; i++)
                {
                    objectsToDeactivateIfDisabled[i].SetActive(true);
                }
                
            }
            else
            {
                for (int i = 0; i < objectsToDeactivateIfDisabled.Length; i++)
                {
                    objectsToDeactivateIfDisabled[i].SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < objectsToDeactivateIfDisabled.Length; i++)
            {
                objectsToDeactivateIfDisabled[i].SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// Refreshes the teleporter's visuals whenever one of its renderers becomes visible to a
    /// camera.
    /// </summary>
    private void OnBecameVisible()
    {
        updateVisuals();
    }

    /// <summary>
    /// Waits three physics steps. If the player has not entered this trigger by then, it restarts
    /// itself, places the player at this transform and resets the camera lerp, repeating until an
    /// entry is seen.
    /// </summary>
    public IEnumerator TeleGlitchFailsafe(Movement newPlayer)
    {
        hasEnteredSinceLastTp = false;
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        if (!hasEnteredSinceLastTp)
        {
            StartCoroutine(TeleGlitchFailsafe(newPlayer));
            newPlayer.transform.position = transform.position;
            StartCoroutine(newPlayer.cam.TotallyResetLerp());
        }
    }
}
