/*
 * At Start, builds a map from each sprite in playerSprites to its array index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class playerSpriteLookup : MonoBehaviour
{
    public Sprite[] playerSprites;
    public Dictionary<Sprite, int> lookup = new Dictionary<Sprite, int>();

    private void Start()
    {
        for(int i = 0;i < playerSprites.Length; i++)
        {
            // A sprite listed twice makes Add throw.
            lookup.Add(playerSprites[i], i);
         }
    }
}
