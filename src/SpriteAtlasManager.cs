/*
 * At Start, fetches the sprite named spriteName from spriteAtlas and assigns it to this object's
 * SpriteRenderer.
 */
using UnityEngine;
using UnityEngine.U2D;

public class SpriteAtlasManager : MonoBehaviour
{
    public SpriteAtlas spriteAtlas;
    public string spriteName;

    [HideInInspector]
    public SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = spriteAtlas.GetSprite(spriteName);
    }

}
