/*
 * Behaves by its own GameObject name. "PlayerCollider" forwards every entry by PLAYER1 or PLAYER2
 * to that player's playerOnTriggerEnter, ignoring isCollided. "res_Health" and "res_Armor" forward
 * only the first entry until resetColl clears the flag. Players that are dead or booting are
 * ignored in both cases. destroyObject destroys the parent object.
 */
using UnityEngine;

public class entity_resourceTrigger : MonoBehaviour {
	public Collider sCollider;
	public bool destroyOnPickup;
	bool isCollided;
	
	void Awake()
	{
		isCollided = false;
	}

	void OnTriggerEnter( Collider c )
	{
		
		switch(gameObject.name)
		{
			case "PlayerCollider":
			switch(c.name)
			{
				case "PLAYER1":
				if(game_Manager.p1Items != null && game_Manager.p1Items.playerWalk.PLAYER != Player_walk.P.DEATH && !game_Manager.p1Items.playerWalk.isBooting)
				{
					isCollided = true;
					game_Manager.p1Items.playerOnTriggerEnter(sCollider);
				}
				break;
				
				case "PLAYER2":
				
				if(game_Manager.p2Items != null && game_Manager.p2Items.playerWalk.PLAYER != Player_walk.P.DEATH && !game_Manager.p2Items.playerWalk.isBooting)
				{
					isCollided = true;
					game_Manager.p2Items.playerOnTriggerEnter(sCollider);
				}
				break;
				
			}
			break;
			
			case "res_Health":
			case "res_Armor":
			
			// Stops a second player, or a repeat entry, from collecting the same pickup twice.
			if(!isCollided)
			{
				switch(c.name)
				{
					case "PLAYER1":
					if(game_Manager.p1Items != null && game_Manager.p1Items.playerWalk.PLAYER != Player_walk.P.DEATH && !game_Manager.p1Items.playerWalk.isBooting)
					{
						isCollided = true;
						game_Manager.p1Items.playerOnTriggerEnter(sCollider);
					}
					break;
					
					case "PLAYER2":
						if(game_Manager.p2Items != null && game_Manager.p2Items.playerWalk.PLAYER != Player_walk.P.DEATH && !game_Manager.p2Items.playerWalk.isBooting)
					{
						isCollided = true;
						game_Manager.p2Items.playerOnTriggerEnter(sCollider);
					}
					break;
					
				}
			}
			break;
			
			default:
			if(Application.isEditor)
			{
				Debug.Log("UNKNOWN ITEM TYPE: " + gameObject.name + " collided with: " + c.name);
			}
			break;
		}
	}
	
	
	public void destroyObject()
	{
		Destroy (transform.parent.gameObject);
	}
	
	public void resetColl()
	{
		isCollided = false;
	}
}
