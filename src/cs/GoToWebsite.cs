using UnityEngine;

//! Stores a website in URL and opens the URL in a separate window when pressed
public class GoToWebsite : SpriteButton
{
	[SerializeField]
	private string URL;

	/// <summary>
	/// Opens the URL last passed to SetURL, or the serialized value if SetURL was never called.
	/// </summary>
	protected override void OnButtonTouched(){
		base.OnButtonTouched ();
		Application.OpenURL(URL);
	}

	public void SetURL(string url){
		URL = url;
	}
	
}
