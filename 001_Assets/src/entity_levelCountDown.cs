/*
 * Counts down from 9 seconds after each enable and, once the time drops below zero, activates the
 * level-complete screen object if it is not already active.
 */
using UnityEngine;

public class entity_levelCountDown : MonoBehaviour {
	
	public TextMesh gTimeText;
	float startTime;
	float currTime;
	int tim;
	bool isOff;
	public static GameObject LCD;
	
	void Awake () {
		LCD = gameObject;
		gTimeText.text = "9";
		gameObject.SetActive(false);
	} //end of awake
	
	void OnEnable()
	{
		gTimeText.text = "9";
		startTime = Time.time;
		isOff = false;
	}
	
	void Update () {
		currTime = 9-(Time.time - startTime);
		
		if (currTime >= 0)
			gTimeText.text = textTime (currTime);
		
		if (currTime < 0f && !isOff) {
			isOff = true;
			if (!entity_levelCompleteScreen.LCS.activeInHierarchy)
				entity_levelCompleteScreen.LCS.SetActive (true);
		}
	} //end of update
	
	
	string textTime(float sec){
		if (sec < 0f) {
			return "0";
		} else if (sec < 60f) {
			// Floors the remaining seconds, so 3.7 shows as 3; values of 60 or more show a blank.
			tim =(int) Mathf.Floor (sec);
			
			return tim+ "";
		} else return " ";
		
	} //end of t timer
	
	
} //end of class
