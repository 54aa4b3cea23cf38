/*
 * Spawns a scrap particle effect where this point enters a SOLID or EnemyTarget trigger, with a
 * separate prefab for each.
 */
using UnityEngine;

public class Player_pStakePoint : MonoBehaviour 
{
	public GameObject sHitStaticFX;
	public GameObject sHitNpcFX;
	public Rigidbody sRB;
	void OnTriggerEnter(Collider sHit)
	{
		// Speed is capped at 5 and effects need more than 1, so emission and random velocity are
		// scaled by just over 1 up to 5; at 3 m/s they triple.
		float v = Mathf.Clamp (sRB.velocity.magnitude, 0, 5);

		switch (sHit.gameObject.tag) {
		case "SOLID":
			if (v > 1) {
				GameObject ctScrap = (GameObject)Instantiate (this.sHitStaticFX, transform.position, transform.rotation);
				ctScrap.GetComponent<ParticleEmitter> ().minEmission *= v;
				ctScrap.GetComponent<ParticleEmitter> ().maxEmission *= v;
				ctScrap.GetComponent<ParticleEmitter> ().rndVelocity *= v;
			}
			break;
		case "EnemyTarget":
			if (v > 1) {
				GameObject ctScrap = (GameObject)Instantiate (this.sHitNpcFX, transform.position, transform.rotation);
				ctScrap.GetComponent<ParticleEmitter> ().minEmission *= v;
				ctScrap.GetComponent<ParticleEmitter> ().maxEmission *= v;
				ctScrap.GetComponent<ParticleEmitter> ().rndVelocity *= v;
			}
			break;
		default:
			break;
		}

	}
}
