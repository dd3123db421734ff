/*
 * Defines the records used for unlocks. The inspector form refers to a sprite; the plain form
 * keeps only the sprite's name, along with the game that unlocks it and an unlocked flag. A
 * separate colour record has its own flag.
 */
using UnityEngine;

[System.Serializable]
public class CustomisationItemInspector
{
	public Sprite Item;
	public string UnlockedFrom;
	public bool Unlocked;

	public CustomisationItemInspector()
	{

	}

	public CustomisationItemInspector(Sprite item, string unlockedFrom, bool unlocked)
	{
		this.Item = item;
		this.UnlockedFrom = unlockedFrom;
		this.Unlocked = unlocked;
	}

	public CustomisationItem ToNormalItem()
	{
		CustomisationItem itemToReturn = new CustomisationItem();
		// Without a sprite the result keeps every default: null name, null source and locked.
		if(Item != null)
		{
			itemToReturn.ItemName = Item.name;
			itemToReturn.UnlockedFrom = UnlockedFrom;		
			itemToReturn.Unlocked = Unlocked;
		}

		return itemToReturn;
	}
}

public class CustomisationItem
{
	public string ItemName;
	public string UnlockedFrom;
	public bool Unlocked;

	public CustomisationItem()
	{

	}
}

[System.Serializable]
public class CustomisationColor
{
	public Color ColorForItem;
	public bool Unlocked;

	public CustomisationColor()
	{

	}
}
