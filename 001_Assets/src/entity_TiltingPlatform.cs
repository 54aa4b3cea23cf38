/*
 * When both isActive and isTiltingRandom are set, each physics step sets the object's height and
 * roll from cosines of game time.
 */
using UnityEngine;

public class entity_TiltingPlatform : MonoBehaviour {
	public bool isTiltingRandom;
	public float activeAfter;

	private Vector3 tiltPos;
	private Vector3 tiltRot;

	private bool isActive;
	
	void Awake(){
		isActive = true;
		
	}
	
	void Start () {
	}
	
	void FixedUpdate () {
		if( isActive && isTiltingRandom ){
			tiltPos = transform.position;
			// y swings between -0.5 and 0.5 over about 12.6 s; the z angle swings between -4 and 4
			// degrees over about 4.2 s.
			tiltPos.y = Mathf.Cos( Time.time * 0.5f ) * 0.5f;
			transform.position = tiltPos;
			tiltRot = transform.eulerAngles;
			tiltRot.z = Mathf.Cos( Time.time * 1.5f ) * 4f;
			transform.eulerAngles = tiltRot;
		}
		else{
			
		}
	}
}
