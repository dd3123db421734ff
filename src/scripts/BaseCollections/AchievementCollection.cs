/*
 * Holds the player's achievement entries and saves or loads them through the base class's XML file
 * handling; Load swaps in the saved list, or a new empty one when no file exists, rather than
 * merging.
 */
using System.Collections.Generic;

/// <summary>
/// The player's achievement entries, saved as Achievements.xml.
/// </summary>
[System.Serializable]
public class AchievementCollection : BaseCollection
{
	public List<AchievementEntry> Entries;

	public AchievementCollection() : base()
	{
		fileName = "Achievements";
		Entries = new List<AchievementEntry>();
	}

	public void Save()
	{
		saveGeneric<AchievementCollection>();
	}

	public void Load()
	{
		AchievementCollection load = loadGeneric<AchievementCollection>();
		if(load != null)
		{
			Entries = load.Entries;
		}
		else
		{
			Entries = new List<AchievementEntry>();
		}
	}
}
