using UnityEngine;

public class FlywheelAnimController : MonoBehaviour
{
    [SerializeField]
    private float animSpeed;

    // Start is called before the first frame update
    void Start()
    {
        // Multiplier on the Animator's playback rate: 1 is normal speed, 0 freezes it. It needs an
        // Animator on this object.
        GetComponent<Animator>().speed = animSpeed;
    }
}
