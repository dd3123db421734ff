/*
 * A costume is set up in the inspector with sprites and turned into a name-only UnlockableCostume
 * for storage. Both forms carry the sleeve colour, the unlocked flag and the minigame name that
 * unlocks the costume.
 */
using UnityEngine;

[System.Serializable]
public class UnlockableCostumeInspector
{
	public Sprite HeadPartSprite;
	public Sprite TopPartSprite;
	public Sprite BottomPartSprite;
	public Color SleeveColor;
	
	public bool Unlocked;
	public string MiniGameToUnlockFrom;

	public UnlockableCostumeInspector()
	{

	}
}

public class UnlockableCostume
{
	public string HeadPartName;
	public string TopPartName;
	public string BottomPartName;
	public Color SleeveColor;
	
	public bool Unlocked;
	public string MiniGameToUnlockFrom;

	public UnlockableCostume()
	{

	}

	public UnlockableCostume(UnlockableCostumeInspector inspectorCostumes)
	{
		// A missing sprite becomes an empty name, so UnlockCostume can return empty names for
		// absent parts.
		HeadPartName = (inspectorCostumes.HeadPartSprite != null) ? inspectorCostumes.HeadPartSprite.name : string.Empty;
		TopPartName = (inspectorCostumes.TopPartSprite != null) ? inspectorCostumes.TopPartSprite.name : string.Empty;
		BottomPartName = (inspectorCostumes.BottomPartSprite != null) ? inspectorCostumes.BottomPartSprite.name : string.Empty;
		SleeveColor = inspectorCostumes.SleeveColor;	

		Unlocked = inspectorCostumes.Unlocked;
		MiniGameToUnlockFrom = inspectorCostumes.MiniGameToUnlockFrom;
	}
}
