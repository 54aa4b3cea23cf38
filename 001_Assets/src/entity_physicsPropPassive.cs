/*
 * Plays at most one collision sound per 0.2 seconds. The volume comes from the object's own speed,
 * capped at 5, and slight contacts below 0.2 relative speed stay silent.
 */
using UnityEngine;
using System.Collections;

public class entity_physicsPropPassive : MonoBehaviour {

	public Collider selfColl;
	public Rigidbody selfRb;
	bool isColl;
	
	void OnEnable()
	{
		// Clears the gate on each activation, since a pending collWait coroutine is stopped when
		// the object is disabled.
		isColl = false;
		
		if(selfRb != null)
		{
			selfRb.maxAngularVelocity = 7;
			selfRb.maxDepenetrationVelocity = 3.5f;
		}
	}
	
	void OnCollisionEnter(Collision c)
	{
		if(!isColl)
		{
			isColl = true;
			if(c.relativeVelocity.magnitude > 0.2f)
			{
				sfx.Instance.collSfx(selfColl.sharedMaterial.name, transform.position, Mathf.Clamp(selfRb.velocity.magnitude, 0f, 5f));
			}
			StartCoroutine(collWait());
		}
	}
	
	private IEnumerator collWait()
	{
		yield return new WaitForSeconds(0.2f);
		
		isColl = false;
		
	}
}
