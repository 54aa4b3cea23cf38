/*
 * Pulls rb toward whatever touches the trigger, at most once every 0.03 seconds; enabling clears
 * the lock.
 */
using UnityEngine;
using System.Collections;

public class trigger_pushToward : MonoBehaviour {
	public Rigidbody rb;

	private bool isCollided = false;

	void OnEnable(){
		isCollided = false;
	}

	void OnTriggerEnter(Collider pt){
		if (!isCollided) {
			isCollided = true;
			StartCoroutine (collReset ());
			if (rb != null && isCollided) {
				// Negating the away-from-collider direction points the force of 35 from rb toward
				// the collider.
				rb.AddForce ( (rb.transform.position - pt.transform.position).normalized * -35f);

			}
		}
	}
	void OnTriggerStay(Collider hc){
		if (!isCollided) {
			isCollided = true;
			StartCoroutine (collReset ());
			if (rb != null && isCollided) {
				rb.AddForce ( (rb.transform.position - hc.transform.position).normalized * -35f);
			}
		}
	}
	IEnumerator collReset(){
		yield return new WaitForSeconds(0.03f);
		isCollided = false;
	}
}
