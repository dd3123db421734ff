using UnityEngine;

/// <summary>
/// Base scene with a full-screen fade overlay. Each scene starts fading in from alpha 1.
/// </summary>
public class Scene : MonoBehaviour 
{

	public enum FadeState
	{
		blackin,
		normal,
		blackOut
	}

	[SerializeField] Texture2D blackScreen;
	
	public Texture2D BlackScreen
	{
		get { return blackScreen; } 
		set {blackScreen = value;}
	}
	
	public FadeState CurrentFadeState{ get; protected set;}
	public bool FinishedFading { get; protected set;}
	private string sceneToLoadOnFade;
	private float blackOutLength = .3f;
	
	protected Color fadeColor = new Color(1.0f,1.0f,1.0f,1.0f);
	
	// Use this for initialization
	protected void Start () 
	{
		CurrentFadeState = FadeState.blackin;
		sceneToLoadOnFade = string.Empty;
		FinishedFading = false;
	}
	
	protected void Update () 
	{
		switch(CurrentFadeState)
		{
		case FadeState.blackin:
			// With blackOutLength 0.3, alpha goes from 1 to 0 in about 0.3 s.
			fadeColor.a -= (Time.deltaTime/blackOutLength);
			if(fadeColor.a <= 0)
			{
				CurrentFadeState = FadeState.normal;
			}
			
			break;
		case FadeState.normal:
			//nothing to do here
			break;
		case FadeState.blackOut:
			fadeColor.a += (Time.deltaTime/blackOutLength);
			if(fadeColor.a >= 1)
			{
				FinishedFading = true;
				// The parameterless StartFadeOut clears the name. Then only FinishedFading is set,
				// and no level loads here.
				if(sceneToLoadOnFade != string.Empty)
					Application.LoadLevel(sceneToLoadOnFade);
			}
			break;
		}
	}

	/// <summary>
	/// Starts the fade out and loads the next scene. Used for MiniGames, where it doesn't look for the scene manager.
	/// </summary>
	/// <param name="sceneToLoad">Scene to load.</param>
	public virtual void StartFadeOut(string sceneToLoad)
	{
		// The tutorial hand is hidden so it does not show over the fade.
		TutorialHand hand = FindObjectOfType<TutorialHand>();
		if( hand != null )
		{
			hand.IsVisible = false;
		}

		this.sceneToLoadOnFade = sceneToLoad;
		CurrentFadeState = FadeState.blackOut;
	}

	/// <summary>
	/// Starts the fade out and assigns the next scene to be determined by the scene manager.
	/// </summary>
	public virtual void StartFadeOut()
	{
		TutorialHand hand = FindObjectOfType<TutorialHand>();
		if( hand != null )
		{
			hand.IsVisible = false;
		}

		CurrentFadeState = FadeState.blackOut;
		this.sceneToLoadOnFade = string.Empty;
	}
	
	/// <summary>
	/// True during any fade, including the opening fade-in.
	/// </summary>
	public bool IsOverlayActive()
	{
		return fadeColor.a > 0;
	}
	
	//call this in OnGui() bottom
	protected void OnBlackOutGUI()
	{
		// Nothing draws without a texture. GUI.color is restored so later GUI is not tinted.
		if(blackScreen && fadeColor.a > 0)
		{
			GUI.color = fadeColor;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), blackScreen);
			GUI.color = Color.white;
		}
	}
}
