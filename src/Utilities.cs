/*
 * Shared helpers on a singleton: ObjectLerp moves a transform's local position to a target over
 * roughly 1/rate seconds in a coroutine on this object, and Factorial returns f! recursively as a
 * double.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Utilities : Singleton<Utilities>
{
    public void ObjectLerp(Transform itemToLerp, Vector2 to, float rate)
    {
        StartCoroutine(LerpRoutine());
        IEnumerator LerpRoutine()
        {
            float progress = 0;
            // The start point is captured once, and assigning a Vector2 sets local z to 0.
            Vector2 from = itemToLerp.localPosition;
            // Lerp clamps progress, so the last frame lands exactly on the target. A rate of 2,
            // for example, takes about 0.5 s.
            while (progress <= 1)
            {
                progress += rate * Time.deltaTime;
                itemToLerp.localPosition = Vector2.Lerp(from, to, progress);
                yield return new WaitForEndOfFrame();
            }
        }

    }

    public double Factorial(int f)
    {
        if (f == 0)
        {
            return 1;
        }
        else
        {
            return f * Factorial(f-1);
        }
        
    }
}
