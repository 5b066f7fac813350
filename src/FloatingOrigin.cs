using UnityEngine;

/// <summary>
/// Keeps the player near the world origin. Once the player is farther out than the threshold, every
/// root object is moved back by the player's offset and currentOrigin grows by that shift, so a
/// point stored as position minus currentOrigin stays valid across shifts.
/// </summary>
public class FloatingOrigin : Singleton<FloatingOrigin>
{
    [SerializeField]
    private float threshold = 10000f;
    /// <summary>
    /// The total shift applied to the world so far.
    /// </summary>
    public Vector3 currentOrigin;
    private Transform player;
    private cameraMover cam;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        cam = FindFirstObjectByType<cameraMover>();
    }

    void LateUpdate()
    {
        if (((Vector2)player.position).magnitude > threshold)
        {
            // Only x and y are shifted, so depth ordering is untouched.
            Vector3 shift = -(Vector2)player.position;
            // The camera is left to cameraMover.Translate, which moves it and its lerp tracker.
            foreach (Transform t in FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.None))
            {
                if (t.parent == null && t != cam.transform.root)
                {
                    t.position += shift;
                }
            }
            currentOrigin += shift;
            cam.Translate(shift);
            foreach (backgroundScroller bg in FindObjectsByType<backgroundScroller>(FindObjectsInactive.Include, FindObjectsSortMode.None))
            {
                bg.Translate(shift);
            }
        }
    }
}
