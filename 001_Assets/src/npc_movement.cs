using UnityEngine;
using System.Collections; 

public class npc_movement : MonoBehaviour 
{
	/// <summary>
	/// Posture mode; FixedUpdate maps NORMAL to ccOffset_base and CROUCH or SIDESTEP to
	/// ccOffset_crouch in ccOffset_moveTo.
	/// </summary>
	[HideInInspector]
	public npc_movement.MFX MOVEFX;

	/// <summary>
	/// Distance used by the arrival and melee-movement checks, copied from p1Dist or p2Dist in
	/// FixedUpdate; with both players present it is only reassigned when the 2-second alternation
	/// window opens or closes.
	/// </summary>
	[HideInInspector]
	public float playerDistance;
	/// <summary>
	/// 1 or 2, the player whose ragdoll root WALKFLEE moves away from; set together with
	/// playerDistance.
	/// </summary>
	private int closestPlayerId = 0;

	/// <summary>
	/// The first arrival check in FixedUpdate only runs while this is false; npc_MoveTargetReached
	/// sets it back to true.
	/// </summary>
	[HideInInspector]
	public bool m_isTargetReached;
	
	/// <summary>
	/// Each eye is turned toward the nearest player by updateNpcEyeLook, and the rotation of its
	/// grandparent transform is the reference for the eMax limit.
	/// </summary>
	public Transform[] npcEyes;
	/// <summary>
	/// Scratch transform: LookAt is applied to it to get the wanted eye rotation before deciding
	/// whether to copy it to an eye.
	/// </summary>
	public Transform eyeCalc;
	public float npcEyeTargetOffset;
	
	/// <summary>
	/// Largest angle in degrees between the wanted eye rotation and the eye's grandparent; beyond
	/// it the eye returns to its local identity rotation.
	/// </summary>
	public float eMax = 60f;
	
	/// <summary>
	/// Layers hit by the downward floor ray that sets the body's target height.
	/// </summary>
	public LayerMask npc_floorCheckMask;
	
	[HideInInspector] public npc_movement.WTYPE WALKTYPE;
	
	[HideInInspector] public float ccOffset;

	/// <summary>
	/// strafeStartTime and strafeWait bound a fast strafe: FixedUpdate clears isFastStrafe once
	/// more than strafeWait seconds have passed since strafeStartTime.
	/// </summary>
	[HideInInspector] public float strafeStartTime;
	[HideInInspector] public float strafeWait;
	/// <summary>
	/// Time of the last npc_FastStrafeTick call during a fast strafe.
	/// </summary>
	[HideInInspector] public float strafeTimePart;

	/// <summary>
	/// Seconds between npc_FastStrafeTick calls while isFastStrafe is set.
	/// </summary>
	public float npc_StrafeTimeTick = 0.13f;

	[HideInInspector] public float ccOffset_base;
	[HideInInspector] public float ccOffset_moveTo;
	[HideInInspector] public float ccOffset_crouch;
	
	/// <summary>
	/// Player position captured once when a target or attack is chosen, not tracked afterwards;
	/// Vector3.zero when the npc is sent to a spawn point.
	/// </summary>
	[HideInInspector] public Vector3 targetPlayer;
	[HideInInspector] public float lastTimeOfGetTarget;
	/// <summary>
	/// -1 none, 0 spawn point, 1 or 2 a player; a value of 1 or 2 holds one unit of that player's
	/// attacker count in game_Manager.
	/// </summary>
	[HideInInspector] public int currentTargetType;
	
	[HideInInspector] public bool isFastStrafe;
	/// <summary>
	/// Used as-is and then scaled by a per-type speed, so its length also scales the strafe.
	/// </summary>
	[HideInInspector] public Vector3 strafeDir;
	[HideInInspector] public bool isStucked;
	/// <summary>
	/// Viewport position of the body shifted so the screen centre is the origin; only set while the
	/// npc is off screen.
	/// </summary>
	[HideInInspector] public Vector3 npcViewPos;
	
	/// <summary>
	/// These three distances are compared with p1Dist and p2Dist: below stingerMeleeDist stinger
	/// rolls happen, and bosses trigger MID or FAR melee below meleeMidDistance or
	/// meleeFarDistance.
	/// </summary>
	public float stingerMeleeDist;
	public float meleeMidDistance;
	public float meleeFarDistance;

	/// <summary>
	/// Index of the claimed slot in game_Manager's p1TargetOccupied or p2TargetOccupied and in that
	/// player's tpts, or -1 when no slot is held.
	/// </summary>
	[HideInInspector] public int m_currentTarget = -1;
	/// <summary>
	/// Point that WALK and WALKLOOKPLAYER movement heads toward when not strafing.
	/// </summary>
	[HideInInspector] public Vector3 m_currentTargetPos = Vector3.zero;

	private Vector3 npcVP;
	private Vector3 ind_Pos;
	private Vector3 ind_PosRemap;
	private Vector3 ind_Lookat;

	/// <summary>
	/// Turned every living tick to look at the nearer player.
	/// </summary>
	public UnityEngine.Transform strafePerp;
	public UnityEngine.Transform npcEye;
	
	/// <summary>
	/// When set, each death tick adds a random upward force and a fixed torque to the body.
	/// </summary>
	[HideInInspector] public bool isExploDeath = false;

	/// <summary>
	/// Whether the body lies within the viewport plus a 0.1 margin; only updated while
	/// useOffscreenPosIndicator is on.
	/// </summary>
	[HideInInspector] public bool isVISIBLE;

	public bool useOffscreenPosIndicator = false;
	
	public float npc_waitNextMoveMIN;
	public float npc_waitNextMoveMAX;
	
	/// <summary>
	/// npc_MeleeSpeed scales melee fallbacks, fleeing and most fast strafes; npc_StrafeSpeed is
	/// only used for REDHAND strafes.
	/// </summary>
	public float  npc_MeleeSpeed;
	public float  npc_StrafeSpeed;
	/// <summary>
	/// Duration passed to MeleeAttack or FleeAway, read by the wait coroutine each of them starts.
	/// </summary>
	private float s_meleeTime;
	/// <summary>
	/// Per-tick movement direction; it is scaled by MouseLookY.deltaTime before being handed to
	/// Agent.Move.
	/// </summary>
	[HideInInspector]public Vector3 newVelocity;
	private Vector3 followVelocity;

	public float npc_StingerMeleeSpeed;
	
	public UnityEngine.Transform pmasterLavaPlane;
	public UnityEngine.Light   pmasterLight;

	public UnityEngine.ParticleSystem wRipple;

	/// <summary>
	/// Last wander point from npc_getRndInCirce, in world space.
	/// </summary>
	private Vector3 rndTargetC;
	private bool isLegInMove = false;
	private float npcBaseSpeed;
	/// <summary>
	/// Set by onMelee and used only by WALKMELEE movement.
	/// </summary>
	private float meleeSpeed;
	
	/// <summary>
	/// Main physics body; its position drives player distances, floor rays, the water ripple and
	/// the off-screen indicator.
	/// </summary>
	public 	Rigidbody moveModel;
	[HideInInspector]
	public 	Transform s_MoveModel;

	public 	NavMeshAgent Agent;

	public TextMesh s_DebugText;
	
	public npc_State npcState;
	
	/// <summary>
	/// For bosses, replaces the eye-based target position when assigned.
	/// </summary>
	public  Transform animRootPos;

	private Vector3 ccMovePos;
	private Vector3 lpos; 	// for mouthspawn 

	public	bool npc_isAngryAtPlayer; 

	/// <summary>
	/// Close melee and flee checks fire below this minus 0.1; with the default 1.8 that is 1.7
	/// units.
	/// </summary>
	public	float meleeTriggerDistance = 1.8f;

	private	Vector3 agentOffset;
	
	/// <summary>
	/// Point the body is pulled toward each tick: the eye position with its height rebuilt from the
	/// floor ray.
	/// </summary>
	private	Vector3 npc_targetPos;

	[HideInInspector]
	public	float preDist = 0f;
	private	float npc_Theight =  0f;
	private	float rv;
	private	float pNoise;
	private	float pOffset;
	private	int meleeTargetIndex;
	private int pTargetIndex;
	
	private	bool stepLeft = true;
	
	private Quaternion s_targetRotation = Quaternion.identity;
	private Vector3 s_Rot = Vector3.zero;
	
	private int rb = 0; 
	private int anm = 0; 
	private int an = 0; 
	private int inMoveFx = 0; 
	
	private float npcGravity;
	private Vector3 rMoveOff;

	/// <summary>
	/// Horizontal distance to each player's ragdoll root, or Infinity while that player is absent;
	/// Infinity loses every &lt; comparison, so the present player is picked.
	/// </summary>
	private	float p1Dist;
	private	float p2Dist;
	private 	float plaMin;
	private	float plaMax;

	private float fleeAwayTime;

	private	float lastPla;
	private	float roffs;
	private	float perx;
	private	float newTargetWait;
	private	float newTargetTime;

	[HideInInspector]
	public	float currpw;

	/// <summary>
	/// Last stinger roll time per player number; the shown calls only use indices 1 and 2.
	/// </summary>
	private	float[] stMeleeStartTime; 
	private	float playerTargetChangeTime;
	
	/// <summary>
	/// The eye's local position at Awake, added to the floor hit point to get the target height.
	/// </summary>
	private	Vector3 npcEye_Y;
	
	private	Vector3 npcPosCalc;

	private	Vector3 fleedir;
	
	private Quaternion rRotOff;
	private 	Quaternion nel;

	private	float fastSpeedStartTime;

	/// <summary>
	/// True during the 2-second window in which a two-player game reads player 1's distance.
	/// </summary>
	private	bool inPlaWait = false;
	/// <summary>
	/// True for one second after a WIZARD1 body exceeds speed 8, during which whileFastSpeedEvent
	/// runs every tick.
	/// </summary>
	private	bool isFastSpeedEvent = false;
	
	private	RaycastHit npc_floorCastInfo;
	
	[HideInInspector]
	public Transform npcDist;
	
	/// <summary>
	/// Counts calls to checkNpcDistance; the neighbour check only runs when it passes 200.
	/// </summary>
	private int npcDistCheckCount = 0;
	
	private	Vector3 moveAwayDir;
	
	private int pmc = 0;

	private Vector3 neto;
	private bool  isPmasterLava = false;
	
	private int svf = 0;
	private int ey = 0;

	private Vector3 ag;
	
	private int gcp = 0;
	
	/// <summary>
	/// Viewport corners inset by 0.01 plus the centre, used as edge endpoints for the off-screen
	/// indicator; their z is overwritten with the npc's view depth.
	/// </summary>
	[HideInInspector] public UnityEngine.Vector3 ur;
	[HideInInspector] public UnityEngine.Vector3 lr;
	[HideInInspector] public UnityEngine.Vector3 ll;
	[HideInInspector] public UnityEngine.Vector3 ul;
	[HideInInspector] public UnityEngine.Vector3 c;

	//vars for boss fix
	[HideInInspector] public UnityEngine.Vector3 pRot;
	/// <summary>
	/// Body position with the player's height, so player distances are measured in the horizontal
	/// plane only.
	/// </summary>
	[HideInInspector] public UnityEngine.Vector3 cp1Helper;
	[HideInInspector] public UnityEngine.Vector3 cp2Helper;
	[HideInInspector] public UnityEngine.Vector3 fCheckPos;
	
	/// <summary>
	/// Ripple position; a height of 500 is used to move the ripple away whenever it should not
	/// show.
	/// </summary>
	[HideInInspector] public UnityEngine.Vector3 waterFxPos;
	
	private static System.Collections.Generic.Dictionary<string, int> mg;

	/// <summary>
	/// Body position from the previous tick; vc_dist is the displacement over one tick and scales
	/// the worm crawl animation.
	/// </summary>
	private UnityEngine.Vector3 vc_prev;
	private UnityEngine.Vector3 vc_dist;
	
	private void Awake()
	{
		this.pmc = 0;
		this.isPmasterLava = false;
		
		// Size 3 so player numbers 1 and 2 index it directly.
		stMeleeStartTime    = new float[3];
		stMeleeStartTime[1] = 0f;
		stMeleeStartTime[2] = 0f;
		
		// With no ripple assigned, one is created from the w_ripple Resources asset and parked at
		// height 500 until FixedUpdate or OnNpcStart places it.
		if (this.wRipple == null)
		{
			this.wRipple = GameObject.Instantiate(Resources.Load("w_ripple", typeof(ParticleSystem))) as ParticleSystem;
			this.wRipple.name = this.gameObject.name + "_RippleFx";
			this.waterFxPos = Vector3.zero;
			this.waterFxPos.y = 500f;
			this.wRipple.transform.position = this.waterFxPos;
		}
		
		this.s_MoveModel = this.moveModel.transform;
		
		this.isExploDeath = false;
		
		this.ur = new UnityEngine.Vector3(0.99f, 0.99f, 0f);
		this.lr = new UnityEngine.Vector3(0.99f, 0.01f, 0f);
		this.ll = new UnityEngine.Vector3(0.01f, 0.01f, 0f);
		this.ul = new UnityEngine.Vector3(0.01f, 0.99f, 0f);
		this.c = new UnityEngine.Vector3(0.5f, 0.5f, 0f);
		
		// npcSetWalkType reads npcState.npcSelf, so npcState must already be assigned in the
		// Inspector when Awake runs; animated npcs get kinematic rigidbodies and the ANIMATION
		// walk type here.
		this.npcSetWalkType(npc_movement.WTYPE.WALK);
		
		npcEye_Y = npcEye.localPosition;
		isStucked = false;
		isFastStrafe = false;
		lastTimeOfGetTarget = -1f;
		inPlaWait = false;
		
		newVelocity      = Vector3.zero;
		newVelocity       = Vector3.zero;
		followVelocity       = Vector3.zero;
		
		 m_isTargetReached = true;
		 
		 currentTargetType = -1;
		 
		 npcGravity = 10.05f;
		 // Taken from the agent's configured speed; setSpeedMod adds to it.
		 npcBaseSpeed = this.Agent.speed;
		
		this.Agent.updateRotation = true;

		MOVEFX = npc_movement.MFX.NORMAL;
		ccOffset_base = Agent.transform.position.y - Agent.transform.position.y;
		ccOffset_crouch = 0.1f;

		pOffset = Random.value * 10f;
	}
	
	/// <summary>
	/// Adds a random 0.15 to 1.75 to npcBaseSpeed; each call adds again, so two calls raise it by
	/// between 0.3 and 3.5 in total.
	/// </summary>
	public void setSpeedMod()
	{
		this.npcBaseSpeed = this.npcBaseSpeed + Random.Range(0.15f, 1.75f);
	}
	
	/// <summary>
	/// Without an indicator in use, this npc's entry in MouseLookY.ind_npc, indexed by npcUID, is
	/// moved to game_Manager.safepos; the first tick's displacement is measured from the starting
	/// body position, and the worm retarget timer begins with a 0.4 second wait.
	/// </summary>
	private void Start()
	{
		if (!this.useOffscreenPosIndicator)
		{
			MouseLookY.ind_npc[this.npcState.npcSelf.npcUID].transform.position = game_Manager.safepos;
		}
		
		vc_prev = moveModel.position;
		newTargetTime = Time.time;
		newTargetWait = 0.4f;
	}

	private void OnEnable()
	{
		do_OnEnable();
	}

	/// <summary>
	/// Resets per-life movement state: no strafe or fast-speed event, alternation window closed,
	/// target marked reached, no target type, neighbour counter and inMoveFx zeroed, and walk type
	/// back to WALK, or ANIMATION for animated npcs.
	/// </summary>
	public void do_OnEnable()
	{
		isFastSpeedEvent = false;
		isStucked        = false;
		isFastStrafe     = false;
		lastTimeOfGetTarget       = -1f;
		inPlaWait = false;

		npcSetWalkType(npc_movement.WTYPE.WALK);
		
		newVelocity      = Vector3.zero;
		newVelocity      = Vector3.zero;
		followVelocity   = Vector3.zero;
		m_isTargetReached = true;
		currentTargetType = -1;
		npcDistCheckCount = 0;
		this.inMoveFx     = 0;
	}

	/// <summary>
	/// On water levels the ripple is detached so FixedUpdate can place it freely in world space;
	/// otherwise it is parented to the npc, centred on it and hidden.
	/// </summary>
	public void OnNpcStart()
	{
		if (game_Manager.isWaterLevel)
		{
			this.wRipple.transform.parent = null;
			this.wRipple.gameObject.SetActive(true);
			this.wRipple.Play();
		}
		else
		{
			this.wRipple.transform.parent = this.transform;
			this.wRipple.transform.localPosition = Vector3.zero;
			this.wRipple.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// FixedUpdate is called often (50 times a second) since all physics stuffs are called inside FixedUpdate function
	/// </summary>
	private void FixedUpdate()
	{
		// Displacement of the body since the previous physics tick, later used as the worm's crawl
		// animation speed.
		vc_dist = moveModel.position - vc_prev;
		vc_prev = moveModel.position;
		
		// The ripple follows the body at water height 0 but moves to height 500 when the body is
		// above 0.95, below -2 or dead; a body at y 0.5 shows the ripple under it, one at y 1.2
		// hides it.
		if (game_Manager.isWaterLevel)
		{
			waterFxPos = moveModel.position;
			waterFxPos.y = 0f;
			if (moveModel.position.y > 0.95f)
			{
				waterFxPos.y = 500f;
			}
			if (moveModel.position.y < -2f)
			{
				waterFxPos.y = 500f;
			}

			if (npcState.NPCSTATE == npc_State.IS.DEATH)
			{
				waterFxPos.y = 500f;
			}
			wRipple.transform.position = waterFxPos;
			this.wRipple.gameObject.SetActive(true);
		}

		fCheckPos = moveModel.transform.position;

		// Non-boss npcs whose first mesh is still rendered are removed once the body falls below
		// -40; every branch ends in fallingDeathRemove, and the editor branch also logs and pauses
		// play.
		if (!this.npcState.npcSelf.isBoss)
		{
			if (fCheckPos.y < -40f &&  this.npcState.npcSelf.npcMesh[0].enabled)
			{
				if (this.npcState.NPCTYPE != npc_State.TYPE.WORM && this.npcState.NPCSTATE!=npc_State.IS.DEATH)
				{
					if (Application.isEditor)
					{
						UnityEngine.Debug.Log(this.gameObject.name  + " falling deatgh remove: npc at -40 | zombie: " + this.npcState.npcSelf.isZombie+ " zombieLevel: " + this.npcState.npcSelf.zombieLevel);
					}
					if (Application.isEditor)
					{
						UnityEngine.Debug.Break();
					}
					this.npcState.npcSelf.fallingDeathRemove();
				}
				else
				{
					this.npcState.npcSelf.fallingDeathRemove();
				}
			}
		}
		else
		{
			// A PMASTER boss below half health, measured after clamping health to the base value,
			// raises the lava plane 0.1 per tick until its local height reaches 42, then
			// isPmasterLava ends this block; meanwhile the light eases toward 1.42 at 0.006 per
			// tick, 70 ticks from intensity 1.0.
			if (this.npcState.NPCTYPE ==  npc_State.TYPE.PMASTER && !this.isPmasterLava)
			{
				if (Mathf.Clamp(this.npcState.npcSelf.npc_Health, 0f, this.npcState.npcSelf.npcBaseHealth) < this.npcState.npcSelf.npcBaseHealth * 0.5f)
				{
					if (this.pmasterLavaPlane.localPosition.y < 42f)
					{
						this.pmasterLavaPlane.Translate(Vector3.up * 0.1f);
					}
					else
					{
						this.isPmasterLava = true;
					}

					if (this.pmasterLight.intensity < 1.42f)
					{
						this.pmasterLight.intensity = Mathf.MoveTowards(this.pmasterLight.intensity , 1.42f, 0.006f  );
					}
				}
			}
		}

		// A body moving faster than 8 units per second starts a one-second fast-speed event for
		// WIZARD1; for an npc in PAIN or DEATH the return leaves the whole FixedUpdate, so nothing
		// below runs that tick.
		if (moveModel.velocity.magnitude > 8f && !isFastSpeedEvent)
		{
			switch  (this.npcState.NPCSTATE)
			{
				case npc_State.IS.PAIN:
				case npc_State.IS.DEATH:
					return;
			}

			switch (this.npcState.NPCTYPE)
			{
				case npc_State.TYPE.WIZARD1:
					isFastSpeedEvent = true;
					fastSpeedStartTime = Time.time;
					npcState.npcSelf.onFastSpeedEvent();
					break;
			}
		}
		if (isFastSpeedEvent)
		{
			npcState.npcSelf.whileFastSpeedEvent();
			if (Time.time - fastSpeedStartTime > 1f)
			{
				isFastSpeedEvent = false;
			}
		}

		// Blends ragdoll rigidbodies toward their animation bones; index an in npc_Rigidbodies
		// pairs with the same index in npc_AnimBones, so both arrays must line up. SNAKE2 only
		// turns its first two bodies, and the default case only acts while the body is on layer 2.
		if (this.npcState.npcSelf.npc_AnimBones.Length > 0)
		{
			switch (this.npcState.NPCTYPE)
			{
				case npc_State.TYPE.SNAKE2: 
				if (this.moveModel.gameObject.layer == 2)
				{
					for (an = 0; an < 2; an++)
					{
						npcState.npcSelf.npc_Rigidbodies[an].MoveRotation(Quaternion.Slerp(npcState.npcSelf.npc_Rigidbodies[an].rotation, npcState.npcSelf.npc_AnimBones[an].rotation,  MouseLookY.deltaTime * 4f));
					}
				}
				break;
				
				case npc_State.TYPE.SQUIDBOSS: 
				// The loop stops at the first non-kinematic body, so only the leading run of
				// kinematic bodies follows the animation.
				for (an = 0; an < this.npcState.npcSelf.npc_Rigidbodies.Length; an++)
				{
					if (!npcState.npcSelf.npc_Rigidbodies[an].isKinematic)
					{
						break;
					}
					npcState.npcSelf.npc_Rigidbodies[an].MovePosition(Vector3.Lerp(npcState.npcSelf.npc_Rigidbodies[an].position, npcState.npcSelf.npc_AnimBones[an].position,  MouseLookY.deltaTime * 10f));
					npcState.npcSelf.npc_Rigidbodies[an].MoveRotation(Quaternion.Slerp(npcState.npcSelf.npc_Rigidbodies[an].rotation, npcState.npcSelf.npc_AnimBones[an].rotation,  MouseLookY.deltaTime * 10f));
				}
				break;
				
				default:
				if (this.moveModel.gameObject.layer == 2)
				{
					for (an = 0; an < this.npcState.npcSelf.npc_Rigidbodies.Length; an++)
					{
						npcState.npcSelf.npc_Rigidbodies[an].MovePosition(Vector3.Lerp(npcState.npcSelf.npc_Rigidbodies[an].position, npcState.npcSelf.npc_AnimBones[an].position,  MouseLookY.deltaTime * 10f));
						npcState.npcSelf.npc_Rigidbodies[an].MoveRotation(Quaternion.Slerp(npcState.npcSelf.npc_Rigidbodies[an].rotation, npcState.npcSelf.npc_AnimBones[an].rotation,  MouseLookY.deltaTime * 10f));
					}
				}
				break;
			}
		}
		
		if (this.isFastStrafe)
		{
			if (Time.time - this.strafeStartTime > this.strafeWait)
			{
				this.isFastStrafe = false;
			}
		}
		
		// Kinematic npcs copy bone poses exactly; otherwise a melee charge blends at rate 4, and a
		// melee attack animation snaps bodies to the bones, the snap running after the blend when
		// both flags are set.
		if (this.npcState.npcSelf.isKinematic)
		{
			for (an = 0; an < this.npcState.npcSelf.npc_Rigidbodies.Length; an++)
			{
				npcState.npcSelf.npc_Rigidbodies[an].MovePosition(this.npcState.npcSelf.npc_AnimBones[an].position);
				npcState.npcSelf.npc_Rigidbodies[an].MoveRotation(this.npcState.npcSelf.npc_AnimBones[an].rotation);
			}
		}
		else
		{
			if (this.npcState.npcSelf.isInMeleeCharge)
			{
				switch (this.npcState.NPCTYPE)
				{
					case npc_State.TYPE.SNAKE2: 
					for (an = 0; an < 2 ; an++)
					{
						npcState.npcSelf.npc_Rigidbodies[an].MoveRotation(Quaternion.Slerp(npcState.npcSelf.npc_Rigidbodies[an].rotation, npcState.npcSelf.npc_AnimBones[an].rotation,  MouseLookY.deltaTime * 4f));
					}
					break;
					
					default :
					for (an = 0; an < this.npcState.npcSelf.npc_Rigidbodies.Length ; an++)
					{
						npcState.npcSelf.npc_Rigidbodies[an].MovePosition(Vector3.Lerp(npcState.npcSelf.npc_Rigidbodies[an].position, npcState.npcSelf.npc_AnimBones[an].position,  MouseLookY.deltaTime * 4f));
						npcState.npcSelf.npc_Rigidbodies[an].MoveRotation(Quaternion.Slerp(npcState.npcSelf.npc_Rigidbodies[an].rotation, npcState.npcSelf.npc_AnimBones[an].rotation,  MouseLookY.deltaTime * 4f));
					}
					break;
				}
			}

			if (this.npcState.npcSelf.isInMeleeAttackAnim)
			{
				for (an = 0; an < this.npcState.npcSelf.npc_Rigidbodies.Length; an++)
				{
					npcState.npcSelf.npc_Rigidbodies[an].MovePosition(this.npcState.npcSelf.npc_AnimBones[an].position);
					npcState.npcSelf.npc_Rigidbodies[an].MoveRotation(this.npcState.npcSelf.npc_AnimBones[an].rotation);
				}
			}
		}
		
		if (this.npcState.NPCSTATE != npc_State.IS.DEATH && this.npcState.NPCSTATE != npc_State.IS.PAIN)
		{
			// WORM retargets its agent on a random 0.05 to 0.35 second timer while in MOVE,
			// heading for the nearer player's rigidbody, with player 2 winning a tie; its
			// rigidbodies then copy the animation bones exactly.
			if (this.npcState.NPCTYPE == npc_State.TYPE.WORM)
			{
				if (Time.time - this.newTargetTime > this.newTargetWait)
				{
					this.newTargetTime = Time.time;
					this.newTargetWait = Random.Range(0.05f, 0.35f);
					
					if (this.npcState.NPCSTATE == npc_State.IS.MOVE)
					{
						if (game_Manager.isPLAYER1 || game_Manager.isPLAYER2)
						{
							if (this.p1Dist < this.p2Dist)
							{
								 if (game_Manager.p1Items != null)
								 {
								 	this.Agent.destination = game_Manager.p1Items.playerWalk.playerRB.position;
									this.Agent.Resume(); 
									this.lastTimeOfGetTarget = Time.time;
									this.m_isTargetReached = false;
								 }
							}
							else
							{
								 if (game_Manager.p2Items != null)
								 {
									this.Agent.destination = game_Manager.p2Items.playerWalk.playerRB.position;
									this.Agent.Resume(); 
									this.lastTimeOfGetTarget = Time.time;
									this.m_isTargetReached = false;
								 }
							}
						}
					}
				}
				
				for (an = 0; an < this.npcState.npcSelf.npc_Rigidbodies.Length; an++)
				{
					npcState.npcSelf.npc_Rigidbodies[an].MovePosition(this.npcState.npcSelf.npc_AnimBones[an].position);
					npcState.npcSelf.npc_Rigidbodies[an].MoveRotation(this.npcState.npcSelf.npc_AnimBones[an].rotation);
				}
			}

			// Unless paused, PMASTER fades _E2Power on its shared materials toward 4 while
			// vulnerable and toward 0 otherwise, 0.01 per tick or 400 ticks for a full sweep;
			// sharedMaterial changes affect every renderer using that material. PMASTER does not
			// refresh p1Dist and p2Dist here, pmasterCheckPlayersDistance does that.
			if (MouseLookY.GAMESTATE != e.GS.PAUSED)
			{
				switch (this.npcState.NPCTYPE)
				{
					case npc_State.TYPE.PMASTER:
					if (this.npcState.npcSelf.isVULNERABLE)
					{
						for (this.svf = 0 ; this.svf < this.npcState.npcSelf.npcMesh.Length ; this.svf++)
						{
							this.currpw = this.npcState.npcSelf.npcMesh[this.svf].sharedMaterial.GetFloat("_E2Power");
							if (this.currpw < 4f)
							{
								this.npcState.npcSelf.npcMesh[this.svf].sharedMaterial.SetFloat("_E2Power", Mathf.MoveTowards(this.currpw, 4f, 0.01f));
							}
						}
					}
					else
					{
						for (this.svf = 0 ; this.svf < this.npcState.npcSelf.npcMesh.Length ; this.svf++)
						{
							this.currpw = this.npcState.npcSelf.npcMesh[this.svf].sharedMaterial.GetFloat("_E2Power");
							if (this.currpw > 0f)
							{
								this.npcState.npcSelf.npcMesh[this.svf].sharedMaterial.SetFloat("_E2Power", Mathf.MoveTowards(this.currpw, 0f, 0.01f));
							}
						}
					}
					break;
					
					default :
					// Which player's check runs first, and so can trigger melee or flee first, is
					// a coin flip each tick.
					if (Random.value > 0.5f)
					{
						checkP1Distance();
						checkP2Distance();
					}
					else
					{
						checkP2Distance();
						checkP1Distance();
					}
					break;
				}
			}

			// With both players present, a window opens with playerDistance set to p1Dist at that
			// moment and left unchanged; after 2 seconds it is set to p2Dist with closestPlayerId
			// 2, and the next tick opens a new window on player 1, so player 2 is selected for a
			// single tick per cycle.
			if (game_Manager.isPLAYER1 && game_Manager.isPLAYER2)
			{
				if (!inPlaWait)
				{
					inPlaWait = true;
					playerTargetChangeTime = Time.time;
					playerDistance =p1Dist;
					closestPlayerId = 1;
				}
				
				if (Time.time - playerTargetChangeTime> 2f && inPlaWait)
				{
					inPlaWait = false;
					playerDistance = p2Dist;
					closestPlayerId = 2;
				}
			}
			
			// With one player, playerDistance follows that player every tick and the absent
			// player's distance becomes Infinity, so later comparisons pick the present one.
			if (game_Manager.isPLAYER1 && !game_Manager.isPLAYER2)
			{
				playerDistance = p1Dist;
				closestPlayerId = 1;
				p2Dist = Mathf.Infinity;
			}
			
			if (!game_Manager.isPLAYER1 && game_Manager.isPLAYER2)
			{
				playerDistance = p2Dist;
				closestPlayerId = 2;
				p1Dist = Mathf.Infinity;
			}
		}
		
		// Living, initialised npcs run navigation, movement and physics limits; dead ones take the
		// explosion and clamping branch further down.
		if (npcState.NPCSTATE != npc_State.IS.DEATH && npcState.npcSelf.isINITED)
		{
			if (!npcState.npcSelf.isINITED)
			{
				return;
			}
			lpos = s_MoveModel.position;
			// lpos is a point 5 units beyond the body along the line pointing away from the camera
			// target.
			lpos += (s_MoveModel.position - MouseLookY.mainCamTarget).normalized * 5f;
			
			//  target reached
			if (!this.Agent.pathPending && this.Agent.isOnNavMesh)
			{
				if (!m_isTargetReached)
				{
					if (Agent.remainingDistance <= Agent.stoppingDistance)
					{
						npc_MoveTargetReached();
					}
				}
			}
			
			// Second arrival check, run even after the target was marked reached: a player within
			// stopping distance or a finished path stops the agent; a playerDistance of exactly 0
			// is skipped.
			if (game_Manager.isPLAYER1 || game_Manager.isPLAYER2)
			{
				if (playerDistance != 0f && Agent.isOnNavMesh)
				{
					if (playerDistance <= Agent.stoppingDistance || Agent.remainingDistance <= Agent.stoppingDistance)
					{
						npc_MoveTargetReached();
					}
				}
			}
			
			switch (MOVEFX)
			{
				case npc_movement.MFX.NORMAL:
				ccOffset_moveTo = ccOffset_base;
				break;
				
				case npc_movement.MFX.CROUCH:
				ccOffset_moveTo = ccOffset_crouch;
				break;
				
				case npc_movement.MFX.SIDESTEP:
				ccOffset_moveTo = ccOffset_crouch;
				break;

				default:
				break;
			}

			if ( npcEyes.Length > 0)
			{
				updateNpcEyeLook();
			}
		
			switch (WALKTYPE)
			{
				// ANIMATION leaves the agent alone; the rigidbodies are driven by
				// playerRbAnimation further down.
				case npc_movement.WTYPE.ANIMATION:
				break;

				case npc_movement.WTYPE.WALK:
				case npc_movement.WTYPE.WALKLOOKPLAYER:
				
				// Rotation comes first; strafing replaces the path direction with strafeDir scaled
				// per type, otherwise the npc heads toward m_currentTargetPos as a unit vector, so
				// its step is MouseLookY.deltaTime per tick.
				wTypeWalkLookPlayer();
				
				if (isFastStrafe)
				{
					if (Time.time > strafeTimePart + npc_StrafeTimeTick)
					{
						strafeTimePart = Time.time;
						npcState.npcSelf.npc_FastStrafeTick();
					}

					newVelocity = strafeDir;
					switch (this.npcState.NPCTYPE)
					{
						case npc_State.TYPE.REDHAND:
						newVelocity *= this.npc_StrafeSpeed;
						break;
						
						case npc_State.TYPE.SKELETON1:
						case npc_State.TYPE.SKELETON2:
						case npc_State.TYPE.SKELETON3:
						newVelocity *= this.npc_MeleeSpeed * 1.8f;
						break;
						
						case npc_State.TYPE.MOUTHSPAWN :
						case npc_State.TYPE.MOUTHSPAWN2 :
						newVelocity *= this.npc_MeleeSpeed;
						break;

						default:
						newVelocity *= this.npc_MeleeSpeed;
						break;
					}
				}
				else
				{
					newVelocity = (m_currentTargetPos - Agent.transform.position).normalized;
				}
				
				newVelocity.y = 0f;
				npcAgentMove(newVelocity * MouseLookY.deltaTime);
				break;
				
				case npc_movement.WTYPE.WALKMELEE:
				
				newVelocity = Vector3.zero;

				// WALKMELEE closes on the captured targetPlayer at meleeSpeed while playerDistance
				// exceeds the stopping distance; within 0.1 units of targetPlayer the step is
				// zero, since normalising a zero vector gives zero.
				if (playerDistance > Agent.stoppingDistance)
				{
					targetPlayer.y = Agent.transform.position.y;
					
					if (Vector3.Distance(targetPlayer, Agent.transform.position) > 0.1f)
					{
						newVelocity = (targetPlayer - Agent.transform.position);
					}
					else
					{
						newVelocity = Vector3.zero;
					}
					
					newVelocity = (newVelocity).normalized * meleeSpeed;
					newVelocity.y = 0f;
					npcAgentMove(newVelocity * MouseLookY.deltaTime);
				}

				newVelocity.y = 0f;
				
				wTypeWalkMelee();
				break;
				
				case npc_movement.WTYPE.WALKFLEE:
				
				// SCARABEUS turns away from the player while fleeing; other types keep the melee
				// rotation toward the nearest player while backing off.
				if (npcState.NPCTYPE ==  npc_State.TYPE.SCARABEUS)
				{
					wTypeWalkFlee();
				}
				else
				{
					wTypeWalkMelee();
				}
				
				// The direction away from targetPlayer is replaced by the direction away from the
				// closest player's ragdoll root when that player is present; y is zeroed before
				// moving, and the step is 1.33 times npc_MeleeSpeed, so a speed of 3 gives 3.99
				// per unit of deltaTime.
				newVelocity = (Agent.transform.position - targetPlayer).normalized ;
				
				newVelocity.y -= this.npcGravity;
				
				if (closestPlayerId == 1)
				{
					if (game_Manager.isPLAYER1)
					{
						fleedir = game_Manager.p1Items.playerWalk.p_ragdollRigidBodies[0].position;
						fleedir.y = Agent.transform.position.y;
						
						newVelocity = (Agent.transform.position - fleedir);
						newVelocity.y -= this.npcGravity;
					}
				}
				else if (closestPlayerId == 2)
				{
					if (game_Manager.isPLAYER2)
					{
						fleedir = game_Manager.p2Items.playerWalk.p_ragdollRigidBodies[0].position;
						fleedir.y = Agent.transform.position.y;
						
						newVelocity = (Agent.transform.position - fleedir);
						newVelocity.y -= this.npcGravity;
					}
				}
				
				newVelocity.y = 0f;
				npcAgentMove(newVelocity.normalized * (this.npc_MeleeSpeed  * 1.33f)  * MouseLookY.deltaTime);
				break;
				
				case npc_movement.WTYPE.FOLLOWBODY:
				
				wTypeFollowBody();
				
				// The agent is pulled toward the physics body at 10 per unit of deltaTime, so the
				// navmesh position follows the ragdoll instead of leading it.
				followVelocity = (this.s_MoveModel.position - Agent.transform.position).normalized;
				
				followVelocity.y = 0f;
				npcAgentMove(followVelocity.normalized * 10f * MouseLookY.deltaTime);
				break;

				default:
				break;
			}
			
			// Outside PAIN the target is the eye position with its height rebuilt from a downward
			// floor ray: SCARABEUS uses a 1 unit ray and 6% of the eye's rest offset, other types
			// 2.5 units and the full offset; on a miss the eye's own height is kept.
			if (this.npcState.NPCSTATE != npc_State.IS.PAIN)
			{
				switch (this.npcState.NPCTYPE)
				{
				case npc_State.TYPE.SCARABEUS :
					npc_targetPos = npcEye.position;
					if (Physics.Raycast(s_MoveModel.position, Vector3.down, out npc_floorCastInfo, 1f, (int)npc_floorCheckMask))
					{
						npcPosCalc = npc_floorCastInfo.point + (npcEye_Y  * 0.06f);
						npc_targetPos.y = npcPosCalc.y;
					}
					break;

				default:
					npc_targetPos = npcEye.position;
					if (Physics.Raycast(s_MoveModel.position, Vector3.down, out npc_floorCastInfo, 2.5f, (int)npc_floorCheckMask))
					{
						npcPosCalc = npc_floorCastInfo.point + npcEye_Y;
						npc_targetPos.y = npcPosCalc.y;
					}
					break;
				}
				
				if (this.WALKTYPE == npc_movement.WTYPE.ANIMATION)
				{
					this.playerRbAnimation();
				}
				else
				{
					if (this.npcState.npcSelf.isBoss && this.animRootPos!= null)
					{
						npc_targetPos = this.animRootPos.position;
					}

					// The body moves a MouseLookY.deltaTime * 10 fraction of the way to the target
					// each tick; Lerp clamps that fraction at 1.
					rMoveOff = Vector3.Lerp(s_MoveModel.position, npc_targetPos , MouseLookY.deltaTime *10f);
				
					// Skipped during a melee charge, a melee animation or kinematic mode, in which
					// the bone syncing above positions the rigidbodies.
					if (!this.npcState.npcSelf.isInMeleeAttackAnim && !this.npcState.npcSelf.isInMeleeCharge && !this.npcState.npcSelf.isKinematic)
					{
						if (npcState.NPCTYPE == npc_State.TYPE.WORM)
						{
							if (npcState.NPCSTATE == npc_State.IS.MOVE && npcState.npcSelf.npc_Animation.isPlaying)
							{
								// Crawl speed is 65 times the body's displacement over the last
								// tick; a 0.02 step gives speed 1.3.
								npcState.npcSelf.npc_Animation["crawl"].speed =  (vc_dist * 65f).magnitude;
							}
						}
						else
						{
							// Perlin noise is sampled along the diagonal, with the instance id
							// shifting the phase per npc; non-bosses get a height offset of (noise
							// - 0.42) * 0.3, so noise 0.5 lifts the target by 0.024.
							perx = (Time.time + this.GetInstanceID() * 0.05f) * 0.5f;
							roffs = Mathf.PerlinNoise(perx, perx);
							
							if (!this.npcState.npcSelf.isBoss)
							{
								rMoveOff.y +=  (roffs - 0.42f) * 0.3f;
							}
							moveModel.MovePosition(rMoveOff);
						}
					}
				
					// REDHAND is moved here as well, including during melee or kinematic mode,
					// where the block above skips it.
					switch (this.npcState.NPCTYPE)
					{
						case npc_State.TYPE.REDHAND:
						moveModel.MovePosition(rMoveOff);
						break;
					}
				}
			}

			// A tie in distance turns strafePerp toward player 2.
			if (p1Dist < p2Dist)
			{
				if (game_Manager.PLAYER1 != null)
				{
					strafePerp.LookAt(game_Manager.PLAYER1.transform.position);
				}
			}
			else
			{
				if (game_Manager.PLAYER2 != null)
				{
					strafePerp.LookAt(game_Manager.PLAYER2.transform.position);
				}
			}
			
			// Non-kinematic bodies are limited each tick to a speed of 8 and an angular speed of
			// 7.
			for (rb = 0; rb < npcState.npcSelf.npc_Rigidbodies.Length; rb++)
			{
				if (!npcState.npcSelf.npc_Rigidbodies[rb].isKinematic)
				{
					npcState.npcSelf.npc_Rigidbodies[rb].velocity = Vector3.ClampMagnitude(npcState.npcSelf.npc_Rigidbodies[rb].velocity, 8f);
					npcState.npcSelf.npc_Rigidbodies[rb].angularVelocity = Vector3.ClampMagnitude(npcState.npcSelf.npc_Rigidbodies[rb].angularVelocity, 7f);
				}
			}

			// A non-boss in PAIN whose root body has been carried more than 4 units from the sword
			// hit point is stopped dead.
			if (!this.npcState.npcSelf.isBoss && this.npcState.NPCSTATE == npc_State.IS.PAIN)
			{
				if (Vector3.Distance(this.npcState.npcSelf.npc_Rigidbodies[0].position, this.npcState.npcSelf.posOfSworDmgForce) > 4f)
				{
					this.npcState.npcSelf.npc_Rigidbodies[0].velocity = Vector3.zero;
					this.npcState.npcSelf.npc_Rigidbodies[0].angularVelocity = Vector3.zero;
				}
			}
		}
		else
		{
			// Each tick has about a 70% chance of an upward push, 15% of those being 950 and the
			// rest 450, roughly 10.5% and 59.5% per tick, plus a constant 650 torque.
			if (isExploDeath)
			{
				if (Random.value > 0.3f)
				{
					if (Random.value > 0.85f)
					{
						moveModel.AddForce(Vector3.up * 950);
					}
					else
					{
						moveModel.AddForce(Vector3.up * 450);
					}
				}
				moveModel.AddTorque(Vector3.left * 650);
			}
			
			for (rb = 0; rb < npcState.npcSelf.npc_Rigidbodies.Length; rb++)
			{
				if (!npcState.npcSelf.npc_Rigidbodies[rb].isKinematic)
				{
					npcState.npcSelf.npc_Rigidbodies[rb].velocity = Vector3.ClampMagnitude(npcState.npcSelf.npc_Rigidbodies[rb].velocity, 8f);
					npcState.npcSelf.npc_Rigidbodies[rb].angularVelocity = Vector3.ClampMagnitude(npcState.npcSelf.npc_Rigidbodies[rb].angularVelocity, 7f);
				}
			}
		}
		
		// The body counts as on screen within viewport coordinates -0.1 to 1.1 on both axes.
		if (this.useOffscreenPosIndicator)
		{
			npcVP = MouseLookY.mainCamera.WorldToViewportPoint(s_MoveModel.position);
			isVISIBLE = true;
			
			if (npcVP.x < -0.1f || npcVP.x > 1.1f || npcVP.y < -0.1f || npcVP.y > 1.1f)
			{
				isVISIBLE = false;
			}
			
			if (!isVISIBLE && npcState.NPCSTATE != npc_State.IS.DEATH)
			{
				// The quadrant of the centred point and whether its x or y is larger pick the
				// screen edge, and the line from centre c to the uncentred point npcVP is
				// intersected with that edge; npcVP (1.5, 0.7) centres to (1.0, 0.2), picks the
				// right edge ur to lr and meets it at (0.99, 0.598).
				npcVP.x -= 0.5f;
				npcVP.y -= 0.5f;
				
				npcViewPos = npcVP;
				
				npcVP = MouseLookY.mainCamera.WorldToViewportPoint(s_MoveModel.position);
				
				ur.z = npcViewPos.z;
				lr.z = npcViewPos.z;
				ll.z = npcViewPos.z;
				ul.z = npcViewPos.z;
				c.z = npcViewPos.z;
				
				if (npcViewPos.y > 0f)
				{
					if (npcViewPos.x > 0f)
					{
						if (npcViewPos.x > npcViewPos.y)
						{
							ind_Pos = this.LineIntersectionPoint(ur, lr, c, npcVP);
						}
						else
						{
							ind_Pos = this.LineIntersectionPoint(ul, ur, c, npcVP);
						}
					}
					else
					{
						if (Mathf.Abs(npcViewPos.x)  > npcViewPos.y)
						{
							ind_Pos = this.LineIntersectionPoint(ul, ll, c, npcVP);
						}
						else
						{
							ind_Pos = this.LineIntersectionPoint(ul, ur, c, npcVP);
						}
					}
				}
				else
				{
					if (npcViewPos.x > 0f)
					{
						if (npcViewPos.x > Mathf.Abs(npcViewPos.y))
						{
							ind_Pos = this.LineIntersectionPoint(ur, lr, c, npcVP);
						}
						else
						{
							ind_Pos = this.LineIntersectionPoint(lr, ll, c, npcVP);
						}
					}
					else
					{
						if (Mathf.Abs(npcViewPos.x) > Mathf.Abs(npcViewPos.y))
						{
							ind_Pos = this.LineIntersectionPoint(ll, ul, c, npcVP);
						}
						else
						{
							ind_Pos = this.LineIntersectionPoint(lr, ll, c, npcVP);
						}
					}
				}

				// Depth 1 places the indicator one unit in front of the camera; it is then turned
				// about the vertical axis to face MouseLookY.finalMainCamTarget.
				ind_Pos.z = 1f;

				ind_PosRemap = MouseLookY.mainCamera.ViewportToWorldPoint(ind_Pos);
				
				MouseLookY.ind_npc[this.npcState.npcSelf.npcUID].transform.position = ind_PosRemap;

				ind_Lookat = MouseLookY.finalMainCamTarget;

				ind_Lookat.y = MouseLookY.ind_npc[this.npcState.npcSelf.npcUID].transform.position.y;

				MouseLookY.ind_npc[this.npcState.npcSelf.npcUID].transform.LookAt(ind_Lookat, Vector3.up);
			}
			else
			{
				// On screen or dead, the indicator is parked at game_Manager.safepos with no
				// rotation.
				MouseLookY.ind_npc[this.npcState.npcSelf.npcUID].transform.position =  game_Manager.safepos;
				MouseLookY.ind_npc[this.npcState.npcSelf.npcUID].transform.rotation = Quaternion.identity;
			}
		}
	}

	/// <summary>
	/// Aims each eye at the npcEyeTarget of the player returned by game_Manager.getClosestPlayer,
	/// raised by npcEyeTargetOffset; eyeCalc computes the look rotation, which is copied to the eye
	/// unless it differs from the eye's grandparent by more than eMax degrees, in which case the
	/// eye returns to its local rest pose. Any result other than 1 or 2 sets every eye to the world
	/// identity rotation.
	/// </summary>
	private void updateNpcEyeLook()
	{
		gcp = 0;
		gcp = game_Manager.getClosestPlayer(moveModel.position);
		for (ey = 0; ey < npcEyes.Length; ey++)
		{
			switch (gcp)
			{
				case 1:
				
				neto = game_Manager.p1Items.npcEyeTarget.position;
				neto.y += npcEyeTargetOffset;
				
				eyeCalc.LookAt(neto);
				
				if (Mathf.Abs(Quaternion.Angle(eyeCalc.rotation, npcEyes[ey].parent.parent.rotation)) > eMax)
				{
					npcEyes[ey].localRotation = Quaternion.identity;
				}
				else
				{
					npcEyes[ey].rotation = eyeCalc.rotation;
				}
				break;

				case 2:
				
				neto = game_Manager.p2Items.npcEyeTarget.position;
				neto.y += npcEyeTargetOffset;
				
				eyeCalc.LookAt(neto);
				
				if (Mathf.Abs(Quaternion.Angle(eyeCalc.rotation, npcEyes[ey].parent.parent.rotation)) > eMax)
				{
					npcEyes[ey].localRotation = Quaternion.identity;
				}
				else
				{
					npcEyes[ey].rotation = eyeCalc.rotation;
				}
				break;
				
				default :
				npcEyes[ey].rotation = Quaternion.identity;
				break;
			}
		}
	}

	/// <summary>
	/// Used for the ANIMATION walk type: kinematic rigidbodies blend toward their bones at rate
	/// deltaTime * 20, non-kinematic ones are left to physics.
	/// </summary>
	private void playerRbAnimation()
	{
		for (anm = 0; anm < this.npcState.npcSelf.npc_Rigidbodies.Length ; anm++)
		{
			if (npcState.npcSelf.npc_Rigidbodies[anm].isKinematic)
			{
				npcState.npcSelf.npc_Rigidbodies[anm].MovePosition(Vector3.Lerp(npcState.npcSelf.npc_Rigidbodies[anm].position, npcState.npcSelf.npc_AnimBones[anm].position,  MouseLookY.deltaTime * 20f));
				npcState.npcSelf.npc_Rigidbodies[anm].MoveRotation(Quaternion.Slerp(npcState.npcSelf.npc_Rigidbodies[anm].rotation, npcState.npcSelf.npc_AnimBones[anm].rotation,  MouseLookY.deltaTime * 20f));
			}
		}
	}
	
	/// <summary>
	/// Moves the agent by an offset, not a velocity, so callers scale by MouseLookY.deltaTime; off
	/// the navmesh nothing moves, and Resume runs each time, undoing any earlier Stop.
	/// </summary>
	private void npcAgentMove(Vector3 mov)
	{
		if (this.Agent.isOnNavMesh)
		{
			Agent.Resume();
			Agent.Move(mov);
		}
	}

	/// <summary>
	/// Does real work on every 201st call: the nearest npc from game_Manager.npcDistCheck is
	/// measured, and a distance strictly between 0 and 3 asks game_Manager.averageNpcDir for a
	/// direction, where Vector3.down means none; the flattened direction and distance go to
	/// npc_flockAwayTrigger.
	/// </summary>
	private void checkNpcDistance()
	{
		npcDistCheckCount++;
		if (npcDistCheckCount > 200)
		{
			npcDistCheckCount = 0;
			npcDist = game_Manager.npcDistCheck(moveModel.position);
			if (npcDist!= null)
			{
				preDist = Vector3.Distance(moveModel.position, npcDist.position);
				if (preDist != 0)
				{
					if (preDist < 3f)
					{
						moveAwayDir = game_Manager.averageNpcDir(moveModel.position);
						if (moveAwayDir != Vector3.down)
						{
							moveAwayDir.y = 0f;
							npcState.npcSelf.npc_flockAwayTrigger(moveAwayDir, preDist);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// True when the nearer player is within meleeTriggerDistance; ties go to player 2, and an
	/// absent player's Infinity distance makes the other one the nearer.
	/// </summary>
	public bool isPlayersCloseToMe()
	{
		if (p1Dist < p2Dist)
		{
			if (p1Dist < meleeTriggerDistance)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			if (p2Dist < meleeTriggerDistance)
			{
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Refreshes p1Dist and p2Dist for PMASTER, which FixedUpdate skips for that type; the random
	/// order decides which player's trigger is tried first.
	/// </summary>
	public void pmasterCheckPlayersDistance()
	{
		if (Random.value > 0.5f)
		{
			checkP1();
			checkP2();
		}
		else
		{
			checkP2();
			checkP1();
		}
	}
	
	/// <summary>
	/// Boss-style check for player 1: a CLOSE melee below meleeTriggerDistance - 0.1 or, for bosses
	/// not already in MELEE, below meleeMidDistance or meleeFarDistance; each trigger uses MD.CLOSE
	/// and is skipped during a melee charge.
	/// </summary>
	private void checkP1()
	{
		if (game_Manager.isPLAYER1)
		{
			cp1Helper = this.s_MoveModel.position;
			cp1Helper.y = game_Manager.p1Items.playerWalk.p_ragdollRigidBodies[0].position.y;
			p1Dist = Vector3.Distance(cp1Helper, game_Manager.p1Items.playerWalk.p_ragdollRigidBodies[0].position);
		
			if (p1Dist < meleeTriggerDistance - 0.1f)
			{
				if (!npcState.npcSelf.isInMeleeCharge)
				{
					npcState.npcSelf.npc_MeleeTriggered(1, npc_Self.MD.CLOSE);
				}
			}
			else
			{
				if (npcState.NPCSTATE != npc_State.IS.MELEE)
				{
					if (this.npcState.npcSelf.isBoss)
					{
						if (p1Dist < meleeMidDistance)
						{
							if (!npcState.npcSelf.isInMeleeCharge)
							{
								npcState.npcSelf.npc_MeleeTriggered(1, npc_Self.MD.CLOSE);
							}
						}
						else
						{
							if (p1Dist < meleeFarDistance)
							{
								if (!npcState.npcSelf.isInMeleeCharge)
								{
									npcState.npcSelf.npc_MeleeTriggered(1, npc_Self.MD.CLOSE);
								}
							}
						}
					}
				}
			}
		}
		else
		{
			p1Dist = Mathf.Infinity;
		}
	}

	/// <summary>
	/// Same as checkP1 for player 2, passing player number 2 to npc_MeleeTriggered.
	/// </summary>
	private void checkP2()
	{
		if (game_Manager.isPLAYER2)
		{
			cp2Helper = this.s_MoveModel.position;
			cp2Helper.y = game_Manager.p2Items.playerWalk.p_ragdollRigidBodies[0].position.y;
			
			p2Dist = Vector3.Distance(cp2Helper, game_Manager.p2Items.playerWalk.p_ragdollRigidBodies[0].position);
			
			if (p2Dist < meleeTriggerDistance - 0.1f)
			{
				if (!npcState.npcSelf.isInMeleeCharge)
				{
					npcState.npcSelf.npc_MeleeTriggered(2, npc_Self.MD.CLOSE);
				}
			}
			else
			{
				if (npcState.NPCSTATE != npc_State.IS.MELEE)
				{
					if (this.npcState.npcSelf.isBoss)
					{
						if (p2Dist < meleeMidDistance)
						{
							if (!npcState.npcSelf.isInMeleeCharge)
							{
								npcState.npcSelf.npc_MeleeTriggered(2, npc_Self.MD.CLOSE);
							}
						}
						else
						{
							if (p2Dist < meleeFarDistance)
							{
								if (!npcState.npcSelf.isInMeleeCharge)
								{
									npcState.npcSelf.npc_MeleeTriggered(2, npc_Self.MD.CLOSE);
								}
							}
						}
					}
				}
			}
		}
		else
		{
			p2Dist = Mathf.Infinity;
		}
	}
		
	/// <summary>
	/// Refreshes p1Dist and, except for WORM, picks a reaction. Within meleeTriggerDistance - 0.1
	/// and not in MELEE, SCARABEUS flees and others melee when a roll beats npc_fleeChance, so a
	/// chance of 0.3 gives about 70% melee. Farther out, a stinger roll runs inside
	/// stingerMeleeDist and bosses trigger MID or, except REDHAND, FAR; a stinger and a MID or FAR
	/// trigger can both be sent in one call.
	/// </summary>
	private void checkP1Distance()
	{
		if (game_Manager.isPLAYER1)
		{
			cp1Helper = this.s_MoveModel.position;
			cp1Helper.y = game_Manager.p1Items.playerWalk.p_ragdollRigidBodies[0].position.y;
			
			p1Dist = Vector3.Distance(cp1Helper, game_Manager.p1Items.playerWalk.p_ragdollRigidBodies[0].position);
			
			switch (this.npcState.NPCTYPE) 
			{
				case npc_State.TYPE.WORM:
				break;
				
				default:
				if (p1Dist < meleeTriggerDistance - 0.1f)
				{
					if (npcState.NPCSTATE != npc_State.IS.MELEE)
					{
						switch (this.npcState.NPCTYPE)
						{
							case  npc_State.TYPE.SCARABEUS :
							npcState.npcSelf.npc_FleeTriggered(1);
							break;

							default:
							if (Random.value > npcState.npcSelf.npc_fleeChance)
							{
								npcState.npcSelf.npc_MeleeTriggered(1, npc_Self.MD.CLOSE);
							}
							else
							{
								npcState.npcSelf.npc_FleeTriggered(1);
							}
							break;
						}
					}
				}
				else
				{
					if (npcState.NPCSTATE != npc_State.IS.MELEE)
					{
						if (this.p1Dist < this.stingerMeleeDist)
						{
							checkStingerMeleeChance(1);
						}
					
						if (this.npcState.npcSelf.isBoss)
						{
							if (p1Dist < meleeMidDistance)
							{
								npcState.npcSelf.npc_MeleeTriggered(1, npc_Self.MD.MID);
							}
							else
							{
								switch (this.npcState.NPCTYPE)
								{
									case npc_State.TYPE.REDHAND :
									break;
									
									default :
									if (p1Dist < meleeFarDistance)
									{
										npcState.npcSelf.npc_MeleeTriggered(1, npc_Self.MD.FAR);
									}
									break;
								}
							}
						}
					}
				}
				break;
			}
		}
		else
		{
			p1Dist = Mathf.Infinity;
			switch (this.npcState.NPCTYPE)
			{
				case npc_State.TYPE.WORM:
				return;
				default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Mirror of checkP1Distance for player 2, with the REDHAND exclusion folded into the FAR
	/// condition.
	/// </summary>
	private void checkP2Distance()
	{
		if (game_Manager.isPLAYER2)
		{
			cp2Helper = this.s_MoveModel.position;
			cp2Helper.y = game_Manager.p2Items.playerWalk.p_ragdollRigidBodies[0].position.y;
			
			p2Dist = Vector3.Distance(cp2Helper, game_Manager.p2Items.playerWalk.p_ragdollRigidBodies[0].position);
			
			switch (this.npcState.NPCTYPE) 
			{
				case npc_State.TYPE.WORM:
				break;
				
				default:
				if (p2Dist < meleeTriggerDistance - 0.1f)
				{
					if (npcState.NPCSTATE != npc_State.IS.MELEE)
					{
						switch (this.npcState.NPCTYPE)
						{
							case  npc_State.TYPE.SCARABEUS :
							npcState.npcSelf.npc_FleeTriggered(2);
							break;

							default:
							if (Random.value > npcState.npcSelf.npc_fleeChance)
							{
								npcState.npcSelf.npc_MeleeTriggered(2, npc_Self.MD.CLOSE);
							}
							else
							{
								npcState.npcSelf.npc_FleeTriggered(2);
							}
							break;
						}
					}
				}
				else
				{
					if (npcState.NPCSTATE != npc_State.IS.MELEE)
					{
						if (this.p2Dist < this.stingerMeleeDist)
						{
							checkStingerMeleeChance(2);
						}
					
						if (this.npcState.npcSelf.isBoss)
						{
							if (p2Dist < meleeMidDistance)
							{
								npcState.npcSelf.npc_MeleeTriggered(2, npc_Self.MD.MID);
							}
							else
							{
								if (p2Dist < meleeFarDistance && this.npcState.NPCTYPE != npc_State.TYPE.REDHAND)
								{
									npcState.npcSelf.npc_MeleeTriggered(2, npc_Self.MD.FAR);
								}
							}
						}
					}
				}
				break;
			}
		}
		else
		{
			p2Dist = Mathf.Infinity;
			switch (this.npcState.NPCTYPE)
			{
				case npc_State.TYPE.WORM:
				return;
				default:
				break;
			}
		}
	}
	
	/// <summary>
	/// At most one roll per player per second, timed per player number, and the timestamp advances
	/// even on a miss; two independent rolls must both pass, so npcStingerMeleeChance 0.5 gives
	/// 0.25 per roll.
	/// </summary>
	private void checkStingerMeleeChance(int pid)
	{
		if (Time.time - stMeleeStartTime[pid] > 1f)
		{
			stMeleeStartTime[pid] = Time.time;
			if (Random.value < npcState.npcSelf.npcStingerMeleeChance)
			{
				if (Random.value < npcState.npcSelf.npcStingerMeleeChance)
				{
					npcState.npcSelf.npc_MeleeTriggered(pid, npc_Self.MD.STINGER);
				}
			}
		}
	}

	/// <summary>
	/// Faces the nearer player only while playerDistance is under 3, keeping the agent's rotation
	/// on a tie. Slerp clamps its factor to 1, so 50 and 10 snap in one call; REDHAND instead turns
	/// its agent 12 and its body 2 degrees per call, and PMASTER is not turned.
	/// </summary>
	public void wTypeWalk()
	{
		this.Agent.updateRotation = true;
		
		if (playerDistance <3 )
		{
			s_targetRotation = this.Agent.transform.rotation;
			
			if ( p1Dist < p2Dist)
			{
				if( game_Manager.isPLAYER1)
				{
					pRot = game_Manager.p1Items.playerWalk.p_ragdollRigidBodies[0].position;
					pRot.y = moveModel.position.y;
					s_targetRotation = Quaternion.LookRotation(pRot - moveModel.position, Vector3.up);
				}
			}
			
			if ( p2Dist < p1Dist)
			{
				if( game_Manager.isPLAYER2)
				{
					pRot = game_Manager.p2Items.playerWalk.p_ragdollRigidBodies[0].position;
					pRot.y = moveModel.position.y;
					s_targetRotation = Quaternion.LookRotation(pRot - moveModel.position, Vector3.up);
				}
			}
			
			switch (this.npcState.NPCTYPE)
			{
				case  npc_State.TYPE.REDHAND:
				this.Agent.transform.rotation = Quaternion.RotateTowards(this.Agent.transform.rotation, s_targetRotation,   12f);
				moveModel.MoveRotation(Quaternion.RotateTowards(moveModel.rotation,this.Agent.transform.rotation, 2f));
				break;
				
				case npc_State.TYPE.PMASTER : break;
				
				default:
				this.Agent.transform.rotation = Quaternion.Slerp(this.Agent.transform.rotation, s_targetRotation,   50f);
				moveModel.MoveRotation(Quaternion.Slerp(moveModel.rotation,s_targetRotation, 10f));
				break;
			}
		}
	}
		
	/// <summary>
	/// SCARABEUS and WORM bodies take the agent's rotation. Other types face the player given by
	/// npcState.currentRangedAttackTarget, else keep the agent's rotation; REDHAND turns 2 degrees
	/// per call, and the default eases the agent 5% of the way per call and sets the body 0.05
	/// degrees from the agent's rotation toward the target.
	/// </summary>
	public void wTypeWalkLookPlayer()
	{
		this.Agent.updateRotation = true;
		
		switch (this.npcState.NPCTYPE)
		{
			case npc_State.TYPE.SCARABEUS:
			case npc_State.TYPE.WORM:
			this.Agent.updateRotation = true;
			this.s_targetRotation = Agent.transform.rotation;
			this.moveModel.MoveRotation(Quaternion.Slerp(Agent.transform.rotation, s_targetRotation, 0.05f));
			break;
			
			case npc_State.TYPE.PMASTER : break;
			
			default:
			
			this.s_targetRotation = Agent.transform.rotation;
			if (this.npcState.currentRangedAttackTarget == 1)
			{
				if (game_Manager.isPLAYER1)
				{
					pRot = game_Manager.p1Items.playerWalk.p_ragdollRigidBodies[0].position;
					pRot.y = Agent.transform.position.y;
					s_targetRotation = Quaternion.LookRotation(pRot - Agent.transform.position, Vector3.up);
				}
			}
			
			if (this.npcState.currentRangedAttackTarget == 2)
			{
				if (game_Manager.isPLAYER2)
				{
					pRot = game_Manager.p2Items.playerWalk.p_ragdollRigidBodies[0].position;
					pRot.y = Agent.transform.position.y;
					s_targetRotation = Quaternion.LookRotation(pRot - Agent.transform.position, Vector3.up);
				}
			}
			
			switch (this.npcState.NPCTYPE)
			{
				case npc_State.TYPE.REDHAND:
				this.Agent.transform.rotation = Quaternion.RotateTowards(this.Agent.transform.rotation ,s_targetRotation, 2f);
				moveModel.MoveRotation(Quaternion.RotateTowards(moveModel.rotation , this.Agent.transform.rotation, 2f));
				break;
				
				default:
				this.Agent.transform.rotation = Quaternion.Slerp(this.Agent.transform.rotation ,s_targetRotation, 0.05f);
				moveModel.MoveRotation(Quaternion.RotateTowards(this.Agent.transform.rotation, s_targetRotation,  0.05f));
				break;
			}
			break;
		}
	}
		
	/// <summary>
	/// Faces directly away from targetPlayer; REDHAND turns its agent 12 and its body 2 degrees per
	/// call, other types snap both because Slerp clamps 50 and 25 to 1.
	/// </summary>
	public void wTypeWalkFlee()
	{
		this.Agent.updateRotation = true;
		
		s_targetRotation = Quaternion.LookRotation(this.Agent.transform.position - this.targetPlayer, Vector3.up);
			
		switch (this.npcState.NPCTYPE)
		{
			case npc_State.TYPE.REDHAND:
			this.Agent.transform.rotation = Quaternion.RotateTowards(this.Agent.transform.rotation ,s_targetRotation, 12f);
			moveModel.MoveRotation(Quaternion.RotateTowards(moveModel.rotation , this.Agent.transform.rotation, 2f));
			break;
			
			default:
			this.Agent.transform.rotation = Quaternion.Slerp(this.Agent.transform.rotation ,s_targetRotation, 50f);
			moveModel.MoveRotation(Quaternion.Slerp(this.Agent.transform.rotation, s_targetRotation,  25f));
			break;
		}
	}

	/// <summary>
	/// Faces the nearer player, player 2 on a tie, then lets currentRangedAttackTarget override
	/// that choice. The agent turns at most MouseLookY.deltaTime * npcMeleeTargetFollowPower
	/// degrees per call, except PMASTER, which is not turned; SNAKE1's body then snaps to the
	/// target rotation.
	/// </summary>
	public void wTypeWalkMelee()
	{
		this.Agent.updateRotation = true;

		this.s_targetRotation = Agent.transform.rotation;
		if (this.p1Dist < this.p2Dist)
		{
			if (game_Manager.isPLAYER1)
			{
				pRot = game_Manager.p1Items.playerWalk.p_ragdollRigidBodies[0].position;
				pRot.y = Agent.transform.position.y;
				this.s_targetRotation = Quaternion.LookRotation(pRot - Agent.transform.position, Vector3.up);
			}
		}
		else
		{
			if (game_Manager.isPLAYER2)
			{
				pRot = game_Manager.p2Items.playerWalk.p_ragdollRigidBodies[0].position;
				pRot.y = Agent.transform.position.y;
				this.s_targetRotation = Quaternion.LookRotation(pRot - Agent.transform.position, Vector3.up);
			}
		}
		
		if (this.npcState.currentRangedAttackTarget == 1)
		{
			if (game_Manager.isPLAYER1)
			{
				pRot = game_Manager.p1Items.playerWalk.p_ragdollRigidBodies[0].position;
				pRot.y = Agent.transform.position.y;
				s_targetRotation = Quaternion.LookRotation(pRot - Agent.transform.position, Vector3.up);
			}
		}
		
		if (this.npcState.currentRangedAttackTarget == 2)
		{
			if (game_Manager.isPLAYER2)
			{
				pRot = game_Manager.p2Items.playerWalk.p_ragdollRigidBodies[0].position;
				pRot.y = Agent.transform.position.y;
				s_targetRotation = Quaternion.LookRotation(pRot - Agent.transform.position, Vector3.up);
			}
		}
		
		switch (this.npcState.NPCTYPE)
		{
			case npc_State.TYPE.PMASTER : break;
			
			default: 
			Agent.transform.rotation = Quaternion.RotateTowards(Agent.transform.rotation, s_targetRotation,  MouseLookY.deltaTime * npcState.npcSelf.npcMeleeTargetFollowPower);
			break;
		}
		
		switch (this.npcState.NPCTYPE)
		{
			case npc_State.TYPE.SNAKE1:
			moveModel.MoveRotation(Quaternion.Slerp(Agent.transform.rotation, s_targetRotation, 50f));
			break;
		}
	}
	
	public void wTypeFollowBody()
	{
		switch (this.npcState.NPCTYPE)
		{
			case npc_State.TYPE.SKULL1:
			break;
		}
	}
	
	/// <summary>
	/// Every branch passes the mode from npc_getMoveMode to npcMoveToNextTarget.
	/// </summary>
	public void npcMove()
	{
		switch (this.npcState.NPCTYPE)
		{
			case npc_State.TYPE.SCARABEUS:
			this.npcMoveToNextTarget(this.npc_getMoveMode());
			break;
			
			case npc_State.TYPE.WORM:
			this.npcMoveToNextTarget(this.npc_getMoveMode());
			break;

			default :
			this.npcMoveToNextTarget(this.npc_getMoveMode());
			break;
		}
	}
	
	/// <summary>
	/// Only RANDOMPOINT and TOWARDSPLAYER change the agent: RANDOMPOINT stops it, picks a wander
	/// point and resumes, TOWARDSPLAYER sets the stored targetPlayer as destination. Dead npcs are
	/// ignored.
	/// </summary>
	public void npcMoveToNextTarget(npc_movement.MOVEMODE M)
	{
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			return;
		}
		
		switch (M)
		{
			case npc_movement.MOVEMODE.NULL :
			break;
			
			case npc_movement.MOVEMODE.PTARGET:
			break;
			
			case npc_movement.MOVEMODE.RANDOMPOINT:

				this.Agent.Stop();
				npc_getRndInCirce();
				Agent.SetDestination(rndTargetC);
				this.Agent.Resume();
				
				switch (this.npcState.NPCTYPE)
				{
					case npc_State.TYPE.SCARABEUS:
					break;
					
					case npc_State.TYPE.WORM:
					break;

					default :
					break;
				}
				break;
				
			case npc_movement.MOVEMODE.TOWARDSPLAYER:
				this.Agent.SetDestination(this.targetPlayer);
				break;
			
			default:
			break;
		}
	}

	/// <summary>
	/// Leaves m_isTargetReached untouched, so of the two arrival checks in FixedUpdate only the
	/// second reacts to this destination while it is true.
	/// </summary>
	public void npc_setCustomTarget(Vector3 cTarget)
	{
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			return;
		}
		this.Agent.SetDestination(cTarget);
	}
	
	/*
	 * target-points around the players are used as positions,
	 * occupied target-points are skipped; without a free target-point
	 * the player position itself or a spawn point is used
	*/
	public Vector3 getNewTargetPos()
	{
		// WORM returns the nearer player's ragdoll root, or zero when that player's items are
		// missing; SCARABEUS always goes to a random spawn point and gives up any attacker claim.
		switch (this.npcState.NPCTYPE)
		{
			case npc_State.TYPE.WORM:
			if (p1Dist < p2Dist)
			{
				if (game_Manager.p1Items != null)
				{
					return game_Manager.p1Items.playerWalk.p_ragdollRigidBodies[0].position;
				}
			}
			else
			{
				if (game_Manager.p2Items != null)
				{
					return game_Manager.p2Items.playerWalk.p_ragdollRigidBodies[0].position;
				}
			}
			return Vector3.zero;
			
			case npc_State.TYPE.SCARABEUS :
			this.targetPlayer = Vector3.zero;
			this.lastTimeOfGetTarget = Time.time;
			this.setCurrentTargetType(0);
			return game_Manager.npcSpawnPoints[Random.Range(0, game_Manager.npcSpawnPoints.Length)];
			
			// A player takes at most 2 attackers and this npc's own claim counts, so with
			// p1AttackerCount at 2 the npc is sent to a spawn point even if it is one of the two;
			// with both players present a coin flip picks which one is tried, with no fallback to
			// the other.
			default:
			if (!game_Manager.isPLAYER1 && !game_Manager.isPLAYER2)
			{
				this.targetPlayer = Vector3.zero;
				this.lastTimeOfGetTarget = Time.time;
				this.setCurrentTargetType(0);
				return game_Manager.npcSpawnPoints[Random.Range(0, game_Manager.npcSpawnPoints.Length)];
			}
			
			if (game_Manager.isPLAYER1 && game_Manager.isPLAYER2)
			{
				if (Random.value > 0.5f)
				{
					if (game_Manager.p1AttackerCount < 2)
					{
						// The slot indexes the player's tpts; -1, meaning no free slot, falls back
						// to the player's position.
						m_currentTarget = getNewpTarget(1);
						this.lastTimeOfGetTarget = Time.time;
						this.setCurrentTargetType(1);
						this.targetPlayer = game_Manager.PLAYER1.transform.position;

						if (m_currentTarget  != -1)
						{
							return game_Manager.p1Items.playerWalk.tpts[m_currentTarget].transform.position;
						}
						else
						{
							return game_Manager.PLAYER1.transform.position;
						}
					}
					else
					{
						this.targetPlayer = Vector3.zero;
						this.lastTimeOfGetTarget = Time.time;
						this.setCurrentTargetType(0);
						return game_Manager.npcSpawnPoints[Random.Range(0, game_Manager.npcSpawnPoints.Length)];
					}
				}
				else
				{
					if (game_Manager.p2AttackerCount < 2)
					{
						this.lastTimeOfGetTarget = Time.time;
						this.targetPlayer = game_Manager.PLAYER2.transform.position;
						this.setCurrentTargetType(2);
						m_currentTarget = getNewpTarget(2);

						if (m_currentTarget  != -1)
						{
							return game_Manager.p2Items.playerWalk.tpts[m_currentTarget].transform.position;
						}
						else
						{
							return game_Manager.PLAYER2.transform.position;
						}
					}
					else
					{
						this.targetPlayer = Vector3.zero;
						this.lastTimeOfGetTarget = Time.time;
						this.setCurrentTargetType(0);
						return game_Manager.npcSpawnPoints[Random.Range(0, game_Manager.npcSpawnPoints.Length)];
					}
				}
			}
			else
			{
				if (game_Manager.isPLAYER1)
				{
					if (game_Manager.p1AttackerCount < 2)
					{
						this.targetPlayer = game_Manager.PLAYER1.transform.position;
						this.lastTimeOfGetTarget = Time.time;
						this.setCurrentTargetType(1);
						m_currentTarget = getNewpTarget(1);

						if (m_currentTarget  != -1)
						{
							return game_Manager.p1Items.playerWalk.tpts[m_currentTarget].transform.position;
						}
						else
						{
							return game_Manager.PLAYER1.transform.position;
						}
					}
					else
					{
						this.targetPlayer = Vector3.zero;
						this.lastTimeOfGetTarget = Time.time;
						this.setCurrentTargetType(0);
						return game_Manager.npcSpawnPoints[Random.Range(0, game_Manager.npcSpawnPoints.Length)];
					}
				}
				else
				{
					if (game_Manager.isPLAYER2)
					{
						if (game_Manager.p2AttackerCount < 2)
						{
							this.lastTimeOfGetTarget = Time.time;
							this.targetPlayer = game_Manager.PLAYER2.transform.position;
							this.setCurrentTargetType(2);
							m_currentTarget = getNewpTarget(2);

							if (m_currentTarget  != -1)
							{
								return game_Manager.p2Items.playerWalk.tpts[m_currentTarget].transform.position;
							}
							else
							{
								return game_Manager.PLAYER2.transform.position;
							}
						}
						else
						{
							this.targetPlayer = Vector3.zero;
							this.lastTimeOfGetTarget = Time.time;
							this.setCurrentTargetType(0);
							return game_Manager.npcSpawnPoints[Random.Range(0, game_Manager.npcSpawnPoints.Length)];
						}
					}
					else
					{
						this.setCurrentTargetType(-1);
						return Vector3.zero;
					}
				}
			}
		}
	}

	/// <summary>
	/// STINGER melees use npc_StingerMeleeSpeed and every other kind npc_MeleeSpeed; the result
	/// sets the WALKMELEE chase speed.
	/// </summary>
	public void onMelee(npc_Self.MD mtype)
	{
		switch (mtype)
		{
			case npc_Self.MD.STINGER :
			meleeSpeed = npc_StingerMeleeSpeed;
			break;
			
			default:
			meleeSpeed = npc_MeleeSpeed;
			break;
		}
	}

	/// <summary>
	/// Moves this npc's attacker claim: the old player's count is decremented, never below 0, then
	/// the new one incremented. Re-claiming the same player nets to zero, a count of 2 dropping to
	/// 1 and returning to 2; targets 0 and -1 only release.
	/// </summary>
	public void setCurrentTargetType(int targetType)
	{
		switch (currentTargetType)
		{
			case 1:
			if (game_Manager.p1AttackerCount > 0)
			{
				game_Manager.p1AttackerCount--;
			}
			break;
			
			case 2 :
			if (game_Manager.p2AttackerCount > 0)
			{
				game_Manager.p2AttackerCount--;
			}
			break;
			
			default:
			break;
		}
		switch (targetType)
		{
			case 1:
			game_Manager.p1AttackerCount ++;
			currentTargetType = targetType;
			break;
			
			case 2:
			game_Manager.p2AttackerCount ++;
			currentTargetType = targetType;
			break;
			
			default:
			currentTargetType = targetType;
			break;
		}
	}

	/// <summary>
	/// Frees the current slot index in that player's array, then claims the first free index other
	/// than the current one; occupied [true, false, false] with m_currentTarget 1 returns 2.
	/// Returns -1 when nothing else is free or playerNum is not 1 or 2.
	/// </summary>
	public int getNewpTarget(int playerNum)
	{
		switch (playerNum)
		{
			case 1:
			npc_clearTarget(1);
			for (int i = 0; i < game_Manager.p1TargetOccupied.Length; i++)
			{
				if (!game_Manager.p1TargetOccupied[i] && i != m_currentTarget)
				{
					game_Manager.p1TargetOccupied[i] = true;
					return i;
				}
			}
			if (Application.isEditor)
			{
				UnityEngine.Debug.Log("no free pTarget pos found");
			}
			return -1;

			case 2:
			npc_clearTarget(2);
			for (int i = 0; i < game_Manager.p2TargetOccupied.Length; i++)
			{
				if (!game_Manager.p2TargetOccupied[i] && i != m_currentTarget)
				{
					game_Manager.p2TargetOccupied[i] = true;
					return i;
				}
			}
			if (Application.isEditor)
			{
				UnityEngine.Debug.Log("no free pTarget pos found");
			}
			return -1;

			default:
			return -1;
		}
	}

	/// <summary>
	/// Frees m_currentTarget in player pn's occupancy array, or in both for pn 0; m_currentTarget
	/// itself is left as is, so callers reset or overwrite it.
	/// </summary>
	public void npc_clearTarget(int pn)
	{
		if (m_currentTarget != -1)
		{
			if (pn == 1)
			{
				game_Manager.p1TargetOccupied[m_currentTarget] = false;
			}
			if (pn == 2)
			{
				game_Manager.p2TargetOccupied[m_currentTarget] = false;
			}
			if (pn == 0)
			{
				game_Manager.p1TargetOccupied[m_currentTarget] = false;
				game_Manager.p2TargetOccupied[m_currentTarget] = false;
			}
		}
	}
	
	/// <summary>
	/// SCARABEUS and WORM wander, MUMMY2 heads for the stored player position, and all others get
	/// PTARGET, for which npcMoveToNextTarget makes no agent change.
	/// </summary>
	private npc_movement.MOVEMODE npc_getMoveMode()
	{
		switch (this.npcState.NPCTYPE)
		{
			case npc_State.TYPE.SCARABEUS:
			return npc_movement.MOVEMODE.RANDOMPOINT;

			case npc_State.TYPE.WORM:
			return npc_movement.MOVEMODE.RANDOMPOINT;
			
			case npc_State.TYPE.MUMMY2:
			return npc_movement.MOVEMODE.TOWARDSPLAYER;

			default:
			return npc_movement.MOVEMODE.PTARGET;
		}
	} 
	
	/// <summary>
	/// waits wNM seconds, then moves to the next target
	/// </summary>
	private  IEnumerator npc_waitNextMove(float wNM)
	{
		// The death check runs after the wait, so an npc that died meanwhile does not move.
		yield return new WaitForSeconds(wNM);
		
		if (npcState.NPCSTATE != npc_State.IS.DEATH)
		{
			npcMoveToNextTarget(npc_getMoveMode());
		}
	}
	
	/// <summary>
	/// Ignored in MELEE, so the melee chase keeps going; otherwise stops the agent, marks the
	/// target reached and, for SCARABEUS and WORM, calls npcSelf.OnTargetReached.
	/// </summary>
	public void npc_MoveTargetReached()
	{
		if (npcState.NPCSTATE == npc_State.IS.MELEE)
		{
			return;
		}
		this.Agent.Stop();
		m_isTargetReached = true;

		switch (npcState.NPCTYPE)
		{
			case npc_State.TYPE.SCARABEUS:
			npcState.npcSelf.OnTargetReached();
			break;

			case npc_State.TYPE.WORM:
			npcState.npcSelf.OnTargetReached();
			break;
			
			default :
			break;
		}
	}

	/// <summary>
	/// get a new position on a random place in an area around npc
	/// </summary>
	public void npc_getRndInCirce()
	{
		// Each horizontal axis gets a random sign and a magnitude of value * (value + value) * 3,
		// from 0 to 6 and weighted toward small steps; 0.5 * (0.4 + 0.6) * 3 gives 1.5. The point
		// is built from the body's localPosition and passed through s_MoveModel.TransformPoint to
		// reach world space.
		if (Random.value > 0.5f)
		{
			rndTargetC.x = s_MoveModel.localPosition.x   + (Random.value * (Random.value + Random.value)) * 3f;
		}
		else
		{
			rndTargetC.x = s_MoveModel.localPosition.x  - (Random.value * (Random.value + Random.value)) * 3f;
		}
		if (Random.value > 0.5f)
		{
			rndTargetC.z = s_MoveModel.localPosition.z  + (Random.value * (Random.value + Random.value)) * 3f;
		}
		else
		{
			rndTargetC.z = s_MoveModel.localPosition.z  - (Random.value * (Random.value + Random.value)) * 3f;
		}
		rndTargetC.y = s_MoveModel.localPosition.y;
		rndTargetC = s_MoveModel.TransformPoint(rndTargetC);
	}

	public void setIsMove()
	{
		isLegInMove = false;
	}
	
	private void demonCollision(Collision dCollision)
	{
		switch (dCollision.contacts[0].otherCollider.name)
		{
			case "bullet(Clone)":
			break;
			
			default: return;
		}
	}

	public void ResumeNavigation()
	{
		this.Agent.Resume();
	}

	/// <summary>
	/// stop nav agent
	/// </summary>
	public void ClearAndStop()
	{
		// Ends the flee and melee wait coroutines, frees the claimed slot in both players' arrays
		// and forgets it; the path is only reset while the agent is on the navmesh, and attacker
		// counts are not changed here.
		this.StopAllCoroutines();
		npc_clearTarget(0);
		m_currentTarget = -1;
		if (this.Agent.isOnNavMesh)
		{
			this.Agent.Stop();
			this.Agent.ResetPath();
		}

		isFastStrafe = false;
	}
	
	/// <summary>
	/// Freezes every position and rotation axis of the body, or clears all constraints.
	/// </summary>
	public void npcSetIskinematic(bool s)
	{
		if (s)
		{
			moveModel.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
		}
		else
		{
			moveModel.constraints = RigidbodyConstraints.None;
		}
	}

	/// <summary>
	/// stop AI coroutines 
	/// </summary>		
	public void npcMoveStopAllCoroutines()
	{
		this.StopAllCoroutines();
	}
	
	/// <summary>
	/// set new AI behaviour as setWtype, based on npc state
	/// </summary>
	/// <param name="setWtype">Walk Type.</param>
	public void npcSetWalkType(npc_movement.WTYPE setWtype)
	{
		// For animated npcs WALK and WALKLOOKPLAYER become ANIMATION with kinematic rigidbodies;
		// for others a request made in FLEE keeps the current walk type. FOLLOWBODY hands the
		// rigidbodies to physics and resumes the agent, and values with no case here are ignored.
		switch (setWtype)
		{
			case npc_movement.WTYPE.WALK:
				if(npcState.npcSelf.npc_isAnimated)
				{
					npcState.npcSelf.rb_setKinematics(true);
					WALKTYPE = npc_movement.WTYPE.ANIMATION;
				}
				else
				{
					switch (this.npcState.NPCSTATE)
					{
						case npc_State.IS.FLEE:
						break;

						default:
						WALKTYPE =   npc_movement.WTYPE.WALK;
						break;
					}
				}
				break;

			case npc_movement.WTYPE.WALKLOOKPLAYER:
				if(npcState.npcSelf.npc_isAnimated)
				{
					npcState.npcSelf.rb_setKinematics(true);
					WALKTYPE = npc_movement.WTYPE.ANIMATION;
				}
				else
				{
					switch (this.npcState.NPCSTATE)
					{
						case npc_State.IS.FLEE:
						break;
						
						default:
						WALKTYPE = npc_movement.WTYPE.WALKLOOKPLAYER;
						break;
					}
				}
				break;

			case npc_movement.WTYPE.FOLLOWBODY:
				npcState.npcSelf.rb_setKinematics(false);
				WALKTYPE = npc_movement.WTYPE.FOLLOWBODY;
				
				if (this.Agent.isOnNavMesh)
				{
					this.Agent.Resume();
				}
				break;

			case npc_movement.WTYPE.WALKMELEE:
				WALKTYPE =  npc_movement.WTYPE.WALKMELEE;
				break;
			
			case npc_movement.WTYPE.WALKFLEE:
				WALKTYPE =  npc_movement.WTYPE.WALKFLEE;
				break;
			
			default:
				break;
		}
	}

	public void npc_ChangeMoveFxTo(npc_movement.MFX cto)
	{
		MOVEFX = cto;
	}
		
	/// <summary>
	/// Rolls a posture: above 0.5 CROUCH, 0.2 to 0.5 NORMAL, below 0.2 a crouching npc stays
	/// crouched and any other becomes NORMAL; from NORMAL that is 50% crouch, from CROUCH about 70%
	/// stay crouched.
	/// </summary>
	public void npc_calculateMoveFX()
	{
		rv = Random.value;
		if (rv > 0.5f)
		{
			npc_ChangeMoveFxTo(npc_movement.MFX.CROUCH);
		}
		else if (rv < 0.2f)
		{
			if (MOVEFX == npc_movement.MFX.CROUCH)
			{
				if (Random.value > 0.5f)
				{
					npc_ChangeMoveFxTo(npc_movement.MFX.CROUCH);
				}
			}
			else
			{
				npc_ChangeMoveFxTo(npc_movement.MFX.NORMAL);
			}
		}
		else
		{
			npc_ChangeMoveFxTo(npc_movement.MFX.NORMAL);
		}
	}
		
	/// <summary>
	/// set WALKTYPE as WALKFLEE . npc behaviour when fleeing
	/// </summary>
	public void FleeAway(float mTime, int playerNum)
	{
		// Requires the FLEE state; mTime goes into s_meleeTime, which s_FleeWait reads when
		// StartCoroutine runs it up to its first yield, so the flee lasts 2 * mTime, 3 seconds for
		// 1.5. An unknown playerNum flees from the origin.
		if (npcState.NPCSTATE == npc_State.IS.FLEE)
		{
			switch (playerNum)
			{
				case 1 :
				if (game_Manager.PLAYER1 != null)
				{
					targetPlayer = game_Manager.PLAYER1.transform.position;
				}
				break;
				
				case 2 :
				if (game_Manager.PLAYER2 != null)
				{
					targetPlayer = game_Manager.PLAYER2.transform.position;
				}
				break;
				
				default:
				targetPlayer = Vector3.zero;
				break;
			}
			
			s_meleeTime = mTime;
			fleeAwayTime = mTime;
			npcSetWalkType(WTYPE.WALKFLEE);
			StartCoroutine(s_FleeWait());
			Agent.Resume();
		}
		else
		{
			if (Application.isEditor)
			{
				UnityEngine.Debug.Log("?!!! = npc lost Flee state");
			}
			return;
		}
	}
		
	/// <summary>
	/// The walk type only becomes WALK if npcState has already left FLEE, because npcSetWalkType
	/// keeps the current type in that state; npc_FleeMoveEnd is called either way.
	/// </summary>
	private IEnumerator s_FleeWait()
	{
		yield return new WaitForSeconds(s_meleeTime * 2);
		npcSetWalkType(WTYPE.WALK);
		Agent.Resume();
		npcState.npcSelf.npc_FleeMoveEnd();
	}
		
	/// <summary>
	/// Waits s_meleeTime only when started in MELEE; otherwise it ends at once, logging in the
	/// editor.
	/// </summary>
	private IEnumerator s_MeleeWait(int playerNum)
	{
		if (npcState.NPCSTATE == npc_State.IS.MELEE)
		{
			yield return new WaitForSeconds(s_meleeTime);
			npcStopMeleeWait(playerNum);
		}
		else
		{
			if (Application.isEditor)
			{
				Debug.Log("meleewait coroutine started:" + s_meleeTime + " while state isn't MELEE  current state is: " + npcState.NPCSTATE);
			}
		}
	}
		
	/// <summary>
	/// Stops the agent in any state; only an npc still in MELEE returns to WALK and reports
	/// npc_MeleeMoveEnd with the player number.
	/// </summary>
	private void npcStopMeleeWait(int playerNum)
	{
		if (this.Agent.isOnNavMesh)
		{
			this.Agent.Stop();
		}
		if (npcState.NPCSTATE == npc_State.IS.MELEE)
		{
			npcSetWalkType(WTYPE.WALK);
			npcState.npcSelf.npc_MeleeMoveEnd(playerNum);
		}
		else
		{
			if (Application.isEditor)
			{
				Debug.Log("npcStopMeleeWait started:" + s_meleeTime + " while state isn't MELEE  current state is: " + npcState.NPCSTATE);
			}
		}
	}
		
	/// <summary>
	/// Requires MELEE; switches to WALKMELEE, starts the timed wait, captures the target player's
	/// position once and claims an attacker count for player 1 or 2, even when that player is
	/// absent, in which case targetPlayer keeps its earlier value. playerNum 0 targets the origin,
	/// and meleeTargetIndex is 0, 1 or 2 because the int Random.Range excludes its maximum.
	/// </summary>
	public void MeleeAttack(float mTime, int playerNum)
	{
		if (npcState.NPCSTATE == npc_State.IS.MELEE)
		{
			s_meleeTime = mTime;
			npcSetWalkType(WTYPE.WALKMELEE);
			meleeTargetIndex = Random.Range(0, 3);

			StartCoroutine(s_MeleeWait(playerNum));
			
			if (playerNum == 1)
			{
				if (game_Manager.isPLAYER1)
				{
					this.targetPlayer = game_Manager.PLAYER1.transform.position;
				}
				
				setCurrentTargetType(1);
			}
			if (playerNum == 2)
			{
				if (game_Manager.isPLAYER2)
				{
					this.targetPlayer = game_Manager.PLAYER2.transform.position;
				}
				setCurrentTargetType(2);
			}
			
			if (playerNum == 0)
			{
				this.targetPlayer = Vector3.zero;
			}
			
			if (this.Agent.isOnNavMesh)
			{
				this.Agent.SetDestination(targetPlayer);
				Agent.Resume();
			}
		}
		else
		{
			if (Application.isEditor)
			{
				UnityEngine.Debug.Log("?!!! = npc lost Melee state");
			}
			return;
		}
	}
		
	public void startExplodeath()
	{
		isExploDeath = true;
	}
		
	/// <summary>
	/// Treats both inputs as infinite lines in the x-y plane written as A*x + B*y = C and solves
	/// them with Cramer's rule; z is ignored and returned as 0. FixedUpdate passes a screen edge
	/// and the centre-to-npc line.
	/// </summary>
	public  Vector3 LineIntersectionPoint(Vector3 ps1, Vector3 pe1, Vector3 ps2, Vector3 pe2)
	{
		// Get A,B,C of first line - points : ps1 to pe1
		float A1 = pe1.y-ps1.y;
		float B1 = ps1.x-pe1.x;
		float C1 = A1*ps1.x+B1*ps1.y;
		
		// Get A,B,C of second line - points : ps2 to pe2
		float A2 = pe2.y-ps2.y;
		float B2 = ps2.x-pe2.x;
		float C2 = A2*ps2.x+B2*ps2.y;
		
		// Get delta and check if the lines are parallel
		float delta = A1*B2 - A2*B1;
		if(delta == 0)
		{
			if (Application.isEditor)
			{
				UnityEngine.Debug.Log("LINES ARE PARALLEL WTF????");
			}
		}
		// now return the intersection point
		return new Vector3(
			(B2*C1 - B1*C2)/delta,
			(A1*C2 - A2*C1)/delta,0f
			);
	}

	/// <summary>
	/// Posture modes; FixedUpdate changes ccOffset_moveTo only for NORMAL, CROUCH and SIDESTEP.
	/// </summary>
	[HideInInspector]
	public enum MFX
	{
		NULL, NORMAL, SIDESTEP, CROUCH, HIGHFLY
	}

	/// <summary>
	/// What npcMoveToNextTarget does next; npc_getMoveMode chooses it per type.
	/// </summary>
	[HideInInspector]
	public enum MOVEMODE
	{
		NULL, PTARGET, RANDOMPOINT, TOWARDSPLAYER
	}

	/// <summary>
	/// Movement and rotation behaviour chosen in FixedUpdate; set through npcSetWalkType.
	/// </summary>
	[HideInInspector]
	public enum WTYPE
	{
		NULL, WALK, WALKLOOKPLAYER, WALKMELEE, WALKFLEE, FOLLOWBODY, ANIMATION
	}
}
