/*
 * Adds a step-up offset to this transform's local position, then eases the offset back to zero
 * each frame.
 */
using UnityEngine;

public class StepUpAnimationScript : MonoBehaviour
{
    public int StepUpLerp = 12;
    public int StepUpFlatRate = 8;

    public void onSteppedUp(Vector3 StepUpAmount)
    {
        transform.localPosition += StepUpAmount;
    }

    void Update()
    {
        if(transform.localPosition.y!=0)
        {
            // Lerp removes a share of the offset each frame, and MoveTowards then makes it
            // actually reach zero instead of closing in forever.
            transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, Time.deltaTime*StepUpLerp);
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, Time.deltaTime * StepUpFlatRate);
        }
    }

    
}
