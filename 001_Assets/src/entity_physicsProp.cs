/*
 * Runs a physics prop. It sets limits on its rigidbodies, plays collision sounds chosen by its
 * cached physics material name, and takes sword damage with a short cooldown. A breakable prop
 * whose health falls to zero or below may show break models, drops items and then deactivates. On
 * deactivation its entity_propRespawn starts a timer that later activates the inactive copy handed
 * in through setObjSpawn. MESSAGE handles commands sent by SendMessage, such as the PHYS_WAKEUP
 * that spawnItems sends to dropped items.
 */
using Ents;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class entity_physicsProp : MonoBehaviour {
	public GameObject spawnFx;
	public entity_propRespawn propRespawn;
	public Collider collid;
	public Rigidbody rigidbod;
	public Rigidbody[] allRb;
	public bool isBreakable;
	public float pHealth;
	public GameObject customBreakModel;
	public GameObject customBreakModel2;
	public GameObject fliesFx;
	public TRB BARRELTYPE;
	public Transform pushPoint;
	public GameObject[] itemsToDrop;
	public int[] itemMaxs;
	public buoyancy myBuoyancyScript;
	public Transform[] spawnPoints;
	GameObject it;
	float arraySum;
	int dropNum;
	float rndNum;
	int indexToSpawn;
	bool canDmg;
	float vMag;
	float damage;
	float dPower;
	float tH;
	string pMatName;
	GameObject cBm2;
	int itemId;
	int itt;
	int t;
	int ti;
	int spoint;
	int a;




	// Use this for initialization
	void Awake () 
	{
		// Caps spin and push-out speed on every listed rigidbody, so overlapping props separate
		// slowly instead of launching each other.
		if(allRb != null)
		{
			for (a=0; a<allRb.Length; a++)
			{
				allRb[a].maxAngularVelocity = 2;
				allRb[a].maxDepenetrationVelocity = 0.1f;
			}
		}
		if(customBreakModel != null)
		{
			customBreakModel.SetActive(false);
		}
		if(fliesFx != null)
		{
			fliesFx.SetActive(false);
		}
		
		// Detaches the prop so it moves and deactivates independently of whatever spawned it.
		transform.parent = null;
		if(pushPoint == null)
		{
			pushPoint = transform;
		}
		
		if(isBreakable && pHealth==0 && Application.isEditor)
		{
			Debug.Log("ERROR: " + gameObject.name + " is breakable but pHealth is 0!!!!");
		}
		
		if(pHealth < 0 && Application.isEditor)
		{
			Debug.Log("ERROR: " + gameObject.name + " has negative health!!!!");
		}
		
		if(collid != null)
		{
			if(collid.sharedMaterial == null)
			{
				if(Application.isEditor)
				{
					Debug.Log("ERROR: " + gameObject.name + " has no physicMaterial!!!!!");
				}
			}
			else
			{
				// Caches the material name because every collision and non-breakable hit sound is
				// looked up by it.
				pMatName = collid.sharedMaterial.name;
			}
		}
		else
		{	
			// Without an assigned collider, the name is taken from the first collider found on
			// this object or its children.
			pMatName = gameObject.GetComponentInChildren<Collider>().sharedMaterial.name;
		}
		
		if(rigidbod != null)
		{
			// The prop starts asleep and stays still until it is hit or receives PHYS_WAKEUP.
			rigidbod.Sleep();
		}
	}
	
	void OnEnable()
	{
		// Coroutines stop when the object is deactivated, so a pending dmgWait may never run;
		// resetting here keeps a reactivated prop damageable.
		canDmg = true;
		if(allRb != null)
		{
			for (a=0; a<allRb.Length; a++)
			{
				allRb[a].maxAngularVelocity = 2;
				allRb[a].maxDepenetrationVelocity = 0.1f;
			}
		}
	}
	
	void Start () 
	{
		if(myBuoyancyScript != null)
		{
			//we need to use a separate variable for buoyancy, because its script is always active. we need to check "isWaterLevel" after it became active(but after the mission had been chosen).
			//if we made buoyancy scripts just turned off/on "activeself" than this trouble gone, and we could make only one var, as is.
			if(game_Manager.isWaterLevel)
			{
				// Buoyancy runs only on water levels, read from game_Manager once the level is
				// set.
				myBuoyancyScript.enabled = true;
			}
			else
			{
				myBuoyancyScript.enabled = false;
			}
		}
	}
	
	///////collision with other prop
	void OnCollisionEnter(Collision c)
	{
		//we calculate collisions speeds if rel velocity is more than 2m/s. we use colliders material to get collision sound.
		if(c.relativeVelocity.magnitude > 2)
		{
			// With no contact points there is no hit position, so the sound plays at the other
			// rigidbody's position with a fixed strength of 4.
			if(c.contacts.Length == 0)
			{

				if(c.gameObject.layer != 23 && Application.isEditor)
				{
					Debug.Log("NO CONTACTPOINT CN CONTACT? we hit: " + c.rigidbody.name +" iskine: " + c.rigidbody.isKinematic);
				}
				sfx.Instance.collSfx(pMatName, c.rigidbody.transform.position, 4);
				return;
			}
			// When the touching collider has no rigidbody of its own, the sound strength comes
			// from the prop's main rigidbody, or 2.5 if there is none.
			if(c.contacts[0].thisCollider.GetComponent<Rigidbody>() == null)
			{
				if(rigidbod != null)
				{
					vMag = Mathf.Clamp(rigidbod.velocity.magnitude, 0f, 5f);
				}
				else
				{
					vMag = 2.5f;
				}
			}
			else
			{
				// Strength is capped at 5; for example, a relative speed of 7 plays at strength 5.
				vMag = Mathf.Clamp(c.relativeVelocity.magnitude, 0f, 5f);
			}
			if(vMag>0.02f)
			{
				sfx.Instance.collSfx(pMatName, c.contacts[0].point, vMag);
			}
		}
	}

	private void addDamage(Collider co)
	{
		damage = 0f;
		switch (co.tag)
		{
			case "npcProjectile":
				sfx.Instance.impactSfx(co.sharedMaterial.name, this.collid.bounds.center, 3f, Vector3.up);
				// The push points away from the projectile and tilted upward, since the sum of the
				// away direction and up is scaled by 6000.
				this.rigidbod.AddForce(((base.transform.position - co.transform.position).normalized + Vector3.up) * 6000f);
				return;
			case "wave":
				this.rigidbod.AddForce(((base.transform.position - co.transform.position).normalized + Vector3.up) * 2000f);
				return;
			default:
				sfx.Instance.impactSfx(co.sharedMaterial.name, this.collid.bounds.center, 3f, Vector3.up);
				return;
		}
	}

    public void swordDamage(int attacker, Vector3 collPoint, Vector3 collNormal, float dmg, int itemDiscUp)
    {
	    if (!this.canDmg)
	    {
		    return;
	    }
	    // Blocks further hits until dmgWait clears the flag 0.1 seconds later.
	    this.canDmg = false;
	    this.damage = dmg;
	    this.dPower = 5f;
	    if (this.isBreakable)
	    {
		    // Example: pHealth 25 and dmg 10 give tH 15, which is stored. Two more hits bring tH
		    // to -5, and the prop breaks.
		    this.tH = this.pHealth - this.damage;
		    if (this.tH <= 0f)
		    {
			    if (this.customBreakModel == null)
			    {
				    this.objectDeath();
			    }
			    else
			    {
				    sfx.Instance.spawnDustPfx(collPoint, 30);
				    sfx.Instance.impactSfx(this.collid.sharedMaterial.name, collPoint, this.dPower, collNormal);
				    sfx.Instance.playBreakSfx(collPoint, this.collid.sharedMaterial.name);
				    base.StartCoroutine(this.spawnPhysGibs(Vector3.up));
			    }

			    // itemDiscUp raises the upper bound of how many items are dropped per type, and
			    // attacker selects the player the dropped items target.
			    this.spawnItems(itemDiscUp, attacker);
            }
		    else
		    {
			    this.pHealth = this.tH;
			    sfx.Instance.impactSfx(this.collid.sharedMaterial.name, collPoint, this.dPower, collNormal);
		    }
	    }
	    else
	    {
		    sfx.Instance.impactSfx(this.pMatName, collPoint, this.dPower, collNormal);
	    }
        // After breaking, the object is already inactive and cannot start a coroutine; OnEnable
        // restores canDmg instead.
        if (base.gameObject.activeInHierarchy)
        {
	        base.StartCoroutine(this.dmgWait());
        }
    }

    private IEnumerator dmgWait()
	{
		yield return new WaitForSeconds(0.1f);
		canDmg = true;
		yield break;
	}

    private void addDamage(Collision dColl)
    {
	    this.damage = 0f;
	    if (dColl.contacts[0].thisCollider.GetComponent<Rigidbody>() == null)
	    {
		    this.dPower = 3f;
		    if (this.rigidbod != null)
		    {
			    this.dPower = Mathf.Clamp(this.rigidbod.velocity.magnitude, 0f, 5f);
		    }
        }
	    else
	    {
		    this.dPower = Mathf.Clamp(dColl.contacts[0].thisCollider.GetComponent<Rigidbody>().velocity.magnitude, 0f, 5f);
	    }
	    if (dColl.contacts[0].thisCollider.sharedMaterial != null)
	    {
		    switch (dColl.contacts[0].thisCollider.sharedMaterial.name)
		    {
			    case "pStake_pmat":
				    this.damage = gameData.pStakeDmg;
				    if (dColl.contacts != null)
				    {
					    dColl.rigidbody.AddForceAtPosition(dColl.relativeVelocity.normalized * -1500f, dColl.contacts[0].point);
				    }
				    break;
			    case "pSword_pmat":
				    if (dColl.contacts != null)
				    {
					    dColl.rigidbody.AddForceAtPosition(dColl.relativeVelocity.normalized * -3000f, dColl.contacts[0].point);
				    }
				    this.damage = 10f;
				    break;
			    default:
				    this.damage = 10f;
				    break;
		    }
	    }
	    else if (Application.isEditor)
	    {
		    Debug.Log(dColl.contacts[0].thisCollider + " has no physics material!!!!!!!!!!!!!!");
	    }

	    // Whatever speed was measured above, break and impact effects here use a fixed power of 5.
	    this.dPower = 5f;
	    if (this.isBreakable)
	    {
		    this.tH = this.pHealth - this.damage;
		    if (this.tH <= 0f)
		    {
			    if (this.customBreakModel == null)
			    {
				    sfx.Instance.breakSfx(dColl.contacts[0].otherCollider.sharedMaterial.name, dColl.contacts[0].point, dColl.relativeVelocity.normalized * 10f);
				    this.objectDeath();
			    }
			    else
			    {
				    sfx.Instance.spawnDustPfx(dColl.contacts[0].point, 30);
				    sfx.Instance.impactSfx(dColl.contacts[0].otherCollider.sharedMaterial.name, dColl.contacts[0].point, this.dPower, dColl.contacts[0].normal);
				    sfx.Instance.playBreakSfx(dColl.contacts[0].point, dColl.contacts[0].otherCollider.sharedMaterial.name);
				    base.StartCoroutine(this.spawnPhysGibs(dColl.relativeVelocity.normalized));
			    }

			    // The collider's layer picks which player the dropped items target: layer 11 gives
			    // player 1, layer 24 gives player 2, and any other layer drops nothing.
			    if (dColl.contacts[0].thisCollider.gameObject.layer == 11)
			    {
				    this.spawnItems(0, 1);
			    }
			    else if (dColl.contacts[0].thisCollider.gameObject.layer == 24)
			    {
				    this.spawnItems(0, 2);
			    }
		    }
		    else
		    {
			    this.pHealth = this.tH;
			    sfx.Instance.impactSfx(dColl.contacts[0].otherCollider.sharedMaterial.name, dColl.contacts[0].point, this.dPower, dColl.contacts[0].normal);
		    }
	    }
	    else
	    {
		    sfx.Instance.impactSfx(this.pMatName, dColl.contacts[0].point, this.dPower, dColl.contacts[0].normal);
	    }
    }

    private IEnumerator spawnPhysGibs(Vector3 spDir)
	{
		// A zero wait defers the swap to a later frame before the break model appears.
		yield return new WaitForSeconds(0f);
		if(customBreakModel != null)
		{
			// Unparenting keeps the break model and flies visible after objectDeath deactivates
			// this object.
			customBreakModel.transform.parent = null;
			customBreakModel.SetActive(true);
			if(fliesFx != null)
			{
				sfx.Instance.decalSfx("EXPLODARKBIG", transform.position);
				fliesFx.transform.localPosition = Vector3.zero;
				fliesFx.transform.parent = null;
				fliesFx.transform.rotation = Quaternion.identity;
				fliesFx.SetActive(true);
			}
		}
		
		if(customBreakModel2 != null)
		{
			cBm2 = Instantiate(customBreakModel2, transform.position, transform.rotation) as GameObject;
		}
			
		objectDeath();
	}

    private void objectDeath()
    {
	    // Respawn starts before deactivation, and physPropDead unparents the respawner so its
	    // timer coroutine is not stopped along with this object.
	    this.turnOffWaterSplash();
	    this.physPropDead();
	    base.gameObject.SetActive(false);
    }

    private void spawnItems(int itemDiscOffset, int playerId)
    {
	    this.spoint = 0;
	    for (this.t = 0; this.t < this.itemMaxs.Length; this.t++)
	    {
		    // Random.Range with integers excludes its upper bound. With itemMaxs 3 and offset 0,
		    // Range(1, 4) drops 1 to 3 items, and the count is capped at 10.
		    this.itt = UnityEngine.Random.Range(1, this.itemMaxs[this.t] + (itemDiscOffset + 1));
		    if (this.itt > 10)
		    {
			    this.itt = 10;
		    }

		    for (this.ti = 0; this.ti < this.itt; this.ti++)
		    {
			    // spoint runs across all item types, so drops cycle through the spawn points. For
			    // example, 5 items over 2 points use 0, 1, 0, 1, 0.
			    this.it = (UnityEngine.Object.Instantiate(this.itemsToDrop[this.t], this.spawnPoints[this.spoint % this.spawnPoints.Length].position, Quaternion.identity) as GameObject);
			    MouseLookY.Instance.floatingItems.Add(this.it.GetComponent<entity_ItemCollectable>());
			    MouseLookY.Instance.floatingItems[MouseLookY.Instance.floatingItems.Count - 1].sTime = Time.time;
			    MouseLookY.Instance.floatingItems[MouseLookY.Instance.floatingItems.Count - 1].myTarget = playerId;
			    // Each new item is woken so it falls instead of hanging asleep at its spawn point.
			    this.it.SendMessage("MESSAGE", Ents.E.PHYS_WAKEUP, SendMessageOptions.DontRequireReceiver);
			    this.spoint++;
		    }
	    }
    }
	
	public void setObjSpawn(GameObject gm)
	{
		// The copy and effect are stored on the respawner, which activates them after this prop
		// dies.
		propRespawn.obj2spawn = gm;
		propRespawn.spawnFx = spawnFx;
	}
	
	
	void turnOffWaterSplash()
	{
		//we apply check if it is not null, because some props are not allowed to have buoyancy script because they are not allowed to fall to water.

		if(myBuoyancyScript != null)
		{
			if(game_Manager.isWaterLevel)
			{
				myBuoyancyScript.wRipple.Stop();
				myBuoyancyScript.enabled=false;
			}
		}
	}
	
	
	void MESSAGE(E Msg)
	{
		switch(Msg)
		{
			case E.PUSH_RIGIDBODY:
				// Pushes the prop backward and slightly up in its own local frame.
				rigidbod.AddRelativeForce(Vector3.forward*-35);
				rigidbod.AddRelativeForce(Vector3.up * 20);
			break;
			
			case E.PHYS_WAKEUP:
				rigidbod.WakeUp();
			break;
				
			default:
				if(Application.isEditor)
				{
					Debug.Log(gameObject.name + " received: " + Msg + " and do not know what to do!!!");
				}
			break;
		}
	}
	
	public void physPropDead()
	{
		propRespawn.transform.parent = null;
		propRespawn.startR();

	}
	
	public void setItemId( int id)
	{
		itemId = id;
	}
}
