/*
 * Keeps a fixed pool of floating text objects, created in Start under this object, and animates
 * the active ones itself instead of giving each one its own script. spawnNewFloatingNumber pops an
 * inactive entry, gives it a random spin, drift, drag and lifetime, and adds it to activeTexts.
 * FixedUpdate moves, spins and shrinks every active entry, and once its lifetime runs out it hides
 * the entry and pushes it back on the stack. Start must run before any spawn, because the stack is
 * empty until then.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

// simple class designed to consolidate all floating numbers into a single gameObject that controls them all
public class FloatingNumberScript : Singleton<FloatingNumberScript>
{
    // Start is called before the first frame update
    void Start()
    {
        // Each entry caches the object, its transform and its text component, so the per-step loop
        // never has to call GetComponent.
        TextReferenceCache currCache;
        for (int i = 0; i < defaultPoolSize; i++)
        {
            currCache = new TextReferenceCache();
            currCache.gameObject = Instantiate(floatingTextPrefab, transform);
            currCache.transform = currCache.gameObject.transform;
            currCache.textMesh = currCache.gameObject.GetComponent<TMP_Text>();
            inactiveTextInPool.Push(currCache);
            currCache.gameObject.SetActive(false);
        }
    }

    public void spawnNewFloatingNumber(Tuple<string, Color> textData, float sizeMult, Vector3 position, bool compBoosted = false)
    {
        // Pool size is fixed by Start, so with all 200 texts active at once the number is skipped.
        if (!ActuallySpawnText || inactiveTextInPool.Count == 0) {
            return;
        }

        TextReferenceCache curr = inactiveTextInPool.Pop();
        curr.gameObject.SetActive(true);
        curr.transform.position = position;
        curr.transform.eulerAngles = Vector3.zero;
        // Only x and y are given; converting the Vector2 to the Vector3 localScale leaves z at 0.
        curr.transform.localScale = new Vector2(sizeMult, sizeMult);
        // Stored so the shrink in FixedUpdate always scales from the spawn size rather than from
        // the current size.
        curr.startingScale = curr.transform.localScale;
        curr.angularVelocity = UnityEngine.Random.Range(-ANGULAR_VELOCITY_MAX, ANGULAR_VELOCITY_MAX);
        // FixedUpdate adds this velocity to the position each fixed step without multiplying by
        // time, so these ranges are world units per step.
        curr.linearVelocity = new Vector2(UnityEngine.Random.Range(-HORIZONTAL_VMAX, HORIZONTAL_VMAX),
            UnityEngine.Random.Range(VERTICAL_VMIN, VERTICAL_VMAX));

        // Drag is randomised below its maximum; for example, ANGULAR_DRAG 0.1 gives a drag between
        // 0.02 and 0.1.
        curr.angularDrag = UnityEngine.Random.Range(ANGULAR_DRAG * 0.2f, ANGULAR_DRAG);
        curr.linearDrag = UnityEngine.Random.Range(LINEAR_DRAG * 0.3f, LINEAR_DRAG);
        curr.textMesh.text = textData.Item1;
        curr.textMesh.color = textData.Item2;
        if (compBoosted) {
            curr.textMesh.text += "!";
        }

        // Lifetime varies by up to 10% either way; for example, a base of 1 gives 0.9 to 1.1.
        curr.Lifetime = baseTextLifetime + UnityEngine.Random.Range(-baseTextLifetime * 0.1f, baseTextLifetime * 0.1f);
        curr.timeActive = 0;
        activeTexts.Add(curr);
    }

    private void FixedUpdate()
    {
        for(int i = 0; i < activeTexts.Count; i++)
        {
            var curr = activeTexts[i];
            curr.transform.position += curr.linearVelocity;
            curr.transform.eulerAngles += new Vector3(0, 0, (curr.angularVelocity));
            // Each step multiplies the speed by (1 - step * drag), so it decays geometrically;
            // with drag 0.5 and a step of 0.02, linear speed is multiplied by 0.99 per step.
            curr.angularVelocity *= (1f - Time.fixedDeltaTime * curr.angularDrag);
            curr.linearVelocity *= (1f - Time.fixedDeltaTime * curr.linearDrag);
            #region easeOutExpo scaling
            // fixedScale runs from 1 at spawn to 0 at the end of the lifetime, and 1 - 2^(-10x)
            // keeps the text near full size until the end: it is 1 at spawn, 0.96875 at half life
            // and 0 at the end.
            var fixedScale = 1f - (curr.timeActive / curr.Lifetime);
            curr.transform.localScale = (curr.startingScale * (fixedScale == 1 ? 1 : 1f - MathF.Pow(2, -10f * fixedScale)));
            #endregion
            curr.timeActive += Time.fixedDeltaTime;
            if(curr.timeActive >= curr.Lifetime)
            {
                textsToMakeInactive.Add(curr);
            }
            // TextReferenceCache is a struct, so curr is a copy, and it must be written back or
            // the new velocities and time are lost.
            activeTexts[i] = curr;
        }
        if (textsToMakeInactive.Count != 0) {
            // Walks backwards so that removing entries does not shift the ones not yet visited.
            for (int i = textsToMakeInactive.Count - 1; i >= 0; i--) {
                activeTexts.Remove(textsToMakeInactive[i]);
                inactiveTextInPool.Push(textsToMakeInactive[i]);
                textsToMakeInactive[i].gameObject.SetActive(false);
                textsToMakeInactive.Remove(textsToMakeInactive[i]);
            }
        }
    }
    /// <summary>
    /// Value type that holds one pooled text's cached references and motion state; any changed copy
    /// has to be stored back into its list.
    /// </summary>
    struct TextReferenceCache
    {
        public TMP_Text textMesh;
        public GameObject gameObject;
        public Transform transform;
        public Vector2 startingScale;
        public float angularVelocity;
        public Vector3 linearVelocity;

        public float angularDrag;
        public float linearDrag;
        public float timeActive;
        public float Lifetime;
    }

    [SerializeField] private GameObject floatingTextPrefab;

    /// <summary>
    /// defaultPoolSize is a const, so it can size these collections in field initialisers.
    /// </summary>
    private Stack<TextReferenceCache> inactiveTextInPool = new Stack<TextReferenceCache>(defaultPoolSize);
    private List<TextReferenceCache> activeTexts = new List<TextReferenceCache>(defaultPoolSize);
    private List<TextReferenceCache> textsToMakeInactive = new List<TextReferenceCache>(20);
    [SerializeField]private const int defaultPoolSize = 200;
    //used to calculate random angular velocity for numbers to spin when they spawn
    [SerializeField] private float ANGULAR_VELOCITY_MAX = 0.5f;
    //used to calculate movement for numbers to have when they spawn
    [SerializeField] private float HORIZONTAL_VMAX = 2f;
    [SerializeField] private float VERTICAL_VMAX = 5f;
    [SerializeField] private float VERTICAL_VMIN = 1f;
    [SerializeField] private float ANGULAR_DRAG = 0.1f;
    [SerializeField] private float LINEAR_DRAG = 0.5f;
    /// <summary>
    /// Public switch; while it is false, spawn requests are dropped, but texts already active keep
    /// animating.
    /// </summary>
    public bool ActuallySpawnText = true;

    //how long any time lasts
    [SerializeField] private float baseTextLifetime;
}
