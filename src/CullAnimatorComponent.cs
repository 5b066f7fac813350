/*
 * Keeps this object's Animator disabled from Start onward, except while a renderer on this object
 * is visible to some camera.
 */
using UnityEngine;

public class CullAnimatorComponent : MonoBehaviour
{
    private Animator anim;

    private void Start()
    {
        anim = GetComponent<Animator>();
        anim.enabled = false;
    }

    private void OnBecameVisible()
    {
        anim.enabled = true;
    }

    private void OnBecameInvisible()
    {
        anim.enabled = false;
    }
}
