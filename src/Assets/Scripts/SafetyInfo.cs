/*
 * Swaps three notice-board poster sprites for the ones held by NoticeBoardMessageManager, skipping
 * any that are missing. Each renderer is rescaled so that a differently sized texture fills the
 * area of the sprite it replaces.
 */
using UnityEngine;

public class SafetyInfo : MonoBehaviour
{

    [SerializeField]
    private SpriteRenderer smallPoster1;

    [SerializeField]
    private SpriteRenderer smallPoster2;

    [SerializeField]
    private SpriteRenderer largePoster;

    // Use this for initialization
    void Start()
    {
        if (SpriteFound(NoticeBoardMessageManager.Instance.SmallPoster1))
        {
            setupSprite(smallPoster1, NoticeBoardMessageManager.Instance.SmallPoster1);
        }
        
        if (SpriteFound(NoticeBoardMessageManager.Instance.SmallPoster2))
        {
            setupSprite(smallPoster2, NoticeBoardMessageManager.Instance.SmallPoster2);
        }
        
        if (SpriteFound(NoticeBoardMessageManager.Instance.LargePoster1))
        {
            setupSprite(largePoster, NoticeBoardMessageManager.Instance.LargePoster1);
        }
    }

    private bool SpriteFound(Sprite sprite)
    {
        // A texture of exactly 8 by 8 pixels counts the same as no sprite, so the renderer keeps
        // its current one.
        if (sprite == null || (sprite.texture.width == 8 && sprite.texture.height == 8))
        {
            return false;
        }
        
        return true;

    }

    private void setupSprite(SpriteRenderer renderer, Sprite sprite)
    {
        float newWidth;
        float newHeight;
        float newRatioH;
        float newRatioW;

        Vector3 newScale;

        if (sprite.texture.width == renderer.sprite.texture.width && sprite.texture.height == renderer.sprite.texture.height)
        {
            renderer.sprite = sprite;
            return;
        }

        float originalWidth = renderer.sprite.texture.width;
        float originalHeight = renderer.sprite.texture.height;

        renderer.sprite = sprite;

        newWidth = sprite.texture.width;
        newHeight = sprite.texture.height;

        // Scale factors are old size over new size per axis. Replacing a 512 by 256 texture with
        // 1024 by 256 halves the x scale and keeps y, so the poster covers the same area if both
        // sprites use the same pixels per unit.
        newRatioW = originalWidth / newWidth;
        newRatioH = originalHeight / newHeight;

        Vector3 tr = renderer.transform.localScale;

        newScale = new Vector3(tr.x * newRatioW, tr.y * newRatioH, tr.z);

        renderer.transform.localScale = newScale;

    }

    // Update is called once per frame
    void Update()
    {

    }
}
