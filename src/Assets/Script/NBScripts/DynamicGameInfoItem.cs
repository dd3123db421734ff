using UnityEngine;

/// <summary>
/// What the notice board's game info section shows for a game or a help page:
/// the how-to-play slides, tips and long explanation, and the title card used by the free play menu.
/// </summary>
[System.Serializable]
public class DynamicGameInfoItem
{
	[SerializeField]
	private Texture2D titleCard;
	[SerializeField]
	private Sprite[] instructions = new Sprite[0];
	[SerializeField]
	private bool displayTips;
	[SerializeField]
	[Multiline]
	private string tips = string.Empty;
	[SerializeField]
	[Multiline]
	private string longTextExplaination = string.Empty;

	public Texture2D TitleCard { get { return titleCard; } set { titleCard = value; } }
	public Sprite[] Instructions { get { return instructions; } set { instructions = value; } }
	public bool DisplayTips { get { return displayTips; } set { displayTips = value; } }
	public string Tips { get { return tips; } set { tips = value; } }
	public string LongTextExplaination { get { return longTextExplaination; } set { longTextExplaination = value; } }
}
