/*
 * Draws a smoothed frame time and frame rate as a small label across the top of the screen.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;

	void Awake()
	{
		Application.targetFrameRate = 300;
	}

	void Update()
	{
		// Exponential moving average: each frame moves the estimate 10% toward the latest delta. A
		// jump from 16 ms to 26 ms reads 17 ms after one frame.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();

		// Label height and font size are 2% of screen height by integer division, so a 1080-pixel
		// screen gives 21.
		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperCenter;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
