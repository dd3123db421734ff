/*
 * Groups unlockable items with the colour palette they share. CustomisationGroup, used for hair,
 * has a single item list; the clothes group has separate hat, top and bottom lists. Parameterless
 * constructors give empty arrays, so unlock searches find nothing instead of hitting null.
 * Constructors taking inspector entries convert each one into a name-based CustomisationItem. The
 * colour array is always stored as given.
 */
using UnityEngine;

public class ClothesCustomisationGroup
{
	public CustomisationItem[] HatItemsInGroup;
	public CustomisationItem[] TopItemsInGroup;
	public CustomisationItem[] BottomItemsInGroup;
	public CustomisationColor[] ColorsForGroup;
	
	public ClothesCustomisationGroup()
	{
		HatItemsInGroup = new CustomisationItem[0];
		TopItemsInGroup = new CustomisationItem[0];
		BottomItemsInGroup = new CustomisationItem[0];
		ColorsForGroup = new CustomisationColor[0];
	}

	/// <summary>
	/// The arrays are kept by reference, so unlock flags set later show in the caller's arrays too.
	/// </summary>
	public ClothesCustomisationGroup(CustomisationItem[] hatItemsInGroup, CustomisationItem[] topItemsInGroup, CustomisationItem[] bottomItemsInGroup, CustomisationColor[] colorsForGroup)
	{
		this.HatItemsInGroup = hatItemsInGroup;
		this.TopItemsInGroup = topItemsInGroup;
		this.BottomItemsInGroup = bottomItemsInGroup;
		this.ColorsForGroup = colorsForGroup;
	}

	/// <summary>
	/// Each output array matches its input's length. Entries without a sprite become items with a
	/// null name that are still locked.
	/// </summary>
	public ClothesCustomisationGroup(CustomisationItemInspector[] hatItemsInGroup, CustomisationItemInspector[] topItemsInGroup, CustomisationItemInspector[] bottomItemsInGroup, CustomisationColor[] colorsForGroup)
	{
		HatItemsInGroup = new CustomisationItem[hatItemsInGroup.Length];
		TopItemsInGroup = new CustomisationItem[topItemsInGroup.Length];
		BottomItemsInGroup = new CustomisationItem[bottomItemsInGroup.Length];
		for(int i = 0; i < HatItemsInGroup.Length; i++)
		{
			HatItemsInGroup[i] = hatItemsInGroup[i].ToNormalItem();
		}
		
		for(int i = 0; i < TopItemsInGroup.Length; i++)
		{
			TopItemsInGroup[i] = topItemsInGroup[i].ToNormalItem();
		}

		
		for(int i = 0; i < BottomItemsInGroup.Length; i++)
		{
			BottomItemsInGroup[i] = bottomItemsInGroup[i].ToNormalItem();
		}

		ColorsForGroup = colorsForGroup;
	}
}

public class CustomisationGroup
{
	public CustomisationItem[] ItemsInGroup;
	public CustomisationColor[] ColorsForGroup;

	public CustomisationGroup()
	{
		ItemsInGroup = new CustomisationItem[0];
		ColorsForGroup = new CustomisationColor[0];
	}

	public CustomisationGroup(CustomisationItem[] itemsInGroup, CustomisationColor[] colorsForGroup)
	{
		ItemsInGroup = itemsInGroup;
		ColorsForGroup = colorsForGroup;
	}

	/// <summary>
	/// Same conversion for the single list; the colours are stored by reference.
	/// </summary>
	public CustomisationGroup(CustomisationItemInspector[] itemsInGroup, CustomisationColor[] colorsForGroup)
	{
		ItemsInGroup = new CustomisationItem[itemsInGroup.Length];
		for(int i = 0; i < ItemsInGroup.Length; i++)
		{
			ItemsInGroup[i] = itemsInGroup[i].ToNormalItem();
		}
		ColorsForGroup = colorsForGroup;
	}
}
