using UnityEngine;
using System.Collections.Generic;

/*! STNewUnlocks is resonsible for informing the player whether they've unlocked something new.
 */

/*! 
 * Identifies which item or costume was unlocked so the player's avatar can show it on this screen, and whether something was unlocked at all.
 * 
 * The challenge specific costume is unlocked when the challenge has been completed with all grade caps, the item for each game is unlocked when the game reports it, and the costumes for all games and all challenges are unlocked with five star ratings everywhere.
 */
public class STNewUnlocks : MonoBehaviour {
	public UnlockType UnlockForThis;

	[SerializeField]
	private SpriteRenderer HeadItemRenderer;
	[SerializeField]
	private SpriteRenderer TopItemRenderer;
	[SerializeField]
	private SpriteRenderer BottomItemRenderer;

	[SerializeField]
	private SpriteRenderer ColorSprite;

	/**
	 * Checks whether something new was unlocked for this screen's unlock type and, if so, sets up the avatar to show it.
     *
	 		* @param: -
	 		* @return bool
	 		*/
	public bool InitializedCorrectly() {
		// Free play never shows unlock screens, so STManager skips them.
		if (NoticeBoardMessageManager.Instance.FreePlay) {
			return false;
		}
		AchievementCollection achievements = TamControl.Achievements.Achievements;
		switch(UnlockForThis) {
			case UnlockType.AllChallengesCostume :
				// The argument true checks challenge ratings, and false checks game ratings.
				if(TamControl.Achievements.CheckFiveStarRatings(true)){
					return CheckForCostume ("All Challenges");
				}
				break;
			case UnlockType.AllGamesCostume :
				if(TamControl.Achievements.CheckFiveStarRatings(false)){
					return CheckForCostume("All Games");
				}
				break;
			case UnlockType.ChallengeCostume :
				// Outside a challenge, the NullReferenceException makes this screen report nothing
				// unlocked.
				try {
					string challenge = NoticeBoardMessageManager.Instance.Challenge.ChallengeName;
				// The costume requires the highest rating of 5 for this challenge.
				if(TamControl.Achievements.GetEntry(challenge, false).HighestRating == 5)
				{
					return CheckForCostume(challenge);
				}
			} catch (System.NullReferenceException e) {
				return false;
			}
				break;
			case UnlockType.MiniGame :
			Debug.Log ("Unlocked Item: " + TamControl.Achievements.UnlockedItem);
				if(TamControl.Achievements.UnlockedItem)
				{
				return CheckForItem(NoticeBoardMessageManager.Instance.Game.EventName);
				}
				break;
			default:
			break;
		}
		return false;
	}

	public bool CheckForItem(string gameName){
		Debug.Log ("Game Name: " + gameName);
		CustomisationCollection customisationCollection = new CustomisationCollection ();
		customisationCollection.Load ();
		KeyValuePair<string, Color> gameunlock = customisationCollection.UnlockItemAndColor (gameName);
		// An empty key means this game unlocks no item.
		if (gameunlock.Key == string.Empty) {
			return false;
		}
		string itemPath = "Customised Student/Student Room/Idle/Idle 1/";
			// "_0" is removed from the item name to form the resource path under itemPath.
			HeadItemRenderer.sprite = Resources.Load<Sprite>(itemPath + gameunlock.Key.Replace("_0", string.Empty));
		if (HeadItemRenderer != null) {
			HeadItemRenderer.color = gameunlock.Value;
		}
		// The background takes the same color as the unlocked item.
		ColorSprite.color = gameunlock.Value;
		return true;
	}


	/**
	 * Check whether the given condition unlocks a costume in the customisation collection and 
	 * show the sprites of that costume on the avatar, hiding the parts the costume leaves empty.
     *
	 * @param: conditionName is the name of the condition that unlocks the costume
     * @return: True if a costume was unlocked, false otherwise
	 */
	public bool CheckForCostume(string conditionName) {
		CustomisationCollection customisationCollection = new CustomisationCollection ();
		customisationCollection.Load ();
		KeyValuePair<string, string>[] costumePairs = customisationCollection.UnlockCostume (conditionName);
		// A null or empty result means no costume, so STManager skips this screen.
		if (costumePairs == null || costumePairs.Length == 0 ) {
			return false;
		}
		string itemPath = "Customised Student/Student Room/Idle/Idle 1/";
		for(int i = 0; i < costumePairs.Length; i++)
		{
			// An empty value hides that body part. Keys other than Head, Top and Bottom are
			// ignored.
			if(costumePairs[i].Value == string.Empty)
			{
				switch(costumePairs[i].Key)
				{
				case "Head":
					HeadItemRenderer.gameObject.SetActive(false);
					break;
				case "Top":
					TopItemRenderer.gameObject.SetActive(false);
					break;
				case "Bottom":
					BottomItemRenderer.gameObject.SetActive(false);
					break;
				}
			}
			else
			{		
				switch(costumePairs[i].Key)
				{
				case "Head":
					HeadItemRenderer.sprite = Resources.Load<Sprite>(itemPath + costumePairs[i].Value.Replace("_0", string.Empty));
					break;
				case "Top":
					TopItemRenderer.sprite = Resources.Load<Sprite>(itemPath + costumePairs[i].Value.Replace("_0", string.Empty));
					break;
				case "Bottom":
					BottomItemRenderer.sprite = Resources.Load<Sprite>(itemPath + costumePairs[i].Value.Replace("_0", string.Empty));
					break;
				}
			}
		}
				
		return true;
	}
}
