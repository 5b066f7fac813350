/*
 * Produces a decaying noise offset for camera shake: AddShake loads shake settings, directly or
 * from a named preset, and DoShake, called each frame, decays the strength and returns the current
 * offset for the caller to apply.
 */
using System.Collections.Generic;
using UnityEngine;

public class CamShake : Singleton<CamShake>
{
    private class ShakePreset
    {
        public float amount;
        public float magnitude;
        public float period;
        public float decayMultiplier;

        public ShakePreset(float amount, float magnitude, float period, float decayMultiplier)
        {
            this.amount = amount;
            this.magnitude = magnitude;
            this.period = period;
            this.decayMultiplier = decayMultiplier;
        }
    }
    #region VARIABLE DECLARATIONS

	public enum SHAKE_POWER
	{
		Dash
	}

	[SerializeField]
	ShakePreset[] shakePresetSet;

    float shakeAmount = 0f;
	[Header("Camera Shake")]
	float shakeMagnitude = 1f;
	float shakePeriod = 1f;
	float shakeDecayMultiplier = 1f;

    Dictionary<SHAKE_POWER, ShakePreset> shakePresets;

    Vector3 shakeOffset;

    #endregion
    private void Awake()
    {
        base.Awake();
        shakePresets = new Dictionary<SHAKE_POWER, ShakePreset>()
        {
            { SHAKE_POWER.Dash, new ShakePreset(amount: 1.9f, magnitude: 1, period: 12, decayMultiplier: 3.5f) },
        };
    }
    public Vector3 DoShake()
    {
        if (shakeAmount > 0)
        {
            shakeAmount = Mathf.Max(0f, shakeAmount - Time.deltaTime * shakeDecayMultiplier);

            // Strength falls linearly but the offset scales with its square; the Dash preset
            // starts at 1.9² × 1 = 3.61 and reaches zero after 1.9 / 3.5 ≈ 0.54 seconds.
            float v = shakeMagnitude * (shakeAmount * shakeAmount);

            // Perlin rows 0 and 1 give the two axes unrelated motion, and 2x − 1 centres the
            // sample on zero.
            shakeOffset.y = v * (2f * Mathf.PerlinNoise(Time.time * shakePeriod, 0f) - 1f);
            shakeOffset.x = v * (2f * Mathf.PerlinNoise(Time.time * shakePeriod, 1f) - 1f);
        }

        return shakeOffset;
    }
    public void AddShake(SHAKE_POWER preset, bool overwrite = false)
	{
		var shakePreset = shakePresets[preset];

		AddShake(amount: shakePreset.amount, magnitude: shakePreset.magnitude, period: shakePreset.period, decayMultiplier: shakePreset.decayMultiplier, overwrite: overwrite);
	}


	public void AddShake(float amount, float magnitude, float period, float decayMultiplier, bool overwrite = false)
	{
		// A running shake is kept unless overwrite is set, so new calls cannot restart or replace
		// it.
		if ( shakeAmount > 0f && !overwrite )
		{
			return;
		}

		shakeMagnitude = magnitude;
		shakePeriod = period;
		shakeDecayMultiplier = decayMultiplier;
		shakeAmount = amount;
	}



}
