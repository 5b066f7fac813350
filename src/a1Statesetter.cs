/*
 * Any collider entering this trigger sets the global currentA1State to the configured state.
 */
using UnityEngine;
using static globalStats;

public class a1Statesetter : MonoBehaviour
{
    [SerializeField]
    private area1states state;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        globalStats.Instance.currentA1State = state;
    }
}
