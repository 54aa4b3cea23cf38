/*
 * While a tagged player is inside the trigger, pulls useRb toward that player with a force of 235.
 * Enter, stay and exit all funnel into doColl, and isIn limits pulls to one per 0.1 seconds. A
 * player standing still, or one whose game_Manager flag is off, is not pulled, but the cooldown
 * still starts.
 */
using UnityEngine;
using System.Collections;

public class entity_playerMagnet : MonoBehaviour {
	//used when talos is in his magnet mode to pull the enemies closer.
	public Rigidbody useRb;
	bool isIn;
	
	
	void Awake()
	{
		isIn = false;
	}
	
	void OnEnable()
	{
		// Resets the gate because disabling stops any running collWait coroutine.
		isIn = false;
	}
	
	void OnTriggerEnter(Collider coll)
	{
		doColl(coll);
	}
	
	void OnTriggerStay(Collider c)
	{
		doColl(c);
	}
	
	void OnTriggerExit(Collider co)
	{
		doColl(co);
	}
	
	
	void doColl(Collider coll)
	{
		if(!isIn)
		{
			switch(coll.tag )
			{
				case "Player1":
				isIn=true;
				if(game_Manager.isPLAYER1 && game_Manager.p1Items.playerWalk.PLAYER != Player_walk.P.STAND)
				{
					useRb.AddForce((game_Manager.p1Items.transform.position - transform.position).normalized * 235);
				}
				StartCoroutine(collWait());
				break;
				
				case "Player2":
				isIn=true;
				if(game_Manager.isPLAYER2 && game_Manager.p2Items.playerWalk.PLAYER != Player_walk.P.STAND)
				{
					useRb.AddForce((game_Manager.p2Items.transform.position - transform.position).normalized * 235);
				}
				StartCoroutine(collWait());
				break;
				
			}
		}
	}
	
	private IEnumerator collWait()
	{
		yield return new WaitForSeconds(0.1f);
		
		isIn = false;
		
	}
}
