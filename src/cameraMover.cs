/*
 * Moves the main camera in every LateUpdate. A lagged point trails the player, and the player's
 * horizontal lead over it pushes the view ahead. In auto mode the camera follows this look-ahead
 * point. Otherwise it eases toward a target object, optionally mixed per axis with the follow
 * point. Size eases toward camSize, shake is added last, and the position is rounded to whole
 * units at z -100. Other scripts steer it through newTarget, newCamSize and NewPlayersetOffset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class cameraMover : MonoBehaviour
{
    public GameObject target;
    public bool isAutoMode = true;
    public float camSize = 512;
    [SerializeField]
    public Vector3 defaultoffset;
    public Vector3 cameraOffset;
    [SerializeField]
    private float lerpSpeed;
    private CamShake camShaker;
    private Vector3 lerpedPos;
    [SerializeField]
    private Transform player;
    private Movement playerScript;
    //PlayerFollowCam parameters
    private Vector2 playerToFocusAreaRatio;

    private Vector2 PlayerFollowCamPos;
    private Vector3 playerSetOffset;
    private bool ignorePlayerFallingLookahead = false;
    public float flatFollowSpeed;//velocity agnostic 
    void Awake()
    {
        cameraOffset = defaultoffset;
        camShaker = GetComponent<CamShake>();
        playerScript = player.GetComponent<Movement>();
    }

    public void setup(Vector2 _camPos, float _camSize)
    {
        // Snaps position and size at once, with no easing.
        transform.position = _camPos;
        lerpedPos = _camPos;

        newCamSize(_camSize);
        Camera.main.orthographicSize = _camSize;


    }

    /// <summary>
    /// Shifts the camera and the lagged point together, so a world shift is not read as player
    /// motion and the look-ahead does not jump.
    /// </summary>
    public void Translate(Vector3 translation)
    {
        transform.position += translation;
        lerpedPos += translation;
    }



    void LateUpdate()
    {
        //Offset from player because camera keeps breaking

        float dt = Time.unscaledDeltaTime;
        if(playerScript.pauseMenu.menuOpen)
        {
            // While the pause menu is open, dt is zero and every lerp and move holds still.
            // Otherwise unscaled time keeps the camera moving whatever the time scale.
            dt = 0;
        }

        // Size eases at a quarter of the position lerp speed.
        Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, camSize, dt * (lerpSpeed / 4));

        lerpedPos = Vector2.Lerp(lerpedPos, player.position, (dt) * lerpSpeed);
        lerpedPos = Vector2.MoveTowards(lerpedPos, player.position, (dt) * flatFollowSpeed);

        // Look-ahead is 1.75 times the player's horizontal lead over the lagged point; e.g. player
        // x 100 and lagged x 96 gives 107.
        Vector3 flatPlayerPos = new Vector2(player.position.x+1.75f*(player.position.x - lerpedPos.x),//look ahead horizon - side to side
                player.position.y + playerSetOffset.y);

        PlayerFollowCamPos = Vector2.Lerp(transform.position, flatPlayerPos, dt * lerpSpeed);
        PlayerFollowCamPos = Vector2.MoveTowards(PlayerFollowCamPos, flatPlayerPos, dt * flatFollowSpeed);
        Debug.DrawLine(flatPlayerPos, player.position);




        if (isAutoMode)//player follow mode
        {
            transform.position = PlayerFollowCamPos;
        }
        else
        {
            // A zero ratio means no focus blend. Otherwise each axis mixes target and follow
            // positions: 0 keeps the target, 1 uses the follow point, 0.5 sits halfway.
            if (playerToFocusAreaRatio != Vector2.zero)
            {
                Vector2 lerpedTargetPos;
                if (ignorePlayerFallingLookahead)
                {
                    lerpedTargetPos = Vector2.Lerp(transform.position, target.transform.position, (dt) * lerpSpeed);
                }
                else
                {
                    lerpedTargetPos = Vector2.Lerp(transform.position, target.transform.position + playerSetOffset, (dt) * lerpSpeed);
                }
                transform.position = new Vector2(
                    Mathf.Lerp(lerpedTargetPos.x, PlayerFollowCamPos.x, playerToFocusAreaRatio.x),
                    Mathf.Lerp(lerpedTargetPos.y, PlayerFollowCamPos.y, playerToFocusAreaRatio.y));
            }
            else
            {
                Vector2 newtargetPos = Vector2.Lerp(transform.position, target.transform.position + cameraOffset, (dt) * lerpSpeed);

                transform.position = newtargetPos;
            }
        }


        transform.position += camShaker.DoShake();
        transform.position = new Vector3(Mathf.Round(transform.position.x), Mathf.Round(transform.position.y),-100);//pixel filtering lmho lol
    }

    public IEnumerator TotallyResetLerp()
    {
        yield return new WaitForEndOfFrame();
        // Snaps camera and lagged point onto the player after the frame ends, dropping any easing
        // in progress.
        transform.position = player.position;
        lerpedPos = player.position;
    }


    public void newTarget(GameObject newtarget,Vector3 newOffset, bool newIsAutoMode, Vector2 newPlayerToFocusAreaRatio, bool ignorePlayerLookahead = false)
    {
        target = newtarget;
        cameraOffset = newOffset;
        isAutoMode = newIsAutoMode;
        playerToFocusAreaRatio = newPlayerToFocusAreaRatio;
        ignorePlayerFallingLookahead = ignorePlayerLookahead;
    }


    public void NewPlayersetOffset(Vector3 newOffset)
    {
        playerSetOffset = newOffset;
    }

    public void newCamSize(float newCamSize)
    {
        camSize = newCamSize;
    }

    internal void playerRespawned(Vector2 newPlayerPos)
    {
        lerpedPos = newPlayerPos;
    }
}
