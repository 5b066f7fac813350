/*
 * Makes a 2D light flicker by sampling Perlin noise each frame; one sample scales both intensity
 * and outer radius above their minimums, offset by a per-instance random seed.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.Universal;

[RequireComponent(typeof(Light2D))]
public class LightFlicker : MonoBehaviour
{
    private Light2D light2D;

    [SerializeField]
    private float flickerIntensity = 3;

    [SerializeField]
    private float flickerSpeed = 10;

    private float seed;
    [SerializeField]
    public float minIntensity;

    [SerializeField]
    public float minRadius;

    private void Start()
    {
        light2D = GetComponent<Light2D>();
        seed = UnityEngine.Random.Range(0, 100);
    }

    private void LateUpdate()
    {
        light2D.intensity = minIntensity * (1 + Mathf.PerlinNoise1D(Time.time * flickerSpeed + seed) * flickerIntensity);
        // Uses the same noise value as intensity, scaled by 1/20: noise 0.5 with flickerIntensity
        // 3 gives minRadius × 1.075.
        light2D.pointLightOuterRadius = minRadius * (1 + Mathf.PerlinNoise1D(Time.time * flickerSpeed + seed) * flickerIntensity/20);
    }
}
