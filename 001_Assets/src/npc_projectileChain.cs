/*
 * Moves a snake-like NPC projectile: a head that advances and sways each physics tick, and a chain
 * of segment transforms trailing behind it. Segments are unparented on enable and placed by hand
 * every FixedUpdate. Trigger hits from the head, or forwarded from segment children, all go to
 * do_OnTriggerEnter. Movement waits for setStart(true). setProjectileId records the start point
 * used to fade in the sway. The lifetime coroutine or a SOLID hit calls selfDestroy, which spawns
 * the explosion, gathers and hides the segments, clears isStarted and deactivates the head.
 */
using UnityEngine;
using System.Collections;

public class npc_projectileChain : MonoBehaviour {

	public float lifeTime;
	public float projectileSpeed;
	public AudioSource auSrc;
	public Collider myC;
	
	public float offset1 = 0.27f; //style
	public float timeSpeed = 6; //snakeSpeed
	public float mrPower = 0.01f;
	public bool doesGoThruWalls;
	
	public ParticleSystem pS;
	public ParticleSystem[] pC;  //snake particles

	public Transform[] rbChilds;
	public Transform[] pT; //body scaler
	
	private LayerMask pMask;
	
	private Vector3 pmove;
	private Vector3 pmove2;
	private Vector3 pTscale; //tempVar

	private int i;
	int cacheId ;
	private int r; //class-scope counter

	private int tId;
	private Transform pDir;
	private float maxSize;
	private bool isStarted;
	private bool isPMinus;
	private Vector3 startPos;

	public void setDamage (float sd) { 
		if (Application.isEditor) Debug.Log("!!!SetDamage not implemented for " + gameObject.name);
	}
	
	private void Awake () {
		pMask = -1;
		// Read once so the per-segment tapering in OnEnable always starts from the original size
		// rather than an already-shrunk one.
		maxSize = pS.startSize;
	}

	public void do_OnTriggerEnter( Collider pm_Coll, Collider myColl) { //get hit by main collider
			//dmg to rigidbodies & p1/2,      wall & props
			if (pm_Coll.gameObject.layer ==13) {
				// Layer 13 objects get addDamage with the hitting collider, and a missing receiver
				// is allowed; the player sends below use the default option, which requires a
				// receiver.
				pm_Coll.gameObject.SendMessage("addDamage", myColl , SendMessageOptions.DontRequireReceiver);
			}
			
			
			switch (pm_Coll.tag) {
				case "Player1":
					pm_Coll.gameObject.SendMessage("addDamage",myColl);
					break;
					
				case "Player2":
					pm_Coll.gameObject.SendMessage("addDamage",myColl);
					break;

						case "SOLID":
							// Walls end the projectile unless doesGoThruWalls is set.
							if (!doesGoThruWalls) { selfDestroy(); }
				break;

				case "pStake1":
					break;
				case "pStake2":
					break;
				
				// Unhandled tags are only logged in the editor; they do no damage and do not end
				// the projectile.
				default:
					if (pm_Coll.sharedMaterial != null){
						if (pm_Coll.sharedMaterial.name != "npcProjectile" && Application.isEditor) { Debug.Log("!!!!collided   mat: " + pm_Coll.sharedMaterial.name + " name: " + pm_Coll.gameObject.name + " tag: " + pm_Coll.tag +" not implemented!!!"); }
					} else if (Application.isEditor) {
						Debug.Log("!!!!collided : " + pm_Coll.gameObject.name  + " tag: " + pm_Coll.tag + " not implemented!!!");
					}
					break;
			}
	}

private void OnEnable () {
	tId = 0;
	isPMinus = false;
	StartCoroutine(pselfDestroy());
	auSrc.pitch = Random.Range(0.8f,1.1f);

	//snake
	for (r = 0; r < rbChilds.Length; r++) {
		rbChilds[r].gameObject.SetActive(true);
		// Detached segments no longer follow the head's transform, so FixedUpdate can place them
		// along the path behind it.
		rbChilds[r].parent = null;
		rbChilds[r].position = transform.position;
	}
	
	
	pDir = transform;
	// Segment r is scaled by 1 - 0.02r on x and y while z stays 1; for example r = 5 gives 0.9.
	// Index 0 keeps its scale.
	for (r = 1; r < pT.Length; r++) {
		pTscale = Vector3.one;
		pT[r].localScale = Vector3.one;
		pTscale *= 1 - (0.02f * r);
		pTscale.z = 1;
		pT[r].localScale = pTscale;
	}
	for (r = 1; r < pC.Length; r++) {
		// Particle start sizes taper the same way from maxSize; pC[0] is left unchanged.
		pC[r].startSize = maxSize;
		pC[r].startSize *= 1 - (0.02f * r);
	}
}

	
	
	private void FixedUpdate () {
		if (isStarted) {
			
			//move main body
			pmove = transform.position;
			// The head advances projectileSpeed units per physics tick, not scaled by delta time.
			pmove += transform.rotation * Vector3.forward * projectileSpeed;
			// Past one unit from startPos this sway term is added in full, and the Lerp term below
			// also reaches full strength, so together they give twice the sine offset.
			if (Vector3.Distance(startPos, transform.position) > 1) {
				pmove += transform.rotation * Vector3.left * (Mathf.Sin(Time.time * timeSpeed) * mrPower);
			}
			// Lerp clamps its factor to 0..1, so the sway ramps in over the first unit; at 0.5
			// units from the start, half of it is applied.
			pmove += Vector3.Lerp(Vector3.zero, transform.rotation * Vector3.left * (Mathf.Sin(Time.time * timeSpeed) * mrPower), Vector3.Distance(startPos, transform.position));
			transform.position = pmove;
			
			//snake
			rbChilds[0].LookAt(transform.position);
			// Each segment faces the one ahead of it and is set offset1 behind it along its own
			// forward axis, so the chain follows the head's path at fixed spacing.
			rbChilds[0].position = transform.position;
			rbChilds[0].position -= rbChilds[0].rotation * Vector3.forward * offset1;
			
			for (r = 1; r < rbChilds.Length; r++) {
				rbChilds[r].LookAt(rbChilds[r-1].position);
				rbChilds[r].position = rbChilds[r-1].position;
				rbChilds[r].position -= rbChilds[r].rotation * Vector3.forward * offset1;
			}
		}
	}
	
void OnTriggerEnter(Collider pmColl) {
	do_OnTriggerEnter(pmColl, myC);
}

	//winddown - called by OnEnable only
	private IEnumerator pselfDestroy() {
		yield return new WaitForSeconds(lifeTime);
			selfDestroy();
	}
	
		public void setProjectileId (int id) {  //called by NPC_Shoot revised
		cacheId = id;
		// startPos is taken here, so the sway fade-in is measured from where the projectile was
		// when its id was set.
		startPos = transform.position;
	}
	

	
	public void setTargetId(int ti) {
		tId = ti;
		// Detaches the segments again and stacks them on the head, facing its position.
		for (r = 0; r < rbChilds.Length; r++) {
			rbChilds[r].gameObject.SetActive(true);
			rbChilds[r].parent = null;
			rbChilds[r].position = transform.position;
			rbChilds[r].LookAt(transform.position);
		}
	}

	private void selfDestroy() {
		game_Manager.spawnNpcExplo(cacheId, transform.position);
		StopAllCoroutines();

		// Segments are pulled back to the head and hidden; clearing isStarted makes the next
		// activation wait for setStart again.
		for (r = 0; r < rbChilds.Length; r++) {
			rbChilds[r].position = transform.position;
			rbChilds[r].rotation = Quaternion.identity;
			rbChilds[r].gameObject.SetActive(false);
		}
		isStarted = false;
		gameObject.SetActive(false);
	}
		
	public void setStart(bool s) {
		isStarted = s;
	}
	
	public void setPminus(bool pBool) {isPMinus=pBool;}
	
}
