/*
 * Shows a sequence of slides (title, body text and picture) through immediate-mode GUI in scaled
 * dev-size coordinates. Start lays out the rectangles and fades the music in. OnGUI draws the
 * current slide with an alpha that rises over half a second after each change. On the last slide
 * the second button reads Continue; it fades the music out and loads CharacterCreation.
 */
using UnityEngine;

[System.Serializable]
public class TutorialSlide
{
	public string Title;
	
	/// <summary>
	/// Lets the body text span several lines in the Inspector.
	/// </summary>
	[Multiline]
	public string Text;
	
	public Texture2D Texture;
}

public class IntroTutorial : MonoBehaviour
{
	#region Variables

	private const float SLIDE_CHANGE_TIME = 0.50f;

	[SerializeField]
	private GUISkin tutorialSkin; //SkinToBeUsed;
	[SerializeField]
	private TutorialSlide[] tutorialSlides;
	
	private Rect titleRect;
	private Rect textRect;
	private Rect textureRect;
	private Rect navigationRect;
	
	private int tutorialIndex;
	private float slideTimer;
	private float textureAspectRatio;

	[SerializeField]
	private BackgroundMusic backgroundMusic;
	#endregion

	#region Private_Funcs


	// Use this for initialization
	void Start()
	{
		float textPaddingSize = Utility.DevScreenSize.x * 0.02f;
		float textHeight = Utility.DevScreenSize.y * 0.7f;

		tutorialIndex = 0;

		titleRect.width = Utility.DevScreenSize.x;
		titleRect.height = Utility.DevScreenSize.y;
		// Center is set after the size, so the title's middle lands at half width and a tenth of
		// the height.
		titleRect.center = new Vector2(Utility.DevScreenSize.x * 0.50f, Utility.DevScreenSize.y * 0.10f);

		textRect.x = textPaddingSize;
		textRect.y = Utility.DevScreenSize.y / 2 - textHeight / 2;
		textRect.width = Utility.DevScreenSize.x * 0.40f;
		textRect.height = textHeight;

		textureRect.width = Utility.DevScreenSize.x * 0.5f;
		textureRect.height = textHeight;
		textureRect.x = Utility.DevScreenSize.x - (textureRect.width + textPaddingSize);
		textureRect.y = Utility.DevScreenSize.y * 0.1f;
		// OnGUI overwrites this from each slide's texture before it is used.
		textureAspectRatio = 0.5625f;

		navigationRect.width = Utility.DevScreenSize.x;
		navigationRect.height = Utility.DevScreenSize.y * 0.15f;
		navigationRect.x = 0;
		navigationRect.y = Utility.DevScreenSize.y - navigationRect.height;

		slideTimer = SLIDE_CHANGE_TIME;

		backgroundMusic.FadeMusicIn();
	}

	// Update is called once per frame
	void Update()
	{
		if (slideTimer > 0)
		{
			slideTimer -= Time.deltaTime;
		}
	}

	void ChangeSlide(int direction)
	{
		int index = tutorialIndex + direction;

		// Stepping past either end resets to the first slide, so Previous on slide 0 stays there.
		if (index < 0 || index >= tutorialSlides.Length)
		{
			index = 0;
		}

		tutorialIndex = index;
		slideTimer = SLIDE_CHANGE_TIME;
		GUI.color = new Color(1, 1, 1, 0);
	}

	#endregion

	#region OnGUI_Funcs
	void OnGUI()
	{
		if(slideTimer > 0)
		{
			// Alpha rises from 0 to 1 as the timer counts down. A quarter second into the
			// half-second fade, it is 0.5.
			GUI.color = new Color(1, 1, 1, 1 - slideTimer / SLIDE_CHANGE_TIME);
		}
		else
		{
			GUI.color = Color.white;
		}

		GUI.skin = tutorialSkin;
		Utility.SetGUIScalingMatrix();
		
		GUI.Label(titleRect, tutorialSlides[tutorialIndex].Title, "Title");
		GUI.Label(textRect, tutorialSlides[tutorialIndex].Text, "BodyText");
		
		// Height follows the texture's aspect ratio at a fixed width, and the rect is then centred
		// vertically. A 1024x512 texture gets half the width as its height.
		textureAspectRatio = (float)tutorialSlides[tutorialIndex].Texture.height / (float)tutorialSlides[tutorialIndex].Texture.width;
		textureRect.height = textureRect.width * textureAspectRatio;
		textureRect.y = (Utility.DevScreenSize.y / 2) - (textureRect.height / 2);
		GUI.DrawTexture(textureRect, tutorialSlides[tutorialIndex].Texture);
		
		// Navigation buttons draw fully opaque, regardless of the slide fade.
		GUI.color = Color.white;
		GUILayout.BeginArea(navigationRect);
		GUILayout.Space(10);
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Space(10);

		if (GUILayout.Button("Previous", "NavigationButton", GUILayout.Width(300), GUILayout.Height(120)))
		{
			ChangeSlide(-1);
		}
		
		GUILayout.FlexibleSpace();

		string buttonText = null;

		if (tutorialIndex == tutorialSlides.Length - 1)
		{
			buttonText = "Continue";
		}
		else
		{
			buttonText = "Next";
		}
		
		if (GUILayout.Button(buttonText, "NavigationButton", GUILayout.Width(300), GUILayout.Height(120)))
		{
			if (tutorialIndex == tutorialSlides.Length - 1)
			{
				backgroundMusic.FadeMusicOut();
				Application.LoadLevel("CharacterCreation");
				GUI.color = Color.white;
			}
			else
			{
				ChangeSlide(+1);
			}
		}
		
		GUILayout.Space(10);
		
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
		GUILayout.EndArea();
		
		Utility.ResetGUIScalingMatrix();
	}
	#endregion
}
