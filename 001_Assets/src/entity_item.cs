/*
 * Pickup trigger that passes its collider to the matching player's item handler when a player who
 * is alive and not booting touches it. ECTO items are always taken in that case; other items are
 * taken only if that player's health (HEALTH type) or armor (any other type) is below its maximum.
 */
using UnityEngine;

public class entity_item:MonoBehaviour
{
	public Collider sCollider;
	public e.RT myType;
	public entity_ItemCollectable myItemCollectable;
	/// <summary>
	/// Set on the first accepted pickup so later trigger calls ignore the item until OnEnable or
	/// resetColl clears it.
	/// </summary>
	bool isCollided;
	int lindex;
	
	void OnEnable ()
	{
		isCollided=false;
	}
	
	void OnTriggerEnter (Collider c)
	{
		if (!isCollided)
			switch (c.tag) {
			case "Player1":
				if (myType == e.RT.ECTO) {
					if (game_Manager.p1Items.playerWalk.PLAYER != Player_walk.P.DEATH && !game_Manager.p1Items.playerWalk.isBooting) {
						// The flag is set before the item is handed over, so any trigger call that
						// arrives after this one leaves the item alone.
						isCollided = true;
						if (myItemCollectable != null)
							myItemCollectable.removeSelf ();
						game_Manager.p1Items.playerOnTriggerEnter (sCollider);
					}
				} else if (game_Manager.p1Items.playerWalk.PLAYER != Player_walk.P.DEATH && !game_Manager.p1Items.playerWalk.isBooting && (myType == e.RT.HEALTH ? game_Manager.p1Items.playerWalk.playerHealth < game_Manager.p1Items.playerWalk.playerMaxHealth : game_Manager.p1Items.playerWalk.playerArmor < game_Manager.p1Items.playerWalk.playerMaxArmor)) {
					isCollided = true;
					if (myItemCollectable != null)
						myItemCollectable.removeSelf ();
					game_Manager.p1Items.playerOnTriggerEnter (sCollider);
				}
				break;
			case "Player2":
				if (myType == e.RT.ECTO) {
					if (game_Manager.p2Items.playerWalk.PLAYER != Player_walk.P.DEATH && !game_Manager.p2Items.playerWalk.isBooting) {
						isCollided = true;
						if (myItemCollectable != null)
							myItemCollectable.removeSelf ();
						game_Manager.p2Items.playerOnTriggerEnter (sCollider);
					}
				} else if (game_Manager.p2Items.playerWalk.PLAYER != Player_walk.P.DEATH && !game_Manager.p2Items.playerWalk.isBooting && (myType == e.RT.HEALTH ? game_Manager.p2Items.playerWalk.playerHealth < game_Manager.p2Items.playerWalk.playerMaxHealth : game_Manager.p2Items.playerWalk.playerArmor < game_Manager.p2Items.playerWalk.playerMaxArmor)) {
					isCollided = true;
					if (myItemCollectable != null)
						myItemCollectable.removeSelf ();
					game_Manager.p2Items.playerOnTriggerEnter (sCollider);
				}
				break;
			default :
            if (Application.isEditor)
				Debug.Log ("rescoll: " + c.tag);
				break;
			}
	} //enf of xxx
	
	/// <summary>
	/// turnOff and objectOff both deactivate the parent object, while destroyObject removes the
	/// parent entirely.
	/// </summary>
	public void turnOff () {
        gameObject.transform.parent.gameObject.SetActive(false);
	}
	
	public void objectOff()
	{
        transform.parent.gameObject.SetActive(false);
	}
	
	public void destroyObject()
	{
        Object.Destroy(transform.parent.gameObject);
	}
	
	public void resetColl () {
		isCollided = false;
	}
	
	public entity_item ()
	{
	}
} //end of class
