/*
 * Stores the character's customisation state: current choices, hair and clothes item groups with
 * their colours, and unlockable costumes. Saving and loading use BaseCollection's generic helpers
 * under a file name. Item unlocks search four item arrays in the order hair, hat, top, bottom. The
 * slot where an item is found decides whether the colour comes from the hair palette or the
 * clothes palette. Each unlock sets an Unlocked flag on the stored element and saves at once. Load
 * must run before any unlock, since it fills the groups, or sets them empty when nothing could be
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class CustomisationCollection : BaseCollection 
{
	public CurrentCustomisation CurrentValues;
	public CustomisationGroup HairGroup;
	public ClothesCustomisationGroup ClothesGroup;

	public UnlockableCostume[] Costumes;

	public CustomisationCollection() : base()
	{
		fileName = "CharacterCustomisation";
	}

	/// <summary>
	/// Write-only; replaces the storage name used by later Save and Load calls.
	/// </summary>
	public string FileName
	{
		set
		{
			fileName = value;
		}
	}

	public void Save()
	{
		saveGeneric<CustomisationCollection>();
	}

	public void Load()
	{
		// A null result means nothing was loaded, so every part falls back to empty defaults.
		CustomisationCollection load = loadGeneric<CustomisationCollection>();
		if(load != null)
		{
			CurrentValues = load.CurrentValues;
			HairGroup = load.HairGroup;
			ClothesGroup = load.ClothesGroup;
			Costumes = load.Costumes;
		}
		else
		{
			CurrentValues = new CurrentCustomisation();
			HairGroup = new CustomisationGroup();
			ClothesGroup = new ClothesCustomisationGroup();
			Costumes = new UnlockableCostume[0];
		}
	}

	/// <summary>
	/// Unlocks the first item tied to gameName plus the next locked colour from the matching
	/// palette. For example, if no hair item names the game but a hat does, i ends at 1 and the
	/// colour comes from the clothes palette. An item already unlocked for the game returns the
	/// empty pair at once, without checking later slots or saving.
	/// </summary>
	public KeyValuePair<string, Color> UnlockItemAndColor(string gameName)
	{
		KeyValuePair<string, Color> pair = new KeyValuePair<string, Color>(string.Empty, Color.white);
		CustomisationItem itemToUnlock = new CustomisationItem();
		bool unlocked = false;
		// size is the number of item arrays covered by the switch.
		int size = 4;
		int i = 0;
		while(!unlocked)
		{			
			switch(i)
			{
				case(0):	itemToUnlock = getLockedItem (gameName, ref HairGroup.ItemsInGroup);			break;
				case(1):	itemToUnlock = getLockedItem (gameName,ref ClothesGroup.HatItemsInGroup);		break;							
				case(2):	itemToUnlock = getLockedItem (gameName,ref ClothesGroup.TopItemsInGroup);		break;							
				case(3):	itemToUnlock = getLockedItem (gameName,ref ClothesGroup.BottomItemsInGroup);	break;							
			}

			if(itemToUnlock != null)
			{
				// An empty name is getLockedItem's signal that this game's item was already
				// unlocked.
				if(itemToUnlock.ItemName == string.Empty)
				{
					return new KeyValuePair<string, Color>(string.Empty, Color.white);
				}
				pair = new KeyValuePair<string, Color>(itemToUnlock.ItemName, pair.Value);
				unlocked = true;
			}
			else
			{
				i++;
				if(i >= size)
				{
					return new KeyValuePair<string, Color>(string.Empty, Color.white);
				}
			}
		}

		if(i == 0)
		{
			pair = new KeyValuePair<string, Color>(pair.Key, getLockedColor(ref HairGroup.ColorsForGroup).ColorForItem);
		}
		else
		{
			pair = new KeyValuePair<string, Color>(pair.Key, getLockedColor(ref ClothesGroup.ColorsForGroup).ColorForItem);
		}
		Save();
		return pair;
	}

	/// <summary>
	/// Unlocks a random locked item and a random locked colour from the matching palette. It
	/// returns the empty pair only when all four item arrays are fully unlocked.
	/// </summary>
	public KeyValuePair<string, Color> UnlockRandomItemAndColor()
	{
		KeyValuePair<string, Color> pair = new KeyValuePair<string, Color>(string.Empty, Color.white);
		CustomisationItem itemToUnlock = new CustomisationItem();
		bool unlocked = false;
		int size = 4;
		int i = Random.Range(0, size);
		int doLoop = 0;
		int doLoopLimit = 10;
		while(!unlocked)
		{	
			switch(i)
			{
				case(0):	itemToUnlock = getRandomLockedItem (ref HairGroup.ItemsInGroup);		break;
				case(1):	itemToUnlock = getRandomLockedItem (ref ClothesGroup.HatItemsInGroup);	break;							
				case(2):	itemToUnlock = getRandomLockedItem (ref ClothesGroup.TopItemsInGroup);	break;							
				case(3):	itemToUnlock = getRandomLockedItem (ref ClothesGroup.BottomItemsInGroup);break;							
			}

			if(itemToUnlock != null)
			{
				pair = new KeyValuePair<string, Color>(itemToUnlock.ItemName, pair.Value);
				unlocked = true;
			}
			else
			{
				// The first ten misses each try a random slot. On the tenth miss i resets to 0.
				// From then on, each miss moves to the next slot, so slots 0 to 3 are all tried
				// before giving up.
				if(doLoop > doLoopLimit)
				{
					i++;
					if(i >= size)
					{
						return new KeyValuePair<string, Color>(string.Empty, Color.white);
					}
				}
				else if(doLoop == doLoopLimit)
				{
					i = 0;
				}
				else
				{
					i = Random.Range(0, size);
				}
			}

			doLoop++;
		}

		if(i == 0)
		{
			pair = new KeyValuePair<string, Color>(pair.Key, getRandomLockedColor(ref HairGroup.ColorsForGroup).ColorForItem);
		}
		else
		{
			pair = new KeyValuePair<string, Color>(pair.Key, getRandomLockedColor(ref ClothesGroup.ColorsForGroup).ColorForItem);
		}
		Save();
		return pair;
	}

	/// <summary>
	/// Only the first costume whose minigame matches is considered. The result is null if that
	/// costume is already unlocked or nothing matches. Otherwise the costume is saved as unlocked
	/// and its three part names are returned, labelled Head, Top and Bottom.
	/// </summary>
	public KeyValuePair<string,string>[] UnlockCostume(string gameName)
	{
		KeyValuePair<string, string>[] costumePartNames = new KeyValuePair<string, string>[3];
		for(int i = 0; i < Costumes.Length; i++)
		{
			if(Costumes[i].MiniGameToUnlockFrom == gameName)
			{
				if(Costumes[i].Unlocked)
				{
					return null;
				}
				else
				{
					Costumes[i].Unlocked = true;
					Save();
					costumePartNames[0] = new KeyValuePair<string, string>("Head", Costumes[i].HeadPartName);
					costumePartNames[1] = new KeyValuePair<string, string>("Top", Costumes[i].TopPartName);
					costumePartNames[2] = new KeyValuePair<string, string>("Bottom", Costumes[i].BottomPartName);
					return costumePartNames;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Three outcomes: the newly unlocked item, an item with an empty name if the matching item was
	/// already unlocked, or null if no item in this array names the game.
	/// </summary>
	private CustomisationItem getLockedItem(string gameName, ref CustomisationItem[] itemsToChooseFrom)
	{
		for(int i = 0; i < itemsToChooseFrom.Length; i++)
		{
			if(itemsToChooseFrom[i].UnlockedFrom == gameName)
			{
				if(itemsToChooseFrom[i].Unlocked)
				{					
					return new CustomisationItem(){ItemName = string.Empty};
				}
				else
				{
					itemsToChooseFrom[i].Unlocked = true;
					return itemsToChooseFrom[i];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Takes locked colours in array order. The white fallback is a new object and is never added
	/// to the array.
	/// </summary>
	private CustomisationColor getLockedColor(ref CustomisationColor[] colorsToChooseFrom)
	{		
		for(int i = 0; i < colorsToChooseFrom.Length; i++)
		{
			if(!colorsToChooseFrom[i].Unlocked)
			{
				colorsToChooseFrom[i].Unlocked = true;
				return colorsToChooseFrom[i];				
			}
		}
		return new CustomisationColor { ColorForItem = Color.white };
	}

	/// <summary>
	/// Each locked item is stored with its index so the flag can be set on the array element
	/// itself. Returns null when every item is unlocked.
	/// </summary>
	private CustomisationItem getRandomLockedItem(ref CustomisationItem[] itemsToChooseFrom)
	{
		List<KeyValuePair<CustomisationItem, int>> itemsToLockChooseFrom = new List<KeyValuePair<CustomisationItem, int>>();

		for(int i = 0; i < itemsToChooseFrom.Length; i++)
		{
			if(!itemsToChooseFrom[i].Unlocked)
			{
				itemsToLockChooseFrom.Add(new KeyValuePair<CustomisationItem, int>(itemsToChooseFrom[i], i));
			}
		}

		if(itemsToLockChooseFrom.Count == 0)
		{
			return null;
		}

		int itemToChooseIndex = Random.Range(0,itemsToLockChooseFrom.Count);
		itemsToChooseFrom[itemsToLockChooseFrom[itemToChooseIndex].Value].Unlocked = true;
		return itemsToLockChooseFrom[itemToChooseIndex].Key;
	}

	/// <summary>
	/// Same random pick as for items, but returns white instead of null when every colour is
	/// unlocked.
	/// </summary>
	private CustomisationColor getRandomLockedColor(ref CustomisationColor[] colorsToChooseFrom)
	{
		List<KeyValuePair<CustomisationColor, int>> itemsToLockChooseFrom = new List<KeyValuePair<CustomisationColor, int>>();
		
		for(int i = 0; i < colorsToChooseFrom.Length; i++)
		{
			if(!colorsToChooseFrom[i].Unlocked)
			{
				itemsToLockChooseFrom.Add(new KeyValuePair<CustomisationColor, int>(colorsToChooseFrom[i], i));
			}
		}

		if(itemsToLockChooseFrom.Count == 0)
		{
			return new CustomisationColor { ColorForItem = Color.white };
		}

		int itemToChooseIndex = Random.Range(0,itemsToLockChooseFrom.Count);
		colorsToChooseFrom[itemsToLockChooseFrom[itemToChooseIndex].Value].Unlocked = true;
		return itemsToLockChooseFrom[itemToChooseIndex].Key;
	}
}
