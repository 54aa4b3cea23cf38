using UnityEngine;

/// <summary>
/// Spawner armed by its trigger or by SPAWNNPCS. It messages its targets, spawns up to 6 monsters
/// at child points, and destroys itself once all of them are reported killed.
/// </summary>
public class entity_npc_spawn_at_target : MonoBehaviour {
	private Transform[] allTrans; 
	private bool isSpawnerIsActivated;
	private int killCount;
	
	public GameObject monster;

	public float pHeight;
	public int spawnNumber;
	
	public GameObject[] targetEntity;

	public Ents.E[] triggerMsgs;
	public Ents.E[] onSolvedMsgs;

	public bool includeInSave;
	
	//--------------- Awake -------------
	void Awake(){
		// The cap of 6 matches the six child transforms used as spawn points.
		if (spawnNumber > 6) {
			if(Application.isEditor)
				Debug.Log ("The maximum number of npcs to spawn is: 6");
			
			spawnNumber = 6; //Its better to warn the developer while setting
		}
	} //end of awake
	
	//------------------- Start ---------------
	
	void Start (){
		//Needed For The Save System 
		
		if(includeInSave){

		}//end of is save
			
	}//end of start
	
	//----------- OnTriggerEnter ------------
	void OnTriggerEnter (){
		int i =0;
		if (!isSpawnerIsActivated){
			// triggerMsgs pairs with targetEntity by index; targets past the end of triggerMsgs
			// get no message.
			if (targetEntity != null && triggerMsgs.Length != 0){
				foreach (GameObject go in targetEntity) {
					if (i < triggerMsgs.Length) go.SendMessage ("MESSAGE", triggerMsgs [i], SendMessageOptions.DontRequireReceiver);
				 	i++;
				}
			}
			
			isSpawnerIsActivated =true;
			GetComponent<Animation>().Play("NPCMAKER_PRESS");
			
			spawnNpcAtTarget ();
		}//end of !isspawn
	} //end of 

	//--------------------------	Random Respawn Point-------------------------
	void spawnNpcAtTarget (){

		//------------- find transforms and play anims --------------
		allTrans = GetComponentsInChildren<Transform> ();
		
		// GetComponentsInChildren includes this transform at index 0. Entries 2..7 are used, so
		// the hierarchy needs at least 8 transforms in that order.
		Transform[] npcTransforms = new Transform[6] 
		{allTrans[2].transform, allTrans[3].transform, allTrans[4].transform,
		 allTrans[5].transform, allTrans[6].transform,allTrans[7].transform};
		//We need the points to make the monsters appear
		
		GetComponent<AudioSource> ().Play ();
		
		//-------------------  2. DRPING COFFINS  ----------------
		for (int i=0; i<spawnNumber; i++){
			Vector3 fixedPos = npcTransforms[i].position;
			// This moves the spawn transform itself upward. It happens once, because spawning runs
			// only on the first activation.
			fixedPos.y +=pHeight; //This line modifichation The pos
			npcTransforms[i].position= fixedPos;
			
			//INCLUDE POS AND ROT INFO

			GameObject go = (GameObject)Instantiate (monster, npcTransforms[i].position, npcTransforms[i].rotation);
			go.name=monster.name;
			go.SendMessage ("npc_SetId",i);
			go.SendMessage ("npc_SetMaster", gameObject);
			//Set mononster object and posistion of this monster which created by entity_npc_spawner_at

		}//end of for
	} //end of random pos
	
	/////////////////  CALLED BY MASTER TRIGGERS ////////////////
	void MESSAGE (Ents.E Msg)
	{
		switch (Msg) {
			case Ents.E.NPCKILLED:
				killCount=killCount+1;
				// Exact equality fires once, when the count reaches spawnNumber. With spawnNumber
				// 0 it never fires, because the count is raised before the compare.
				if (killCount ==spawnNumber){
					if(Application.isEditor)
						Debug.Log ("All the spawned npcs are dead.");
				
						if (includeInSave){

						}//end of if is save
			

					
					// Solved messages go out only when every target has exactly one message;
					// otherwise none are sent.
					if (targetEntity != null && targetEntity.Length==onSolvedMsgs.Length) {
						int i=0;
						foreach (GameObject go in targetEntity) {
							go.SendMessage ("MESSAGE", onSolvedMsgs [i], SendMessageOptions.DontRequireReceiver);
							i++;
						}
					} else {
						if(Application.isEditor)
							Debug.Log ("!!!TargetEntity.Length != OnSolvedMsgs.Length : Set the Solved messages for all the targets");
					}
					
					// The spawner is destroyed even when the solved messages were skipped.
					Destroy (gameObject); 
				}//end of killcount met
				break;
				
		case Ents.E.SPAWNNPCS:
				// This shares the activation latch with the trigger, so only the first of the two
				// spawns. Trigger messages are not sent on this path.
				if (!isSpawnerIsActivated){
					isSpawnerIsActivated=true;
					GetComponent<Animation>().Play("NPCMAKER_PRESS");
					spawnNpcAtTarget ();
				}
				break;
				
			default:
			break;
		} //end of switch for local targeted messages
	} //end of msg


} //end of calss
