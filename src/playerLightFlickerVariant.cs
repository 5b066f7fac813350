using UnityEngine;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Flickers the attached 2D light upward from just under its starting intensity using Perlin noise.
/// </summary>
[RequireComponent(typeof(Light2D))]
public class playerLightFlickerVariant : MonoBehaviour
{
    [SerializeField] private float flickerIntensity = 1.5f;
    [SerializeField] private float flickerSpeed = 10;
    private Light2D light2D;
    private Movement player;
    private float seed;
    private float minIntensity;
    // Start is called before the first frame update
    void Start()
    {
        //Get the component and a random seed value
        light2D = GetComponent<Light2D>();
        player = GetComponent<Movement>();
        // The flicker only raises intensity from this base, just under the light's original level.
        minIntensity = light2D.intensity - 0.1f;
        // A random offset per light keeps several flickers from moving in step.
        seed = Random.Range(0, 100);
    }

    private void LateUpdate()
    {
        // With flickerIntensity 1.5, noise 0 to 1 scales the base by 1 to 2.5.
        light2D.intensity = minIntensity *(1 + (Mathf.PerlinNoise1D(Time.time * flickerSpeed + seed) * flickerIntensity));
    }
}
