/*
 * Objects ZoneLoader switches on and off along with this zone.
 */
using UnityEngine;

public class ZoneDisableLoadList : MonoBehaviour
{
    public GameObject[] toLoad;
}
