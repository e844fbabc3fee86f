/*
 * Plays the startup logo and intro movies and then loads the Loading scene. A separate coroutine
 * copies a file from streaming assets into the persistent data folder when no copy exists there
 * yet.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class PlayMovie : MonoBehaviour {
	public AudioSource logo;
	// Use this for initialization
	void Start () {
		if(GameGlobal.IsFirstOpen())
		{
		}
		
		StartCoroutine("PlayMovies");
	}
	
	/// <summary>
	/// Both movies play before the Loading scene is requested, and a touch can cancel the intro.
	/// </summary>
	IEnumerator PlayMovies()
	{
		logo.Play();
		iPhoneUtils.PlayMovie("logo.avi", Color.black, iPhoneMovieControlMode.Hidden );
		audio.Play();
		
		if(GameGlobal.IsFirstOpen())
		{
			iPhoneUtils.PlayMovie("pt.avi", Color.black, iPhoneMovieControlMode.CancelOnTouch);
			Application.LoadLevel("Loading");
		}
		else
		{
			iPhoneUtils.PlayMovie("pt.avi", Color.black, iPhoneMovieControlMode.CancelOnTouch );
			Application.LoadLevel("Loading");
		}
		yield return new WaitForSeconds(1.0f);
	}
	
	IEnumerator Download(WWW www)
	{
		// Yielding the WWW makes the calling coroutine wait until the request finishes.
		yield return www;
	}
	
	public IEnumerator CheckDocument(string fname)
	{
		string persistentPath = Application.persistentDataPath + "/" + fname;
		if(!File.Exists(persistentPath))
		{
			byte[] resBytes = null;
			string path = Application.streamingAssetsPath + "/" + fname;
			WWW www = new WWW(path);
			yield return StartCoroutine(Download(www));
			resBytes = www.bytes;
			www.Dispose();
			if (resBytes != null)
			{
				// Exceptions from opening or writing the file are caught and dropped, so they
				// never leave the coroutine.
				try
				{
					using (FileStream fs = new FileStream(persistentPath, FileMode.Create, FileAccess.Write))
					{
						fs.Write(resBytes, 0, resBytes.Length);
					}
				}
				catch (System.Exception)
				{
				}
			}
		}
	}
}
