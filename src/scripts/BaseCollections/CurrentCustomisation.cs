/*
 * Holds the chosen item name and colour for the skin, head, top and bottom slots; names start
 * empty.
 */
using UnityEngine;

public class CurrentCustomisation
{
	public string NameOfSkinItem = string.Empty;
	public string NameOfHeadItem = string.Empty;
	public string NameOfTopItem = string.Empty;
	public string NameOfBottomItem = string.Empty;

	public Color ColorOfSkinItem;
	public Color ColorOfHeadItem;
	public Color ColorOfTopItem;
	public Color ColorOfBottomItems;
}
