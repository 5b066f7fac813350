/*
 * Turns on the player's light at a huge radius, then shrinks it toward the player's lightRadius
 * through a repeated invoke every 0.02 seconds, stopping once within 0.1.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class LightLerper : MonoBehaviour
{
    [SerializeField]
    private Light2D playerLight;

    [SerializeField]
    private Movement player;

    private bool ActivatingLightMode;

    private float radiusTarget;
    public void activateLight()
    {
        playerLight.enabled = true;
        playerLight.pointLightOuterRadius = 8000f;
        radiusTarget = player.lightRadius;
        ActivatingLightMode = true;
        InvokeRepeating("updateLightLerp", .02f, .02f);

    }

    public void deactivateLight()
    {

    }

    private void updateLightLerp()
    {

        // Each step closes 2% of the remaining gap: from 8000 to a radius of 5, that takes about
        // 560 steps, roughly 11 seconds.
        playerLight.pointLightOuterRadius = Mathf.Lerp(playerLight.pointLightOuterRadius, radiusTarget, .02f); //radius lerps to player radius
        if (Mathf.Abs(playerLight.pointLightOuterRadius - radiusTarget) <= .1)
        {
            playerLight.pointLightOuterRadius = radiusTarget;
            ActivatingLightMode = false;
            CancelInvoke("updateLightLerp");
        }
    }
}
