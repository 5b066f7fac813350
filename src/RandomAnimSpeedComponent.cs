/*
 * On start, picks a random Animator speed between the two bounds and a random start phase. Broken
 * variants also get RandomState 1, 2 or 3, since the integer maximum is exclusive.
 */
using Unity.Mathematics;
using UnityEngine;

public class RandomAnimSpeedComponent : MonoBehaviour
{
    [SerializeField]
    float lowerSpeed;
    [SerializeField]
    float HigherSpeed;
    [SerializeField]
    bool isBroken;

    void Start()
    {
        GetComponent<Animator>().speed = UnityEngine.Random.Range(lowerSpeed, HigherSpeed);
        GetComponent<Animator>().ForceStateNormalizedTime(UnityEngine.Random.Range(0f, 1f));
        if (isBroken)
        {
            GetComponent<Animator>().SetInteger("RandomState", UnityEngine.Random.Range(1, 4));
        }
    }
}
