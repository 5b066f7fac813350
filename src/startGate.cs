/*
 * In each physics step the player is inside, calls startTracking on the nearest courseScript from
 * the parent upward and stores this gate's reset point on the player.
 */
using UnityEngine;

public class startGate : MonoBehaviour
{
    [SerializeField] private GameObject resetPoint;
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            transform.parent.GetComponentInParent<courseScript>().startTracking(collision.gameObject);
            collision.GetComponent<Movement>().courseResetPoint = resetPoint.transform.position;
        }
    }
}
