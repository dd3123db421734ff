/*
 * Downloads an image from path when the object starts and shows it on this object's SpriteRenderer
 * as one sprite covering the whole texture.
 */
using UnityEngine;
using System.Collections;

public class SetTextureFromURL : MonoBehaviour
{

    [SerializeField]
    private string path;

    // Use this for initialization
    IEnumerator Start()
    {
        WWW www = new WWW(path);
        yield return www;
        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        Rect spriteRect = new Rect(0, 0, www.texture.width, www.texture.height);
        int pixelsPerUnit = 100;
        // A (0, 0) pivot anchors the sprite at its bottom-left corner; at 100 pixels per unit a
        // 200-pixel-wide image is 2 units wide.
        Vector2 pivotPoint = new Vector2(0, 0);

        Sprite sprite = Sprite.Create(www.texture, spriteRect, pivotPoint, pixelsPerUnit);

        Debug.Log(pivotPoint);

        renderer.sprite = sprite;
        www.Dispose();
    }


    // Update is called once per frame
    void Update()
    {

    }
}
