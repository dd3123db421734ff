using UnityEngine;

/// <summary>
/// A see-through copy of a dragged item, shown where the item has to go.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class ItemGhost : MonoBehaviour
{
	[SerializeField]
	private Color ghostColor = new Color(1f, 1f, 1f, 0.5f);

	public void setSprite(Sprite sprite, Transform item, Vector3 targetPosition, bool matchRotation, float scale)
	{
		SpriteRenderer r = GetComponent<SpriteRenderer>();
		r.sprite = sprite;
		r.color = ghostColor;
		r.enabled = true;
		transform.position = new Vector3(targetPosition.x, targetPosition.y, transform.position.z);
		transform.localScale = item.localScale * scale;
		if (matchRotation)
		{
			transform.rotation = item.rotation;
		}
	}

	public void hideSprite()
	{
		GetComponent<SpriteRenderer>().enabled = false;
	}
}
