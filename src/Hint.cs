using UnityEngine;

namespace utils
{
}

/// <summary>
/// An icon in the lock-up game's list of things to do. It shows the item's sprite
/// and is marked once the item has been dealt with.
/// </summary>
public class Hint : MonoBehaviour
{
	[SerializeField]
	private Color foundColor = new Color(1f, 1f, 1f, 0.4f);

	// The colliders of the item this hint stands for.
	[HideInInspector]
	public BoxCollider2D[] itemCols;

	public void setUpHint(Sprite sprite)
	{
		SpriteRenderer icon = GetComponent<SpriteRenderer>();
		icon.sprite = sprite;
		icon.color = Color.white;
	}

	public void setToFound()
	{
		GetComponent<SpriteRenderer>().color = foundColor;
	}
}
