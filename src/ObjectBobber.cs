/*
 * Bobs objectToBob up and down on a sine wave around its remembered start position. The phase uses
 * unscaled time, and a random phase is picked on each enable so that copies do not move in step.
 */
using UnityEngine;

public class ObjectBobber : MonoBehaviour
{
    [SerializeField]
    Transform objectToBob;

    [SerializeField]
    float bobMultiplier, bobRate;
    
    Vector3 originalPos = Vector2.zero;
    float rand;

    void FixedUpdate()
    {
        objectToBob.localPosition = originalPos + new Vector3(0, Time.deltaTime * (bobMultiplier * 6) * Mathf.Sin((rand + Time.unscaledTime) * bobRate));
    }

    private void OnEnable()
    {
        if (originalPos == Vector3.zero)
        {
            originalPos = this.transform.localPosition;
        }
        else
        {
            this.transform.localPosition = originalPos;
        }
        rand = Random.Range(0f, 3.14f);
    }
}
