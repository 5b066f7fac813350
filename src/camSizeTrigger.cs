/*
 * When the player enters, this sets the camera's target size; cameraMover then eases toward it.
 */
using UnityEngine;

public class camSizeTrigger : MonoBehaviour
{
    [SerializeField]
    float size;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.GetComponent<Movement>().cam.GetComponent<cameraMover>().newCamSize(size);
        }
    }
}
