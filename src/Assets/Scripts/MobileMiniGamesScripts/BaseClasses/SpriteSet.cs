using UnityEngine;

/// <summary>
/// A named set of sprites, one animation of a SimpleSpriteSet.
/// </summary>
[System.Serializable]
public class SpriteSet
{
	[SerializeField] private string setName;
	[SerializeField] private Sprite[] sprites;

	public string SetName
	{
		get { return setName; }
	}

	public int SetLength
	{
		get { return sprites.Length; }
	}

	public Sprite this[int index]
	{
		get { return sprites[index]; }
	}
}
