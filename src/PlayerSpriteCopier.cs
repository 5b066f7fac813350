/*
 * Mirrors the player's sprite onto a second renderer every 0.02 s while this object is visible,
 * and hides that renderer otherwise.
 */
using UnityEngine;

public class PlayerSpriteCopier : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer playerSprite;
    [SerializeField]
    SpriteRenderer sr;
    [SerializeField]
    float spriteOffset;

    void updateSprite()
    {
        sr.sprite = playerSprite.sprite;
        // Multiplying by the parent's x scale carries a horizontal flip over to the copy's scale
        // and offset.
        sr.transform.localScale = new Vector2(playerSprite.transform.parent.localScale.x * playerSprite.transform.localScale.x, playerSprite.transform.localScale.y);
        sr.transform.localPosition = new Vector2(playerSprite.transform.parent.localScale.x * spriteOffset, 0);
    }

    void OnBecameVisible()
    {
        InvokeRepeating("updateSprite", 0, 0.02f);
        sr.gameObject.SetActive(true);
    }

    void OnBecameInvisible()
    {
        CancelInvoke("updateSprite");
        sr.gameObject.SetActive(false);
    }
}
