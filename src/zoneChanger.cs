using UnityEngine;

public class zoneChanger : MonoBehaviour
{
    /// <summary>
    /// Set in the Inspector and passed unchanged to LoadZone.
    /// </summary>
    [SerializeField] int zoneToLoad;

    /// <summary>
    /// Any collider entering loads the zone; nothing filters by tag or layer.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        Singleton<ZoneLoader>.Instance.LoadZone(zoneToLoad, false);
    }
}
