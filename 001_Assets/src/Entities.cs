/*
 * Holds Unity components for level entities that mostly talk to each other by SendMessage calls to
 * a method named MESSAGE carrying an Ents.E value. Doors keep a DOORSTATE machine that is moved by
 * trigger events, incoming messages, timed coroutines and the OnDoorMove/OnDoorHit callbacks, and
 * they open or close their OffMeshLink to match. The multiplayer spawner waits for a player's GUN
 * press, places and activates that player, and updates shared static state on MouseLookY and
 * game_Manager. Resources fly toward a player's collector after OnCollected and return to physics
 * after OnResWasted. The remaining components fade light colours with Time-based Lerp coroutines
 * or forward messages with a cooldown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Door controller. Opening is started by triggers or messages, but the OPEN, OPENING, CLOSING and
/// CLOSED states are set by doorWait and the four OnDoor callbacks, so the state can lag behind the
/// animation that is playing.
/// </summary>
public class entity_Door : MonoBehaviour {
	public enum DT { NONE, BASE, RESOURCELOCK, FLAIL, FLAILSTAKE, HEALTH } 
	public enum DS { NONE, OPEN, CLOSED, OPENING, CLOSING }
    [HideInInspector]
	public DS DOORSTATE;
	public DT DOORTYPE = DT.BASE;

	public int resourceCost;
	public AnimationClip A_OpenDoor;
	public AnimationClip A_CloseDoor;
	public AudioClip S_DoorMoveLoop;
	public AudioClip S_DoorStop;
	public GameObject doorCollider; 
	public OffMeshLink N_Oml;
	public TextMesh doorDebugText;
	public bool includeInSave;
	public bool debugDoor;

	public GameObject[] onSolvedTargets;
	public Ents.E onSolveMsg;

	public GameObject[] onFullyOpenTargets;
	public Ents.E onFullyOpenMsg;

	public GameObject[] onFullyCloseTargets;
	public Ents.E onFullyCloseMsg;

	public GameObject[] onDoorMoveOpenTargets;
	public Ents.E onDoorMoveOpenMsg;
	
	/// <summary>
	/// Used both as the delay after CLOSEDOOR and as the auto-close delay once fully open. A value
	/// of zero or less turns off the auto-close in doorWait and OnDoorHitBottom, but CLOSEDOOR
	/// still closes after a zero wait.
	/// </summary>
	public float resetTime = 2.0f; //reset time for base door
	private bool isSolved;
	private bool isPlayerInRange;
	private bool isPlayerInDoor;
	private bool isInCloseWait;

    /// <summary>
    /// Cleared in Awake when no link is assigned, so that every setOffMeshLinks call except the one
    /// in OnDestroy is skipped.
    /// </summary>
    private bool    useOml = true;
    /// <summary>
    /// FLAILHIT clears it and opens the door, and OnDoorHitTop sets it again for FLAIL doors.
    /// OPENDOOR opens a flail door only while it is false.
    /// </summary>
    private bool    isFlailDoorClosed = true;

	void Awake(){
        DOORSTATE = DS.CLOSED;

        if(A_OpenDoor == null){
            if(Application.isEditor) Debug.Log("WARNING : door open anim : not found");
        }

        if(A_CloseDoor == null){
            if(Application.isEditor) Debug.Log("WARNING : door close anim : not found");
        }

        if(S_DoorMoveLoop == null){
            if(Application.isEditor) Debug.Log("WARNING : door move sound : not found");
        }

        if(S_DoorStop == null){
            if(Application.isEditor) Debug.Log("WARNING : door stop sound : not found");
        }

		// Without a link the door keeps working and only the navigation updates are dropped.
		if(N_Oml == null){
			useOml = false;
		}

        //Slow down a few animations!
        if(A_OpenDoor != null && A_OpenDoor.name == "5h_OPEN"){
            GetComponent<Animation>()[A_OpenDoor.name].speed = 0.5f;
        }
        if(A_CloseDoor != null && A_CloseDoor.name == "5h_CLOSE"){
            GetComponent<Animation>()[A_CloseDoor.name].speed = 0.5f;
        }

        if (A_OpenDoor != null && A_OpenDoor.name == "4h_OPEN"){
            GetComponent<Animation>()[A_OpenDoor.name].speed = 0.5f;
        }
        if (A_CloseDoor != null && A_CloseDoor.name == "4h_CLOSE"){
            GetComponent<Animation>()[A_CloseDoor.name].speed = 0.5f;
        }

        if(debugDoor && doorDebugText != null){
            doorDebugText.text = DOORSTATE.ToString();
        }
        
		// The link starts off so agents cannot path through a closed door. It is switched on once
		// the door is fully open.
		if(N_Oml != null){
			N_Oml.activated = false;
        }
	}

	void MESSAGE(Ents.E Msg){
		switch(Msg){
		// BASE doors always open here, RESOURCELOCK doors only once solved, and FLAIL doors only
		// after a hit. Doors of the other types ignore this message.
		case Ents.E.OPENDOOR: //if player enters trigger	
			if(DOORTYPE == DT.FLAIL && isFlailDoorClosed == false){
                openDoorCheck();
			}
			if(DOORTYPE == DT.BASE){
                openDoorCheck();
			}		
			if(DOORTYPE == DT.RESOURCELOCK && isSolved){
                openDoorCheck();
			}			
			break;
		// Only one close wait runs at a time. StopAllCoroutines also cancels any pending doorWait
		// or waitThenClose, so the door closes only through waitBeforeClose.
		case Ents.E.CLOSEDOOR:
			if(DOORSTATE == DS.OPEN || DOORSTATE == DS.OPENING){
                if(!isInCloseWait){
                    StopAllCoroutines();
                    isInCloseWait = true;
                    StartCoroutine(waitBeforeClose());
                }
			}
			break;
        // Only the first hit while closed counts. Later hits are ignored until OnDoorHitTop
        // re-arms the door.
        case Ents.E.FLAILHIT:
            if(isFlailDoorClosed){
                isFlailDoorClosed = false;
                openDoorCheck();
            }
            break;
		case Ents.E.PLAYER_ENTER_TRIGGER: // sent by trigger to track player enter trigger
			isPlayerInRange = true;
			break;
		case Ents.E.PLAYER_EXIT_TRIGGER: // sent by trigger to track player exit trigger
			isPlayerInRange = false;
			break;
		// Toggle: a closed door opens (BASE, or RESOURCELOCK once solved), an open BASE door
		// closes, and a closing door of any type reverses and opens again.
		case Ents.E.FIRE:
			switch(DOORSTATE){
			case DS.CLOSED:
				switch(DOORTYPE){
				case DT.BASE:
					openDoor();
					break;
				case DT.RESOURCELOCK: //resource doors are solved
					if(isSolved){
						openDoor();
					}
					break;
				default:
					break;
				}			
				break;
            case DS.OPEN:
                switch(DOORTYPE){
                case DT.BASE: // base doors close
                    closeDoor();
                    break;
                default:
                    break;
                }
                break;		
            case DS.CLOSING: //fire again to reopen
                    openDoor();
                break;		
			default:
				break;
			}
			break;
		case Ents.E.UNPARENTPLAYER:
            if(Application.isEditor) Debug.Log("UNPARENTPLAYER IS OBSOLETE! Sent by: "+gameObject.name);
			break;
		default:
			break;
		} //end switch
	}

    /// <summary>
    /// From CLOSED or CLOSING it stops the sound and all timers, then opens. From OPEN or OPENING
    /// it only cancels a pending close, so a player re-entering keeps the door open.
    /// </summary>
    void openDoorCheck()
    {
        if(DOORSTATE == DS.CLOSED || DOORSTATE == DS.CLOSING){
            GetComponent<AudioSource>().Stop();
            StopAllCoroutines();
            isInCloseWait = false;
            if(DOORSTATE == DS.CLOSED) GetComponent<AudioSource>().Stop();
            openDoor();
        }
        if(DOORSTATE == DS.OPEN || DOORSTATE == DS.OPENING){
            if(isInCloseWait)StopAllCoroutines();
            isInCloseWait = false;
            
        }
    }

	/// <summary>
	/// doorWait waits twice the clip length before marking the door OPEN. For example, a 1.5 s clip
	/// gives a 3 s wait, after which the link is enabled and the auto-close is scheduled.
	/// </summary>
	void openDoor(){
		GetComponent<Animation>().clip = A_OpenDoor;
		GetComponent<Animation>().CrossFade(A_OpenDoor.name, 0.2f);
		StartCoroutine(doorWait(GetComponent<Animation>().clip.length*2f, true));
	}

    IEnumerator waitBeforeClose(){
        yield return new WaitForSeconds(resetTime);
        isInCloseWait = false;
        closeDoor();
    }

	/// <summary>
	/// Only plays the close animation and does not change DOORSTATE; OnDoorMoveClose and
	/// OnDoorHitTop do that. RESOURCELOCK doors always close, while other types close only while
	/// not solved.
	/// </summary>
	void closeDoor(){
		switch (DOORTYPE) {
		case DT.RESOURCELOCK:
			GetComponent<Animation>().clip = A_CloseDoor;
			GetComponent<Animation>().CrossFade(A_CloseDoor.name, 0.2f);
			break;
		default:
			if(!isSolved){
				GetComponent<Animation>().clip = A_CloseDoor;
				GetComponent<Animation>().CrossFade(A_CloseDoor.name, 0.2f);
			}			
			break;
		}
	}

	/// <summary>
	/// With opDoor true it enables the link and starts waitThenClose when resetTime is positive.
	/// With opDoor false it only sets CLOSED.
	/// </summary>
	IEnumerator doorWait(float dw, bool opDoor){
		if(debugDoor && doorDebugText != null){
			doorDebugText.text = DOORSTATE.ToString();
		}
		yield return new WaitForSeconds(dw);
		if(opDoor){
            if(useOml){
                setOffMeshLinks(true);
            }
			DOORSTATE = DS.OPEN;
			if(resetTime > 0){
				StartCoroutine(waitThenClose());
			}
		}else{
			DOORSTATE = DS.CLOSED;
		}
		
		if(debugDoor && doorDebugText != null){
			doorDebugText.text = DOORSTATE.ToString();
		}
	}

	/// <summary>
	/// If something is still inside the trigger when the wait ends, nothing retries the close. The
	/// door then closes only when OnTriggerExit sends CLOSEDOOR.
	/// </summary>
	IEnumerator waitThenClose(){
		yield return new WaitForSeconds(resetTime);
		if(!isPlayerInDoor){
			closeDoor();
		}
	}

	void setOffMeshLinks(bool sOM){
		N_Oml.activated = sOM;
	}

	/// <summary>
	/// Leaves the link active, so a removed door does not keep blocking navigation.
	/// </summary>
	void OnDestroy(){
        if(useOml)if(N_Oml != null)setOffMeshLinks(true);
	}


	/// <summary>
	/// Any collider counts, because the collider is not inspected.
	/// </summary>
	void OnTriggerStay(Collider dC){
		isPlayerInDoor = true;
	}

	/// <summary>
	/// Clears the occupant flag before CLOSEDOOR, so that waitBeforeClose and any later
	/// waitThenClose are free to close the door.
	/// </summary>
	void OnTriggerExit(){
		isPlayerInDoor = false;
		MESSAGE(Ents.E.CLOSEDOOR);
	}	

	void OnTriggerEnter(){
		isPlayerInDoor = true;
		MESSAGE(Ents.E.OPENDOOR);
	}

	/// <summary>
	/// Marks the door fully closed and re-arms a FLAIL door for its next hit.
	/// </summary>
	void OnDoorHitTop(){
		if(DOORTYPE == DT.FLAIL)isFlailDoorClosed = true;
		playDoorStopSound();
		DOORSTATE = DS.CLOSED;
		
		if(debugDoor && doorDebugText != null){
			doorDebugText.text = DOORSTATE.ToString();
		}
	}

	/// <summary>
	/// Marks the door fully open. Unlike doorWait, this schedules the auto-close only for BASE
	/// doors.
	/// </summary>
	void OnDoorHitBottom(){
		playDoorStopSound();
        if(useOml)setOffMeshLinks(true);
		DOORSTATE = DS.OPEN;		
		
		if(DOORTYPE == DT.BASE){
			if(resetTime > 0){
				StartCoroutine(waitThenClose());
			}			
		}
		if(debugDoor && doorDebugText != null){
			doorDebugText.text = DOORSTATE.ToString();
		}	
	}

	void OnDoorMoveOpen(){		
		DOORSTATE = DS.OPENING;
		playDoorMoveSound();
		
		if(debugDoor && doorDebugText != null){
			doorDebugText.text = DOORSTATE.ToString();
		}
	}

	void OnDoorMoveClose(){
		DOORSTATE = DS.CLOSING;
        // The link goes off as soon as closing begins, not when the door reaches the top.
        if(useOml)setOffMeshLinks(false);
		playDoorMoveSound();
		
		if(debugDoor && doorDebugText != null){
			doorDebugText.text = DOORSTATE.ToString();
		}
    }

	void playDoorMoveSound(){
		GetComponent<AudioSource>().clip = S_DoorMoveLoop;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Stop is called first so the looping move sound ends before the one-shot stop sound plays
	/// without looping.
	/// </summary>
	void playDoorStopSound(){
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = S_DoorStop;
		GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// A target without a MESSAGE method is skipped because of DontRequireReceiver. A null entry in
	/// the array would throw.
	/// </summary>
	void OnSolve(){
		foreach(GameObject sT in onSolvedTargets){
			sT.SendMessage("MESSAGE", onSolveMsg, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDrawGizmos(){
		Gizmos.DrawIcon(transform.position + Vector3.up, "scenedoor.tif" );
	}
}
/// <summary>
/// Publishes itself through the static GOS and then hides itself in Awake. OnEnable refreshes GOS
/// each time the screen is shown.
/// </summary>
public class entity_GaemOverScreen : MonoBehaviour{
    public static GameObject GOS;
    public TextMesh dtm;

    void Awake(){
        GOS = gameObject;
		gameObject.SetActive(false);
    }

    void OnEnable(){
        GOS = gameObject;
    }

    public void setDeathMsg(string dmsg){
    }
}
/// <summary>
/// Pulses the light from hdColor1 to hdColor2 and back, loopTime seconds each way. hdDmg runs from
/// hdHigh down to hdLow as the colour moves toward hdColor2.
/// </summary>
public class entity_HealthDoor : MonoBehaviour
{
    public Light hdLight;
    public Color hdColor1;
    public Color hdColor2;
    public float hdLow;
    public float hdHigh;
    public bool debugDoor;

    private float startTime;
    private float hdDmg;
    private float loopTime = 2.0f;
    private float inflictRate = 0.5f;
    private bool canInflict = true;

    void Start()
    {
        hdLight.color = Color.black;
        StartCoroutine(OnUpFx(hdColor1, hdColor2, loopTime));
    }

    void OnTriggerEnter()
    {
    }

    void OnTriggerExit()
    {
    }

    /// <summary>
    /// canInflict limits this to at most once every inflictRate seconds (0.5 s) while something
    /// stays inside; inflictWait then re-arms it.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (canInflict)
        {
            canInflict = false;
            StartCoroutine(inflictWait());
        }
    }

    IEnumerator inflictWait()
    {
        yield return new WaitForSeconds(inflictRate);
        canInflict = true;
    }

    IEnumerator OnUpFx(Color from, Color to, float duration)
    {
        startTime = Time.time;
        // The Lerp factor is elapsed time divided by duration. With a loopTime of 2, 1 s in gives
        // 0.5, so hdDmg is halfway between hdHigh and hdLow. The final frame can stop just short
        // of the target colour.
        while ((Time.time - startTime) < duration)
        {
            hdLight.color = Color.Lerp(from, to, ((Time.time - startTime) / duration));
            hdDmg = Mathf.Lerp(hdHigh, hdLow, ((Time.time - startTime) / duration));
            yield return 0;
        }
        // Each fade starts the other when it finishes, so exactly one of them runs at a time, and
        // they share the startTime field.
        StartCoroutine(OnDownFx(hdColor2, hdColor1, loopTime));
    }

    IEnumerator OnDownFx(Color from, Color to, float duration)
    {
        startTime = Time.time;
        while ((Time.time - startTime) < duration)
        {
            hdLight.color = Color.Lerp(from, to, ((Time.time - startTime) / duration));
            hdDmg = Mathf.Lerp(hdLow, hdHigh, ((Time.time - startTime) / duration));
            yield return 0;
        }
        StartCoroutine(OnUpFx(hdColor1, hdColor2, loopTime));
    }
}
public class entity_ItemCollectable : MonoBehaviour {
	public e.RT	resType;
	public Rigidbody selfRb;
	public int myTarget;
	public float sTime;
	public entity_ItemCollectable selfIc;

	public void removeSelf(){
		// Removes the referenced selfIc, not necessarily this component, from the shared
		// floatingItems list.
		MouseLookY.Instance.floatingItems.Remove(selfIc);
	}


}
public class entity_MultiPlayerSpawner : MonoBehaviour {
    public int mPLAYER;
    public AudioSource as_self;
    public ParticleSystem spawnFx;
	
    private bool isSpawnerActive;
    private Vector3 psPanelMove;
	private Vector3 spFxPos;

    void Awake(){
        as_self = GetComponent<AudioSource>();
    }
    
	void Start(){	
		as_self.outputAudioMixerGroup = MouseLookY.amg_sfx;
	}
		
    /// <summary>
    /// Marks both players as not spawned when the array exists, and arms this spawner for one
    /// press.
    /// </summary>
    void OnEnable(){
        if(MouseLookY.isPlayerSpawned != null)MouseLookY.isPlayerSpawned[1] = false;
        if(MouseLookY.isPlayerSpawned != null)MouseLookY.isPlayerSpawned[2] = false;
        isSpawnerActive = true;
    }
    /// <summary>
    /// Outside build index 1 it does nothing while loading. In every scene it also does nothing
    /// while the cinematic camera is enabled or after this spawner has fired.
    /// </summary>
    void Update(){
        if(SceneManager.GetActiveScene().buildIndex != 1) {
            if(MouseLookY.isLOADING)return;
        }
		if(npc_Cache.cineCam != null) {
        if(npc_Cache.cineCam.enabled)return;
		}
        if(!isSpawnerActive)return;
		
        if(SceneManager.GetActiveScene().buildIndex != 1) {        
        if(MouseLookY.GAMESTATE == e.GS.PLAY) {
			switch(mPLAYER){
			case 1:
				if(MouseLookY.Instance.playerActions[1] != null) {
				if(MouseLookY.Instance.playerActions[1].GUN.WasPressed){
					// The spawner disarms itself before spawning, so one press spawns once.
					// reEnableSpawner arms it again.
					isSpawnerActive = false;
					game_Manager.gm.mpSpawnOffOnSolo(1);
					preSpawnFx(1);
				}
				}
				break;
			case 2:
				// In SOLO mode the second spawner ignores input.
				if(MouseLookY.GAMEMODE == e.GM.SOLO){
				}else{
					if(MouseLookY.Instance.playerActions[2] != null) {
					if(MouseLookY.Instance.playerActions[2].GUN.WasPressed){
						isSpawnerActive = false;
						game_Manager.gm.mpSpawnOffOnSolo(2);
						preSpawnFx(2);
					}
					}
				}	
				break;			
			default:
				break;
			}
			}
        }
    }

    void preSpawnFx(int ps){
        if(ps == 1) {
            spawnPlayer1();
        }
        if(ps == 2) {
            spawnPlayer2();
        }
    }

    IEnumerator movePanel(int gIndex, float Limit, float step){
        psPanelMove = Vector3.zero;
        while(psPanelMove.y > Limit) {
            psPanelMove.y = psPanelMove.y + (MouseLookY.deltaTime * step);               

            if(gIndex == 0) { 
                psPanelMove.x = psPanelMove.y * 1.6f;
            } else {
                psPanelMove.x = psPanelMove.y * -1.6f;
            }

            yield return null;
        }
    }

    /// <summary>
    /// The player and the ragdoll are moved to the spawner's pose before activation and respawnW.
    /// The first player to spawn starts the game timer. A CUSTOM_VERSUS time limit is enabled only
    /// when both players have spawned and TIMELIMIT is nonzero.
    /// </summary>
    void spawnPlayer1(){
        if(Application.isEditor)Debug.Log("spawnplayer1");

        as_self.Play();

        game_Manager.PLAYER1.transform.position = transform.position;
        game_Manager.PLAYER1.transform.rotation = transform.rotation;

        game_Manager.p1Items.playerWalk.playerRagdoll.transform.position = transform.position;
        game_Manager.p1Items.playerWalk.playerRagdoll.transform.rotation = transform.rotation;

        game_Manager.PLAYER1.SetActive(true);
        game_Manager.p1Items.playerWalk.respawnW(transform.rotation);        		
        
        game_Manager.isPLAYER1 = true;
		MouseLookY.Instance.setLastPlayedLevel(false);

        MouseLookY.isPlayerSpawned[1] = true;

		if(!MouseLookY.isPlayerSpawned[2]) {
			game_Manager.gm.startGameTimer();
		}
		
		if(MouseLookY.GAMEMODE == e.GM.CUSTOM_VERSUS && MouseLookY.isPlayerSpawned[2] && MouseLookY.TIMELIMIT != 0) {
			MouseLookY.canTIMELIMIT = true;
		}
		
        spawnFx.Play(true);
        MouseLookY.Instance.playCrowdSound(-1);			
		
        if(SceneManager.GetActiveScene().buildIndex != 1) {
            MouseLookY.Instance.playerHudScores[1].updateScore(0);
        }
    }

    /// <summary>
    /// Mirror of spawnPlayer1, with the indices for player 1 and player 2 swapped.
    /// </summary>
    void spawnPlayer2(){
        as_self.Play();

        if(Application.isEditor)Debug.Log("spawnplayer2");

        game_Manager.PLAYER2.transform.position = transform.position;
        game_Manager.PLAYER2.transform.rotation = transform.rotation;

        game_Manager.p2Items.playerWalk.playerRagdoll.transform.position = transform.position;
        game_Manager.p2Items.playerWalk.playerRagdoll.transform.rotation = transform.rotation;

        game_Manager.PLAYER2.SetActive(true);
        game_Manager.p2Items.playerWalk.respawnW(transform.rotation);        		
        
        game_Manager.isPLAYER2 = true;
		MouseLookY.Instance.setLastPlayedLevel(false);

        MouseLookY.isPlayerSpawned[2] = true;
        
		if(!MouseLookY.isPlayerSpawned[1]) {
			game_Manager.gm.startGameTimer();
		}
		
		if(MouseLookY.GAMEMODE == e.GM.CUSTOM_VERSUS && MouseLookY.isPlayerSpawned[1] && MouseLookY.TIMELIMIT != 0) {
			MouseLookY.canTIMELIMIT = true;
		}
		
        spawnFx.Play(true);
        MouseLookY.Instance.playCrowdSound(-1);

        if(SceneManager.GetActiveScene().buildIndex != 1) {
            MouseLookY.Instance.playerHudScores[2].updateScore(0);
        }
    }
	
	public void reEnableSpawner() {
		isSpawnerActive = true;
	}
}
public class entity_PlayerDistanceIndicator : MonoBehaviour
{
    public Light[] iLights;
    public GameObject Target;
    public Ents.E ENTERMSG;
    public Ents.E EXITMSG;

    private bool isPlayerInRange;
    private bool isSolved;
    private int i, j;// generic ints
    private Color currentColor;
    private Color baseColor;
    private float startTime;
    private Color tColor;


    /// <summary>
    /// Caches the first light's colour as the colour to fade in to. iLights must have at least one
    /// element, or indexing it throws.
    /// </summary>
    void Awake()
    {
        if (iLights[0] != null)
        {
            baseColor = iLights[0].color;
        }
    }

    void Start()
    {
        if (!isSolved)
        {
            for (i = 0; i < iLights.Length; i++)
            {
                iLights[i].color = Color.black;
            }
        }
    }

    /// <summary>
    /// StopAllCoroutines cancels a running fade, so the new fade starts from the current colour
    /// rather than jumping. ENTERMSG is sent only when it is not the enum's zero value.
    /// </summary>
    void OnTriggerEnter()
    {
        if (!isSolved)
        {
            isPlayerInRange = true;
            StopAllCoroutines();
            currentColor = iLights[0].color;
            StartCoroutine(OnEnterFx(currentColor, baseColor, 1.0f));

            if (Target != null && ENTERMSG != 0)
            {
                Target.SendMessage("MESSAGE", ENTERMSG, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Fades from the current colour to black over 1 s. EXITMSG is sent only when it is not the
    /// enum's zero value.
    /// </summary>
    void OnTriggerExit()
    {
        if (!isSolved)
        {
            isPlayerInRange = false;
            StopAllCoroutines();
            currentColor = iLights[0].color;
            StartCoroutine(OnExitFx(currentColor, Color.black, 1.0f));

            if (Target != null && EXITMSG != 0)
            {
                Target.SendMessage("MESSAGE", EXITMSG, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void MESSAGE(Ents.E Msg)
    {
        switch (Msg)
        {
            // Turns the object off and blacks out every light. Unlike Start, this does not depend
            // on isSolved.
            case Ents.E.SOLVE_RESOURCEDRAIN:
                gameObject.active = false;
                for (i = 0; i < iLights.Length; i++)
                {
                    iLights[i].color = Color.black;
                }
                break;
            default:				
                break;
        }
    }

    /// <summary>
    /// Writes the same interpolated colour to every light each frame, reaching baseColor over the
    /// given duration.
    /// </summary>
    IEnumerator OnEnterFx(Color from, Color to, float duration)
    {
        startTime = Time.time;
        while ((Time.time - startTime) < duration)
        {
            tColor = Color.Lerp(from, to, ((Time.time - startTime) / duration));

            for (i = 0; i < iLights.Length; i++)
            {
                iLights[i].color = tColor;
            }
            
            yield return 0;
        }
        if (Application.isEditor) Debug.Log("End of EnterFX");
    }

    IEnumerator OnExitFx(Color from, Color to, float duration)
    {
        startTime = Time.time;
        while ((Time.time - startTime) < duration)
        {
            tColor = Color.Lerp(from, to, ((Time.time - startTime) / duration));

            for (i = 0; i < iLights.Length;i++)
            {
                iLights[i].color = tColor;
            }
            
            yield return 0;
        }
        if (Application.isEditor) Debug.Log("End of ExitFX");
    }
}
public class entity_Resource : MonoBehaviour {
	public enum ITM { I_RESOURCE, I_STAMINA, I_ARMOR, I_HEALTH }
	public Transform rMesh;
	public Rigidbody rigidbod;
    public GameObject pickupFX;

	private Vector3 sTarget;
	private Vector3 sScale;
	/// <summary>
	/// A value of 1 or 10 makes the item fly to player 1's collector, and 2 or 20 to player 2's.
	/// Any other value leaves it in place.
	/// </summary>
	private int rTarget;

	public Vector3 rScale_small;
	public Vector3 rScale_big;
	public ITM ITEMTYPE;

	public entity_resourceTrigger entResTrig;
	public Collider resTriggerColl;

	[HideInInspector]
	public int resAmount;


    void Awake(){
        switch(ITEMTYPE){
		case ITM.I_RESOURCE:
			break;
		case ITM.I_STAMINA:
			name = "stamina1";
			break;
		default:
			break;
		}	
		rMesh.gameObject.layer = 2;// Resources;	
    }

	/// <summary>
	/// The direction is normalised, so the speed stays at 9 units per second whatever the distance.
	/// At a deltaTime of 0.02 it moves 0.18 per frame. If the owner is dead, the item hides and the
	/// in-air count drops by one.
	/// </summary>
	void Update(){
		if(ITEMTYPE == ITM.I_RESOURCE) {
			if(rTarget == 10 || rTarget == 1) {
				if(game_Manager.PLAYER1State != Player_walk.P.DEATH) {
                    transform.position += (MouseLookY.p1ResColl.position - transform.position).normalized * 9.0f * MouseLookY.deltaTime;
				} else {
					turnOff();
					game_Manager.gm.resInTheAirMod(-1);
				}
			}
			if(rTarget == 20 || rTarget == 2) {
				if(game_Manager.PLAYER2State != Player_walk.P.DEATH) {
                    transform.position += (MouseLookY.p2ResColl.position - transform.position).normalized * 9.0f * MouseLookY.deltaTime;
				} else {
					turnOff();
					game_Manager.gm.resInTheAirMod(-1);
				}
			}				
		}	
	}

	/// <summary>
	/// Unparenting first detaches the item from the game camera it was attached to in OnCollected.
	/// </summary>
	public void turnOff(){
		gameObject.transform.parent = null;
		gameObject.SetActive(false);			
	}
	
	/// <summary>
	/// Changes the layers, disables the pickup trigger, shrinks the mesh and stops physics. It then
	/// parents the item to the game camera so it moves with the view while Update pulls it toward
	/// the collector.
	/// </summary>
	public void OnCollected(int t){
		gameObject.layer = 22; // NOHITRESOURCE
		resTriggerColl.enabled = false;
		rMesh.localScale = rScale_small;
		rMesh.gameObject.layer = 20; // COLLECTEDRESOURCES
		rigidbod.isKinematic = true;
		rTarget = t;	
		transform.parent = MouseLookY.gameCamera.transform;	
	}	
	
	public void setResAmount(int resamount){
		resAmount = resamount;
	}
	
	/// <summary>
	/// Reverses OnCollected: the item is big and visible to pickup again, physics resumes, and
	/// entResTrig is reset. The new target a controls whether Update keeps moving it.
	/// </summary>
	public void OnResWasted(int a){
		if(Application.isEditor) Debug.Log("onreswasted target is: "+a);
		gameObject.layer = 13;
		resTriggerColl.enabled = true;
		rMesh.localScale = rScale_big;
		rMesh.gameObject.layer = 2;
		
		rTarget = a;
		rigidbod.isKinematic = false;	
		
		entResTrig.resetColl();
	}
	
    /// <summary>
    /// Resource items are hidden on every level load, while other item types stay as they are.
    /// </summary>
    void OnLevelWasLoaded(){
        if (ITEMTYPE == ITM.I_RESOURCE){
			turnOff();
		}		
    }		
}
public class entity_Sender : MonoBehaviour {
	public GameObject targetEntity;
	public float coolDown = 1f;
	private bool isFired;
	
	/// <summary>
	/// isFired drops any call made during the cooldown instead of queueing it. With a coolDown of
	/// 1, a second call 0.5 s after the first is lost.
	/// </summary>
	public void FIREMESSAGE(Ents.E FMSG){
		if(targetEntity != null && !isFired){
			isFired = true;
			targetEntity.SendMessage("MESSAGE", FMSG, SendMessageOptions.DontRequireReceiver);
			StartCoroutine(fireCoolDown());
		}
	}
	
	public void MESSAGE(Ents.E RMSG){
		switch(RMSG){
		case Ents.E.PLAYER_FIREAT_RESOURCEDRAIN:
			FIREMESSAGE(RMSG);
			break;
		// Removing the tag is the only reaction to being solved, and forwarding is not stopped.
		case Ents.E.SOLVE_RESOURCEDRAIN:
			gameObject.tag = "Untagged";
			break;
		default:
            if (Application.isEditor) Debug.Log(gameObject.name + " received unknown MSG: " + RMSG);
			break;
		}
	}
	
	IEnumerator fireCoolDown(){
		yield return new WaitForSeconds(coolDown);
		isFired = false;
	}
}
