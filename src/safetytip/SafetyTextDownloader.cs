/*
 * Singleton that, when Settings allows internet use, fetches a feed page once in Awake and keeps
 * its text in DownloadedMessage. DownloadingMessage stays true while the request is running.
 */
using UnityEngine;
using System.Collections;

//! Downloads online news and safety tips
public class SafetyTextDownloader : MonoBehaviour 
{	private const string Wellbeing		= "https://news.campus.example/safetyapp/feed.html";
						
	private static SafetyTextDownloader instance;
	public string DownloadedMessage = string.Empty;
	public bool DownloadingMessage = false;

	public static SafetyTextDownloader Instance{
		get{ return instance; }
	}

	private void Awake(){
		instance = this;
		if(Settings.Instance.UseInternet)
		{
			StartCoroutine(DownloadMessage());
		}
	}

	IEnumerator DownloadMessage()
	{
		DownloadingMessage = true;
		
		WWW wwwTextDownload;
		
		wwwTextDownload = new WWW(Wellbeing);
		yield return wwwTextDownload;
		
		while(!wwwTextDownload.isDone)
		{
			yield return null;
		}
		
		// If the request fails, DownloadedMessage keeps its empty default.
		if(wwwTextDownload.error == null)
		{
			DownloadedMessage = wwwTextDownload.text;
		}
		DownloadingMessage = false;
	}

	private void Update(){
	}
}
