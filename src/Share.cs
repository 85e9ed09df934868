/*
 * Captures the screen as a PNG and, outside the editor, offers it through the Android share sheet
 * with the player's score text. share starts the ShareScreenshot coroutine, which hides and shows
 * configured objects for the capture frame, restores them, then writes the image to persistent
 * storage. The isProcessing flag keeps captures from overlapping.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
public class Share : MonoBehaviour {

	private bool isProcessing = false;
	/// <summary>
	/// Parallel to objectsToDisable: whether each object was active before capture.
	/// </summary>
	List<bool> activeState;
	public GameObject[] objectsToDisable;
	public GameObject[] objectsToEnable;
	public void share()
	{
		// Guards against a second capture starting while one is running, and against its
		// saved states being reset to true.
		if(isProcessing)
			return;
		activeState = new List <bool>();
		for (int i = 0; i < objectsToDisable.Length; i++) 
		{
			activeState.Add(true);
		}
		StartCoroutine(ShareScreenshot());
	}

	public IEnumerator ShareScreenshot()
	{
		isProcessing = true;
		for (int i = 0; i < objectsToDisable.Length; i++) 
		{
			// The earlier state is saved so only objects that were active are turned back on
			// afterwards.
			activeState[i] = objectsToDisable[i].activeInHierarchy;
			objectsToDisable[i].SetActive(false);
		}
		foreach (var obj in objectsToEnable) 
		{
			obj.SetActive(true);
		}
		
		// wait for graphics to render
		yield return new WaitForEndOfFrame();
		
		// create the texture
		Texture2D screenTexture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,true);
		// Runs after end of frame so the finished rendered image is read into the texture.
		screenTexture.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
		screenTexture.Apply();
		foreach (var obj in objectsToEnable) 
		{
			obj.SetActive(false);
		}

		for (int i = 0; i < objectsToDisable.Length; i++) 
		{
			if (activeState[i])
				objectsToDisable[i].SetActive(true);
		}
		// wait for graphics to render
		yield return new WaitForEndOfFrame();

		
		byte[] dataToSave = screenTexture.EncodeToPNG();
		// The texture is no longer needed once its PNG bytes exist.
		Destroy(screenTexture);
		
		// Named by timestamp to the second; a second capture in the same second overwrites the
		// file.
		string destination = System.IO.Path.Combine(Application.persistentDataPath,DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		
		
		System.IO.File.WriteAllBytes(destination,dataToSave);

		// The share goes through Android Java classes, so it is skipped in the editor.
		if(!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_STREAM"),uriObject);
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_TEXT"), LanguageTexts.GetText("MyScoreShare") + " #armorio: " +GameManager.instance.myPlayer.myStats.totalExp + " https://share.example/game");
			intentObject.Call<AndroidJavaObject>("setType", "image/png");
			AndroidJavaClass unity     = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", new object[]{intentObject});
		}
		// Cleared only after the share intent starts, so share accepts a new capture.
		isProcessing = false;
	}
}
