/*
 * Toggles two sets of tilemaps so only one colour is solid at a time. swapBlocks handles the
 * active set first: colliders on, full colour, sorting order 6. It then greys out the other set,
 * turning its colliders off and sorting it at -4.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;

public class colouredBlockSwapper : Singleton<colouredBlockSwapper>
{
    [SerializeField] private GameObject[] orange;
    [SerializeField] private GameObject[] blue;
    public bool isBlueActive;

    void Start() { }

    public void swapBlocks(bool BlueActive)
    {
        isBlueActive = BlueActive;
        GameObject[][] defOrderingBlockArrays;

        // The chosen array goes first, so the first loop makes it solid and visible.
        if (BlueActive)
        {
            defOrderingBlockArrays = new [] { blue, orange };
        }
        else
        {
            defOrderingBlockArrays = new [] { orange, blue };
        }

        foreach (GameObject block in defOrderingBlockArrays[0])
        {
            block.GetComponent<TilemapCollider2D>().enabled = true;
            // Reading .material gives each renderer its own material instance, so the opacity
            // change stays on this tilemap.
            block.GetComponent<TilemapRenderer>().material.SetFloat("_Opacity", 0);
            block.GetComponent<Tilemap>().color = new Color(1 , 1, 1, 1f);
            block.GetComponent<TilemapRenderer>().sortingOrder = 6;
        }
        foreach (GameObject block in defOrderingBlockArrays[1])
        {
            block.GetComponent<TilemapCollider2D>().enabled = false;
            block.GetComponent<TilemapRenderer>().material.SetFloat("_Opacity", 1);
            // Grey at 0.35 brightness and 75% alpha, drawn behind the active set, marks the blocks
            // without colliders.
            block.GetComponent<Tilemap>().color = new Color(.35f , .35f, .35f, .75f);
            block.GetComponent<TilemapRenderer>().sortingOrder = -4;
        }
    }
}
