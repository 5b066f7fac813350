/*
 * Each late frame places the object between its parent and the camera: on each axis a
 * parallaxEffect of 0 keeps it on the parent, and 1 keeps it on the camera.
 */
using UnityEngine;

public class ParallaxController : MonoBehaviour
{
    public Vector3 startpos;
    public GameObject cam;
    public Vector2 parallaxEffect;
    void LateUpdate()
    {
        startpos = transform.parent.position;
        float distancex = (startpos.x - cam.transform.position.x) * parallaxEffect.x;
        float distancey = (startpos.y - cam.transform.position.y) * parallaxEffect.y;

        transform.position = new Vector3(startpos.x - distancex, startpos.y - distancey, transform.position.z);
    }
}
