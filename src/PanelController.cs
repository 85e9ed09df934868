/*
 * Opens and closes a UI panel by playing one Animation clip forward or in reverse. On close it
 * deactivates the object after the clip's length, or at once when there is no Animation component.
 */
using UnityEngine;

public class PanelController : MonoBehaviour {
	public string animName;
	public bool startDeactivate;
	
	Animation animationComp;
	float animTime;
	bool isOpen;

	void Start () {
		if (GetComponent<Animation>() != null) {
			animationComp = GetComponent<Animation>();
			animTime = animationComp[animName].length;

		}

		if (startDeactivate)
			gameObject.SetActive (false);
	}

	public void PlayForward(){
		gameObject.SetActive (true);

		isOpen = true;
		if (animationComp != null) {
			animationComp [animName].speed = 1f;
			animationComp [animName].time = 0.0f;
			animationComp.Play ();
		}

	}

	public void PlayReverse(){
		isOpen = false;
		if (animationComp != null) {
			animationComp [animName].speed = -1f;
			animationComp [animName].time = animationComp [animName].length;
			animationComp.Play ();
		Invoke ("SetInactive",animTime);
	
		} else {	
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The isOpen check keeps the panel shown if PlayForward ran during the delay.
	/// </summary>
	void SetInactive(){
		if(!isOpen)
			gameObject.SetActive (false);
	}
}
