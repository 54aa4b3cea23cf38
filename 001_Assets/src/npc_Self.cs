/*
 * Controls one enemy's whole life. It covers activation and a staged startup, a coroutine-driven
 * think loop, and the intake of sword, stake, grenade and wave damage. The think loop picks
 * roaming, ranged volleys and melee lunges for each enemy type. It also handles timed pain
 * reactions and death with rewards, effects and zombie respawn. It works through the sibling
 * components npc_State (type, current state, projectile-charge flag), npc_movement (NavMeshAgent,
 * ragdoll root, player distances), npc_sfx and npc_bossAnims, and the static game_Manager,
 * MouseLookY and Profile data. Startup runs OnEnable, npc_Init, npc_Boot, npc_RaiseFx and
 * pre_npcStart, and then npc_Start opens a loop in which npc_AU reschedules itself through
 * npc_ThinkWait. State changes go through setNpcState, which runs the leave and enter hooks and
 * never leaves DEATH, and GO_StopAllCoroutines cancels every pending timer, so whoever calls it
 * must schedule the next step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class npc_Self : MonoBehaviour
{
	public TextMesh s_DebugText;

	/// <summary>
	/// For REDHAND and PMASTER, Awake writes this color into every npcMesh shared material and
	/// records it as the color that setPainColor(false) restores after a red pain tint.
	/// </summary>
	public Color baseAlbColor;

	/// <summary>
	/// Shown in place of npcMesh[0] when a WORM dies; OnStart hides it for SCARABEUS and WORM so
	/// the live mesh is the only one visible at start.
	/// </summary>
	public Renderer deadWormMesh;

	/// <summary>
	/// Particle systems that showDeadRbs clears and replays on a fatality death and clears and
	/// stops on every enable; null entries are skipped.
	/// </summary>
	public ParticleSystem[] npcDeadRbs;

	/// <summary>
	/// Played while the projectile charge flag is set and stopped and cleared otherwise; an empty
	/// array makes setProjectileChargePfx return at once.
	/// </summary>
	public ParticleSystem[] npcProjectileChargePfx;

	public bool isBoss;

	public Transform lockTarget;

	/// <summary>
	/// When true the ragdoll is never released: rb_setKinematics forces kinematic bodies, and the
	/// pain, melee and startup paths skip turning moveModel or bones non-kinematic.
	/// </summary>
	public bool isKinematic;

	public npc_State npcState;

	public npc_movement npcMovement;

	public npc_sfx npcSfx;

	public npc_bossAnims npcBossAnims;

	public npc_armor npcArmor;

	public Transform npcAttackPos1;

	/// <summary>
	/// Current health. Awake copies it into npcBaseHealth, every enable restores it from there, and
	/// npc_isDamageCausedDeath subtracts from it and sets it to exactly 0 on a kill.
	/// </summary>
	public float npc_Health;

	/// <summary>
	/// Replaces the base health of a boss in DUO, CUSTOM_DUO, CUSTOM_VERSUS and VERSUS game modes;
	/// do_OnEnable applies it before health is restored.
	/// </summary>
	public float npc_Health_Duo;

	/// <summary>
	/// Force of the death fling in npcDeatHighTime, multiplied by deathPunchPowerMod; with the
	/// defaults that is 40000 × 1 applied to moveModel.
	/// </summary>
	public float npc_DeathForcePower = 40000f;

	public float deathPunchPowerMod = 1f;

	public float npcProjectileDamage;

	/// <summary>
	/// Multiplier for stake damage from non-ecto shots, applied through npc_stakeDmgReduction; 1
	/// leaves damage unchanged and 0.5 halves it.
	/// </summary>
	public float npc_bulletDamageModifier = 1f;

	/// <summary>
	/// In npc_Damage a stake hit skips the full pain reaction when Random.value exceeds this value,
	/// so 0.3 gives a stagger on about 30% of hits and plain damage on the rest.
	/// </summary>
	public float npc_painChance;

	/// <summary>
	/// Rolled twice on the melee path, once in npc_MeleeTrigger and again inside
	/// npc_OnStrafeTrigger. With 0.5 the melee is abandoned 50% of the time, but a strafe starts
	/// only 25% of the time.
	/// </summary>
	public float npc_strafeChance;

	/// <summary>
	/// For most types a non-forced melee goes ahead with this probability; for PMASTER it is the
	/// chance per think tick to check player distances instead of queuing a ranged attack.
	/// </summary>
	public float npc_meleeChance;

	public float npc_fleeChance;

	/// <summary>
	/// Duration of gun and wave pain and of the red tint after a stake hit that does not stagger;
	/// soft-blast pain uses half of it in two stages.
	/// </summary>
	public float npc_PainTime;

	public float npc_FirstMeleeAfterPain;

	/// <summary>
	/// With npc_SwordPainTimeMax this bounds the random sword and scissor pain time; the minimum
	/// alone is also the worm pain window in pushBone.
	/// </summary>
	public float npc_SwordPainTimeMin;

	public float npc_SwordPainTimeMax;

	/// <summary>
	/// Used as the flee duration (plus 0.5 s) and, halved, as the delay before a MELEEJUMP pain
	/// step.
	/// </summary>
	public float npc_MeleeTime;

	/// <summary>
	/// Drag written to every body by modRigidBodies on restart, on entering pain, on pain reset and
	/// on death; angular drag is always set to 70% of it.
	/// </summary>
	public float npcBaseDrag = 0.05f;

	public float npcPainDrag = 0.05f;

	public float npcPainVelocityMagn;

	/// <summary>
	/// Acceleration pushed into moveModel on a sword hit when above 1, four times as much for plain
	/// plunges; worms also use it as the force in pushBone.
	/// </summary>
	public float npcSwordPainVelocityMagn;

	/// <summary>
	/// When above 0, a sword hit adds a unit spin about world X (left or right at random) and then
	/// scales the whole angular velocity by this factor.
	/// </summary>
	public float npcSwordPainAngularPower;

	/// <summary>
	/// Per-second forward force on each hand while npc_MeleeHandCharge runs, scaled by
	/// MouseLookY.deltaTime every frame.
	/// </summary>
	public float npcMeleePower = 2000f;

	public float npcMeleeTargetFollowPower = 0.01f;

	/// <summary>
	/// Range given to both hand lights in Awake; their intensity starts at 0 and only rises during
	/// a projectile charge.
	/// </summary>
	public float npcMeleeLightRadius;

	[HideInInspector]
	public float npcPainTorqueMagn = 5000f;

	public float npcStingerMeleeChance;

	/// <summary>
	/// Chance that SKELETON1 fires a bone ball instead of its default projectile.
	/// </summary>
	public float npc_SpecProj1Chance;

	public bool canVomit;

	/// <summary>
	/// Armor pool that sword hits drain in isArmor before any health is lost; npcBaseArmorHealth
	/// keeps the starting value for the armor bar.
	/// </summary>
	public float armorHealth;

	/// <summary>
	/// Renderers shown again on respawn and switched to zombieString and hidden on death;
	/// setStrings moves the matching npcStringTrs transforms.
	/// </summary>
	public Renderer[] npcStrings;

	public Transform[] npcStringTrs;

	public Color darkC;

	public Color darkC2;

	private Color dC = Color.white;

	public Material zombieString;

	/// <summary>
	/// Set to 1 by OnStart and cleared at the end of do_OnEnable; npc_Init and npc_genericPain only
	/// proceed when it is exactly 1 and otherwise keep polling.
	/// </summary>
	[HideInInspector]
	public int npcInitCounter;

	[HideInInspector]
	public float npcPainDragStep;

	[HideInInspector]
	public float startMeleeChargeTime;

	[HideInInspector]
	public float meleeChargeTime;

	[HideInInspector]
	public float npcBaseArmorHealth;

	/// <summary>
	/// Attack type of the latest hit; it chooses which player gets damage credit, the death reason,
	/// the fatality code and whether a kill drops resources.
	/// </summary>
	[HideInInspector]
	public e.AT npcAttacker;

	[HideInInspector]
	public int? npc_Id;

	/// <summary>
	/// Pain reaction chosen for the current hit; npc_Pain, npc_PainStep, npc_PainLoop and
	/// npc_PainReset all branch on it, and npc_PainEnd clears it to NULL.
	/// </summary>
	[HideInInspector]
	public npc_Self.PTYPE PAINTYPE;

	[HideInInspector]
	public npc_Self.MD MELEETRGDIST;

	[HideInInspector]
	public float rndSpeedMod;

	/// <summary>
	/// -1 means no aggro (set in Awake, on enable and after a landed melee), 0 is set while a hit
	/// is processed, and 1 or 2 names the player npc_AU may chase within 5 units.
	/// </summary>
	[HideInInspector]
	public int npcAggroTarget;

	[HideInInspector]
	public int meleeAnimNum;

	[HideInInspector]
	public bool isINITED;

	[HideInInspector]
	public bool isInMeleeCharge;

	[HideInInspector]
	public bool isInMeleeAttackAnim;

	/// <summary>
	/// Set on every enable from whether npcArmor is assigned, and cleared by isArmor once
	/// armorHealth reaches 0.
	/// </summary>
	[HideInInspector]
	public bool isArmored;

	public Renderer[] npcMesh;

	public Renderer[] npcPainMesh;

	public GameObject[] turnOffOnDeath;

	public Transform npc_FirePos;

	public Transform npc_FirePos2;

	public GameObject npc_RootMover;

	public Rigidbody npcLeftHand;

	public Rigidbody npcRightHand;

	public npc_meleeWeapon[] npcMeleeWeapons;

	private float deathColor;

	public ParticleSystem Leftps;

	public ParticleSystem Rightps;

	public ParticleSystem Left2ps;

	public ParticleSystem Right2ps;

	public LayerMask npcLookMask;

	public Light npcLeftL;

	public Light npcRightL;

	public Animation npcHeadAnims;

	public AnimationClip aIdle;

	public AnimationClip aWalk;

	public AnimationClip aMelee;

	public AnimationClip aDeath;

	public bool npc_useProjectileAttack;

	public bool npc_useMeleeAttack;

	public bool npc_alwaysLookatPlayer;

	public bool npc_isAnimated;

	public GameObject l_Ps;

	public GameObject r_Ps;

	public ParticleSystem psFx1;

	public Transform inFronOfNpc;

	public Transform deathFxPos;

	public GameObject xtraMeleeWeapon;

	private Color curRimColor;

	private float npcBlastDrag;

	private Vector3 npcPainPushDir;

	private float damage;

	private string rMoverName;

	private RaycastHit nLookHit;

	private RaycastHit nLookPhysCheckHit;

	private Vector3 gravTarget;

	private Vector3 predicTarget;

	private FixedJoint fiJ;

	private Rigidbody painDragRB;

	private Vector3 npcProjectileTarget;

	private float melee_timeOfLast;

	[HideInInspector]
	public int melee_AttackSpreeCount;

	private Vector3 pVec;

	private float npcJL_limit_base;

	private float npcJL_limit_pain;

	private int rbCounter;

	private bool canBoneRippedOff;

	/// <summary>
	/// State held before the latest setNpcState; PMASTER counterattacks while it is PAIN, and
	/// entering IDLE from pain may play an idle sound.
	/// </summary>
	private npc_State.IS LASTNPCSTATE;

	private float splForce;

	private float hlTimer;

	private float pdist;

	[HideInInspector]
	public bool isRangedAttackTimerOn;

	private Transform npcHealthBar;

	private int dropRes;

	private float tmh;

	private int ri;

	private e.AA INFLICTOR;

	private Transform currentTarget;

	private Vector3 currentTarget_moveDirection;

	private int gm_npcIndex;

	private GameObject pFClone;

	private GameObject pfc2;

	private int npcCacheId;

	/// <summary>
	/// Index into game_Manager.npcSpawnFxCache used by npc_Boot to place the spawn effect.
	/// </summary>
	[HideInInspector]
	public int npcUID;

	/// <summary>
	/// Passed to game_Manager for zombie respawns and death effects.
	/// </summary>
	[HideInInspector]
	public int npcIndex;

	/// <summary>
	/// Picks the projectile pool entry in getNpcFire and is sent to each spawned projectile as its
	/// id.
	/// </summary>
	[HideInInspector]
	public int npcProjectileIndex;

	/// <summary>
	/// Set by npc_respawn; zombie deaths drop no resources and decrement game_Manager.zombieCount.
	/// </summary>
	[HideInInspector]
	public bool isZombie;

	/// <summary>
	/// PMASTER's vulnerable window: set when the VULNERABLE melee starts and cleared when MELEE is
	/// left; sword damage is doubled and stake hits are not counted while it holds.
	/// </summary>
	[HideInInspector]
	public bool isVULNERABLE;

	[HideInInspector]
	public int zombieLevel;

	[HideInInspector]
	public float npcBaseHealth;

	public Vector3 lastAgentPos;

	[HideInInspector]
	public int stuckCounter;

	private float lastStuckCheckTime;

	private Vector3 startSpawnPoint;

	/// <summary>
	/// Ragdoll bodies; index 0 acts as the root, so the animation-kinematic loops start at 1 and
	/// PMASTER keeps body 0 off layer 17 in pre_npcStart.
	/// </summary>
	public Rigidbody[] npc_Rigidbodies;

	public Transform[] npc_AnimBones;

	public Animation npc_Animation;

	public AnimationClip ac_Spawn;

	/// <summary>
	/// Melee start clips, indexed with the same meleeAnimNum as ac_MeleeAttack, so both arrays need
	/// the same length (Awake logs a mismatch in the editor).
	/// </summary>
	public AnimationClip[] ac_MeleeStarts;

	public AnimationClip[] ac_MeleeAttack;

	public AnimationClip[] ac_ProjStarts;

	public AnimationClip[] ac_ProjAttack;

	private Vector3 mpos;

	private Vector3 raPos;

	private Vector3 aspos;

	private Vector3 rhAttackPos;

	private Vector3 predicVelo;

	private Vector3 tcalc;

	private Vector3 templook;

	private Vector3 dpCalc;

	private Vector3 tovCam;

	private float chargeWait;

	private float raiseIncrement;

	private float raiseRate;

	private float dcStartTime;

	private float spawnChance;

	private float gmSpawnChance;

	private int tc;

	private int i;

	private int r;

	private int dmgCalc;

	private int npci;

	private int mw;

	private int npcWaveId;

	private int st;

	private int wo;

	private int lo;

	/// <summary>
	/// Volley size; with lo it forms the shared counter of genericRALoop and genericHandsRALoop,
	/// and both also set the sideways spread in genericRangedAttack.
	/// </summary>
	private int loops;

	private int nd;

	private int wiz2rand;

	private int hid;

	private int ac;

	private int iks;

	private int sbrand;

	/// <summary>
	/// Index of the charge clip picked in npc_doRangedAttackCharge; PMASTER's attack uses the same
	/// index into ac_ProjAttack.
	/// </summary>
	private int projAnimIndex;

	public bool isLockedByP1;

	public bool isLockedByP2;

	private Rigidbody waveBhitRB;

	/// <summary>
	/// Set to LOCKED_SWORDED by npc_isDamageCausedDeath for a locked-sword kill of an NPC already
	/// below the fatality threshold; npcDeatHighTime chooses the fling from it.
	/// </summary>
	private e.F fatalityCode;

	private GameObject npc_deathSmoke;

	private ParticleSystem npc_dsParticle;

	private float npcDCollDamage;

	private float aDmgCalc;

	/// <summary>
	/// Per-mesh material colors recorded in Awake and restored by setPainColor(false) for REDHAND
	/// and PMASTER.
	/// </summary>
	private Color[] baseAlbedoColor;

	private int atker;

	private int pmrand1;

	private int bulletHitCount;

	/// <summary>
	/// Number of counted stake hits after which PMASTER enters its vulnerable attack; drawn by
	/// getPMBRandom and redrawn each time it is reached.
	/// </summary>
	private int PMBullethits;

	/// <summary>
	/// Time of REDHAND's last twig spawn; another can only spawn 6 s later.
	/// </summary>
	private float redhandTwigStart;

	private int npc_scanCount;

	private int pm;

	private int dpm;

	private int ndp;

	private int smc;

	private static Dictionary<string, int> lz;

	private static Dictionary<string, int> mb;

	private static Dictionary<string, int> mc;

	private int dcf;

	/// <summary>
	/// Set when a locked non-boss below the fatality threshold is hit; it raises rewards, shortens
	/// the death wait and adds the slow-motion fling.
	/// </summary>
	private bool isFatality;

	public Vector3 posOfSworDmgForce;

	/// <summary>
	/// Local scale the ragdoll bodies grow to over the first second of death in npc_deathScale.
	/// </summary>
	public Vector3 scaledUp;

	/// <summary>
	/// Runs once per instance before the first OnEnable. It caches the per-mesh base colors, base
	/// health and armor, the melee wind-up limit and the root mover's name that rb_setKinematics
	/// leaves alone.
	/// </summary>
	private void Awake()
	{
		this.scaledUp = new Vector3(1.35f, 1.35f, 1.35f);
		this.isFatality = false;
		this.isVULNERABLE = false;
		// Draws the first stake-hit threshold before any PMASTER hit is counted; the int overload
		// excludes the upper bound, giving 31 to 42.
		this.PMBullethits = this.getPMBRandom();
		this.baseAlbedoColor = new Color[this.npcMesh.Length];
		// setPainColor(false) runs on each iteration and restores all meshes from baseAlbedoColor;
		// after the last iteration every entry is filled, so the final call leaves each mesh on
		// baseAlbColor.
		for (this.ac = 0; this.ac < this.npcMesh.Length; this.ac++)
		{
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.REDHAND:
			case npc_State.TYPE.PMASTER:
				this.baseAlbedoColor[this.ac] = this.baseAlbColor;
				this.npcMesh[this.ac].sharedMaterial.color = this.baseAlbColor;
				this.setPainColor(false);
				break;
			default:
				this.baseAlbedoColor[this.ac] = this.npcMesh[this.ac].sharedMaterial.color;
				break;
			}
		}
		// Only logs in the editor; a shorter attack array would fail later when npc_MeleeStart
		// indexes it with a start-clip index.
		if (this.ac_MeleeStarts.Length != this.ac_MeleeAttack.Length && Application.isEditor)
		{
			Debug.Log("!!! meleecharge.length != meleeattack.Length");
		}
		if (this.isKinematic)
		{
			this.rb_setKinematics(true);
		}
		// npcBaseHealth is the value restored on each enable and the reference for the boss volley
		// thresholds at 50% and 30%.
		this.npcBaseHealth = this.npc_Health;
		this.npc_Id = null;
		this.isINITED = false;
		this.isLockedByP1 = false;
		this.isLockedByP2 = false;
		this.npcAggroTarget = -1;
		this.rndSpeedMod = Random.value;
		this.lastStuckCheckTime = 0f;
		this.stuckCounter = 0;
		this.npcAttacker = e.AT.NONE;
		this.npcBaseArmorHealth = this.armorHealth;
		// meleeChargeTime is the upper bound of the random wind-up in npc_MeleeCharge; without a
		// clip it is 0.2 s, so most types wait Random.Range(0.16, 0.2).
		if (this.npcSfx.npc_meleeCharge != null)
		{
			this.meleeChargeTime = this.npcSfx.npc_meleeCharge.length;
		}
		else
		{
			this.meleeChargeTime = 0.2f;
		}
		if (this.npcLeftL != null)
		{
			this.npcLeftL.intensity = 0f;
			this.npcLeftL.range = this.npcMeleeLightRadius;
		}
		if (this.npcRightL != null)
		{
			this.npcRightL.intensity = 0f;
			this.npcRightL.range = this.npcMeleeLightRadius;
		}
		this.npcPainPushDir = Vector3.zero;
		this.npcBlastDrag = 0.05f;
		this.deathColor = 1f;
		// When no bodies were assigned, every child Rigidbody is collected; the first one found
		// becomes index 0, which the root-skipping loops leave alone.
		if (this.npc_Rigidbodies == null || this.npc_Rigidbodies.Length == 0)
		{
			this.npc_Rigidbodies = base.GetComponentsInChildren<Rigidbody>();
			MonoBehaviour.print("Add the RB's IN PLS!!!");
		}
		this.rMoverName = this.npc_RootMover.name;
		switch (this.npcState.NPCTYPE)
		{
		// Worms start with gravity off on all bodies; setNpcCacheId turns it back on.
		case npc_State.TYPE.WORM:
			this.setGravities(false);
			break;
		}
		this.fatalityCode = e.F.NONE;
		this.isZombie = false;
		this.zombieLevel = 0;
		this.bulletHitCount = 0;
	}

	/// <summary>
	/// Runs on every activation, including reuse after death. It clears the dead-body particles,
	/// derives isArmored from whether an armor component is assigned, runs npc_ReStart and then the
	/// shared reset in do_OnEnable.
	/// </summary>
	private void OnEnable()
	{
		this.showDeadRbs(false);
		if (this.npcArmor == null)
		{
			this.isArmored = false;
		}
		else
		{
			this.isArmored = true;
		}
		this.npc_ReStart();
		this.do_OnEnable();
	}

	/// <summary>
	/// Shared reset used by OnEnable and npc_respawn. It pins bones 1..n for animation, hides pain
	/// meshes and moves the agent and bodies to layer 2 (Unity's Ignore Raycast layer) until
	/// pre_npcStart gives them play layers. It plays the spawn clip, restores health, stops every
	/// pending coroutine and starts initialisation.
	/// </summary>
	private void do_OnEnable()
	{
		this.setIsKinematicForAnim(true);
		if (this.npcPainMesh.Length > 0)
		{
			for (this.pm = 0; this.pm < this.npcPainMesh.Length; this.pm++)
			{
				this.npcPainMesh[this.pm].enabled = false;
			}
		}
		
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SCARABEUS:
			break;
		// Mouth spawns keep their layers and only get the depenetration cap; SCARABEUS keeps both
		// untouched.
		case npc_State.TYPE.MOUTHSPAWN:
		case npc_State.TYPE.MOUTHSPAWN2:
			for (this.r = 0; this.r < this.npc_Rigidbodies.Length; this.r++)
			{
				// Caps the speed at which overlapping bodies are pushed apart to 5 units per
				// second.
				this.npc_Rigidbodies[this.r].maxDepenetrationVelocity = 5f;
			}
			break;
		default:
			this.npcMovement.Agent.gameObject.layer = 2;
			for (this.r = 0; this.r < this.npc_Rigidbodies.Length; this.r++)
			{
				this.npc_Rigidbodies[this.r].gameObject.layer = 2;
				this.npc_Rigidbodies[this.r].maxDepenetrationVelocity = 5f;
			}
			break;
		}
		if (this.ac_Spawn != null)
		{
			this.npc_Animation.clip = this.ac_Spawn;
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.SQUIDBOSS:
				this.npc_Animation[this.ac_Spawn.name].speed = 0.5f;
				break;
			}
			this.npc_Animation.Play();
		}
		// Cross-fades to the first boss idle while the spawn clip plays; PMASTER blends over 4 s,
		// others over 2 s.
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.PMASTER:
			if (this.npcBossAnims != null)
			{
				this.npc_Animation.CrossFade(this.npcBossAnims.idle[0].name, 4f);
			}
			break;
		default:
			if (this.npcBossAnims != null)
			{
				this.npc_Animation.CrossFade(this.npcBossAnims.idle[0].name, 2f);
			}
			break;
		}
		// Bosses other than SQUIDBOSS and REDHAND shake the screen when they appear.
		if (this.isBoss)
		{
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.SQUIDBOSS:
			case npc_State.TYPE.REDHAND:
				break;
			default:
				MouseLookY.screenShake(1f);
				break;
			}
		}
		this.hideNPC(false);
		this.npcDCollDamage = 0f;
		this.fatalityCode = e.F.NONE;
		this.stuckCounter = 0;
		this.npcAttacker = e.AT.NONE;
		this.meleeAnimNum = 0;
		if (this.npcLeftL != null)
		{
			this.npcLeftL.intensity = 0f;
		}
		if (this.npcRightL != null)
		{
			this.npcRightL.intensity = 0f;
		}
		this.npcPainPushDir = Vector3.zero;
		this.npcBlastDrag = 0.05f;
		// Co-op and versus modes swap in the duo boss health before it is copied into npc_Health
		// below.
		if (this.isBoss)
		{
			switch (MouseLookY.GAMEMODE)
			{
			case e.GM.DUO:
			case e.GM.CUSTOM_DUO:
			case e.GM.CUSTOM_VERSUS:
			case e.GM.VERSUS:
				this.npcBaseHealth = this.npc_Health_Duo;
				break;
			}
		}
		this.npc_Health = this.npcBaseHealth;
		// Cancels any death wait, pain timer or think loop left over from a previous life, and
		// also frees the charge slot and darkens the hand lights.
		this.GO_StopAllCoroutines();
		this.lastStuckCheckTime = 0f;
		this.npcState.do_OnEnable();
		if (this.npcState.NPCTYPE == npc_State.TYPE.SCARABEUS)
		{
			this.npcMovement.s_MoveModel.GetComponent<Animation>()["scarab_walk"].speed = 1f;
		}
		// Called after health is restored; npc_Init either starts the boot sequence or polls until
		// npcInitCounter equals 1.
		this.npc_Init();
		this.isLockedByP1 = false;
		this.isLockedByP2 = false;
		// The counter is cleared after npc_Init has read it, so the value checked at that call is
		// the one left by OnStart.
		this.npcInitCounter = 0;
		this.isInMeleeCharge = false;
		this.isInMeleeAttackAnim = false;
		this.setProjectileChargePfx(false);
	}

	private void Start()
	{
		this.OnStart();
	}

	/// <summary>
	/// Runs once after the first enable. Worms and scarabs show their live mesh and stay active,
	/// and every other type deactivates itself and waits to be enabled again; the init counter then
	/// reaches 1 so the next npc_Init boots.
	/// </summary>
	private void OnStart()
	{
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SCARABEUS:
		case npc_State.TYPE.WORM:
			this.deadWormMesh.enabled = false;
			this.npcMesh[0].enabled = true;
			break;
		default:
			base.gameObject.SetActive(false);
			break;
		}
		this.npcInitCounter++;
		// Every type except SCARABEUS is counted in game_Manager.totalNpcInited.
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SCARABEUS:
			break;
		default:
			game_Manager.totalNpcInited++;
			break;
		}
	}

	/// <summary>
	/// Hides the hand trail objects and, per type, disables melee weapons through
	/// npc_InitMeleeHands; it then forces IDLE and restores base drag on all bodies.
	/// </summary>
	private void npc_ReStart()
	{
		if (this.l_Ps != null)
		{
			this.l_Ps.SetActive(false);
		}
		if (this.r_Ps != null)
		{
			this.r_Ps.SetActive(false);
		}
		// SQUID2 needs at least four entries in turnOffOnDeath; the same four are hidden again at
		// each melee end and when MELEE is left.
		if (this.npcState.NPCTYPE == npc_State.TYPE.SQUID2)
		{
			this.turnOffOnDeath[0].SetActive(false);
			this.turnOffOnDeath[1].SetActive(false);
			this.turnOffOnDeath[2].SetActive(false);
			this.turnOffOnDeath[3].SetActive(false);
		}
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.MUMMY1:
		case npc_State.TYPE.MUMMY2:
			this.npc_InitMeleeHands();
			break;
		case npc_State.TYPE.WIZARD1:
		case npc_State.TYPE.WIZARD2:
		case npc_State.TYPE.SKELETON1:
		case npc_State.TYPE.SKELETON2:
		case npc_State.TYPE.SKELETON3:
			this.npc_InitMeleeHands();
			// These types fire from the left hand, so the fire position is rebound to it.
			this.npc_FirePos = this.npcLeftHand.transform;
			break;
		case npc_State.TYPE.BISHOP1:
		case npc_State.TYPE.BISHOP2:
		case npc_State.TYPE.BISHOP3:
			this.npc_InitMeleeHands();
			break;
		case npc_State.TYPE.DEMON1:
			break;
		case npc_State.TYPE.DOG1:
			break;
		case npc_State.TYPE.SCORPION1:
			this.npc_InitMeleeHands();
			break;
		case npc_State.TYPE.MERMAD1:
		case npc_State.TYPE.MERMAD2:
			this.npc_InitMeleeHands();
			break;
		// SQUID2 only disables its melee weapons and does not run the null-hand check in
		// npc_InitMeleeHands.
		case npc_State.TYPE.SQUID2:
			this.npc_enable2HandMelee(false);
			break;
		case npc_State.TYPE.SQUID1:
		case npc_State.TYPE.SQUIDBOSS:
			this.npc_InitMeleeHands();
			break;
		case npc_State.TYPE.SKULL1:
		case npc_State.TYPE.SCARABEUS:
			break;
		case npc_State.TYPE.WORM:
			this.setIsKinematicForAnim(true);
			break;
		case npc_State.TYPE.RAVEN:
			break;
		case npc_State.TYPE.SNAKE1:
		case npc_State.TYPE.SNAKE2:
		case npc_State.TYPE.MOUTHSPAWN:
		case npc_State.TYPE.MOUTHSPAWN2:
			this.npc_InitMeleeHands();
			break;
		case npc_State.TYPE.REDHAND:
		case npc_State.TYPE.PMASTER:
			this.npc_InitMeleeHands();
			break;
		case npc_State.TYPE.NULL:
		case npc_State.TYPE.DEFAULT:
		default:
			if (Application.isEditor)
			{
				Debug.Log("NPCTYPE: Not Initialized(select an NPCTYPE on npc_Self): " + this.npcState.NPCTYPE.ToString());
			}
			break;
		}
		// setNpcState ignores a request equal to the current state, so an NPC that is already IDLE
		// does not rerun the IDLE entry hooks here.
		this.setNpcState(npc_State.IS.IDLE);
		this.modRigidBodies(this.npcBaseDrag);
	}

	/// <summary>
	/// Brings a dead NPC back as a zombie at a random spawn point, with zombieLevel one higher each
	/// time. The full enable reset runs without deactivating the object, and preStartWait finishes
	/// startup after 0.33 s in place of the boot and raise steps.
	/// </summary>
	public void npc_respawn()
	{
		this.setPainColor(false);
		this.isINITED = false;
		this.isZombie = true;
		this.zombieLevel++;
		// Warp moves the NavMeshAgent directly without path-finding; every spawn point is equally
		// likely.
		this.npcMovement.Agent.Warp(game_Manager.npcSpawnPoints[Random.Range(0, game_Manager.npcSpawnPoints.Length)]);
		this.do_OnEnable();
		this.npcMovement.do_OnEnable();
		// Written directly rather than through setNpcState, which never leaves DEATH;
		// OnChangeToState is then called by hand so the IDLE entry effects still run.
		this.npcState.NPCSTATE = npc_State.IS.IDLE;
		this.OnChangeToState(this.npcState.NPCSTATE);
		this.npc_ReStart();
		// Clears velocity left on the ragdoll by the death fling.
		this.resetRbSpeeds();
		if (this.npcStrings.Length > 0)
		{
			for (this.tc = 0; this.tc < this.npcStrings.Length; this.tc++)
			{
				this.npcStrings[this.tc].enabled = true;
			}
		}
		base.StartCoroutine(this.preStartWait());
	}

	/// <summary>
	/// After 0.33 s it puts every bone except index 0 on layer 17, unless the object's tag is
	/// "PNASTER", and releases those bones from kinematic control for non-kinematic NPCs; WORM and
	/// mouth spawns skip this.
	/// </summary>
	private IEnumerator preStartWait()
	{
		yield return new WaitForSeconds(0.33f);
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.WORM:
			break;
		case npc_State.TYPE.MOUTHSPAWN:
		case npc_State.TYPE.MOUTHSPAWN2:
			break;
		default:
			for (this.r = 0; this.r < this.npc_Rigidbodies.Length; this.r++)
			{
				if (this.r != 0 && base.gameObject.tag != "PNASTER")
				{
					this.npc_Rigidbodies[this.r].gameObject.layer = 17;
				}
				if (!this.isKinematic && this.r > 0)
				{
					this.npc_Rigidbodies[this.r].isKinematic = false;
				}
			}
			break;
		}
		// isINITED must be true before npc_Start, which otherwise returns at once.
		this.isINITED = true;
		this.npc_Start();
		yield break;
	}

	/// <summary>
	/// Boots only when npcInitCounter is exactly 1; any other value retries every 0.01 s through
	/// waitForInit, which calls back here.
	/// </summary>
	public void npc_Init()
	{
		if (this.npcInitCounter == 1)
		{
			base.StartCoroutine(this.npc_Boot());
		}
		else
		{
			base.StartCoroutine("waitForInit", 0.01f);
		}
	}

	private IEnumerator waitForInit(float wait)
	{
		yield return new WaitForSeconds(wait);
		this.npc_Init();
		yield break;
	}

	/// <summary>
	/// After 0.5 s it places this NPC's spawn effect at startSpawnPoint and activates it, skipping
	/// SCARABEUS and bosses, then starts the raise step.
	/// </summary>
	private IEnumerator npc_Boot()
	{
		yield return new WaitForSeconds(0.5f);
		if (this.npcState.NPCTYPE != npc_State.TYPE.SCARABEUS && !this.isBoss)
		{
			// Needs npcUID from setNpcUID and startSpawnPoint from setSpawnPos to be set before
			// this point.
			game_Manager.npcSpawnFxCache[this.npcUID].transform.position = this.startSpawnPoint;
			game_Manager.npcSpawnFxCache[this.npcUID].SetActive(true);
		}
		base.StartCoroutine(this.npc_RaiseFx());
		yield break;
	}

	/// <summary>
	/// Plays the spawn sound and waits 1 s for all but SCARABEUS, so a regular NPC becomes active
	/// about 1.5 s after npc_Boot starts.
	/// </summary>
	private IEnumerator npc_RaiseFx()
	{
		if (this.npcState.NPCTYPE != npc_State.TYPE.SCARABEUS)
		{
			this.npcSfx.nsPlay(npc_sfx.NSF.SFX_SPAWN);
			yield return new WaitForSeconds(1f);
		}
		this.pre_npcStart();
		yield break;
	}

	/// <summary>
	/// Puts the agent on layer 21 and the bodies on layer 17, with PMASTER leaving body 0 on its
	/// current layer, and activates the extra melee weapon. It then marks the NPC initialised,
	/// releases the animation-pinned bones unless isKinematic, and starts behaviour.
	/// </summary>
	private void pre_npcStart()
	{
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SCARABEUS:
			break;
		case npc_State.TYPE.MOUTHSPAWN:
		case npc_State.TYPE.MOUTHSPAWN2:
			if (this.xtraMeleeWeapon != null && !this.xtraMeleeWeapon.activeInHierarchy)
			{
				this.xtraMeleeWeapon.SetActive(true);
			}
			break;
		case npc_State.TYPE.PMASTER:
			this.npcMovement.Agent.gameObject.layer = 21;
			for (this.r = 1; this.r < this.npc_Rigidbodies.Length; this.r++)
			{
				this.npc_Rigidbodies[this.r].gameObject.layer = 17;
			}
			if (this.xtraMeleeWeapon != null && !this.xtraMeleeWeapon.activeInHierarchy)
			{
				this.xtraMeleeWeapon.SetActive(true);
			}
			break;
		default:
			this.npcMovement.Agent.gameObject.layer = 21;
			for (this.r = 0; this.r < this.npc_Rigidbodies.Length; this.r++)
			{
				this.npc_Rigidbodies[this.r].gameObject.layer = 17;
			}
			if (this.xtraMeleeWeapon != null && !this.xtraMeleeWeapon.activeInHierarchy)
			{
				this.xtraMeleeWeapon.SetActive(true);
			}
			break;
		}
		this.isINITED = true;
		// Worms keep their bones kinematic so their animation drives them.
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.WORM:
			break;
		default:
			if (!this.isKinematic)
			{
				this.setIsKinematicForAnim(false);
			}
			break;
		}
		this.npc_Start();
	}

	/// <summary>
	/// Opens the behaviour loop once initialised. An NPC with npc_isAngryAtPlayer false never
	/// starts it and only logs in the editor. Others show the boss bar if they are a boss, play
	/// SFX_MELEEHIT half the time (except PMASTER), start movement and schedule the first think
	/// tick.
	/// </summary>
	public void npc_Start()
	{
		if (!this.isINITED)
		{
			return;
		}
		if (!this.npcMovement.npc_isAngryAtPlayer)
		{
			if (Application.isEditor)
			{
				Debug.Log(base.gameObject.name + " is not angry at player(permaIdle) ");
			}
		}
		else
		{
			if (this.isBoss)
			{
				MouseLookY.Instance.bossHealthBar.gameObject.SetActive(true);
				// For a boss, updateHealthBars ignores the player id and writes the shared boss
				// bar.
				this.updateHealthBars(0);
			}
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.PMASTER:
				this.npcBossAnims.playRandomIdleAfterCurrent();
				break;
			case npc_State.TYPE.REDHAND:
				break;
			}
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.PMASTER:
				break;
			default:
				if (Random.value > 0.5f)
				{
					this.npcSfx.nsPlay(npc_sfx.NSF.SFX_MELEEHIT);
				}
				break;
			}
			this.npcMovement.OnNpcStart();
			this.npc_ThinkWait(0f);
		}
	}

	private GameObject npcMaster;

	public void npc_SetId(int id)
	{
		this.npc_Id = id;
	}

	/// <summary>
	/// When set, the death wait reports NPCKILLED to this object instead of to game_Manager.
	/// </summary>
	public void npc_SetMaster(GameObject master)
	{
		this.npcMaster = master;
	}

	/// <summary>
	/// newTargeter 0 releases the lock held by the sender (1 or 2) and tells that player's walk
	/// component its target is gone; 1 or 2 sets that player's lock and refreshes that player's
	/// bar, so both players can hold a lock at once.
	/// </summary>
	public void setTargetLock(int newTargeter, int sender)
	{
		switch (newTargeter)
		{
		case 0:
			if (this.isLockedByP1 && sender == 1)
			{
				game_Manager.p1Items.playerWalk.targetDestroyed();
				this.isLockedByP1 = false;
			}
			if (this.isLockedByP2 && sender == 2)
			{
				game_Manager.p2Items.playerWalk.targetDestroyed();
				this.isLockedByP2 = false;
			}
			break;
		case 1:
			this.isLockedByP1 = true;
			this.updateHealthBars(1);
			break;
		case 2:
			this.isLockedByP2 = true;
			this.updateHealthBars(2);
			break;
		default:
			if (Application.isEditor)
			{
				Debug.Log("WOOT!");
			}
			break;
		}
	}

	/// <summary>
	/// Schedules the next npc_AU after tW seconds, or starts the coroutine named npc_checkPlayer
	/// while asleep; both type branches do the same.
	/// </summary>
	private void npc_ThinkWait(float tW)
	{
		if (this.npcState.NPCSTATE != npc_State.IS.SLEEP)
		{
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.SCARABEUS:
			case npc_State.TYPE.WORM:
				// Started by name with tW as its single argument; the StopAllCoroutines in
				// GO_StopAllCoroutines ends it along with everything else.
				base.StartCoroutine("npc_AU", tW);
				break;
			default:
				base.StartCoroutine("npc_AU", tW);
				break;
			}
		}
		else
		{
			base.StartCoroutine("npc_checkPlayer");
		}
	}

	/// <summary>
	/// Default cadence: worms and scarabs wait a random 0 to 2 s, and every other type waits 0.001
	/// s, so npc_AU runs about once per frame.
	/// </summary>
	public void npc_ThinkWait()
	{
		if (this.npcState.NPCSTATE != npc_State.IS.SLEEP)
		{
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.SCARABEUS:
			case npc_State.TYPE.WORM:
				base.StartCoroutine("npc_AU", Random.value * 2f);
				break;
			default:
				base.StartCoroutine("npc_AU", 0.001f);
				break;
			}
		}
		else
		{
			base.StartCoroutine("npc_checkPlayer");
		}
	}

	/// <summary>
	/// Thinking only happens in the PLAY game state; the three bosses also skip it while the
	/// cinematic camera is enabled.
	/// </summary>
	private bool preAuCheck()
	{
		if (MouseLookY.GAMESTATE != e.GS.PLAY)
		{
			return false;
		}
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SQUIDBOSS:
		case npc_State.TYPE.REDHAND:
		case npc_State.TYPE.PMASTER:
			if (npc_Cache.cineCam.enabled)
			{
				return false;
			}
			else
			{
				return true;
			}
		default:
			return true;
		}
	}

	/// <summary>
	/// One think tick. It runs the type's decision and then, except for worms, reschedules itself
	/// through npc_ThinkWait even when preAuCheck failed, so the loop keeps polling until
	/// coroutines are stopped. Worms continue through getNewTargetnGo and OnTargetReached instead.
	/// </summary>
	private IEnumerator npc_AU(float tW)
	{
		yield return new WaitForSeconds(tW);
		if (this.preAuCheck())
		{
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.PMASTER:
				// After being in pain outside its vulnerable phase, PMASTER lights boss effect 6
				// and tries a back attack; player number 1000 skips the line-of-sight check in
				// npc_MeleeTrigger.
				if (!this.isVULNERABLE && this.LASTNPCSTATE == npc_State.IS.PAIN)
				{
					if (!this.npcBossAnims.aFx[6].gameObject.activeInHierarchy)
					{
						this.npcBossAnims.setBossFx(6, true);
					}
					if (this.npcState.NPCSTATE != npc_State.IS.PAIN && !this.isInMeleeCharge)
					{
						this.npc_MeleeTrigger(1000, npc_Self.MD.BACKATTACK1);
					}
				}
				// Once the counted stake hits equal the drawn threshold, the counter resets, a new
				// threshold is drawn and PMASTER starts its vulnerable attack.
				if (this.bulletHitCount == this.PMBullethits && !this.isVULNERABLE)
				{
					this.bulletHitCount = 0;
					this.PMBullethits = this.getPMBRandom();
					this.setPainColor(false);
					this.npc_MeleeTrigger(1000, npc_Self.MD.VULNERABLE);
				}
				else
				{
					// With probability npc_meleeChance PMASTER checks player distances, but only
					// after 6 s of level time; otherwise it queues a ranged attack after the sum
					// of two monteCarloRnd draws times 2 or times 3, each with equal odds.
					if (Random.value < this.npc_meleeChance)
					{
						if (!this.isRangedAttackTimerOn && !this.npcState.isInPROJECTILECHARGE && Time.timeSinceLevelLoad > 6f)
						{
							this.npcMovement.pmasterCheckPlayersDistance();
						}
					}
					else if (!this.isRangedAttackTimerOn && !this.npcState.isInPROJECTILECHARGE && this.npcState.NPCSTATE != npc_State.IS.MELEE)
					{
						if (Random.value > 0.5f)
						{
							this.wforRangedAttack((gameData.monteCarloRnd() + gameData.monteCarloRnd()) * 2f);
						}
						else
						{
							this.wforRangedAttack((gameData.monteCarloRnd() + gameData.monteCarloRnd()) * 3f);
						}
					}
				}
				break;
			case npc_State.TYPE.MUMMY1:
			case npc_State.TYPE.MUMMY2:
			case npc_State.TYPE.BISHOP1:
			case npc_State.TYPE.BISHOP2:
			case npc_State.TYPE.WIZARD1:
			case npc_State.TYPE.WIZARD2:
			case npc_State.TYPE.SCORPION1:
			case npc_State.TYPE.MERMAD1:
			case npc_State.TYPE.MERMAD2:
			case npc_State.TYPE.SQUID1:
			case npc_State.TYPE.SQUID2:
			case npc_State.TYPE.RAVEN:
			case npc_State.TYPE.SNAKE1:
			case npc_State.TYPE.SNAKE2:
			case npc_State.TYPE.MOUTHSPAWN:
			case npc_State.TYPE.SCARABEUS:
			case npc_State.TYPE.BISHOP3:
			case npc_State.TYPE.SKELETON1:
			case npc_State.TYPE.SKELETON2:
			case npc_State.TYPE.SKELETON3:
			case npc_State.TYPE.MOUTHSPAWN2:
			case npc_State.TYPE.SQUIDBOSS:
			case npc_State.TYPE.REDHAND:
				// Walking or idle NPCs pick a new destination once the previous one is reached and
				// run the stuck check while still travelling, then queue a ranged attack when a
				// player exists.
				if (this.npcState.NPCSTATE == npc_State.IS.MOVE || this.npcState.NPCSTATE == npc_State.IS.IDLE)
				{
					if (this.npcMovement.m_isTargetReached)
					{
						this.setNpcState(npc_State.IS.IDLE);
						// A playerDistance of 0 is handled like being out of melee range.
						if (this.npcMovement.playerDistance > this.npcMovement.meleeTriggerDistance || this.npcMovement.playerDistance == 0f)
						{
							this.npcMovement.m_currentTargetPos = this.npcMovement.getNewTargetPos();
							// getNewTargetPos returns Vector3.zero when no destination exists;
							// that case idles and schedules another tick.
							if (this.npcMovement.m_currentTargetPos != Vector3.zero)
							{
								// Without aggro the NPC roams to the new point. With aggro on a
								// living player it heads straight for that player when within 5
								// units and to the new point otherwise; aggro 0, or aggro on a
								// dead player, sets no destination this tick.
								if (this.npcAggroTarget < 0)
								{
									this.npc_AddTarget(this.npcMovement.m_currentTargetPos);
								}
								else
								{
									if (this.npcAggroTarget == 1 && game_Manager.PLAYER1State != Player_walk.P.DEATH)
									{
										if (Vector3.Distance(game_Manager.PLAYER1.transform.position, this.npcMovement.s_MoveModel.position) < 5f)
										{
											this.npc_AddTarget(game_Manager.PLAYER1.transform.position);
										}
										else
										{
											this.npc_AddTarget(this.npcMovement.m_currentTargetPos);
										}
									}
									if (this.npcAggroTarget == 2 && game_Manager.PLAYER2State != Player_walk.P.DEATH)
									{
										if (Vector3.Distance(game_Manager.PLAYER2.transform.position, this.npcMovement.s_MoveModel.position) < 5f)
										{
											this.npc_AddTarget(game_Manager.PLAYER2.transform.position);
										}
										else
										{
											this.npc_AddTarget(this.npcMovement.m_currentTargetPos);
										}
									}
								}
							}
							else
							{
								if (this.npcState.isMsgOn && Application.isEditor)
								{
									Debug.Log("NO TARGET AVAILABLE! idlewait called by " + base.gameObject.name);
								}
								this.setNpcState(npc_State.IS.IDLE);
								this.npc_ThinkWait(0f);
							}
						}
					}
					else if (Time.time - this.lastStuckCheckTime > 1f)
					{
						this.lastStuckCheckTime = Time.time;
						if (this.npcState.NPCSTATE == npc_State.IS.MOVE && this.npcState.NPCTYPE != npc_State.TYPE.PMASTER)
						{
							if (Vector3.Distance(this.npcMovement.Agent.transform.position, this.lastAgentPos) < 0.05f)
							{
								this.stuckCounter++;
								if (this.stuckCounter > 2)
								{
									if (Application.isEditor)
									{
										Debug.Log(base.gameObject.name + " is stucked for good at " + Time.time);
									}
									this.npc_customStuckReaction();
									this.stuckCounter = 0;
								}
							}
							this.lastAgentPos = this.npcMovement.Agent.transform.position;
						}
					}
					// The NPC leaves the concurrent charge list here because it is not charging at
					// this point.
					if (game_Manager.isPLAYER1 || game_Manager.isPLAYER2)
					{
						if (game_Manager.concNpcCharges.Contains(base.transform))
						{
							game_Manager.concNpcCharges.Remove(base.transform);
						}
						// A ranged attack is queued both inside and outside melee range; default
						// types wait monteCarloRnd × 2 inside and the sum of two draws × 2
						// outside, while MERMAD2 always waits 0.1 to 0.4 s.
						if (this.npcMovement.playerDistance < this.npcMovement.meleeTriggerDistance)
						{
							if (!this.isRangedAttackTimerOn && !this.npcState.isInPROJECTILECHARGE)
							{
								switch (this.npcState.NPCTYPE)
								{
								case npc_State.TYPE.SQUIDBOSS:
									this.wforRangedAttack(gameData.monteCarloRnd() * 2f);
									break;
								case npc_State.TYPE.MERMAD2:
									this.wforRangedAttack(Random.Range(0.1f, 0.4f));
									break;
								default:
									this.wforRangedAttack(gameData.monteCarloRnd() * 2f);
									break;
								}
							}
						}
						else if (!this.isRangedAttackTimerOn && !this.npcState.isInPROJECTILECHARGE)
						{
							switch (this.npcState.NPCTYPE)
							{
							case npc_State.TYPE.SQUIDBOSS:
								this.wforRangedAttack(gameData.monteCarloRnd() * 2f);
								break;
							case npc_State.TYPE.MERMAD2:
								this.wforRangedAttack(Random.Range(0.1f, 0.4f));
								break;
							default:
								this.wforRangedAttack((gameData.monteCarloRnd() + gameData.monteCarloRnd()) * 2f);
								break;
							}
						}
					}
				}
				// Fleeing NPCs run their own stuck count with a 0.0005 threshold, which only
				// resets after four slow checks, and keep queuing ranged attacks; WIZARD1 and
				// SQUIDBOSS fire after 0.01 s when a player is in melee range.
				if (this.npcState.NPCSTATE == npc_State.IS.FLEE && !this.isRangedAttackTimerOn)
				{
					if (Time.time - this.lastStuckCheckTime > 1f)
					{
						this.lastStuckCheckTime = Time.time;
						if (this.npcState.NPCSTATE == npc_State.IS.FLEE)
						{
							if (Vector3.Distance(this.npcMovement.Agent.transform.position, this.lastAgentPos) < 0.0005f)
							{
								this.stuckCounter++;
								if (this.stuckCounter > 3)
								{
									if (Application.isEditor)
									{
										Debug.Log(base.gameObject.name + " is stucked for good while flee " + Time.time);
									}
									this.stuckCounter = 0;
								}
							}
							this.lastAgentPos = this.npcMovement.Agent.transform.position;
						}
					}
					if (game_Manager.concNpcCharges.Contains(base.transform))
					{
						game_Manager.concNpcCharges.Remove(base.transform);
					}
					if (this.npcMovement.playerDistance < this.npcMovement.meleeTriggerDistance)
					{
						if (!this.npcState.isInPROJECTILECHARGE)
						{
							switch (this.npcState.NPCTYPE)
							{
							case npc_State.TYPE.WIZARD1:
							case npc_State.TYPE.SQUIDBOSS:
								this.wforRangedAttack(0.01f);
								break;
							default:
								this.wforRangedAttack(gameData.monteCarloRnd() * 2f);
								break;
							}
						}
					}
					else if (!this.npcState.isInPROJECTILECHARGE)
					{
						this.wforRangedAttack((gameData.monteCarloRnd() + gameData.monteCarloRnd()) * 2f);
					}
				}
				break;
			case npc_State.TYPE.WORM:
				this.getNewTargetnGo();
				break;
			}
		}
		// Worms are rescheduled by their own movement callbacks, not here.
		if (this.npcState.NPCTYPE != npc_State.TYPE.WORM)
		{
			this.npc_ThinkWait();
		}
	}

	/// <summary>
	/// Called when a destination is reached; ignored in DEATH or PAIN, otherwise the NPC idles and
	/// thinks again after a random 0 to 1 s.
	/// </summary>
	public void OnTargetReached()
	{
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH || this.npcState.NPCSTATE == npc_State.IS.PAIN)
		{
			return;
		}
		this.setNpcState(npc_State.IS.IDLE);
		this.npc_ThinkWait(Random.value);
	}

	/// <summary>
	/// Worm step: only acts in MOVE or IDLE after the previous target was reached; a zero target
	/// idles and retries after 1 s, any other target starts walking.
	/// </summary>
	public void getNewTargetnGo()
	{
		if (this.npcState.NPCSTATE != npc_State.IS.MOVE && this.npcState.NPCSTATE != npc_State.IS.IDLE)
		{
			return;
		}
		if (!this.npcMovement.m_isTargetReached)
		{
			return;
		}
		this.npcMovement.m_currentTargetPos = this.npcMovement.getNewTargetPos();
		if (this.npcMovement.m_currentTargetPos == Vector3.zero)
		{
			if (this.npcState.isMsgOn && Application.isEditor)
			{
				Debug.Log("NO TARGET AVAILABLE! idlewait called by " + base.gameObject.name);
			}
			this.setNpcState(npc_State.IS.IDLE);
			this.npc_ThinkWait(1f);
		}
		else
		{
			this.npc_AddTarget(this.npcMovement.m_currentTargetPos);
		}
	}

	/// <summary>
	/// While paused no timer starts, so isRangedAttackTimerOn stays false and a later tick can
	/// queue again.
	/// </summary>
	private void wforRangedAttack(float wfor)
	{
		if (MouseLookY.GAMESTATE != e.GS.PAUSED)
		{
			base.StartCoroutine(this.waitForRangedAttack(wfor));
		}
	}

	/// <summary>
	/// Holds isRangedAttackTimerOn for the wait so npc_AU queues nothing else, with EASY adding
	/// 0.33 to 0.93 s. It then picks a visible player, and only three NPCs may start a charge
	/// together through game_Manager.concNpcCharges. The flag is cleared on every path.
	/// </summary>
	private IEnumerator waitForRangedAttack(float wr)
	{
		this.isRangedAttackTimerOn = true;
		switch (MouseLookY.GAMEDIFF)
		{
		case e.GD.EASY:
			yield return new WaitForSeconds(wr + Random.Range(0.33f, 0.93f));
			break;
		default:
			yield return new WaitForSeconds(wr);
			break;
		}
		if (this.npc_useProjectileAttack && !this.npcState.isInPROJECTILECHARGE)
		{
			this.npcState.currentRangedAttackTarget = this.isTheEyeCanSeeThePlayer();
			if (this.npcState.currentRangedAttackTarget != 0)
			{
				this.npc_scanCount = 0;
				this.isRangedAttackTimerOn = false;
				// When three NPCs are already listed, this NPC skips the charge and the sighting
				// is lost until a later tick.
				if (game_Manager.concNpcCharges.Count < 3)
				{
					game_Manager.concNpcCharges.Add(base.transform);
					this.npc_doRangedAttackCharge();
				}
			}
			else
			{
				// Failed scans are only counted for the editor log.
				this.npc_scanCount++;
				if (this.npc_scanCount > 4 && Application.isEditor)
				{
					Debug.Log(this.npcState.currentRangedAttackTarget.ToString() + " : npc scan");
				}
			}
		}
		this.isRangedAttackTimerOn = false;
		yield break;
	}

	public void npc_OnStrafeTrigger()
	{
		if (Random.value < this.npc_strafeChance)
		{
			this.npc_FastStrafe();
		}
	}

	/// <summary>
	/// The strafe direction is backward along strafePerp plus 0.3 sideways, left or right with
	/// equal odds; with strafePerp facing +Z that is (±0.3, 0, -1). The strafe itself starts only
	/// outside DEATH and PAIN and waits 0.265 to 0.415 s.
	/// </summary>
	private void npc_FastStrafe()
	{
		if (!this.npcMovement.isFastStrafe)
		{
			if (Random.value > 0.5f)
			{
				this.npcMovement.strafeDir = this.npcMovement.strafePerp.TransformDirection(Vector3.forward) * -1f + this.npcMovement.strafePerp.TransformDirection(Vector3.right) * 0.3f;
			}
			else
			{
				this.npcMovement.strafeDir = this.npcMovement.strafePerp.TransformDirection(Vector3.forward) * -1f + this.npcMovement.strafePerp.TransformDirection(Vector3.left) * 0.3f;
			}
			if (this.npcState.NPCSTATE != npc_State.IS.DEATH && this.npcState.NPCSTATE != npc_State.IS.PAIN)
			{
				this.npcSfx.nsPlay(npc_sfx.NSF.SFX_STRAFE);
				this.npcMovement.isFastStrafe = true;
				this.npcMovement.strafeStartTime = Time.time;
				this.npcMovement.strafeTimePart = Time.time;
				this.npcMovement.strafeWait = 0.165f + Random.Range(0.1f, 0.25f);
			}
		}
	}

	/// <summary>
	/// Mouth spawns attack while strafing: MOUTHSPAWN fires a normal projectile 35% of the time and
	/// a skull ball otherwise, and MOUTHSPAWN2 always spawns the second skull ball.
	/// </summary>
	public void npc_FastStrafeTick()
	{
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.MOUTHSPAWN:
			if (Random.value > 0.65f)
			{
				this.genericRangedAttack(this.npc_FirePos, this.npc_FirePos.position, false, e.P.DEFAULT, -1);
			}
			else
			{
				game_Manager.spawnSkullBall(this.npc_RootMover.transform.position, this.npc_RootMover.transform.forward);
			}
			break;
		case npc_State.TYPE.MOUTHSPAWN2:
			game_Manager.spawnSkullBall2(this.npc_RootMover.transform.position, this.npc_RootMover.transform.forward);
			break;
		}
	}

	/// <summary>
	/// Does nothing when the agent is off the NavMesh, leaving state and destination unchanged;
	/// otherwise it walks to the point, enters MOVE, stamps the time and clears m_isTargetReached.
	/// </summary>
	private void npc_AddTarget(Vector3 at)
	{
		if (this.npcMovement.Agent.isOnNavMesh)
		{
			this.npcMovement.Agent.SetDestination(at);
			this.npcMovement.Agent.Resume();
			this.setNpcState(npc_State.IS.MOVE);
			this.npcMovement.lastTimeOfGetTarget = Time.time;
			this.npcMovement.m_isTargetReached = false;
		}
	}

	/// <summary>
	/// Frees its slot in concNpcCharges, since the slot only limits how many charges start at once,
	/// and refuses in DEATH. It then sets the charge flag and particles, walks facing the player,
	/// plays the charge sound and ramps the hand lights. Bosses, TINY and EYETOWER go on to
	/// boss_doRangedAttack and all others to npc_doRangedAttack.
	/// </summary>
	private void npc_doRangedAttackCharge()
	{
		if (game_Manager.concNpcCharges.Contains(base.transform))
		{
			game_Manager.concNpcCharges.Remove(base.transform);
		}
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			return;
		}
		this.setProjectileCharge(true);
		this.npcMovement.npcSetWalkType(npc_movement.WTYPE.WALKLOOKPLAYER);
		this.npcSfx.nsPlay(npc_sfx.NSF.SFX_CHARGE);
		if (this.npcLeftL != null || this.npcRightL != null)
		{
			base.StartCoroutine(this.npc_handLightCharge());
		}
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.PMASTER:
			// With charge clips, the wait is the random clip's length; otherwise it is the charge
			// sound length, at least 0.3 s for PMASTER and 0.1 s for the other three.
			if (this.ac_ProjStarts.Length > 0)
			{
				this.projAnimIndex = Random.Range(0, this.ac_ProjStarts.Length);
				this.chargeWait = this.ac_ProjStarts[this.projAnimIndex].length;
				this.npc_Animation.clip = this.ac_ProjStarts[this.projAnimIndex];
				this.npc_Animation.CrossFade(this.npc_Animation.clip.name, 0.3f);
			}
			else
			{
				this.chargeWait = this.npcSfx.npc_charge.length;
				if (this.chargeWait < 0.3f)
				{
					this.chargeWait = 0.3f;
				}
			}
			this.Leftps.Stop();
			this.Leftps.Clear();
			this.Leftps.Play();
			this.Rightps.Stop();
			this.Rightps.Clear();
			this.Rightps.Play();
			base.StartCoroutine(this.boss_doRangedAttack(this.chargeWait));
			break;
		case npc_State.TYPE.SQUIDBOSS:
		case npc_State.TYPE.REDHAND:
		case npc_State.TYPE.TINY:
		case npc_State.TYPE.EYETOWER:
			if (this.ac_ProjStarts.Length > 0)
			{
				this.projAnimIndex = Random.Range(0, this.ac_ProjStarts.Length);
				this.chargeWait = this.ac_ProjStarts[this.projAnimIndex].length;
				this.npc_Animation.clip = this.ac_ProjStarts[this.projAnimIndex];
				this.npc_Animation.CrossFade(this.npc_Animation.clip.name, 0.1f);
			}
			else
			{
				this.chargeWait = this.npcSfx.npc_charge.length;
				if (this.chargeWait < 0.1f)
				{
					this.chargeWait = 0.1f;
				}
			}
			base.StartCoroutine(this.boss_doRangedAttack(this.chargeWait));
			break;
		default:
			base.StartCoroutine(this.npc_doRangedAttack());
			break;
		}
	}

	public void onFastSpeedEvent()
	{
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			return;
		}
		if (!this.isINITED)
		{
			return;
		}
		this.npcSfx.nsPlay(npc_sfx.NSF.SFX_FASTSPEED);
	}

	/// <summary>
	/// Pushes each hand forward and outward with 12000 × MouseLookY.deltaTime per call; a delta of
	/// 0.02 gives 240 per hand.
	/// </summary>
	public void whileFastSpeedEvent()
	{
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			return;
		}
		if (!this.isINITED)
		{
			return;
		}
		if (this.npcLeftHand != null)
		{
			this.npcLeftHand.AddForce((this.npcMovement.Agent.transform.forward + -this.npcMovement.Agent.transform.right) * (12000f * MouseLookY.deltaTime));
		}
		if (this.npcRightHand != null)
		{
			this.npcRightHand.AddForce((this.npcMovement.Agent.transform.forward + this.npcMovement.Agent.transform.right) * (12000f * MouseLookY.deltaTime));
		}
	}

	/// <summary>
	/// Ramps both hand lights by 9 × delta each frame for up to the charge sound length or until
	/// the charge ends, so a 1 s charge reaches about 9. It pushes the hands forward, with 12000
	/// for skeletons and WIZARD1, 2000 for others and none for SQUID2, and sets both lights back to
	/// 0 afterwards.
	/// </summary>
	private IEnumerator npc_handLightCharge()
	{
		this.hlTimer = Time.time;
		while (Time.time - this.hlTimer < this.npcSfx.npc_charge.length && this.npcState.isInPROJECTILECHARGE)
		{
			if (this.npcLeftL != null)
			{
				this.npcLeftL.intensity += 9f * MouseLookY.deltaTime;
			}
			if (this.npcRightL != null)
			{
				this.npcRightL.intensity += 9f * MouseLookY.deltaTime;
			}
			if (this.npcState.isInPROJECTILECHARGE)
			{
				switch (this.npcState.NPCTYPE)
				{
				case npc_State.TYPE.SQUID2:
					break;
				case npc_State.TYPE.SKELETON1:
				case npc_State.TYPE.SKELETON2:
				case npc_State.TYPE.SKELETON3:
				case npc_State.TYPE.WIZARD1:
					if (this.npcLeftHand != null)
					{
						this.npcLeftHand.AddForce((this.npcMovement.Agent.transform.forward + -this.npcMovement.Agent.transform.right) * (12000f * MouseLookY.deltaTime));
					}
					if (this.npcRightHand != null)
					{
						this.npcRightHand.AddForce((this.npcMovement.Agent.transform.forward + this.npcMovement.Agent.transform.right) * (12000f * MouseLookY.deltaTime));
					}
					break;
				default:
					if (this.npcLeftHand != null)
					{
						this.npcLeftHand.AddForce((this.npcMovement.Agent.transform.forward + -this.npcMovement.Agent.transform.right) * (2000f * MouseLookY.deltaTime));
					}
					if (this.npcRightHand != null)
					{
						this.npcRightHand.AddForce((this.npcMovement.Agent.transform.forward + this.npcMovement.Agent.transform.right) * (2000f * MouseLookY.deltaTime));
					}
					break;
				}
			}
			yield return 0;
		}
		if (this.npcLeftL != null)
		{
			this.npcLeftL.intensity = 0f;
		}
		if (this.npcRightL != null)
		{
			this.npcRightL.intensity = 0f;
		}
		yield break;
	}

	/// <summary>
	/// After the charge wait it runs the boss attack, then clears the charge and goes back to
	/// walking; volleys started here keep firing from their own coroutines and clear the charge
	/// again when they finish.
	/// </summary>
	private IEnumerator boss_doRangedAttack(float wait)
	{
		yield return new WaitForSeconds(wait);
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SQUIDBOSS:
			this.lo = 0;
			// The volley grows as health falls: above 50% three shots, above 30% five, otherwise
			// seven; with base 1000 and health 400 that is five.
			if (this.npc_Health > this.npcBaseHealth * 0.5f)
			{
				this.loops = 3;
			}
			else if (this.npc_Health > this.npcBaseHealth * 0.3f)
			{
				this.loops = 5;
			}
			else
			{
				this.loops = 7;
			}
			this.genericRALoop(false, e.P.DEFAULT);
			break;
		case npc_State.TYPE.REDHAND:
			// Below half health REDHAND also throws two red-hand balls before its main choice.
			if (this.npc_Health < this.npcBaseHealth * 0.5f)
			{
				game_Manager.getRedHandBall(this.npc_FirePos2.position, this.npc_FirePos.rotation);
				game_Manager.getRedHandBall(this.npc_FirePos2.position, this.npc_FirePos.rotation);
			}
			// REDHAND's odds are 25% for one ball, 45% for a predicted volley of three (60%) or
			// five shots, 18% for boss attack 1, and 12% for attack 2 if a player is visible
			// (attack 1 otherwise). Both boss attacks are placed at npcAttackPos1 with y set to
			// 0.1.
			if (Random.value > 0.25f)
			{
				if (Random.value > 0.4f)
				{
					this.lo = 0;
					if (Random.value > 0.4f)
					{
						this.loops = 3;
					}
					else
					{
						this.loops = 5;
					}
					this.genericRALoop(true, e.P.DEFAULT);
				}
				else if (Random.value > 0.4f)
				{
					this.tcalc = this.npcAttackPos1.position;
					this.tcalc.y = 0.1f;
					game_Manager.useBossAttack1(this.tcalc);
				}
				else
				{
					this.npcState.currentRangedAttackTarget = this.isTheEyeCanSeeThePlayer();
					if (this.npcState.currentRangedAttackTarget != 0)
					{
						this.tcalc = this.npcAttackPos1.position;
						this.tcalc.y = 0.1f;
						game_Manager.useBossAttack2(this.tcalc);
					}
					else
					{
						this.tcalc = this.npcAttackPos1.position;
						this.tcalc.y = 0.1f;
						game_Manager.useBossAttack1(this.tcalc);
					}
				}
			}
			else
			{
				this.npcState.currentRangedAttackTarget = this.isTheEyeCanSeeThePlayer();
				if (this.npcState.currentRangedAttackTarget != 0)
				{
					game_Manager.getRedHandBall(this.npc_FirePos2.position, this.npc_FirePos.rotation);
				}
				else
				{
					if (Application.isEditor)
					{
						Debug.Log("redhand fails to see the player?");
					}
					game_Manager.getRedHandBall(this.npc_FirePos2.position, this.npc_FirePos.rotation);
				}
			}
			break;
		case npc_State.TYPE.PMASTER:
			// Plays the attack clip with the charge clip's index, so ac_ProjAttack needs at least
			// as many entries as ac_ProjStarts.
			this.npc_Animation.clip = this.ac_ProjAttack[this.projAnimIndex];
			this.npc_Animation.CrossFade(this.npc_Animation.clip.name, 0.2f);
			this.lo = 0;
			if (this.npc_Health > this.npcBaseHealth * 0.5f)
			{
				this.loops = 3;
			}
			else if (this.npc_Health > this.npcBaseHealth * 0.3f)
			{
				this.loops = 5;
			}
			else
			{
				this.loops = 7;
			}
			// Half the time a plain volley sized by health; otherwise seven ballistic shots aimed
			// at one of two target sets picked with equal odds.
			if (Random.value > 0.5f)
			{
				this.genericRALoop(false, e.P.DEFAULT);
			}
			else
			{
				this.loops = 7;
				if (Random.value > 0.5f)
				{
					npc_Cache.bTargets = npc_Cache.bTargets1;
				}
				else
				{
					npc_Cache.bTargets = npc_Cache.bTargets2;
				}
				this.genericRALoop(false, e.P.PMASTER_BALLISTICS);
			}
			if (this.npcState.NPCSTATE != npc_State.IS.DEATH)
			{
				this.npcBossAnims.playRandomIdleAfterCurrent();
			}
			break;
		default:
			this.genericRangedAttack(this.npc_FirePos, this.npc_FirePos.position, false, e.P.DEFAULT, -1);
			break;
		}
		this.setProjectileCharge(false);
		this.npcMovement.npcSetWalkType(npc_movement.WTYPE.WALK);
		yield break;
	}

	/// <summary>
	/// Waits the charge sound length (at least 0.1 s), fires the type's attack unless both players
	/// are dead, then clears the charge and resumes walking.
	/// </summary>
	private IEnumerator npc_doRangedAttack()
	{
		this.chargeWait = this.npcSfx.npc_charge.length;
		if (this.chargeWait < 0.1f)
		{
			this.chargeWait = 0.1f;
		}
		yield return new WaitForSeconds(this.chargeWait);
		if (game_Manager.PLAYER1State != Player_walk.P.DEATH || game_Manager.PLAYER2State != Player_walk.P.DEATH)
		{
			switch (this.npcState.NPCTYPE)
			{
			// Both MERMAD1 branches are the same: each hand flashes its particles and fires one
			// projectile.
			case npc_State.TYPE.MERMAD1:
				if (Random.value > 0.6f)
				{
					this.pre_genericRangedAttack(0, this.npcLeftHand.transform, this.npc_FirePos.position, false, e.P.DEFAULT, -1);
					this.pre_genericRangedAttack(1, this.npcRightHand.transform, this.npc_FirePos.position, false, e.P.DEFAULT, -1);
				}
				else
				{
					this.pre_genericRangedAttack(0, this.npcLeftHand.transform, this.npc_FirePos.position, false, e.P.DEFAULT, -1);
					this.pre_genericRangedAttack(1, this.npcRightHand.transform, this.npc_FirePos.position, false, e.P.DEFAULT, -1);
				}
				break;
			case npc_State.TYPE.MERMAD2:
				this.pre_genericRangedAttack(0, this.npcLeftHand.transform, this.npc_FirePos.position, false, e.P.DEFAULT, -1);
				this.pre_genericRangedAttack(1, this.npcRightHand.transform, this.npc_FirePos.position, false, e.P.DEFAULT, -1);
				break;
			case npc_State.TYPE.WIZARD1:
				// Near a player WIZARD1 throws three or five bombs from alternating hands;
				// otherwise each hand fires one projectile from deathFxPos.
				if (this.npcMovement.isPlayersCloseToMe())
				{
					this.lo = 0;
					if (Random.value > 0.5f)
					{
						this.loops = 3;
					}
					else
					{
						this.loops = 5;
					}
					this.genericHandsRALoop(e.P.WIZARDBOMB);
				}
				else
				{
					this.genericRangedAttack(this.npcLeftHand.transform, this.deathFxPos.position, false, e.P.DEFAULT, -1);
					this.genericRangedAttack(this.npcRightHand.transform, this.deathFxPos.position, false, e.P.DEFAULT, -1);
				}
				break;
			case npc_State.TYPE.WIZARD2:
				this.genericRangedAttack(this.npcLeftHand.transform, this.deathFxPos.position, true, e.P.WIZARDHAWK, -1);
				break;
			case npc_State.TYPE.SQUID2:
				this.lo = 0;
				// SQUID2 fires three shots, five below 37% health; for base 100 and health 30 that
				// is five.
				if (this.npc_Health > this.npcBaseHealth * 0.37f)
				{
					this.loops = 3;
				}
				else
				{
					this.loops = 5;
				}
				this.genericRALoop(false, e.P.DEFAULT);
				break;
			case npc_State.TYPE.BISHOP1:
				this.lo = 0;
				this.loops = 3;
				this.genericRALoop(false, e.P.DEFAULT);
				break;
			case npc_State.TYPE.BISHOP3:
				// BISHOP3 aims from its two hand lights' transforms.
				this.genericRangedAttack(this.npcLeftL.transform, this.deathFxPos.position, false, e.P.DEFAULT, -1);
				this.genericRangedAttack(this.npcRightL.transform, this.deathFxPos.position, false, e.P.DEFAULT, -1);
				break;
			case npc_State.TYPE.SKELETON1:
				if (Random.value < this.npc_SpecProj1Chance)
				{
					this.genericRangedAttack(this.npcLeftHand.transform, this.deathFxPos.position, false, e.P.BONEBALL, -1);
				}
				else
				{
					this.genericRangedAttack(this.npcLeftHand.transform, this.deathFxPos.position, false, e.P.DEFAULT, -1);
				}
				break;
			case npc_State.TYPE.MUMMY1:
			case npc_State.TYPE.SKELETON2:
			case npc_State.TYPE.SKELETON3:
				this.genericRangedAttack(this.npcLeftHand.transform, this.deathFxPos.position, false, e.P.DEFAULT, -1);
				break;
			case npc_State.TYPE.MUMMY2:
				// MUMMY2 sends its shadow 45% of the time and a three-shot volley otherwise.
				if (Random.value > 0.55f)
				{
					this.genericRangedAttack(this.npcRightHand.transform, this.deathFxPos.position, false, e.P.MUMMY2SHADOW, -1);
				}
				else
				{
					this.lo = 0;
					this.loops = 3;
					this.genericRALoop(false, e.P.MUMMY24HAND);
				}
				break;
			case npc_State.TYPE.SCARABEUS2:
			default:
				this.genericRangedAttack(this.npc_FirePos, this.npc_FirePos.position, false, e.P.DEFAULT, -1);
				break;
			}
		}
		this.setProjectileCharge(false);
		this.npcMovement.npcSetWalkType(npc_movement.WTYPE.WALK);
		yield break;
	}

	/// <summary>
	/// Fires one wizard-hand shot per call, left hand on even lo and right on odd, and calls itself
	/// again after 0.314 s until lo reaches loops. The last shot schedules one more call, which
	/// only repeats the end step of clearing the charge and restoring walking.
	/// </summary>
	public void genericHandsRALoop(e.P pType)
	{
		if (this.lo < this.loops)
		{
			if (this.lo % 2 == 0)
			{
				this.genericRangedAttack(this.npcLeftHand.transform, this.deathFxPos.position, false, pType, -1);
				this.lo++;
				base.StartCoroutine(this.raHandsLoopWait(pType));
			}
			else
			{
				this.genericRangedAttack(this.npcRightHand.transform, this.deathFxPos.position, false, pType, -1);
				this.lo++;
				base.StartCoroutine(this.raHandsLoopWait(pType));
			}
		}
		if (this.lo == this.loops)
		{
			this.setProjectileCharge(false);
			this.npcMovement.npcSetWalkType(npc_movement.WTYPE.WALK);
		}
	}

	private IEnumerator raHandsLoopWait(e.P pt)
	{
		yield return new WaitForSeconds(0.314f);
		this.genericHandsRALoop(pt);
		yield break;
	}

	/// <summary>
	/// Fires one volley shot per call, left hand on even lo and right on odd, from npc_FirePos when
	/// that hand is missing. PMASTER ballistic shots always leave the right hand with lo as their
	/// target index, and its other shots leave the left hand, predicted half the time. It
	/// reschedules itself until lo equals loops.
	/// </summary>
	public void genericRALoop(bool predic, e.P pType)
	{
		if (this.lo < this.loops)
		{
			if (this.lo % 2 == 0)
			{
				if (this.npcLeftHand != null)
				{
					switch (this.npcState.NPCTYPE)
					{
					case npc_State.TYPE.PMASTER:
						if (pType == e.P.PMASTER_BALLISTICS)
						{
							this.genericRangedAttack(this.npcRightHand.transform, this.npcRightHand.position, predic, pType, this.lo);
						}
						else if (Random.value > 0.5f)
						{
							this.genericRangedAttack(this.npcLeftHand.transform, this.npcLeftHand.position, predic, pType, -1);
						}
						else
						{
							this.genericRangedAttack(this.npcLeftHand.transform, this.npcLeftHand.position, false, pType, -1);
						}
						break;
					default:
						this.genericRangedAttack(this.npcLeftHand.transform, this.npcLeftHand.position, predic, pType, -1);
						break;
					}
				}
				else
				{
					this.genericRangedAttack(this.npc_FirePos, this.npc_FirePos.position, predic, pType, -1);
				}
			}
			else if (this.npcRightHand != null)
			{
				switch (this.npcState.NPCTYPE)
				{
				case npc_State.TYPE.PMASTER:
					if (pType == e.P.PMASTER_BALLISTICS)
					{
						this.genericRangedAttack(this.npcRightHand.transform, this.npcRightHand.position, predic, pType, this.lo);
					}
					else if (Random.value > 0.5f)
					{
						this.genericRangedAttack(this.npcLeftHand.transform, this.npcLeftHand.position, predic, pType, -1);
					}
					else
					{
						this.genericRangedAttack(this.npcLeftHand.transform, this.npcLeftHand.position, false, pType, -1);
					}
					break;
				default:
					this.genericRangedAttack(this.npcRightHand.transform, this.npcRightHand.position, predic, pType, -1);
					break;
				}
			}
			else
			{
				this.genericRangedAttack(this.npc_FirePos, this.npc_FirePos.position, predic, pType, -1);
			}
			this.lo++;
			base.StartCoroutine(this.raLoopWait(predic, pType));
		}
		if (this.lo == this.loops)
		{
			this.setProjectileCharge(false);
			this.npcMovement.npcSetWalkType(npc_movement.WTYPE.WALK);
		}
	}

	/// <summary>
	/// Wizard bombs wait 0.628 s between shots and everything else 0.314 s.
	/// </summary>
	private IEnumerator raLoopWait(bool pred, e.P pt)
	{
		switch (pt)
		{
		case e.P.WIZARDBOMB:
			yield return new WaitForSeconds(0.628f);
			break;
		default:
			yield return new WaitForSeconds(0.314f);
			break;
		}
		this.genericRALoop(pred, pt);
		yield break;
	}

	/// <summary>
	/// spos 0 restarts the left hand particles and 1 the right before firing; any other value fires
	/// nothing and only logs in the editor.
	/// </summary>
	public void pre_genericRangedAttack(int spos, Transform shootFrom, Vector3 lookFrom, bool isPredic, e.P pType, int customTrget)
	{
		switch (spos)
		{
		case 0:
			this.Leftps.Stop();
			this.Leftps.Clear();
			this.Leftps.Play();
			this.genericRangedAttack(shootFrom, lookFrom, isPredic, pType, customTrget);
			break;
		case 1:
			this.Rightps.Stop();
			this.Rightps.Clear();
			this.Rightps.Play();
			this.genericRangedAttack(shootFrom, lookFrom, isPredic, pType, customTrget);
			break;
		default:
			if (Application.isEditor)
			{
				Debug.Log("unhandled shoot position");
			}
			break;
		}
	}

	/// <summary>
	/// Spawns one projectile toward the current ranged target. It re-resolves the target if that
	/// player died and fires only at player 1 or 2. It sends the projectile its id and damage, aims
	/// it at the player's rigidbody (optionally leading), positions it per type, and launches it
	/// with physics or, for kinematic projectiles, with a setStart message.
	/// </summary>
	public void genericRangedAttack(Transform shootFrom, Vector3 lookFrom, bool isPredic, e.P pType, int customTarget)
	{
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			return;
		}
		if (this.npcState.currentRangedAttackTarget == 1 && game_Manager.PLAYER1State == Player_walk.P.DEATH)
		{
			this.npcState.currentRangedAttackTarget = this.isTheEyeCanSeeThePlayer();
		}
		if (this.npcState.currentRangedAttackTarget == 2 && game_Manager.PLAYER2State == Player_walk.P.DEATH)
		{
			this.npcState.currentRangedAttackTarget = this.isTheEyeCanSeeThePlayer();
		}
		if (this.npcState.currentRangedAttackTarget == 1 || this.npcState.currentRangedAttackTarget == 2)
		{
			switch (pType)
			{
			case e.P.BONEBALL:
				this.pFClone = game_Manager.getBoneBall();
				this.pFClone.SetActive(true);
				this.pFClone.transform.position = lookFrom;
				this.pFClone.transform.rotation = shootFrom.rotation;
				break;
			case e.P.WIZARDHAWK:
				this.pFClone = game_Manager.getWizard2Magic1();
				this.pFClone.SetActive(true);
				this.pFClone.transform.position = lookFrom;
				this.pFClone.transform.rotation = shootFrom.rotation;
				break;
			// Wizard bombs are placed in front of the NPC and returned early, so no damage,
			// target, aim or launch is sent to them.
			case e.P.WIZARDBOMB:
				this.pFClone = game_Manager.getWizBomb();
				this.pFClone.SetActive(true);
				this.pFClone.transform.position = this.inFronOfNpc.position;
				this.pFClone.SendMessage("setProjectileId", this.npcProjectileIndex);
				return;
			// The shadow is not placed here; MUMMY2's branch below moves it to the agent and sends
			// it the body poses.
			case e.P.MUMMY2SHADOW:
				this.pFClone = game_Manager.getMum2Shadow();
				this.pFClone.SetActive(true);
				break;
			case e.P.MUMMY24HAND:
				this.pFClone = game_Manager.getNpcFire(this.npcProjectileIndex);
				this.pFClone.SetActive(true);
				this.pFClone.transform.position = lookFrom;
				this.pFClone.transform.rotation = shootFrom.rotation;
				break;
			default:
				this.pFClone = game_Manager.getNpcFire(this.npcProjectileIndex);
				this.pFClone.SetActive(true);
				this.pFClone.transform.position = lookFrom;
				this.pFClone.transform.rotation = shootFrom.rotation;
				break;
			}
			this.pFClone.SendMessage("setProjectileId", this.npcProjectileIndex);
			this.pFClone.SendMessage("setDamage", this.npcProjectileDamage);
			if (this.npcState.currentRangedAttackTarget == 1 && game_Manager.PLAYER1State != Player_walk.P.DEATH)
			{
				this.npcProjectileTarget = game_Manager.p1RB.position;
				this.pFClone.SendMessage("setTargetId", 1);
				// Prediction leads by the target's horizontal velocity times 0.4 to 0.9 s; a
				// player moving 5 units/s along X shifts the aim 2 to 4.5 units ahead.
				if (isPredic)
				{
					this.predicVelo = game_Manager.P1CC.velocity;
					this.predicVelo.y = 0f;
					this.npcProjectileTarget += this.predicVelo * Random.Range(0.4f, 0.9f);
				}
			}
			if (this.npcState.currentRangedAttackTarget == 2 && game_Manager.PLAYER2State != Player_walk.P.DEATH)
			{
				this.npcProjectileTarget = game_Manager.p2RB.position;
				this.pFClone.SendMessage("setTargetId", 2);
				if (isPredic)
				{
					this.predicVelo = game_Manager.P2CC.velocity;
					this.predicVelo.y = 0f;
					this.npcProjectileTarget += this.predicVelo * Random.Range(0.4f, 0.9f);
				}
			}
			if (shootFrom != null)
			{
				switch (this.npcState.NPCTYPE)
				{
				case npc_State.TYPE.SQUIDBOSS:
				case npc_State.TYPE.PMASTER:
					this.pFClone.transform.position = shootFrom.position;
					// Spreads a volley along world X by (-((loops - 1) / 2) + lo) × 2 using
					// integer division; for five shots the offsets are -4, -2, 0, 2, 4. BISHOP1
					// uses 0.01 spacing, which is almost a straight line.
					this.npcProjectileTarget += Vector3.right * (float)(-((this.loops - 1) / 2) + this.lo) * 2f;
					this.pFClone.transform.LookAt(this.npcProjectileTarget);
					break;
				case npc_State.TYPE.BISHOP1:
					this.pFClone.transform.position = shootFrom.position;
					this.npcProjectileTarget += Vector3.right * (float)(-((this.loops - 1) / 2) + this.lo) * 0.01f;
					this.pFClone.transform.LookAt(this.npcProjectileTarget);
					break;
				case npc_State.TYPE.MUMMY2:
					if (pType == e.P.MUMMY24HAND)
					{
						this.pFClone.transform.position = shootFrom.position;
						this.pFClone.transform.LookAt(this.npcProjectileTarget);
					}
					if (pType == e.P.MUMMY2SHADOW)
					{
						this.pFClone.transform.position = this.npcMovement.Agent.transform.position;
						this.pFClone.transform.LookAt(this.npcProjectileTarget);
						this.pFClone.SendMessage("setMumPose", this.npc_Rigidbodies);
					}
					break;
				default:
					this.pFClone.transform.position = shootFrom.position;
					this.pFClone.transform.LookAt(this.npcProjectileTarget);
					break;
				}
			}
			else
			{
				// Without a shooting transform the projectile is told to destroy itself.
				this.pFClone.SendMessage("selfDestroy");
			}
			// Clearing velocity first makes the launch independent of any motion the object
			// already had.
			if (!this.pFClone.GetComponent<Rigidbody>().isKinematic)
			{
				this.pFClone.GetComponent<Rigidbody>().velocity = Vector3.zero;
				this.pFClone.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				switch (this.npcState.NPCTYPE)
				{
				case npc_State.TYPE.MUMMY1:
				case npc_State.TYPE.BISHOP1:
				case npc_State.TYPE.SQUID2:
				case npc_State.TYPE.SKELETON1:
				case npc_State.TYPE.SKELETON2:
				case npc_State.TYPE.SKELETON3:
					// Lobbed types turn gravity on and get an exact velocity from
					// calculateShootSpeed, with 1.3 s of flight beyond 5 units and 0.6 s closer;
					// VelocityChange sets it instantly regardless of mass.
					this.pFClone.GetComponent<Rigidbody>().useGravity = true;
					if (Vector3.Distance(this.npcProjectileTarget, shootFrom.position) > 5f)
					{
						this.pFClone.transform.LookAt(this.npcProjectileTarget);
						this.pFClone.GetComponent<Rigidbody>().AddForce(this.calculateShootSpeed(shootFrom.position, this.npcProjectileTarget, 1.3f), ForceMode.VelocityChange);
					}
					else
					{
						this.pFClone.GetComponent<Rigidbody>().AddForce(this.calculateShootSpeed(shootFrom.position, this.npcProjectileTarget, 0.6f), ForceMode.VelocityChange);
					}
					break;
				case npc_State.TYPE.MOUTHSPAWN:
				case npc_State.TYPE.MOUTHSPAWN2:
					// Straight shooters get a fixed force along their aim, 350 by default; the
					// per-type values only change that magnitude.
					this.pFClone.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 500f);
					break;
				case npc_State.TYPE.BISHOP3:
					this.pFClone.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * Random.Range(680f, 730f));
					break;
				case npc_State.TYPE.SQUID1:
					this.pFClone.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 510f);
					break;
				case npc_State.TYPE.MERMAD1:
					this.pFClone.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 410f);
					break;
				case npc_State.TYPE.MERMAD2:
					this.pFClone.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 430f);
					break;
				case npc_State.TYPE.WIZARD1:
				case npc_State.TYPE.WIZARD2:
					this.pFClone.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 550f);
					break;
				case npc_State.TYPE.SQUIDBOSS:
					this.pFClone.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 800f);
					break;
				case npc_State.TYPE.REDHAND:
					this.pFClone.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 1050f);
					break;
				case npc_State.TYPE.PMASTER:
					if (pType == e.P.PMASTER_BALLISTICS)
					{
						this.pFClone.GetComponent<Rigidbody>().useGravity = true;
						// A ballistic shot aims at the npc_Cache target picked by its volley
						// index, clamped to 0..6 to match a seven-shot volley, and flies for 5.5
						// s.
						if (npc_Cache.bTargets != null && customTarget > -1 && npc_Cache.bTargets.Length > 0)
						{
							customTarget = Mathf.Clamp(customTarget, 0, 6);
							this.npcProjectileTarget = npc_Cache.bTargets[customTarget].position;
						}
						this.pFClone.transform.LookAt(this.npcProjectileTarget);
						this.pFClone.GetComponent<Rigidbody>().AddForce(this.calculateShootSpeed(shootFrom.position, this.npcProjectileTarget, 5.5f), ForceMode.VelocityChange);
					}
					else
					{
						this.pFClone.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 1800f);
					}
					break;
				case npc_State.TYPE.MUMMY2:
					if (pType == e.P.MUMMY2SHADOW)
					{
						this.pFClone.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 950f);
					}
					else
					{
						this.pFClone.GetComponent<Rigidbody>().useGravity = true;
						if (Vector3.Distance(this.npcProjectileTarget, shootFrom.position) > 5f)
						{
							this.pFClone.transform.LookAt(this.npcProjectileTarget);
							this.pFClone.GetComponent<Rigidbody>().AddForce(this.calculateShootSpeed(shootFrom.position, this.npcProjectileTarget, 1.3f), ForceMode.VelocityChange);
						}
						else
						{
							this.pFClone.GetComponent<Rigidbody>().AddForce(this.calculateShootSpeed(shootFrom.position, this.npcProjectileTarget, 0.6f), ForceMode.VelocityChange);
						}
					}
					break;
				default:
					this.pFClone.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 350f);
					break;
				}
			}
			else if (this.pFClone.gameObject.activeSelf)
			{
				this.pFClone.SendMessage("setStart", true);
			}
			else
			{
				if (Application.isEditor)
				{
					Debug.Log("!!!tried to send 'setStart' to an inactive: " + this.pFClone.name);
				}
			}
		}
	}

	/// <summary>
	/// Solves for the launch velocity that reaches the target after timeToTarget seconds under
	/// gravity: horizontal speed is the flat distance over time, vertical speed is rise over time
	/// plus ½ g t. For a level target 10 units away, 1.3 s and g 9.81 that gives 7.69 horizontally
	/// and 6.38 upward.
	/// </summary>
	private Vector3 calculateShootSpeed(Vector3 origin, Vector3 target, float timeToTarget)
	{
		Vector3 toTarget = target - origin;
		Vector3 toTargetXZ = toTarget;
		toTargetXZ.y = 0f;
		float y = toTarget.y;
		float distanceXZ = toTargetXZ.magnitude;
		float speedY = y / timeToTarget + 0.5f * Physics.gravity.magnitude * timeToTarget;
		float speedXZ = distanceXZ / timeToTarget;
		Vector3 velocity = toTargetXZ.normalized;
		velocity *= speedXZ;
		velocity.y = speedY;
		return velocity;
	}

	/// <summary>
	/// Turns the movement eye toward that player's rigidbody and casts an unlimited ray through
	/// npcLookMask; it is true only when the first hit is tagged Player1 or Player2 to match, and
	/// any other number returns false. nLookHit and the eye rotation are overwritten.
	/// </summary>
	public bool isTheEyeCanSeeThisPlayer(int pla)
	{
		if (pla == 1)
		{
			this.npcMovement.npcEye.LookAt(game_Manager.p1RB.position);
			if (Physics.Raycast(this.npcMovement.npcEye.position, this.npcMovement.npcEye.forward, out this.nLookHit, float.PositiveInfinity, this.npcLookMask))
			{
				if (this.nLookHit.collider.tag == "Player1")
				{
					return true;
				}
			}
		}
		if (pla == 2)
		{
			this.npcMovement.npcEye.LookAt(game_Manager.p2RB.position);
			if (Physics.Raycast(this.npcMovement.npcEye.position, this.npcMovement.npcEye.forward, out this.nLookHit, float.PositiveInfinity, this.npcLookMask))
			{
				if (this.nLookHit.collider.tag == "Player2")
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns 0 for no visible player, otherwise 1 or 2. With both players present only one,
	/// picked with equal odds, is tested, and a miss returns 0 without trying the other.
	/// </summary>
	public int isTheEyeCanSeeThePlayer()
	{
		if (!game_Manager.isPLAYER1 && !game_Manager.isPLAYER2)
		{
			return 0;
		}
		if (game_Manager.isPLAYER1 && game_Manager.isPLAYER2)
		{
			if (Random.value > 0.5f)
			{
				this.npcMovement.npcEye.LookAt(game_Manager.p1RB.position);
				if (Physics.Raycast(this.npcMovement.npcEye.position, this.npcMovement.npcEye.forward, out this.nLookHit, float.PositiveInfinity, this.npcLookMask))
				{
					if (this.nLookHit.collider.tag == "Player1")
					{
						return 1;
					}
				}
				else if (Application.isEditor)
				{
					Debug.Log(base.transform.name + ": npcEye raycast hit nothing after looking at PLAYER1!!!!!");
				}
			}
			else
			{
				this.npcMovement.npcEye.LookAt(game_Manager.p2RB.transform.position);
				if (Physics.Raycast(this.npcMovement.npcEye.position, this.npcMovement.npcEye.forward, out this.nLookHit, float.PositiveInfinity, this.npcLookMask))
				{
					if (this.nLookHit.collider.tag == "Player2")
					{
						return 2;
					}
					return 0;
				}
			}
		}
		if (game_Manager.isPLAYER1 && !game_Manager.isPLAYER2)
		{
			this.npcMovement.npcEye.LookAt(game_Manager.p1RB.position);
			if (Physics.Raycast(this.npcMovement.npcEye.position, this.npcMovement.npcEye.forward, out this.nLookHit, float.PositiveInfinity, this.npcLookMask))
			{
				if (this.nLookHit.collider.tag == "Player1")
				{
					return 1;
				}
			}
		}
		if (!game_Manager.isPLAYER1 && game_Manager.isPLAYER2)
		{
			this.npcMovement.npcEye.LookAt(game_Manager.p2RB.transform.position);
			if (Physics.Raycast(this.npcMovement.npcEye.position, this.npcMovement.npcEye.forward, out this.nLookHit, float.PositiveInfinity, this.npcLookMask))
			{
				if (this.nLookHit.collider.tag == "Player2")
				{
					return 2;
				}
				return 0;
			}
		}
		return 0;
	}

	/// <summary>
	/// Aims cGun at each present player in turn and casts up to 2000 units; a hit on layer 15
	/// returns 1 on the first ray or 2 on the second.
	/// </summary>
	public int isThisTransformCanSeeThePlayer(Transform cGun)
	{
		if (game_Manager.isPLAYER1)
		{
			cGun.LookAt(game_Manager.PLAYER1.transform.position);
		}
		if (Physics.Raycast(cGun.position, cGun.forward, out this.nLookHit, 2000f, this.npcLookMask))
		{
			if (this.nLookHit.collider.gameObject.layer == 15)
			{
				return 1;
			}
		}
		if (game_Manager.isPLAYER2)
		{
			cGun.LookAt(game_Manager.PLAYER2.transform.position);
		}
		if (Physics.Raycast(cGun.position, cGun.forward, out this.nLookHit, 2000f, this.npcLookMask))
		{
			if (this.nLookHit.collider.gameObject.layer == 15)
			{
				return 2;
			}
		}
		return 0;
	}

	/// <summary>
	/// Damage peaks at a distance of 1.2 and drops by 13 per unit away from it, clamped between 4
	/// and swordDamage; with swordDamage 20, distance 2.0 gives 20 - 10.4 = 9.6 and distance 0.5
	/// gives 10.9.
	/// </summary>
	public float calcSwordDamage(float attackDist, int attacker)
	{
		attackDist = Mathf.Abs(attackDist - 1.2f);
		return Mathf.Clamp(game_Manager.swordDamage - attackDist * 13f, 4f, game_Manager.swordDamage);
	}

	/// <summary>
	/// Maps player attack types to damage categories; wave, gun and sawblade types fall through to
	/// NONE with an editor log.
	/// </summary>
	public e.AA getInflictor(e.AT htype)
	{
		switch (htype)
		{
		case e.AT.P1_LOCK_SWORD:
		case e.AT.P2_LOCK_SWORD:
		case e.AT.P1_FREE_SWORD:
		case e.AT.P2_FREE_SWORD:
		case e.AT.P1_SCISSOR:
		case e.AT.P2_SCISSOR:
		case e.AT.P1_STINGER:
		case e.AT.P2_STINGER:
			return e.AA.SWORD;
		case e.AT.P1_PLUNGE:
		case e.AT.P2_PLUNGE:
			return e.AA.PLUNGE;
		case e.AT.P1_DAMAGEPLUNGE:
		case e.AT.P2_DAMAGEPLUNGE:
			return e.AA.DAMAGEPLUNGE;
		default:
			if (Application.isEditor)
			{
				Debug.Log("!!!!!unhandled inflictor");
			}
			return e.AA.NONE;
		}
	}

	/// <summary>
	/// Entry for sword, scissor, stinger and plunge hits. Armor absorbs the hit first. A worm goes
	/// into a timed pain that ends in death, and a second hit removes its corpse. Other NPCs take
	/// distance-based damage with perks, multipliers and knockback applied after the next physics
	/// step.
	/// </summary>
	public void npc_SwordDamage(RaycastHit dColl, int Attacker, e.AT hitType, bool isEcto, bool canCharge)
	{
		if (!this.isINITED)
		{
			return;
		}
		if (e.convAT2AA(hitType) == e.AA.PLUNGE)
		{
			// Plunges test armor with attacker -20, so armor only plays its hit effect and loses
			// no armor health.
			if (this.isArmor(e.convAT2AA(hitType), -20, dColl.collider.transform))
			{
				return;
			}
		}
		else if (this.isArmor(e.convAT2AA(hitType), Attacker, dColl.collider.transform))
		{
			return;
		}
		if (this.npcState.NPCTYPE == npc_State.TYPE.WORM)
		{
			// A hit on a dead worm removes it: its bodies go to layer 2 and kinematic, its meshes
			// hide and the object is deactivated.
			if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
			{
				for (this.r = 0; this.r < this.npc_Rigidbodies.Length; this.r++)
				{
					this.npc_Rigidbodies[this.r].gameObject.layer = 2;
					this.npc_Rigidbodies[this.r].isKinematic = true;
				}
				this.npcSfx.nsPlay(npc_sfx.NSF.SFX_PAIN);
				this.hideNPC(true);
				base.gameObject.SetActive(false);
				return;
			}
			if (this.npcState.NPCSTATE == npc_State.IS.PAIN)
			{
				return;
			}
			this.setNpcState(npc_State.IS.PAIN);
			this.npcAttacker = hitType;
			this.npcAggroTarget = Attacker;
			this.INFLICTOR = this.getInflictor(hitType);
			this.npcPainPushDir = this.npcMovement.Agent.transform.up;
			this.npcMovement.moveModel.isKinematic = false;
			this.setIsKinematicForAnim(false);
			this.npc_SetPainType();
			base.StartCoroutine(this.pushBone(this.npc_Rigidbodies[0], this.npcMovement.Agent.transform.up));
		}
		else
		{
			if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
			{
				if (Application.isEditor)
				{
					Debug.Log(dColl.collider.name + " hit a dead npc");
				}
				if (dColl.rigidbody != null)
				{
					dColl.rigidbody.AddForceAtPosition(Vector3.up * -8500f, dColl.point);
				}
				return;
			}
			// Everything pending is stopped and the NPC enters PAIN before the damage is known, so
			// the hit interrupts charges, melees and think ticks.
			this.damage = 0f;
			this.npcAggroTarget = 0;
			this.GO_StopAllCoroutines();
			this.setNpcState(npc_State.IS.PAIN);
			this.posOfSworDmgForce = this.npcMovement.moveModel.transform.position;
			this.INFLICTOR = this.getInflictor(hitType);
			this.modRigidBodies(this.npcBaseDrag);
			switch (Attacker)
			{
			case 1:
			case 2:
				// Base damage comes from the distance between the attacker's body and the collider
				// that was hit, plus the attacker's sword perk.
				if (Attacker == 1)
				{
					this.pdist = Vector3.Distance(game_Manager.p1RB.position, dColl.collider.transform.position);
					this.damage = this.calcSwordDamage(this.pdist, Attacker);
				}
				if (Attacker == 2)
				{
					this.pdist = Vector3.Distance(game_Manager.p2RB.position, dColl.collider.transform.position);
					this.damage = this.calcSwordDamage(this.pdist, Attacker);
				}
				this.damage += Profile.Instance.perk_getSwordLevelPower(Attacker);
				// Damage-plunges replace the sword value with 0.72 per unit of distance, capped at
				// 3.5: 3 units gives 2.16 and 6 units gives 3.5.
				if (this.INFLICTOR == e.AA.DAMAGEPLUNGE)
				{
					if (Attacker == 1)
					{
						this.damage = Mathf.Clamp((Vector3.Distance(game_Manager.p1RB.position, dColl.collider.transform.position) * 0.72f), 0f, 3.5f);
					}

					if (Attacker == 2)
					{
						this.damage = Mathf.Clamp((Vector3.Distance(game_Manager.p2RB.position, dColl.collider.transform.position) * 0.72f), 0f, 3.5f);
					}
				}
				switch (hitType)
				{
				// Stingers multiply by 1.65 and plain plunges deal 0 but still cause pain and
				// knockback; after this come ecto scaling and the doubling for vulnerable PMASTER.
				case e.AT.P1_STINGER:
				case e.AT.P2_STINGER:
					this.damage *= 1.65f;
					break;
				case e.AT.P1_PLUNGE:
				case e.AT.P2_PLUNGE:
					this.damage = 0f;
					break;
				}
				if (canCharge && this.damage > 0f && isEcto)
				{
					this.damage *= Profile.Instance.ectoPower;
				}
				this.npcAttacker = hitType;
				this.npcAggroTarget = Attacker;
				if (this.npcState.NPCTYPE == npc_State.TYPE.PMASTER && this.isVULNERABLE)
				{
					this.damage *= 2f;
				}
				switch (this.npcState.NPCTYPE)
				{
				// Scarabs only get a player-push reaction; no health is subtracted on this path.
				case npc_State.TYPE.SCARABEUS:
					this.PAINTYPE = npc_Self.PTYPE.PLAYERPUSH;
					this.npc_Pain(dColl.rigidbody);
					break;
				default:
					this.npc_SetPainType();
					// The attacker's position is lifted to the hit body's height, so the push
					// direction is horizontal from attacker to body.
					if (Attacker == 1)
					{
						this.dpCalc = game_Manager.PLAYER1.transform.position;
						this.dpCalc.y = dColl.rigidbody.transform.position.y;
						this.npcPainPushDir = (dColl.rigidbody.transform.position - this.dpCalc).normalized;
					}
					if (Attacker == 2)
					{
						this.dpCalc = game_Manager.PLAYER2.transform.position;
						this.dpCalc.y = dColl.rigidbody.transform.position.y;
						this.npcPainPushDir = (dColl.rigidbody.transform.position - this.dpCalc).normalized;
					}
					// REDHAND and PMASTER take damage with no knockback velocity; all others get
					// the sword push.
					switch (this.npcState.NPCTYPE)
					{
					case npc_State.TYPE.REDHAND:
					case npc_State.TYPE.PMASTER:
						base.StartCoroutine(this.inflictDamageSwordAndCont(this.npcPainPushDir, dColl, hitType, false, Attacker));
						break;
					case npc_State.TYPE.SQUIDBOSS:
						base.StartCoroutine(this.inflictDamageSwordAndCont(this.npcPainPushDir, dColl, hitType, true, Attacker));
						break;
					default:
						base.StartCoroutine(this.inflictDamageSwordAndCont(this.npcPainPushDir, dColl, hitType, true, Attacker));
						break;
					}
					break;
				}
				break;
			default:
				if (Application.isEditor)
				{
					Debug.Log("!!!!! invalid swordDamage attacker: " + Attacker);
				}
				break;
			}
			// Hits from closer than 1.2 units play the close-hit sound; REDHAND and PMASTER always
			// play their second pain sound.
			if (this.pdist < 1.2f)
			{
				switch (this.npcState.NPCTYPE)
				{
				case npc_State.TYPE.REDHAND:
				case npc_State.TYPE.PMASTER:
					this.npcSfx.nsPlay(npc_sfx.NSF.SFX_PAIN2);
					break;
				default:
					this.npcSfx.nsPlay(npc_sfx.NSF.SFX_CLOSEHIT);
					break;
				}
			}
			else
			{
				switch (this.npcState.NPCTYPE)
				{
				case npc_State.TYPE.REDHAND:
				case npc_State.TYPE.PMASTER:
					this.npcSfx.nsPlay(npc_sfx.NSF.SFX_PAIN2);
					break;
				default:
					this.npcSfx.nsPlay(npc_sfx.NSF.SFX_PAIN);
					break;
				}
			}
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.PMASTER:
				MouseLookY.screenShake(0f);
				break;
			}
		}
	}

	/// <summary>
	/// Ignored before initialisation. A dead body is pushed 8500 away from the bomb. Otherwise
	/// fixed wave damage is booked to player 1 only when attacker is 1 and to player 2 otherwise,
	/// pushed from the bomb toward the hit collider and resolved after the next physics step. Armor
	/// is not consulted.
	/// </summary>
	public void npc_WaveDamage(Vector3 collPos, Vector3 waveBombPos, int attacker, Collider dColl)
	{
		if (!this.isINITED)
		{
			return;
		}
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			this.npcMovement.moveModel.AddForce((this.npcMovement.moveModel.transform.position - waveBombPos).normalized * 8500f);
			return;
		}
		this.npcAggroTarget = attacker;
		this.npcAttacker = (attacker == 1) ? e.AT.P1_WAVE : e.AT.P2_WAVE;
		this.damage = game_Manager.waveBombDamage;
		this.npcSfx.nsPlay(npc_sfx.NSF.SFX_PAIN);
		this.INFLICTOR = e.AA.WAVE;
		this.npc_SetPainType();
		this.npcPainPushDir = (dColl.transform.position - waveBombPos).normalized;
		this.waveBhitRB = dColl.GetComponent<Rigidbody>();
		base.StartCoroutine(this.inflictDamageWaveBombAndCont(this.npcPainPushDir, this.waveBhitRB, attacker));
	}

	public float npc_stakeDmgReduction(float dmg)
	{
		return dmg * this.npc_bulletDamageModifier;
	}

	/// <summary>
	/// Returns true, meaning the hit is absorbed, whenever isArmored is set, even with no armor
	/// component. For attackers 1 and 2 the sword formula plus perk is taken from armorHealth: 15
	/// armor hit for 9.6 leaves 5.4, and the next such hit breaks it, still absorbed. Other
	/// attacker ids only play the armor hit effect, so only swords wear armor down.
	/// </summary>
	public bool isArmor(e.AA atType, int Attacker, Transform nTr)
	{
		if (this.isArmored)
		{
			if (this.npcArmor != null)
			{
				if (Attacker == 1 || Attacker == 2)
				{
					if (Attacker == 1)
					{
						this.aDmgCalc = this.calcSwordDamage(Vector3.Distance(game_Manager.p1RB.position, nTr.position), Attacker);
					}
					if (Attacker == 2)
					{
						this.aDmgCalc = this.calcSwordDamage(Vector3.Distance(game_Manager.p2RB.position, nTr.position), Attacker);
					}
					this.aDmgCalc += Profile.Instance.perk_getSwordLevelPower(Attacker);
					// A total of zero or less also strips the armor outright.
					if (this.aDmgCalc > 0f)
					{
						this.aDmgCalc = this.armorHealth - this.aDmgCalc;
						if (this.aDmgCalc > 0f)
						{
							this.armorHealth = this.aDmgCalc;
						}
						else
						{
							this.armorHealth = 0f;
							this.isArmored = false;
						}
					}
					else
					{
						this.armorHealth = 0f;
						this.isArmored = false;
					}
					if (this.isArmored)
					{
						this.npcArmor.OnHit(atType);
					}
					else
					{
						this.npcArmor.breakArmorFx();
					}
					this.updateHealthBars(Attacker);
				}
				else
				{
					this.npcArmor.OnHit(atType);
				}
			}
			return true;
		}
		return false;
	}

	public void npc_StakeDamage()
	{
	}

	/// <summary>
	/// Entry for grenade and stake collisions, judged by the collider recorded as thisCollider in
	/// the first contact. Dead bodies are pushed back, armor absorbs any hit, and grenades deal
	/// fixed damage. Stakes either deal damage with a tint or, with probability npc_painChance,
	/// stagger the NPC and resolve the damage after the next physics step.
	/// </summary>
	public void npc_Damage(Collision dColl)
	{
		if (!this.isINITED)
		{
			return;
		}
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			if (Application.isEditor)
			{
				Debug.Log(dColl.rigidbody.name + " hit a dead npc");
			}
			if (dColl.contacts != null)
			{
				dColl.rigidbody.AddForceAtPosition(dColl.relativeVelocity.normalized * -8500f, dColl.contacts[0].point);
			}
			return;
		}
		if (this.isArmor(e.AA.GUN, -10, base.transform))
		{
			return;
		}
		this.damage = 0f;
		this.npcAggroTarget = 0;
		this.atker = 0;
		// Layer 25 colliders are handled by tag as grenades: fixed grenadeDamage, booked as the
		// sawblade attack type, with no pain state.
		if (dColl.contacts[0].thisCollider.gameObject.layer == 25)
		{
			switch (dColl.contacts[0].thisCollider.gameObject.tag)
			{
			case "Grenade1":
				this.damage = game_Manager.grenadeDamage;
				this.npcAttacker = e.AT.P1_SAWBLADE;
				this.npcAggroTarget = 1;
				this.atker = 1;
				break;
			case "Grenade2":
				this.damage = game_Manager.grenadeDamage;
				this.npcAttacker = e.AT.P2_SAWBLADE;
				this.npcAggroTarget = 2;
				this.atker = 2;
				break;
			default:
				if (Application.isEditor)
				{
					Debug.Log("!!!Damage from unhandled TAG: " + dColl.contacts[0].thisCollider.gameObject.tag);
				}
				break;
			}
			this.npcSfx.nsPlay(npc_sfx.NSF.SFX_PAIN);
			if (this.npc_isDamageCausedDeath(this.damage))
			{
				this.npc_Death(dColl.rigidbody, this.npcAttacker, this.atker);
			}
		}
		else
		{
			sfx.Instance.impactSfx("npc", dColl.contacts[0].point, 5f, dColl.contacts[0].normal);
			sfx.Instance.decalSfx(dColl);
			if (Random.value > this.npc_painChance)
			{
				switch (dColl.contacts[0].thisCollider.gameObject.tag)
				{
				case "pStake1":
					// PMASTER counts stake hits only on this no-stagger path and only outside its
					// vulnerable phase.
					if (this.npcState.NPCTYPE == npc_State.TYPE.PMASTER && !this.isVULNERABLE)
					{
						this.bulletHitCount++;
					}
					this.npcDCollDamage = dColl.contacts[0].thisCollider.GetComponent<Player_pStake>().bulletPower;
					// Stake damage is node damage × power + power² / 5, so node damage 3 and power
					// 2 give 6 + 0.8 = 6.8 before the gun perk. Ecto shots then multiply by
					// ectoPower and others by npc_bulletDamageModifier.
					this.damage = game_Manager.gm.perk_getStakeNodeDamage(1) * this.npcDCollDamage + (this.npcDCollDamage * this.npcDCollDamage) / 5f;
					this.damage += Profile.Instance.perk_getGunLevelPower(1);
					if (dColl.contacts[0].thisCollider.GetComponent<Player_pStake>().isEcto)
					{
						this.damage *= Profile.Instance.ectoPower;
					}
					else
					{
						this.damage = this.npc_stakeDmgReduction(this.damage);
					}
					// Power above 1 counts as a charged shot, upgraded to the locked variant when
					// this player has the NPC locked.
					if (this.npcDCollDamage > 1f)
					{
						this.npcAttacker = e.AT.P1_CHARGEDGUN;
						if (this.isLockedByP1)
						{
							this.npcAttacker = e.AT.P1_LOCKED_CHARGEDGUN;
						}
					}
					else
					{
						this.npcAttacker = e.AT.P1GUN;
					}
					this.npcAggroTarget = 1;
					this.atker = 1;
					this.setPainColor(true);
					base.StartCoroutine(this.waitPainColor());
					break;
				case "pStake2":
					if (this.npcState.NPCTYPE == npc_State.TYPE.PMASTER && !this.isVULNERABLE)
					{
						this.bulletHitCount++;
					}
					this.npcDCollDamage = dColl.contacts[0].thisCollider.GetComponent<Player_pStake>().bulletPower;
					this.damage = game_Manager.gm.perk_getStakeNodeDamage(2) * this.npcDCollDamage + (this.npcDCollDamage * this.npcDCollDamage) / 5f;
					this.damage += Profile.Instance.perk_getGunLevelPower(2);
					if (dColl.contacts[0].thisCollider.GetComponent<Player_pStake>().isEcto)
					{
						this.damage *= Profile.Instance.ectoPower;
					}
					else
					{
						this.damage = this.npc_stakeDmgReduction(this.damage);
					}
					if (this.npcDCollDamage > 1f)
					{
						this.npcAttacker = e.AT.P2_CHARGEDGUN;
						if (this.isLockedByP2)
						{
							this.npcAttacker = e.AT.P2_LOCKED_CHARGEDGUN;
						}
					}
					else
					{
						this.npcAttacker = e.AT.P2GUN;
					}
					this.npcAggroTarget = 2;
					this.atker = 2;
					this.setPainColor(true);
					base.StartCoroutine(this.waitPainColor());
					break;
				default:
					if (Application.isEditor)
					{
						Debug.Log("!!!Damage from unhandled TAG: " + dColl.contacts[0].thisCollider.gameObject.tag);
					}
					break;
				}
				this.npcSfx.nsPlay(npc_sfx.NSF.SFX_PAIN);
				if (this.npc_isDamageCausedDeath(this.damage))
				{
					this.npc_Death(dColl.rigidbody, this.npcAttacker, this.atker);
				}
				return;
			}
			// Stagger path: everything is stopped and PAIN entered before the damage is computed
			// again the same way.
			this.GO_StopAllCoroutines();
			this.setNpcState(npc_State.IS.PAIN);
			this.posOfSworDmgForce = this.npcMovement.moveModel.transform.position;
			this.modRigidBodies(this.npcBaseDrag);
			switch (dColl.contacts[0].thisCollider.gameObject.tag)
			{
			case "pStake1":
				this.npcDCollDamage = dColl.contacts[0].thisCollider.GetComponent<Player_pStake>().bulletPower;
				this.damage = game_Manager.gm.perk_getStakeNodeDamage(1) * this.npcDCollDamage + (this.npcDCollDamage * this.npcDCollDamage) / 5f;
				this.damage += Profile.Instance.perk_getGunLevelPower(1);
				if (dColl.contacts[0].thisCollider.GetComponent<Player_pStake>().isEcto)
				{
					this.damage *= Profile.Instance.ectoPower;
				}
				else
				{
					this.damage = this.npc_stakeDmgReduction(this.damage);
				}
				if (this.npcDCollDamage > 1f)
				{
					this.npcAttacker = e.AT.P1_CHARGEDGUN;
					if (this.isLockedByP1)
					{
						this.npcAttacker = e.AT.P1_LOCKED_CHARGEDGUN;
					}
				}
				else
				{
					this.npcAttacker = e.AT.P1GUN;
				}
				this.npcAggroTarget = 1;
				this.pdist = Vector3.Distance(dColl.rigidbody.transform.position, game_Manager.PLAYER1.transform.position);
				if (this.pdist < 1.2f)
				{
					this.npcSfx.nsPlay(npc_sfx.NSF.SFX_CLOSEHIT);
				}
				else
				{
					this.npcSfx.nsPlay(npc_sfx.NSF.SFX_PAIN);
				}
				// Scarabs and worms only get a push; no health is subtracted on this path.
				switch (this.npcState.NPCTYPE)
				{
				case npc_State.TYPE.SCARABEUS:
				case npc_State.TYPE.WORM:
					this.PAINTYPE = npc_Self.PTYPE.PLAYERPUSH;
					this.npc_Pain(dColl.rigidbody);
					break;
				default:
					this.INFLICTOR = e.AA.GUN;
					this.npc_SetPainType();
					this.npcPainPushDir = (dColl.rigidbody.transform.position - game_Manager.PLAYER1.transform.position).normalized;
					base.StartCoroutine(this.inflictDamageStakeAndCont(this.npcPainPushDir, dColl, 1));
					break;
				}
				break;
			case "pStake2":
				this.npcDCollDamage = dColl.contacts[0].thisCollider.GetComponent<Player_pStake>().bulletPower;
				this.damage = game_Manager.gm.perk_getStakeNodeDamage(2) * this.npcDCollDamage + (this.npcDCollDamage * this.npcDCollDamage) / 5f;
				this.damage += Profile.Instance.perk_getGunLevelPower(2);
				if (dColl.contacts[0].thisCollider.GetComponent<Player_pStake>().isEcto)
				{
					this.damage *= Profile.Instance.ectoPower;
				}
				else
				{
					this.damage = this.npc_stakeDmgReduction(this.damage);
				}
				if (this.npcDCollDamage > 1f)
				{
					this.npcAttacker = e.AT.P2_CHARGEDGUN;
					if (this.isLockedByP2)
					{
						this.npcAttacker = e.AT.P2_LOCKED_CHARGEDGUN;
					}
				}
				else
				{
					this.npcAttacker = e.AT.P2GUN;
				}
				this.npcAggroTarget = 2;
				this.pdist = Vector3.Distance(dColl.rigidbody.transform.position, game_Manager.PLAYER2.transform.position);
				if (this.pdist < 1.2f)
				{
					this.npcSfx.nsPlay(npc_sfx.NSF.SFX_CLOSEHIT);
				}
				else
				{
					this.npcSfx.nsPlay(npc_sfx.NSF.SFX_PAIN);
				}
				switch (this.npcState.NPCTYPE)
				{
				case npc_State.TYPE.SCARABEUS:
				case npc_State.TYPE.WORM:
					this.PAINTYPE = npc_Self.PTYPE.PLAYERPUSH;
					this.npc_Pain(dColl.rigidbody);
					break;
				default:
					this.INFLICTOR = e.AA.GUN;
					this.npc_SetPainType();
					this.npcPainPushDir = (dColl.rigidbody.transform.position - game_Manager.PLAYER2.transform.position).normalized;
					base.StartCoroutine(this.inflictDamageStakeAndCont(this.npcPainPushDir, dColl, 2));
					break;
				}
				break;
			// An unknown tag only sets damage to 1 and the attacker to NONE; no reaction or damage
			// step is started.
			default:
				this.npcAttacker = e.AT.NONE;
				this.damage = 1f;
				break;
			}
		}
	}

	private IEnumerator waitPainColor()
	{
		yield return new WaitForSeconds(this.npc_PainTime);
		this.setPainColor(false);
		yield break;
	}

	/// <summary>
	/// Waits for the next FixedUpdate so forces land in the physics step after PAIN made moveModel
	/// non-kinematic. It pushes and spins moveModel only when addPainVelo is set, then resolves
	/// death or pain. A missing rigidbody only logs and pauses the editor.
	/// </summary>
	private IEnumerator inflictDamageSwordAndCont(Vector3 dDir, RaycastHit dRb, e.AT htype, bool addPainVelo, int atId)
	{
		yield return new WaitForFixedUpdate();
		if (this.npcState.NPCSTATE != npc_State.IS.DEATH)
		{
			if (dRb.rigidbody == null)
			{
				if (Application.isEditor)
				{
					Debug.Log("dRb was null : " + dRb.collider.name + " tag: " + dRb.collider.tag);
				}
				if (Application.isEditor)
				{
					Debug.Break();
				}
			}
			// With npcSwordPainVelocityMagn 30 a normal hit applies acceleration 30 at the hit
			// point and a plain plunge 120.
			if (!this.npcMovement.moveModel.isKinematic && addPainVelo)
			{
				if (this.npcSwordPainVelocityMagn > 1f)
				{
					switch (htype)
					{
					case e.AT.P1_PLUNGE:
					case e.AT.P2_PLUNGE:
						this.npcMovement.moveModel.AddForceAtPosition(dDir * (this.npcSwordPainVelocityMagn * 4f), dRb.point, ForceMode.Acceleration);
						break;
					default:
						this.npcMovement.moveModel.AddForceAtPosition(dDir * this.npcSwordPainVelocityMagn, dRb.point, ForceMode.Acceleration);
						break;
					}
				}
				if (this.npcSwordPainAngularPower > 0f)
				{
					if (Random.value > 0.5f)
					{
						this.npcMovement.moveModel.angularVelocity += Vector3.left;
					}
					else
					{
						this.npcMovement.moveModel.angularVelocity += Vector3.right;
					}
					this.npcMovement.moveModel.angularVelocity *= this.npcSwordPainAngularPower;
				}
			}
			this.afterDmgInflicted(dRb.rigidbody, atId);
		}
		yield break;
	}

	/// <summary>
	/// After the next physics step it accelerates both the hit body and, when free, moveModel along
	/// the push direction, then resolves death or pain.
	/// </summary>
	private IEnumerator inflictDamageWaveBombAndCont(Vector3 sDir, Rigidbody sRb, int attId)
	{
		yield return new WaitForFixedUpdate();
		sRb.AddForce(sDir * this.npcPainVelocityMagn, ForceMode.Acceleration);
		if (!this.npcMovement.moveModel.isKinematic)
		{
			this.npcMovement.moveModel.AddForce(sDir * this.npcPainVelocityMagn, ForceMode.Acceleration);
		}
		this.afterDmgInflicted(sRb, attId);
		yield break;
	}

	/// <summary>
	/// Same as the wave step but applied at the first contact point of the stake collision.
	/// </summary>
	private IEnumerator inflictDamageStakeAndCont(Vector3 sDir, Collision sColl, int attId)
	{
		yield return new WaitForFixedUpdate();
		sColl.rigidbody.AddForceAtPosition(sDir * this.npcPainVelocityMagn, sColl.contacts[0].point, ForceMode.Acceleration);
		if (!this.npcMovement.moveModel.isKinematic)
		{
			this.npcMovement.moveModel.AddForceAtPosition(sDir * this.npcPainVelocityMagn, sColl.contacts[0].point, ForceMode.Acceleration);
		}
		this.afterDmgInflicted(sColl.rigidbody, attId);
		yield break;
	}

	/// <summary>
	/// Resolves the delayed damage paths: the death check runs first and also reports damage for
	/// scoring. Otherwise FLAILDRAG reacts on the hit body, PAINDRAG stores it for
	/// npc_AddForcePainDrag, and other types run the timed pain.
	/// </summary>
	private void afterDmgInflicted(Rigidbody afRB, int attackerId)
	{
		if (this.npc_isDamageCausedDeath(this.damage))
		{
			this.npc_Death(afRB, this.npcAttacker, attackerId);
		}
		else
		{
			switch (this.PAINTYPE)
			{
			case npc_Self.PTYPE.FLAILDRAG:
				this.npc_Pain(afRB);
				break;
			case npc_Self.PTYPE.PAINDRAG:
				this.painDragRB = afRB;
				this.npc_Pain();
				break;
			default:
				this.npc_Pain();
				break;
			}
		}
	}

	/// <summary>
	/// After the wait moveModel is pinned again unless isKinematic, and pain ends.
	/// </summary>
	private IEnumerator npc_simplePain(float spWait)
	{
		yield return new WaitForSeconds(spWait);
		if (!this.isKinematic)
		{
			this.npcMovement.moveModel.isKinematic = true;
		}
		this.npc_PainEnd();
		yield break;
	}

	private IEnumerator inflictStakeDamage(Vector3 sDir, Rigidbody sRb)
	{
		yield return new WaitForFixedUpdate();
		sRb.AddForce(sDir, ForceMode.Impulse);
		yield break;
	}

	public void npc_pushedByPlayer(Rigidbody pbp)
	{
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH || this.npcState.NPCSTATE == npc_State.IS.PAIN)
		{
			return;
		}
		this.PAINTYPE = npc_Self.PTYPE.PLAYERPUSH;
		this.npc_Pain(pbp);
	}

	/// <summary>
	/// Explosion-style pain on moveModel once the init counter is 1; otherwise it retries every
	/// 0.001 s through waitForInit2.
	/// </summary>
	public void npc_genericPain()
	{
		if (this.npcInitCounter == 1)
		{
			this.PAINTYPE = npc_Self.PTYPE.EXPLO;
			this.npc_Pain(this.npcMovement.moveModel);
		}
		else
		{
			base.StartCoroutine("waitForInit2", 0.001f);
		}
	}

	private IEnumerator waitForInit2(float wait)
	{
		yield return new WaitForSeconds(wait);
		this.npc_genericPain();
		yield break;
	}

	/// <summary>
	/// After the next physics step it gives the other collider's body a velocity change of half
	/// npcPainVelocityMagn along the reversed contact normal; SKULL1 skips this.
	/// </summary>
	private IEnumerator inflictFlailForce(Collision iColl)
	{
		yield return new WaitForFixedUpdate();
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SKULL1:
			break;
		default:
			this.npcPainPushDir = iColl.contacts[0].normal * -1f;
			this.npcPainPushDir *= this.npcPainVelocityMagn / 2f;
			iColl.contacts[0].otherCollider.GetComponent<Rigidbody>().AddForce(this.npcPainPushDir, ForceMode.VelocityChange);
			break;
		}
		yield break;
	}

	/// <summary>
	/// Every listed inflictor picks BLAST when a move model exists and PUNCH otherwise; any other
	/// inflictor leaves PAINTYPE as it was.
	/// </summary>
	private void npc_SetPainType()
	{
		switch (this.INFLICTOR)
		{
		case e.AA.WAVE:
		case e.AA.GUN:
			if (this.npcMovement.s_MoveModel != null)
			{
				this.PAINTYPE = npc_Self.PTYPE.BLAST;
			}
			else
			{
				this.PAINTYPE = npc_Self.PTYPE.PUNCH;
			}
			break;
		case e.AA.PLUNGE:
		case e.AA.SCISSOR:
		case e.AA.SWORD:
		case e.AA.DAMAGEPLUNGE:
			if (this.npcMovement.s_MoveModel != null)
			{
				this.PAINTYPE = npc_Self.PTYPE.BLAST;
			}
			else
			{
				this.PAINTYPE = npc_Self.PTYPE.PUNCH;
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Bosses use the shared boss bar, hidden once health reaches 0. Non-bosses write player pid's
	/// bar only for pid 1 or 2, showing the armor bar while armored and locked, and hiding and
	/// emptying it once the armor is gone.
	/// </summary>
	public void updateHealthBars(int pid)
	{
		if (this.isBoss)
		{
			if (this.npc_Health <= 0f)
			{
				MouseLookY.Instance.bossHealthBar.gameObject.SetActive(false);
			}
			else
			{
				MouseLookY.Instance.bossHealthBar.updateHealth(this.npcBaseHealth, this.npc_Health);
			}
		}
		else if (pid == 1 || pid == 2)
		{
			game_Manager.pNpcBar[pid].updateHealth(this.npcBaseHealth, this.npc_Health);
			if (this.isArmored)
			{
				if (this.isLockedByP1 || this.isLockedByP2)
				{
					game_Manager.pNpcBar[pid].setArmorBar(true);
					game_Manager.pNpcBar[pid].updateArmor(this.npcBaseArmorHealth, this.armorHealth);
				}
			}
			else
			{
				if (game_Manager.pNpcBar[pid].armorR.enabled)
				{
					game_Manager.pNpcBar[pid].setArmorBar(false);
				}
				game_Manager.pNpcBar[pid].updateArmor(1f, 0f);
			}
		}
	}

	/// <summary>
	/// Books the damage for scoring before any change, so the attempted amount is credited. A
	/// locked non-boss already under the fatality threshold is forced to a fatality with damage
	/// 1000. A survivor keeps the new health, and a kill sets health to 0 and returns true.
	/// </summary>
	public bool npc_isDamageCausedDeath(float damageT)
	{
		this.npc_OnDamageDealt(damageT, this.npcAttacker);
		if (this.isLockedByP1 || this.isLockedByP2)
		{
			if (this.npc_Health < game_Manager.fatality_npcHealth && !this.isBoss)
			{
				this.isFatality = true;
				damageT = 1000f;
			}
		}
		// With 12 health and 5 damage the NPC survives on 7; with a threshold of 10 the locking
		// player is then offered a fatality.
		this.tmh = this.npc_Health - damageT;
		if (this.tmh > 0f)
		{
			this.npc_Health = this.tmh;
			if (this.isLockedByP1)
			{
				this.updateHealthBars(1);
				if (!this.isBoss)
				{
					if (this.npc_Health < game_Manager.fatality_npcHealth)
					{
						game_Manager.p1Items.playerWalk.enableFatality(true);
					}
				}
			}
			if (this.isLockedByP2)
			{
				this.updateHealthBars(2);
				if (!this.isBoss)
				{
					if (this.npc_Health < game_Manager.fatality_npcHealth)
					{
						game_Manager.p2Items.playerWalk.enableFatality(true);
					}
				}
			}
			return false;
		}
		// The code is LOCKED_SWORDED only when health before the killing blow was already under
		// the threshold and the blow was a locked sword.
		if (this.npc_Health < game_Manager.fatality_npcHealth)
		{
			switch (this.npcAttacker)
			{
			case e.AT.P1_LOCK_SWORD:
			case e.AT.P2_LOCK_SWORD:
				this.fatalityCode = e.F.LOCKED_SWORDED;
				break;
			default:
				this.fatalityCode = e.F.NONE;
				break;
			}
		}
		this.npc_Health = 0f;
		return true;
	}

	/// <summary>
	/// Physical pain reactions on a given body after stopping everything. Radius 0 makes
	/// AddExplosionForce apply the full force regardless of distance. Explosions get force 200 and
	/// a 1 s wait, player pushes force 300 and npc_PainTime; any other type does nothing here.
	/// </summary>
	private void npc_Pain(Rigidbody pRB)
	{
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			return;
		}
		this.GO_StopAllCoroutines();
		this.npcMovement.ClearAndStop();
		switch (this.PAINTYPE)
		{
		case npc_Self.PTYPE.EXPLO:
			this.npcMovement.npcSetWalkType(npc_movement.WTYPE.FOLLOWBODY);
			pRB.AddExplosionForce(200f, base.transform.position, 0f, 1.6f);
			base.StartCoroutine("genericPainWait", 1f);
			break;
		case npc_Self.PTYPE.PLAYERPUSH:
			this.npcMovement.npcSetWalkType(npc_movement.WTYPE.FOLLOWBODY);
			pRB.AddExplosionForce(300f, base.transform.position, 0f, 1.1f);
			base.StartCoroutine("genericPainWait", this.npc_PainTime);
			break;
		}
	}

	/// <summary>
	/// Timed pain by PAINTYPE. Blast-like types follow the ragdoll (except REDHAND and PMASTER) and
	/// end after npc_PainTime for guns and waves, a random sword time for swords and scissors, and
	/// 0.72 s for plunges. PUNCH starts the step loop directly and schedules no end here.
	/// </summary>
	private void npc_Pain()
	{
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			return;
		}
		switch (this.PAINTYPE)
		{
		case npc_Self.PTYPE.PUNCH:
			this.npcMovement.ClearAndStop();
			this.npc_PainStep();
			break;
		case npc_Self.PTYPE.BLAST:
		case npc_Self.PTYPE.SPIN:
		case npc_Self.PTYPE.PAINDRAG:
			this.npcMovement.ClearAndStop();
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.REDHAND:
			case npc_State.TYPE.PMASTER:
				break;
			default:
				this.npcMovement.npcSetWalkType(npc_movement.WTYPE.FOLLOWBODY);
				break;
			}
			this.npcBlastDrag = 0.05f;
			switch (this.INFLICTOR)
			{
			case e.AA.GUN:
				base.StartCoroutine("genericPainWait", this.npc_PainTime);
				break;
			case e.AA.WAVE:
				base.StartCoroutine("genericPainWait", this.npc_PainTime);
				break;
			case e.AA.SCISSOR:
			case e.AA.SWORD:
				base.StartCoroutine("genericPainWait", Random.Range(this.npc_SwordPainTimeMin, this.npc_SwordPainTimeMax));
				break;
			case e.AA.PLUNGE:
			case e.AA.DAMAGEPLUNGE:
				base.StartCoroutine("genericPainWait", 0.72f);
				break;
			default:
				if (Application.isEditor)
				{
					Debug.Log("INFLICTOR: " + this.INFLICTOR.ToString() + " not implemented yet");
				}
				break;
			}
			break;
		case npc_Self.PTYPE.SOFTBLAST:
			this.npcMovement.ClearAndStop();
			this.npcMovement.npcSetWalkType(npc_movement.WTYPE.FOLLOWBODY);
			this.npcBlastDrag = 0.05f;
			base.StartCoroutine("genericPainWaitThenStep", this.npc_PainTime / 2f);
			break;
		// MELEEJUMP cancels any charge, jumps at the next physics step and starts the pain step
		// after half npc_MeleeTime.
		case npc_Self.PTYPE.MELEEJUMP:
			this.setProjectileCharge(false);
			this.npcMovement.ClearAndStop();
			this.npcMovement.npcSetWalkType(npc_movement.WTYPE.FOLLOWBODY);
			this.npcBlastDrag = 0.05f;
			base.StartCoroutine(this.npc_meleeJump());
			base.StartCoroutine("genericPainWaitThenStep", this.npc_MeleeTime / 2f);
			break;
		case npc_Self.PTYPE.FLAILDRAG:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Jumps toward the nearer player when both are present, otherwise toward each player present,
	/// with a velocity change of (eye up + eye forward) / 3 × 60 for snakes and × 210 for others. A
	/// level forward eye gives 20 up and 20 forward for snakes, then a hand punch.
	/// </summary>
	private IEnumerator npc_meleeJump()
	{
		yield return new WaitForFixedUpdate();
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SNAKE1:
		case npc_State.TYPE.SNAKE2:
			if (game_Manager.isPLAYER1 && game_Manager.isPLAYER2)
			{
				if ( Vector3.Distance(base.transform.position, game_Manager.PLAYER1.transform.position) < Vector3.Distance(base.transform.position, game_Manager.PLAYER2.transform.position))
				{
					this.npcMovement.npcEye.LookAt(game_Manager.p1RB.position);
					this.npcMovement.moveModel.AddForce((this.npcMovement.npcEye.up + this.npcMovement.npcEye.forward) / 3f * 60f, ForceMode.VelocityChange);
					this.npc_MeleeHandPunch(1);
				}
				else
				{
					this.npcMovement.npcEye.LookAt(game_Manager.p2RB.position);
					this.npcMovement.moveModel.AddForce((this.npcMovement.npcEye.up + this.npcMovement.npcEye.forward) / 3f * 60f, ForceMode.VelocityChange);
					this.npc_MeleeHandPunch(2);
				}
			}
			else
			{
				if (game_Manager.isPLAYER1)
				{
					this.npcMovement.npcEye.LookAt(game_Manager.p1RB.position);
					this.npcMovement.moveModel.AddForce((this.npcMovement.npcEye.up + this.npcMovement.npcEye.forward) / 3f * 60f, ForceMode.VelocityChange);
					this.npc_MeleeHandPunch(1);
				}
				if (game_Manager.isPLAYER2)
				{
					this.npcMovement.npcEye.LookAt(game_Manager.p2RB.position);
					this.npcMovement.moveModel.AddForce((this.npcMovement.npcEye.up + this.npcMovement.npcEye.forward) / 3f * 60f, ForceMode.VelocityChange);
					this.npc_MeleeHandPunch(2);
				}
			}
			break;
		default:
			if (game_Manager.isPLAYER1 && game_Manager.isPLAYER2)
			{
				if (Application.isEditor)
				{
					Debug.Log("MELEEJUMP while both playrs on");
				}
				if (Vector3.Distance(base.transform.position, game_Manager.PLAYER1.transform.position) < Vector3.Distance(base.transform.position, game_Manager.PLAYER2.transform.position))
				{
					this.npcMovement.npcEye.LookAt(game_Manager.p1RB.position);
					this.npcMovement.moveModel.AddForce((this.npcMovement.npcEye.up + this.npcMovement.npcEye.forward) / 3f * 210f, ForceMode.VelocityChange);
					this.npc_MeleeHandPunch(1);
				}
				else
				{
					this.npcMovement.npcEye.LookAt(game_Manager.p2RB.position);
					this.npcMovement.moveModel.AddForce((this.npcMovement.npcEye.up + this.npcMovement.npcEye.forward) / 3f * 210f, ForceMode.VelocityChange);
					this.npc_MeleeHandPunch(2);
				}
			}
			else
			{
				if (game_Manager.isPLAYER1)
				{
					if (Application.isEditor)
					{
						Debug.Log("MELEEJUMP towards player1");
					}
					this.npcMovement.npcEye.LookAt(game_Manager.p1RB.position);
					this.npcMovement.moveModel.AddForce((this.npcMovement.npcEye.up + this.npcMovement.npcEye.forward) / 3f * 210f, ForceMode.VelocityChange);
					this.npc_MeleeHandPunch(1);
				}
				if (game_Manager.isPLAYER2)
				{
					if (Application.isEditor)
					{
						Debug.Log("MELEEJUMP towards player2");
					}
					this.npcMovement.npcEye.LookAt(game_Manager.p2RB.position);
					this.npcMovement.moveModel.AddForce((this.npcMovement.npcEye.up + this.npcMovement.npcEye.forward) / 3f * 210f, ForceMode.VelocityChange);
					this.npc_MeleeHandPunch(2);
				}
			}
			break;
		}
		yield break;
	}

	/// <summary>
	/// After the wait it schedules the pain end, 0.1 s for mermads and half npc_PainTime for
	/// others, and starts the step loop.
	/// </summary>
	private IEnumerator genericPainWaitThenStep(float gpW)
	{
		yield return new WaitForSeconds(gpW);
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.MERMAD1:
		case npc_State.TYPE.MERMAD2:
			base.StartCoroutine("genericPainWait", 0.1f);
			this.npc_PainStep();
			break;
		default:
			base.StartCoroutine("genericPainWait", this.npc_PainTime / 2f);
			this.npc_PainStep();
			break;
		}
		yield break;
	}

	private IEnumerator genericPainWait(float gpW)
	{
		yield return new WaitForSeconds(gpW);
		this.npc_PainReset();
		yield break;
	}

	/// <summary>
	/// Sets the step interval per pain type: 0.1 s for punch, 0.03 s for blast and spin, 0.05 s for
	/// the rest.
	/// </summary>
	private void npc_PainStep()
	{
		switch (this.PAINTYPE)
		{
		case npc_Self.PTYPE.PUNCH:
			base.StartCoroutine("npc_PainLoop", 0.1f);
			break;
		case npc_Self.PTYPE.BLAST:
		case npc_Self.PTYPE.SPIN:
			base.StartCoroutine("npc_PainLoop", 0.03f);
			break;
		case npc_Self.PTYPE.SOFTBLAST:
		case npc_Self.PTYPE.PAINDRAG:
			base.StartCoroutine("npc_PainLoop", 0.05f);
			break;
		case npc_Self.PTYPE.MELEEJUMP:
			base.StartCoroutine("npc_PainLoop", 0.05f);
			break;
		}
	}

	/// <summary>
	/// Started by name because npc_PainReset stops it with StopCoroutine by string. PAINDRAG
	/// applies one drag force and ends the chain, while the other listed types call npc_PainStep
	/// again and repeat until stopped.
	/// </summary>
	private IEnumerator npc_PainLoop(float pL)
	{
		yield return new WaitForSeconds(pL);
		switch (this.PAINTYPE)
		{
		case npc_Self.PTYPE.PUNCH:
			if (Application.isEditor)
			{
				Debug.Log("Punch Called");
			}
			this.npc_PainStep();
			break;
		case npc_Self.PTYPE.PAINDRAG:
			base.StartCoroutine(this.npc_AddForcePainDrag());
			break;
		case npc_Self.PTYPE.BLAST:
		case npc_Self.PTYPE.SPIN:
			this.npc_PainStep();
			break;
		case npc_Self.PTYPE.SOFTBLAST:
		case npc_Self.PTYPE.MELEEJUMP:
			this.npc_PainStep();
			break;
		}
		yield break;
	}

	private IEnumerator npc_AddForcePainDrag()
	{
		yield return new WaitForFixedUpdate();
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SKULL1:
			this.painDragRB.AddRelativeTorque(Vector3.left * 800f);
			yield break;
		}
		this.painDragRB.AddForce(this.npcPainPushDir);
		yield break;
	}

	/// <summary>
	/// Stops the step loop, restores walking (worms excepted) and base drag, and ends pain;
	/// MELEEJUMP also ends the melee, which idles and schedules a think tick before npc_PainEnd
	/// does the same.
	/// </summary>
	private void npc_PainReset()
	{
		switch (this.PAINTYPE)
		{
		case npc_Self.PTYPE.PUNCH:
			base.StopCoroutine("npc_PainLoop");
			this.npc_PainEnd();
			break;
		case npc_Self.PTYPE.BLAST:
		case npc_Self.PTYPE.SPIN:
		case npc_Self.PTYPE.PLAYERPUSH:
		case npc_Self.PTYPE.EXPLO:
		case npc_Self.PTYPE.PAINDRAG:
			base.StopCoroutine("npc_PainLoop");
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.WORM:
				break;
			default:
				this.npcMovement.npcSetWalkType(npc_movement.WTYPE.WALK);
				break;
			}
			this.modRigidBodies(this.npcBaseDrag);
			this.npcBlastDrag = this.npcBaseDrag;
			this.npc_PainEnd();
			break;
		case npc_Self.PTYPE.SOFTBLAST:
			base.StopCoroutine("npc_PainLoop");
			this.npcMovement.npcSetWalkType(npc_movement.WTYPE.WALK);
			this.npc_PainEnd();
			break;
		case npc_Self.PTYPE.MELEEJUMP:
			base.StopCoroutine("npc_PainLoop");
			this.npcMovement.npcSetWalkType(npc_movement.WTYPE.WALK);
			this.npc_MeleeEnd(0);
			this.npc_PainEnd();
			break;
		}
	}

	/// <summary>
	/// A worm dies when its pain ends. Others that are not dead go back to IDLE with PAINTYPE
	/// cleared, SQUIDBOSS releases gas 60% of the time, and the think loop restarts.
	/// </summary>
	private void npc_PainEnd()
	{
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.WORM:
			this.npc_Death(this.npcMovement.moveModel, e.AT.NONE, 0);
			return;
		}
		if (this.npcState.NPCSTATE != npc_State.IS.DEATH)
		{
			this.setNpcState(npc_State.IS.IDLE);
			this.PAINTYPE = npc_Self.PTYPE.NULL;
		}
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SQUIDBOSS:
			if (Random.value > 0.4f)
			{
				game_Manager.spawnSBGas(this.npc_FirePos.position);
			}
			break;
		}
		this.npcMovement.ClearAndStop();
		this.npc_ThinkWait(0.001f);
	}

	/// <summary>
	/// After the next physics step it pushes the given bone and schedules the worm's pain end after
	/// npc_SwordPainTimeMin.
	/// </summary>
	private IEnumerator pushBone(Rigidbody rb, Vector3 dir)
	{
		yield return new WaitForFixedUpdate();
		rb.AddForce(dir * this.npcSwordPainVelocityMagn);
		base.StartCoroutine(this.wormPainWait(this.npc_SwordPainTimeMin));
		yield break;
	}

	private IEnumerator wormPainWait(float wait)
	{
		yield return new WaitForSeconds(wait);
		this.npc_PainEnd();
		yield break;
	}

	/// <summary>
	/// Ignores a second call once dead. It updates achievements and swaps pain meshes back. A worm
	/// only swaps to its dead mesh. Other NPCs leave the living list, release locks, go limp, grow,
	/// get flung and pay out rewards, and npcDeathWait reports the death and hides the body.
	/// </summary>
	private void npc_Death(Rigidbody woundRb, e.AT attaker, int attakerId)
	{
		if (Application.isEditor)
		{
			Debug.Log(base.gameObject.name + " npc died of: " + attaker.ToString());
		}
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			if (Application.isEditor)
			{
				Debug.Log(base.gameObject.name + " received npc_Death while already npc_State.IS.DEATH");
			}
			return;
		}
		if (this.isFatality)
		{
			// Fatality kills advance one achievement counter and scissor fatalities a second one;
			// every death also advances a per-type counter.
			AchievementHandler.Instance.IncreaseAchievementProgress(2, 1);
			if (attaker == e.AT.P2_SCISSOR || attaker == e.AT.P1_SCISSOR)
			{
				AchievementHandler.Instance.IncreaseAchievementProgress(3, 1);
			}
		}
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SQUIDBOSS:
			AchievementHandler.Instance.IncreaseAchievementProgress(22, 1);
			break;
		case npc_State.TYPE.REDHAND:
			AchievementHandler.Instance.IncreaseAchievementProgress(23, 1);
			break;
		case npc_State.TYPE.PMASTER:
			AchievementHandler.Instance.IncreaseAchievementProgress(24, 1);
			break;
		default:
			AchievementHandler.Instance.IncreaseAchievementProgress(1, 1);
			break;
		}
		if (this.npcPainMesh.Length > 0)
		{
			for (this.dpm = 0; this.dpm < this.npcPainMesh.Length; this.dpm++)
			{
				this.npcPainMesh[this.dpm].enabled = false;
			}
			for (this.dpm = 0; this.dpm < this.npcMesh.Length; this.dpm++)
			{
				this.npcMesh[this.dpm].enabled = true;
			}
		}
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.WORM:
			this.setNpcState(npc_State.IS.DEATH);
			this.GO_StopAllCoroutines();
			this.npcMovement.ClearAndStop();
			this.npc_Animation.Stop();
			this.npcSfx.nsPlay(npc_sfx.NSF.SFX_DEATH);
			this.turnOffOnDeath[0].SetActive(false);
			this.npcMesh[0].enabled = false;
			this.deadWormMesh.enabled = true;
			return;
		case npc_State.TYPE.REDHAND:
			this.turnOffOnDeath[0].SetActive(false);
			this.turnOffOnDeath[1].SetActive(false);
			this.npcBossAnims.deathAnim(0);
			break;
		case npc_State.TYPE.PMASTER:
			this.npcBossAnims.deathAnim(0);
			break;
		}
		// Matches entries by the name of their parent GameObject against this object's name.
		for (this.i = 0; this.i < game_Manager.livingNpcs.Count; this.i++)
		{
			if (base.gameObject.name == game_Manager.livingNpcs[this.i].parent.gameObject.name)
			{
				game_Manager.livingNpcs.RemoveAt(this.i);
			}
		}
		if (this.isZombie)
		{
			game_Manager.zombieCount--;
		}
		this.setNpcState(npc_State.IS.DEATH);
		if (!this.isBoss)
		{
			if (this.isLockedByP1)
			{
				this.setTargetLock(0, 1);
			}
			if (this.isLockedByP2)
			{
				this.setTargetLock(0, 2);
			}
		}
		else
		{
			if (this.isLockedByP1)
			{
				this.updateHealthBars(1);
			}
			if (this.isLockedByP2)
			{
				this.updateHealthBars(2);
			}
		}
		if (this.npcHeadAnims != null && this.aDeath != null)
		{
			this.npcHeadAnims.clip = this.aDeath;
			this.npcHeadAnims.CrossFade(this.aDeath.name, 0.1f);
		}
		this.modRigidBodies(this.npcBaseDrag);
		this.GO_StopAllCoroutines();
		if (this.npcStrings.Length > 0)
		{
			for (this.tc = 0; this.tc < this.npcStrings.Length; this.tc++)
			{
				this.npcStrings[this.tc].sharedMaterial = this.zombieString;
				this.npcStrings[this.tc].enabled = false;
			}
		}
		this.npcMovement.ClearAndStop();
		this.npcMovement.setCurrentTargetType(0);
		this.npcSfx.nsPlay(npc_sfx.NSF.SFX_DEATH);
		this.setPainColor(false);
		// OnDeath is sent to every component on this GameObject, and no receiver is required.
		base.gameObject.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
		// Releases every body except the root mover and RB_helper-tagged ones, unless isKinematic
		// forces them to stay kinematic.
		this.rb_setKinematics(false);
		if (!this.isKinematic)
		{
			this.npcMovement.moveModel.isKinematic = false;
		}
		this.dcStartTime = Time.time;
		this.setProjectileChargePfx(false);
		base.StartCoroutine(this.npc_deathScale());
		// Blade kills drop resource pickups; ravens get no death fling on either path.
		switch (attaker)
		{
		case e.AT.P1_LOCK_SWORD:
		case e.AT.P2_LOCK_SWORD:
		case e.AT.P1_FREE_SWORD:
		case e.AT.P2_FREE_SWORD:
		case e.AT.P1_PLUNGE:
		case e.AT.P2_PLUNGE:
		case e.AT.P1_SCISSOR:
		case e.AT.P2_SCISSOR:
            this.npc_dropRes(attaker, attakerId, true);
            if (this.npcState.NPCTYPE != npc_State.TYPE.RAVEN)
            {
                base.StartCoroutine(this.npcDeatHighTime(woundRb));
            }
            base.StartCoroutine(this.npcDeathWait());
			break;
		default:
			if (this.npcState.NPCTYPE != npc_State.TYPE.RAVEN)
			{
				base.StartCoroutine(this.npcDeatHighTime(woundRb));
			}
			// For gun, wave and grenade kills, bosses still drop pickups. A non-boss killed by
			// player 1 or 2 adds its resource amount to that player's wasted tally and shows hud
			// text 1 instead, and a kill with no player id gives nothing.
			if (this.isBoss)
			{
				this.npc_dropRes(attaker, attakerId, false);
			}
			else if (attakerId == 1 || attakerId == 2)
			{
				Profile.Instance.currentResourcesWasted[attakerId] += this.npc_resAmount();
				if (attakerId == 1)
				{
					MouseLookY.Instance.hudTexts[1].showHudText(1);
				}
				if (attakerId == 2)
				{
					MouseLookY.Instance.hudTexts[2].showHudText(1);
				}
				if (Application.isEditor)
				{
					Debug.Log(attakerId + " just wasted: " + this.npc_resAmount());
				}
				AchievementHandler.Instance.IncreaseAchievementProgress(5, 1);
			}
			base.StartCoroutine(this.npcDeathWait());
			break;
		}
	}

	/// <summary>
	/// After the next physics step it flings moveModel by npc_DeathForcePower × deathPunchPowerMod.
	/// Fatalities and locked-sword kills fly toward the camera in slow time, and fatalities also
	/// play the dead-body particles. Other kills go straight up.
	/// </summary>
	private IEnumerator npcDeatHighTime(Rigidbody wrb)
	{
		yield return new WaitForFixedUpdate();
		this.tovCam = MouseLookY.gameCamera.transform.position - this.npcMovement.moveModel.position;
		this.tovCam = this.tovCam.normalized;
		switch (this.fatalityCode)
		{
		case e.F.LOCKED_SWORDED:
			if (this.isFatality)
			{
				MouseLookY.setSlowTime(100);
				this.npcMovement.moveModel.AddForce(this.tovCam * (this.npc_DeathForcePower * this.deathPunchPowerMod));
				this.showDeadRbs(true);
			}
			else
			{
				MouseLookY.setSlowTime(100);
				this.npcMovement.moveModel.AddForce(this.tovCam * (this.npc_DeathForcePower * this.deathPunchPowerMod));
			}
			break;
		default:
			if (this.isFatality)
			{
				MouseLookY.setSlowTime(100);
				this.npcMovement.moveModel.AddForce(this.tovCam * (this.npc_DeathForcePower * this.deathPunchPowerMod));
				this.showDeadRbs(true);
			}
			else
			{
				this.npcMovement.moveModel.AddForce(Vector3.up * (this.npc_DeathForcePower * this.deathPunchPowerMod));
			}
			break;
		}
		yield break;
	}

	/// <summary>
	/// Waits 1 s after a non-boss fatality and 2 s otherwise, then reports the death to the master
	/// or to game_Manager, with a separate code for bosses. It stops all coroutines, hides the body
	/// and plays death effects; bosses other than PMASTER also drop locks, and every boss is moved
	/// to safeHandPos.
	/// </summary>
	private IEnumerator npcDeathWait()
	{
		if (this.isFatality)
		{
			if (this.isBoss)
			{
				yield return new WaitForSeconds(2f);
			}
			else
			{
				yield return new WaitForSeconds(1f);
			}
		}
		else
		{
			yield return new WaitForSeconds(2f);
		}
		if (this.npcMaster != null)
		{
			this.npcMaster.SendMessage("MESSAGE", Ents.E.NPCKILLED);
		}
		else if (!this.isBoss)
		{
			game_Manager.gm.npcDeath(this.npcWaveId, e.SP.NONE);
		}
		else
		{
			game_Manager.gm.npcDeath(this.npcWaveId, e.SP.BOSS_DEATH);
		}
		base.StopAllCoroutines();
		this.setProjectileChargePfx(false);
		if (!this.isBoss)
		{
			this.hideNPC_n_dethFX();
		}
		else
		{
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.PMASTER:
				break;
			default:
				if (this.isLockedByP1)
				{
					this.setTargetLock(0, 1);
				}
				if (this.isLockedByP2)
				{
					this.setTargetLock(0, 2);
				}
				break;
			}
			this.hideNPC_n_dethFX();
			base.transform.position = game_Manager.safeHandPos;
		}
		yield break;
	}

	/// <summary>
	/// Non-bosses wait 1.8 to 6.5 s and then start the respawn loop; bosses never respawn.
	/// </summary>
	public void npcRespawnCall()
	{
		if (!this.isBoss)
		{
			base.StartCoroutine(this.waitRandomFirst());
		}
	}

	private IEnumerator waitRandomFirst()
	{
		yield return new WaitForSeconds(Random.Range(1.8f, 6.5f));
		this.respawnLoop();
		yield break;
	}

	/// <summary>
	/// A positive chance from shouldSpawn is compared with an integer roll of 0 to 5. Above 6 the
	/// NPC always spawns, otherwise it spawns when chance ≥ roll, so 2 spawns on rolls 0, 1 and 2,
	/// half the time. Failures retry after 0.6 to 1.2 s.
	/// </summary>
	public void respawnLoop()
	{
		this.gmSpawnChance = game_Manager.shouldSpawn();
		if (this.gmSpawnChance > 0f)
		{
			this.spawnChance = Random.Range(0, 6);
			if (this.gmSpawnChance > 6f)
			{
				game_Manager.gm.spawnZombie(this.npcIndex);
			}
			else if (this.gmSpawnChance >= this.spawnChance)
			{
				game_Manager.gm.spawnZombie(this.npcIndex);
			}
			else
			{
				if (Application.isEditor)
				{
					Debug.Log(base.gameObject.name + " not spawning yet");
				}
				base.StartCoroutine(this.waitRandom());
			}
		}
		else
		{
			base.StartCoroutine(this.waitRandom());
			if (Application.isEditor)
			{
				Debug.Log(base.gameObject.name + " not spawning yet");
			}
		}
	}

	private IEnumerator waitRandom()
	{
			yield return new WaitForSeconds(Random.Range(0.6f, 1.2f));
			this.respawnLoop();
	}

	/// <summary>
	/// Scissor fatalities drop triple with hud text 4 and other fatalities double with hud text 3,
	/// plus death effects. Boss blade kills drop double and everything else the base amount, so a
	/// scissor fatality on SKELETON1 drops 6 and a REDHAND sword kill 18.
	/// </summary>
	private void npc_dropRes(e.AT attacker, int atkId, bool isSworded)
	{
		if (this.isFatality)
		{
			if (attacker == e.AT.P1_SCISSOR || attacker == e.AT.P2_SCISSOR)
			{
				MouseLookY.Instance.hudTexts[atkId].showHudText(4);
				this.npc_dropResources(this.npc_resAmount() * 3, attacker, atkId);
			}
			else
			{
				MouseLookY.Instance.hudTexts[atkId].showHudText(3);
				this.npc_dropResources(this.npc_resAmount() * 2, attacker, atkId);
			}
			game_Manager.npcDeathFx(this.npcMovement.s_MoveModel.position, this.npcIndex, true);
		}
		else if (this.isBoss && isSworded)
		{
			MouseLookY.Instance.hudTexts[atkId].showHudText(3);
			this.npc_dropResources(this.npc_resAmount() * 2, attacker, atkId);
		}
		else
		{
			this.npc_dropResources(this.npc_resAmount(), attacker, atkId);
		}
	}

	private int npc_resAmount()
	{
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.BISHOP1:
			return 2;
		case npc_State.TYPE.BISHOP3:
			return 2;
		case npc_State.TYPE.MERMAD1:
			return 2;
		case npc_State.TYPE.MERMAD2:
			return 2;
		case npc_State.TYPE.MOUTHSPAWN:
			return 1;
		case npc_State.TYPE.MOUTHSPAWN2:
			return 2;
		case npc_State.TYPE.MUMMY1:
			return 1;
		case npc_State.TYPE.MUMMY2:
			return 2;
		case npc_State.TYPE.SKELETON1:
			return 2;
		case npc_State.TYPE.SKELETON2:
			return 2;
		case npc_State.TYPE.SKELETON3:
			return 2;
		case npc_State.TYPE.SNAKE1:
			return 2;
		case npc_State.TYPE.SNAKE2:
			return 2;
		case npc_State.TYPE.SQUID1:
			return 1;
		case npc_State.TYPE.SQUID2:
			return 2;
		case npc_State.TYPE.WIZARD1:
			return 2;
		case npc_State.TYPE.WIZARD2:
			return 2;
		case npc_State.TYPE.SQUIDBOSS:
			return 6;
		case npc_State.TYPE.REDHAND:
			return 9;
		case npc_State.TYPE.PMASTER:
			return 13;
		default:
			return 1;
		}
	}

	/// <summary>
	/// Zombies drop nothing. Each pickup is counted as in the air and spawned 0.4 units from
	/// deathFxPos in a random direction; both branches give the same spread because onUnitSphere is
	/// uniform.
	/// </summary>
	private void npc_dropResources(int res2drop, e.AT attaker, int attakrId)
	{
		if (this.isZombie)
		{
			return;
		}
		for (this.dropRes = 0; this.dropRes < res2drop; this.dropRes++)
		{
			game_Manager.gm.resInTheAirMod(1);
			if (Random.value > 0.5f)
			{
				game_Manager.spawnRes(this.deathFxPos.position - Random.onUnitSphere * 0.4f, 1, attakrId, true);
			}
			else
			{
				game_Manager.spawnRes(this.deathFxPos.position + Random.onUnitSphere * 0.4f, 1, attakrId, true);
			}
		}
	}

	public void npc_SelfDestroy()
	{
		this.GO_StopAllCoroutines();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Pushes a dead body back against the collision's relative velocity with force 8500; living
	/// NPCs ignore it.
	/// </summary>
	public void npc_pushDeadRagdoll(Collision pdr)
	{
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			if (Application.isEditor)
			{
				Debug.Log("deadragd");
			}
			this.npcMovement.moveModel.AddForce(pdr.relativeVelocity.normalized * -8500f);
		}
	}

	/// <summary>
	/// Removes an NPC that fell out of play. It reports the death only when the NPC is not already
	/// dead, since npcDeathWait reports deaths itself, and uses the minion code on boss levels.
	/// </summary>
	public void fallingDeathRemove()
	{
		base.StopAllCoroutines();
		this.npcMovement.setCurrentTargetType(0);
		this.setProjectileChargePfx(false);
		if (this.npcState.NPCSTATE != npc_State.IS.DEATH)
		{
			if (MouseLookY.isBossLevel)
			{
				game_Manager.gm.npcDeath(this.npcWaveId, e.SP.BOSS_ON_MINION_DEATH);
			}
			else
			{
				game_Manager.gm.npcDeath(this.npcWaveId, e.SP.NONE);
			}
		}
		this.hideNPC_n_dethFX();
	}

	/// <summary>
	/// PMASTER keeps its meshes and only turns its bodies inert; every other type hides, turns all
	/// bodies into kinematic layer-2 objects, hides the extra weapon and plays death effects at the
	/// move model.
	/// </summary>
	public void hideNPC_n_dethFX()
	{
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.PMASTER:
			for (this.r = 0; this.r < this.npc_Rigidbodies.Length; this.r++)
			{
				this.npc_Rigidbodies[this.r].gameObject.layer = 2;
				this.npc_Rigidbodies[this.r].isKinematic = true;
			}
			break;
		default:
			this.hideNPC(true);
			for (this.r = 0; this.r < this.npc_Rigidbodies.Length; this.r++)
			{
				this.npc_Rigidbodies[this.r].gameObject.layer = 2;
				this.npc_Rigidbodies[this.r].isKinematic = true;
			}
			if (this.xtraMeleeWeapon != null)
			{
				this.xtraMeleeWeapon.SetActive(false);
			}
			game_Manager.npcDeathFx(this.npcMovement.s_MoveModel.position, this.npcIndex, false);
			break;
		}
	}

	/// <summary>
	/// Toggles every mesh and every turnOffOnDeath object together; hiding also stops the charge
	/// particles.
	/// </summary>
	public void hideNPC(bool h)
	{
		if (h)
		{
			for (this.hid = 0; this.hid < this.npcMesh.Length; this.hid++)
			{
				this.npcMesh[this.hid].enabled = false;
			}
			for (this.hid = 0; this.hid < this.turnOffOnDeath.Length; this.hid++)
			{
				this.turnOffOnDeath[this.hid].SetActive(false);
			}
			this.setProjectileChargePfx(false);
		}
		else
		{
			for (this.hid = 0; this.hid < this.npcMesh.Length; this.hid++)
			{
				this.npcMesh[this.hid].enabled = true;
			}
			for (this.hid = 0; this.hid < this.turnOffOnDeath.Length; this.hid++)
			{
				this.turnOffOnDeath[this.hid].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Scales every body from 1 toward scaledUp over one second; Lerp clamps its factor, so after
	/// 0.5 s the scale is 1.175 and it stops at 1.35.
	/// </summary>
	private IEnumerator npc_deathScale()
	{
		this.hlTimer = Time.time;
		while (Time.time - this.hlTimer < 1f)
		{
			this.dcf = 0;
			while (this.dcf < this.npc_Rigidbodies.Length)
			{
				this.npc_Rigidbodies[this.dcf].transform.localScale = Vector3.Lerp(Vector3.one, this.scaledUp, Time.time - this.hlTimer);
				this.dcf++;
			}
			yield return 0;
		}
		yield break;
	}

	/// <summary>
	/// Only IDLE or MOVE NPCs flee, for npc_MeleeTime + 0.5 s away from that player. The flee sound
	/// plays once always and a second time 70% of the time, and the think loop restarts.
	/// </summary>
	public void npc_FleeTriggered(int playerNum)
	{
		if (!this.isINITED)
		{
			return;
		}
		switch (this.npcState.NPCSTATE)
		{
		case npc_State.IS.IDLE:
		case npc_State.IS.MOVE:
			this.setNpcState(npc_State.IS.FLEE);
			if (Random.value > 0.3f)
			{
				this.npcSfx.nsPlay(npc_sfx.NSF.SFX_FLEE);
			}
			this.npcMovement.ClearAndStop();
			this.npcMovement.FleeAway(this.npc_MeleeTime + 0.5f, playerNum);
			this.npcSfx.nsPlay(npc_sfx.NSF.SFX_FLEE);
            this.npc_ThinkWait();
            break;
		}
	}

	public void npc_FleeMoveEnd()
	{
		switch (this.npcState.NPCSTATE)
		{
		case npc_State.IS.DEATH:
			break;
		default:
			this.npc_FleeEnd();
			break;
		}
	}

	private void npc_FleeEnd()
	{
		switch (this.npcState.NPCTYPE)
		{
		default:
			this.setNpcState(npc_State.IS.IDLE);
			this.npc_ThinkWait(0f);
			break;
		}
	}

	/// <summary>
	/// REDHAND may drop twigs on a close melee trigger, 20% of the time and at most once per 6 s,
	/// and the melee still continues. After five melees in a row the count resets and this trigger
	/// only restarts thinking.
	/// </summary>
	public void npc_MeleeTriggered(int pn, npc_Self.MD td)
	{
		if (!this.isINITED)
		{
			return;
		}
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			return;
		}
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.REDHAND:
			if (td == npc_Self.MD.CLOSE)
			{
				if (Time.time - this.redhandTwigStart < 6f)
				{
					break;
				}
				if (Random.value < 0.2f)
				{
					this.redhandTwigStart = Time.time;
					this.pfc2 = game_Manager.getRTwigs();
					this.pfc2.SetActive(true);
					this.pfc2.transform.position = this.inFronOfNpc.position;
					this.pfc2.SendMessage("setProjectileId", this.npcProjectileIndex);
				}
			}
			break;
		}
		if (this.melee_AttackSpreeCount > 4)
		{
			this.melee_AttackSpreeCount = 0;
			this.npc_ThinkWait();
		}
		else
		{
			this.npc_MeleeTrigger(pn, td);
		}
	}

	/// <summary>
	/// Gates a melee in order: initialised, alive, not strafing, not charging, and able to see the
	/// player, where FORCE skips the last two and player 1000 skips the sight check. A strafe roll
	/// may replace the melee. WIZARD1 skips the melee roll, and other types then roll
	/// npc_meleeChance.
	/// </summary>
	public void npc_MeleeTrigger(int playerNum, npc_Self.MD targetDist)
	{
		if (!this.isINITED)
		{
			return;
		}
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			return;
		}
		if (this.npcMovement.isFastStrafe)
		{
			return;
		}
		if (this.npcState.isInPROJECTILECHARGE && targetDist != npc_Self.MD.FORCE)
		{
			return;
		}
		if (playerNum != 1000 && !this.isTheEyeCanSeeThisPlayer(playerNum) && targetDist != npc_Self.MD.FORCE)
		{
			return;
		}
		if (Random.value < this.npc_strafeChance && !this.npcMovement.isFastStrafe)
		{
			this.npc_OnStrafeTrigger();
			return;
		}
		if (this.npcState.NPCTYPE == npc_State.TYPE.WIZARD1)
		{
			this.do_npc_useMeleeAttack(playerNum, targetDist);
			return;
		}
		// PMASTER and MOUTHSPAWN ignore a failed melee roll; other types give up the trigger.
		if (Random.value > this.npc_meleeChance && targetDist != npc_Self.MD.FORCE)
		{
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.PMASTER:
				break;
			case npc_State.TYPE.MOUTHSPAWN:
				break;
			default:
				return;
			}
		}
		this.do_npc_useMeleeAttack(playerNum, targetDist);
	}

	private void setProjectileChargePfx(bool set)
	{
		if (this.npcProjectileChargePfx.Length == 0)
		{
			return;
		}
		for (this.smc = 0; this.smc < this.npcProjectileChargePfx.Length; this.smc++)
		{
			if (set)
			{
				this.npcProjectileChargePfx[this.smc].Play();
			}
			else
			{
				this.npcProjectileChargePfx[this.smc].Stop();
				this.npcProjectileChargePfx[this.smc].Clear();
			}
		}
	}

	/// <summary>
	/// Starts a melee wind-up from IDLE, MOVE or FLEE. It enters MELEE, stops everything, sets
	/// aggro for player numbers below 3, picks a start clip (boss clips by distance) and pins bones
	/// for animation. NPCs without melee fall back to a ranged charge.
	/// </summary>
	private void do_npc_useMeleeAttack(int playerNum, npc_Self.MD targetDist)
	{
		if (this.npc_useMeleeAttack)
		{
			switch (this.npcState.NPCSTATE)
			{
			case npc_State.IS.IDLE:
			case npc_State.IS.MOVE:
			case npc_State.IS.FLEE:
			{
					this.setNpcState(npc_State.IS.MELEE);
					this.GO_StopAllCoroutines();
					this.npcMovement.ClearAndStop();
					this.npcMovement.onMelee(targetDist);
					if (playerNum < 3)
					{
						this.npcAggroTarget = playerNum;
					}
					this.isInMeleeCharge = true;
					this.startMeleeChargeTime = Time.time;
					if (this.npcBossAnims != null)
					{
						switch (targetDist)
						{
						case npc_Self.MD.CLOSE:
							this.meleeAnimNum = Random.Range(0, this.npcBossAnims.closeMeleeStart.Length);
							if (this.npcState.NPCTYPE == npc_State.TYPE.PMASTER)
							{
								// PMASTER close melee uses indices 0 to 3. The start clip is
								// assigned before the re-pick below, so the re-pick only changes
								// the attack clip and effects chosen in npc_MeleeStart.
								this.meleeAnimNum = Random.Range(0, 4);
							}
							this.npc_Animation.clip = this.npcBossAnims.closeMeleeStart[this.meleeAnimNum];
							if (this.npcState.NPCTYPE == npc_State.TYPE.PMASTER && this.npcBossAnims.aFx[5].gameObject.activeInHierarchy)
							{
								this.meleeAnimNum = Random.Range(0, 3);
							}
							break;
						case npc_Self.MD.MID:
							this.meleeAnimNum = Random.Range(0, this.npcBossAnims.midMeleeStart.Length);
							this.npc_Animation.clip = this.npcBossAnims.midMeleeStart[this.meleeAnimNum];
							break;
						case npc_Self.MD.FAR:
						case npc_Self.MD.FORCE:
							this.meleeAnimNum = Random.Range(0, this.npcBossAnims.farMeleeStart.Length);
							this.npc_Animation.clip = this.npcBossAnims.farMeleeStart[this.meleeAnimNum];
							break;
						case npc_Self.MD.VULNERABLE:
							this.npc_Animation.clip = this.npcBossAnims.vulnerAttackStart[0];
							this.meleeAnimNum = -1;
							this.isVULNERABLE = true;
							break;
						case npc_Self.MD.BACKATTACK1:
							this.meleeAnimNum = 4;
							this.npc_Animation.clip = this.npcBossAnims.closeMeleeStart[this.meleeAnimNum];
							break;
						}
					}
					else
					{
						this.meleeAnimNum = Random.Range(0, this.ac_MeleeStarts.Length);
						this.npc_Animation.clip = this.ac_MeleeStarts[this.meleeAnimNum];
					}
					switch (this.npcState.NPCTYPE)
					{
					case npc_State.TYPE.PMASTER:
						this.Left2ps.Stop();
						this.Left2ps.Clear();
						this.Left2ps.Play();
						this.Right2ps.Stop();
						this.Right2ps.Clear();
						this.Right2ps.Play();
						this.setIsKinematicForAnim(true);
						break;
					case npc_State.TYPE.SNAKE1:
					case npc_State.TYPE.SNAKE2:
						this.setIsKinematicForAnim(true, 3);
						break;
					case npc_State.TYPE.BISHOP2:
						this.ghostMeleeFx(true);
						break;
					case npc_State.TYPE.SQUID2:
						// Random.value never exceeds 2, so SQUID2 always uses start clip 1.
						if (Random.value > 2f)
						{
							this.meleeAnimNum = 0;
						}
						else
						{
							this.meleeAnimNum = 1;
						}
						this.npc_Animation.clip = this.ac_MeleeStarts[this.meleeAnimNum];
						this.setIsKinematicForAnim(true);
						break;
					default:
						this.setIsKinematicForAnim(true);
						break;
					}
					this.npc_Animation.CrossFade(this.npc_Animation.clip.name, 0.27f);
					switch (this.npcState.NPCTYPE)
					{
					case npc_State.TYPE.BISHOP2:
						break;
					default:
						this.npcSfx.nsPlay(npc_sfx.NSF.SFX_MELEE);
						break;
					}
					base.StartCoroutine(this.npc_MeleeCharge(playerNum, targetDist));
					break;
				}
			case npc_State.IS.DEATH:
			case npc_State.IS.MELEE:
				break;
			}
		}
		else if (!this.npcState.isInPROJECTILECHARGE && this.npc_useProjectileAttack)
		{
			this.npc_doRangedAttackCharge();
		}
	}

	/// <summary>
	/// Wind-up length: REDHAND waits 0.36 s up to meleeChargeTime, PMASTER 1.32 to 1.52 s, others
	/// 0.16 s up to meleeChargeTime; then the attack starts.
	/// </summary>
	private IEnumerator npc_MeleeCharge(int pN, npc_Self.MD td)
	{
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.REDHAND:
			yield return new WaitForSeconds(Random.Range(0.36f, this.meleeChargeTime));
			break;
		case npc_State.TYPE.PMASTER:
			yield return new WaitForSeconds(Random.Range(1.32f, 1.52f));
			break;
		default:
			yield return new WaitForSeconds(Random.Range(0.16f, this.meleeChargeTime));
			break;
		}
		this.isInMeleeCharge = false;
		this.npc_MeleeStart(pN, td);
		yield break;

	}

	/// <summary>
	/// Starts the attack after the wind-up: trail effects, the movement lunge with the attack
	/// clip's length and the attack animation. Snakes release their bones for a fixed 0.95 s lunge
	/// with no clip, and SKELETON3 also raises an ice wall aimed at the player's root.
	/// </summary>
	public void npc_MeleeStart(int playerNum, npc_Self.MD targetDist)
	{
		this.melee_timeOfLast = 0f;
		this.npcSfx.nsPlay(npc_sfx.NSF.SFX_MELEEHIT);
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.MUMMY1:
		case npc_State.TYPE.MUMMY2:
			this.npc_setMeleeTrailFx(true);
			this.npcMovement.MeleeAttack(this.ac_MeleeAttack[this.meleeAnimNum].length, playerNum);
			this.playMeleeAttackAnim(this.meleeAnimNum, npc_Self.MD.NULL);
			this.isInMeleeAttackAnim = true;
			break;
		case npc_State.TYPE.BISHOP2:
			this.npc_setMeleeTrailFx(true);
			this.npcMovement.MeleeAttack(this.ac_MeleeAttack[this.meleeAnimNum].length, playerNum);
			this.playMeleeAttackAnim(this.meleeAnimNum, targetDist);
			this.isInMeleeAttackAnim = true;
			break;
		case npc_State.TYPE.SNAKE1:
		case npc_State.TYPE.SNAKE2:
			this.setIsKinematicForAnim(false);
			this.npc_setMeleeTrailFx(true);
			this.npcMovement.MeleeAttack(0.95f, playerNum);
			break;
		case npc_State.TYPE.SKELETON3:
			this.npc_setMeleeTrailFx(true);
			if (playerNum == 1 && game_Manager.p1Items != null)
			{
				this.templook = game_Manager.p1Items.playerWalk.P_ROOT_H.transform.position;
			}
			if (playerNum == 2 && game_Manager.p2Items != null)
			{
				this.templook = game_Manager.p2Items.playerWalk.P_ROOT_H.transform.position;
			}
			this.npcState.npcGun2.LookAt(this.templook);
			game_Manager.spawnIceWall(this.npcState.npcGun2.position, this.npcState.npcGun2.rotation);
			this.npcMovement.MeleeAttack(this.ac_MeleeAttack[this.meleeAnimNum].length, playerNum);
			this.playMeleeAttackAnim(this.meleeAnimNum, targetDist);
			this.isInMeleeAttackAnim = true;
			break;
		default:
			this.npc_setMeleeTrailFx(true);
			if (this.npcBossAnims != null)
			{
				switch (targetDist)
				{
				case npc_Self.MD.CLOSE:
					this.npcMovement.MeleeAttack(this.npcBossAnims.closeMelee[this.meleeAnimNum].length, playerNum);
					this.playMeleeAttackAnim(this.meleeAnimNum, targetDist);
					break;
				case npc_Self.MD.MID:
					this.npcMovement.MeleeAttack(this.npcBossAnims.midMelee[this.meleeAnimNum].length, playerNum);
					this.playMeleeAttackAnim(this.meleeAnimNum, targetDist);
					break;
				case npc_Self.MD.FAR:
				case npc_Self.MD.FORCE:
					this.npcMovement.MeleeAttack(this.npcBossAnims.farMelee[this.meleeAnimNum].length, playerNum);
					this.playMeleeAttackAnim(this.meleeAnimNum, targetDist);
					break;
				case npc_Self.MD.VULNERABLE:
					this.npcMovement.MeleeAttack(this.npcBossAnims.vulnerAttack[0].length, 0);
					this.npc_Animation.clip = this.npcBossAnims.vulnerAttack[0];
					this.npc_Animation.CrossFade(this.npc_Animation.clip.name, 0.2f);
					break;
				case npc_Self.MD.BACKATTACK1:
					this.npcMovement.MeleeAttack(this.npcBossAnims.closeMelee[this.meleeAnimNum].length, 0);
					this.npc_Animation.clip = this.npcBossAnims.closeMelee[this.meleeAnimNum];
					this.npc_Animation.CrossFade(this.npc_Animation.clip.name, 0.2f);
					break;
				}
				// PMASTER lights boss effects matching the attack index; index 4, the back attack,
				// uses the same effects as index 2.
				switch (this.npcState.NPCTYPE)
				{
				case npc_State.TYPE.PMASTER:
					switch (this.meleeAnimNum)
					{
					case 0:
						this.npcBossAnims.setBossFx(0, true);
						break;
					case 1:
						this.npcBossAnims.setBossFx(1, true);
						this.npcBossAnims.setBossFx(2, true);
						break;
					case 2:
						this.npcBossAnims.setBossFx(3, true);
						this.npcBossAnims.setBossFx(4, true);
						break;
					case 3:
						this.npcBossAnims.setBossFx(5, true);
						break;
					case 4:
						this.npcBossAnims.setBossFx(3, true);
						this.npcBossAnims.setBossFx(4, true);
						break;
					}
					break;
				}
			}
			else
			{
				this.npcMovement.MeleeAttack(this.ac_MeleeAttack[this.meleeAnimNum].length, playerNum);
				this.playMeleeAttackAnim(this.meleeAnimNum, targetDist);
			}
			this.isInMeleeAttackAnim = true;
			break;
		}
		if (this.npcHeadAnims != null)
		{
			this.npcHeadAnims.clip = this.aMelee;
			this.npcHeadAnims.CrossFade(this.aMelee.name, 0.1f);
		}
	}

	/// <summary>
	/// BISHOP2's ghost melee: bodies go to layer 2 and its melee weapons to layer 17, meshes hide
	/// and particles play. Turning it off puts the bodies back on layer 17 and shows the meshes.
	/// </summary>
	private void ghostMeleeFx(bool gm)
	{
		if (gm)
		{
			this.psFx1.Clear();
			this.psFx1.Play();
			for (this.r = 0; this.r < this.npc_Rigidbodies.Length; this.r++)
			{
				this.npc_Rigidbodies[this.r].gameObject.layer = 2;
			}
			for (this.r = 0; this.r < this.npcMeleeWeapons.Length; this.r++)
			{
				if (this.npcMeleeWeapons[this.r] != null)
				{
					this.npcMeleeWeapons[this.r].gameObject.layer = 17;
				}
			}
			for (this.r = 0; this.r < this.npcMesh.Length; this.r++)
			{
				this.npcMesh[this.r].enabled = false;
			}
			this.npcSfx.nsPlay(npc_sfx.NSF.SFX_STRAFE);
		}
		else
		{
			this.psFx1.Stop();
			for (this.r = 0; this.r < this.npc_Rigidbodies.Length; this.r++)
			{
				this.npc_Rigidbodies[this.r].gameObject.layer = 17;
			}
			for (this.r = 0; this.r < this.npcMesh.Length; this.r++)
			{
				this.npcMesh[this.r].enabled = true;
			}
			this.npcSfx.nsPlay(npc_sfx.NSF.SFX_FLEE);
		}
	}

	/// <summary>
	/// With boss clips the field meleeAnimNum is used and other distances keep the current clip;
	/// otherwise the plain attack clip at animNum plays.
	/// </summary>
	private void playMeleeAttackAnim(int animNum, npc_Self.MD tDist)
	{
		if (this.npcBossAnims != null)
		{
			switch (tDist)
			{
			case npc_Self.MD.CLOSE:
				this.npc_Animation.clip = this.npcBossAnims.closeMelee[this.meleeAnimNum];
				break;
			case npc_Self.MD.MID:
				this.npc_Animation.clip = this.npcBossAnims.midMelee[this.meleeAnimNum];
				break;
			case npc_Self.MD.FAR:
				this.npc_Animation.clip = this.npcBossAnims.farMelee[this.meleeAnimNum];
				break;
			}
			this.npc_Animation.CrossFade(this.npc_Animation.clip.name, 0.2f);
		}
		else
		{
			this.npc_Animation.clip = this.ac_MeleeAttack[animNum];
			this.npc_Animation.Play();
		}
	}

	/// <summary>
	/// For the charge sound length it pushes both hands forward each frame with npcMeleePower ×
	/// delta, for the listed types only.
	/// </summary>
	private IEnumerator npc_MeleeHandCharge()
	{
		this.hlTimer = Time.time;
		while (Time.time - this.hlTimer < this.npcSfx.npc_charge.length)
		{
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.MUMMY1:
			case npc_State.TYPE.MUMMY2:
			case npc_State.TYPE.BISHOP1:
			case npc_State.TYPE.WIZARD1:
			case npc_State.TYPE.WIZARD2:
			case npc_State.TYPE.MERMAD1:
			case npc_State.TYPE.MERMAD2:
			case npc_State.TYPE.SQUID1:
			case npc_State.TYPE.SQUID2:
			case npc_State.TYPE.SKELETON1:
			case npc_State.TYPE.SKELETON2:
			case npc_State.TYPE.SKELETON3:
				if (this.npcLeftHand != null)
				{
					this.npcLeftHand.AddForce(this.npcMovement.Agent.transform.forward * (this.npcMeleePower * MouseLookY.deltaTime));
				}
				if (this.npcRightHand != null)
				{
					this.npcRightHand.AddForce(this.npcMovement.Agent.transform.forward * (this.npcMeleePower * MouseLookY.deltaTime));
				}
				break;
			}
			yield return 0;
		}
		yield break;
	}

	public void npc_setMeleeTrailFx(bool mtfx)
	{
		this.npc_enable2HandMelee(mtfx);
		if (this.r_Ps != null)
		{
			this.r_Ps.SetActive(mtfx);
		}
		if (this.l_Ps != null)
		{
			this.l_Ps.SetActive(mtfx);
		}
	}

	/// <summary>
	/// Only ends the melee while still in MELEE; pain or death has already taken over otherwise.
	/// </summary>
	public void npc_MeleeMoveEnd(int playerNum)
	{
		switch (this.npcState.NPCSTATE)
		{
		case npc_State.IS.PAIN:
		case npc_State.IS.DEATH:
			break;
		case npc_State.IS.MELEE:
			this.npc_MeleeEnd(playerNum);
			break;
		}
	}

	/// <summary>
	/// Needs both hands and a target player more than 3 units away. One random hand is pushed
	/// forward with 1400 × its mass, so its acceleration is the same whatever the mass.
	/// </summary>
	public void npc_MeleeHandPunch(int playernum)
	{
		if (this.npcRightHand != null && this.npcLeftHand != null)
		{
			if (playernum == 1 && game_Manager.isPLAYER1 && Vector3.Distance(base.transform.position, game_Manager.PLAYER1.transform.position) > 3f)
			{
				if (Random.value > 0.5f)
				{
					this.pVec = base.transform.forward;
					this.npcRightHand.AddForce(this.pVec * (1400f * this.npcRightHand.mass));
				}
				else
				{
					this.pVec = base.transform.forward;
					this.npcLeftHand.AddForce(this.pVec * (1400f * this.npcLeftHand.mass));
				}
			}
			if (playernum == 2 && game_Manager.isPLAYER2 && Vector3.Distance(base.transform.position, game_Manager.PLAYER2.transform.position) > 3f)
			{
				if (Random.value > 0.5f)
				{
					this.pVec = base.transform.forward;
					this.npcRightHand.AddForce(this.pVec * (1400f * this.npcRightHand.mass));
				}
				else
				{
					this.pVec = base.transform.forward;
					this.npcLeftHand.AddForce(this.pVec * (1400f * this.npcLeftHand.mass));
				}
			}
		}
	}

	/// <summary>
	/// SQUID1 releases gas half the time. The melee flags clear, bones are released unless
	/// isKinematic, melee weapons switch off, and the NPC idles and thinks again.
	/// </summary>
	public void npc_MeleeEnd(int playerNum)
	{
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.SQUID1:
			if (Random.value > 0.5f)
			{
				game_Manager.spawnSquidGas(this.npc_FirePos.position);
			}
			break;
		case npc_State.TYPE.SQUID2:
			break;
		default:
			break;
		}
		this.isInMeleeAttackAnim = false;
		if (!this.isKinematic)
		{
			this.setIsKinematicForAnim(false);
		}
		this.npc_instantMeleeStop();
		this.npc_postMelee();
	}

	private void npc_instantMeleeStop()
	{
		if (this.npc_useMeleeAttack)
		{
			this.npc_enable2HandMelee(false);
		}
		if (this.npcState.NPCTYPE == npc_State.TYPE.SQUID2)
		{
			this.turnOffOnDeath[0].SetActive(false);
			this.turnOffOnDeath[1].SetActive(false);
			this.turnOffOnDeath[2].SetActive(false);
			this.turnOffOnDeath[3].SetActive(false);
		}
	}

	/// <summary>
	/// Stamps the time and raises the spree count used by npc_MeleeTriggered before idling.
	/// </summary>
	private void npc_postMelee()
	{
		this.melee_timeOfLast = Time.time;
		this.melee_AttackSpreeCount++;
		this.npcMovement.ClearAndStop();
		this.setNpcState(npc_State.IS.IDLE);
		this.npc_ThinkWait(0.001f);
	}

	/// <summary>
	/// A landed hit drops aggro, then damages the player unless that player is dead or has the
	/// sword blade up.
	/// </summary>
	public void OnSuccesfullMeleeHit(int sp)
	{
		if (this.npcAggroTarget > 0)
		{
			this.npcAggroTarget = -1;
		}
		switch (sp)
		{
		case 1:
			if (game_Manager.PLAYER1State != Player_walk.P.DEATH && !game_Manager.p1Items.playerWalk.isSWORDBLADE_ON)
			{
				game_Manager.p1Items.addDamage(base.gameObject.tag, this.npcMovement.s_MoveModel.position);
			}
			break;
		case 2:
			if (game_Manager.PLAYER2State != Player_walk.P.DEATH && !game_Manager.p2Items.playerWalk.isSWORDBLADE_ON)
			{
				game_Manager.p2Items.addDamage(base.gameObject.tag, this.npcMovement.s_MoveModel.position);
			}
			break;
		default:
			if (Application.isEditor)
			{
				Debug.Log("WOOOOT! OnSuccesfullMeleeHit was called with: " + sp);
			}
			break;
		}
	}

	/// <summary>
	/// Ignored before init, when dead, while charging, or closer than 1.5 with a ranged timer
	/// pending. An idle or moving NPC steps 2.5 units along flockDir, and a melee is cancelled and
	/// counted; thinking resumes after 1 s.
	/// </summary>
	public void npc_flockAwayTrigger(Vector3 flockDir, float dist)
	{
		if (!this.isINITED)
		{
			return;
		}
		if (this.npcState.NPCSTATE == npc_State.IS.DEATH)
		{
			return;
		}
		if (this.npcState.isInPROJECTILECHARGE)
		{
			return;
		}
		if (this.isRangedAttackTimerOn && dist < 1.5f)
		{
			return;
		}
		switch (this.npcState.NPCSTATE)
		{
		case npc_State.IS.IDLE:
		case npc_State.IS.MOVE:
			this.GO_StopAllCoroutines();
			this.npcMovement.ClearAndStop();
			this.npc_AddTarget(this.npcMovement.moveModel.position + flockDir.normalized * 2.5f);
			base.StartCoroutine(this.flockWait());
			break;
		case npc_State.IS.MELEE:
			this.npc_instantMeleeStop();
			this.melee_timeOfLast = Time.time;
			this.melee_AttackSpreeCount++;
			this.npcMovement.ClearAndStop();
			this.setNpcState(npc_State.IS.IDLE);
			this.GO_StopAllCoroutines();
			this.npcMovement.ClearAndStop();
			base.StartCoroutine(this.flockWait());
			break;
		}
	}

	private IEnumerator flockWait()
	{
		yield return new WaitForSeconds(1f);
		if (this.npcState.NPCSTATE != npc_State.IS.DEATH && this.isINITED)
		{
			this.GO_StopAllCoroutines();
			this.npcMovement.ClearAndStop();
			this.npc_ThinkWait(0.001f);
		}
		yield break;
	}

	/// <summary>
	/// REDHAND forces a melee at a player, choosing with equal odds when both are present, unless
	/// already winding up; MOUTHSPAWN does nothing; others clear and re-request their current
	/// destination.
	/// </summary>
	private void npc_customStuckReaction()
	{
		switch (this.npcState.NPCTYPE)
		{
		case npc_State.TYPE.REDHAND:
			if (Random.value > 0.5f)
			{
				if (game_Manager.isPLAYER1)
				{
					if (!this.isInMeleeCharge)
					{
						this.npc_MeleeTriggered(1, npc_Self.MD.FORCE);
					}
				}
				else if (game_Manager.isPLAYER2)
				{
					if (!this.isInMeleeCharge)
					{
						this.npc_MeleeTriggered(2, npc_Self.MD.FORCE);
					}
				}
			}
			else if (game_Manager.isPLAYER2)
			{
				if (!this.isInMeleeCharge)
				{
					this.npc_MeleeTriggered(2, npc_Self.MD.FORCE);
				}
			}
			else if (game_Manager.isPLAYER1)
			{
				if (!this.isInMeleeCharge)
				{
					this.npc_MeleeTriggered(1, npc_Self.MD.FORCE);
				}
			}
			break;
		case npc_State.TYPE.MOUTHSPAWN:
			break;
		default:
			this.npcMovement.Agent.ResetPath();
			this.npcMovement.Agent.SetDestination(this.npcMovement.Agent.destination);
			this.npcMovement.Agent.Resume();
			break;
		}
	}

	/// <summary>
	/// PMASTER turns emission to 8.7 and red and REDHAND turns red. These edit shared materials, so
	/// every renderer using them changes too. Other types swap each npcMesh for the pain mesh at
	/// the same index.
	/// </summary>
	public void setPainColor(bool isPainColorOn)
	{
		if (isPainColorOn)
		{
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.PMASTER:
				for (this.npci = 0; this.npci < this.npcMesh.Length; this.npci++)
				{
					this.npcMesh[this.npci].sharedMaterial.SetFloat("_EmPower", 8.7f);
					this.npcMesh[this.npci].sharedMaterial.color = Color.red;
				}
				break;
			case npc_State.TYPE.REDHAND:
				for (this.npci = 0; this.npci < this.npcMesh.Length; this.npci++)
				{
					this.npcMesh[this.npci].sharedMaterial.color = Color.red;
				}
				break;
			default:
				if (this.npcPainMesh.Length > 0)
				{
					for (this.pm = 0; this.pm < this.npcPainMesh.Length; this.pm++)
					{
						this.npcMesh[this.pm].enabled = false;
						this.npcPainMesh[this.pm].enabled = true;
					}
				}
				break;
			}
		}
		else
		{
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.PMASTER:
				for (this.npci = 0; this.npci < this.npcMesh.Length; this.npci++)
				{
					this.npcMesh[this.npci].sharedMaterial.SetFloat("_EmPower", 0f);
					this.npcMesh[this.npci].sharedMaterial.color = this.baseAlbedoColor[this.npci];
				}
				break;
			case npc_State.TYPE.REDHAND:
				for (this.npci = 0; this.npci < this.npcMesh.Length; this.npci++)
				{
					this.npcMesh[this.npci].sharedMaterial.color = this.baseAlbedoColor[this.npci];
				}
				break;
			default:
				if (this.npcPainMesh.Length > 0)
				{
					for (this.pm = 0; this.pm < this.npcPainMesh.Length; this.pm++)
					{
						this.npcMesh[this.pm].enabled = true;
						this.npcPainMesh[this.pm].enabled = false;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// A request equal to the current state is ignored, and once DEATH no change goes through here;
	/// only npc_respawn writes the state directly.
	/// </summary>
	public void setNpcState(npc_State.IS NEWSTATE)
	{
		if (this.npcState.NPCSTATE == NEWSTATE)
		{
			return;
		}
		if (this.npcState.NPCSTATE != npc_State.IS.DEATH)
		{
			this.LASTNPCSTATE = this.npcState.NPCSTATE;
			this.OnLeavingState(this.LASTNPCSTATE, NEWSTATE);
			this.npcState.NPCSTATE = NEWSTATE;
			this.OnChangeToState(this.npcState.NPCSTATE);
		}
	}

	/// <summary>
	/// Leaving PAIN clears the tint and, for REDHAND below half health, throws a ball. Leaving
	/// MELEE ends the vulnerable phase and hit count, switches off trails and flags, and hides
	/// SQUID2's extra parts.
	/// </summary>
	private void OnLeavingState(npc_State.IS LSTATE, npc_State.IS newstate)
	{
		if (this.npcBossAnims != null)
		{
			this.npcBossAnims.OnLeavingState(LSTATE);
		}
		switch (LSTATE)
		{
		case npc_State.IS.PAIN:
			this.setPainColor(false);
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.REDHAND:
				if (this.npc_Health < this.npcBaseHealth * 0.5f)
				{
					game_Manager.getRedHandBall(this.npc_FirePos2.position, this.npc_FirePos.rotation);
				}
				break;
			}
			break;
		case npc_State.IS.FLEE:
			break;
		case npc_State.IS.MELEE:
			if (this.isVULNERABLE)
			{
				this.isVULNERABLE = false;
				this.bulletHitCount = 0;
			}
			this.npc_setMeleeTrailFx(false);
			this.isInMeleeCharge = false;
			this.isInMeleeAttackAnim = false;
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.SQUID2:
				this.turnOffOnDeath[0].SetActive(false);
				this.turnOffOnDeath[1].SetActive(false);
				this.turnOffOnDeath[2].SetActive(false);
				this.turnOffOnDeath[3].SetActive(false);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// moveModel is pinned kinematic in every state except PAIN and DEATH, and PAIN releases it
	/// unless isKinematic; the other cases set tint, head animation and worm clips.
	/// </summary>
	private void OnChangeToState(npc_State.IS NSTATE)
	{
		if (this.npcBossAnims != null)
		{
			this.npcBossAnims.OnChangeToState(NSTATE);
		}
		if (NSTATE != npc_State.IS.PAIN && NSTATE != npc_State.IS.DEATH)
		{
			this.npcMovement.moveModel.isKinematic = true;
		}
		switch (NSTATE)
		{
		case npc_State.IS.PAIN:
			if (!this.isKinematic)
			{
				this.npcMovement.moveModel.isKinematic = false;
			}
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.WORM:
				break;
			default:
				this.setPainColor(true);
				break;
			}
			break;
		case npc_State.IS.FLEE:
			this.setPainColor(false);
			break;
		case npc_State.IS.IDLE:
			this.setPainColor(false);
			if (this.LASTNPCSTATE == npc_State.IS.PAIN && Random.value > 0.75f)
			{
				this.npcSfx.nsPlay(npc_sfx.NSF.SFX_IDLE);
			}
			if (this.npcHeadAnims != null)
			{
				this.npcHeadAnims.clip = this.aIdle;
				this.npcHeadAnims.CrossFade(this.aIdle.name, 0.1f);
			}
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.WORM:
				if (this.aIdle != null)
				{
					this.npc_Animation.clip = this.aIdle;
				}
				else
				{
					this.npc_Animation.Stop();
				}
				break;
			}
			break;
		case npc_State.IS.MELEE:
			this.setPainColor(false);
			break;
		case npc_State.IS.MOVE:
			this.setPainColor(false);
			if (this.npcHeadAnims != null)
			{
				this.npcHeadAnims.clip = this.aIdle;
				this.npcHeadAnims.CrossFade(this.aIdle.name, 0.1f);
			}
			switch (this.npcState.NPCTYPE)
			{
			case npc_State.TYPE.WORM:
				this.npc_Animation.clip = this.aWalk;
				this.npc_Animation.Play();
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Sets bodies 1 up to boneLimit - 1; snakes pass 3, which covers bodies 1 and 2 and leaves the
	/// root alone.
	/// </summary>
	public void setIsKinematicForAnim(bool ik, int boneLimit)
	{
		for (this.iks = 1; this.iks < boneLimit; this.iks++)
		{
			this.npc_Rigidbodies[this.iks].isKinematic = ik;
		}
	}

	public void setIsKinematicForAnim(bool ik)
	{
		for (this.iks = 1; this.iks < this.npc_Rigidbodies.Length; this.iks++)
		{
			this.npc_Rigidbodies[this.iks].isKinematic = ik;
		}
	}

	/// <summary>
	/// Skips the root mover and RB_helper-tagged bodies; isKinematic turns any request to release
	/// into keeping them kinematic.
	/// </summary>
	public void rb_setKinematics(bool sk)
	{
		if (this.isKinematic && !sk)
		{
			sk = true;
		}
		for (this.rbCounter = 0; this.rbCounter < this.npc_Rigidbodies.Length; this.rbCounter++)
		{
			if (this.npc_Rigidbodies[this.rbCounter].name != this.rMoverName && this.npc_Rigidbodies[this.rbCounter].gameObject.tag != "RB_helper")
			{
				this.npc_Rigidbodies[this.rbCounter].isKinematic = sk;
			}
		}
	}

	private void modRigidBodies(float newDrag)
	{
		for (this.rbCounter = 0; this.rbCounter < this.npc_Rigidbodies.Length; this.rbCounter++)
		{
			this.npc_Rigidbodies[this.rbCounter].drag = newDrag;
			this.npc_Rigidbodies[this.rbCounter].angularDrag = newDrag * 0.7f;
		}
	}

	private void modDeathRBs(float nDrag)
	{
		for (this.rbCounter = 0; this.rbCounter < this.npc_Rigidbodies.Length; this.rbCounter++)
		{
			this.npc_Rigidbodies[this.rbCounter].drag = nDrag;
			this.npc_Rigidbodies[this.rbCounter].angularDrag = nDrag * 0.7f;
		}
	}

	private void resetRbSpeeds()
	{
		for (this.rbCounter = 0; this.rbCounter < this.npc_Rigidbodies.Length; this.rbCounter++)
		{
			this.npc_Rigidbodies[this.rbCounter].velocity = Vector3.zero;
			this.npc_Rigidbodies[this.rbCounter].angularVelocity = Vector3.zero;
		}
	}

	private void setGravities(bool sg)
	{
		for (this.rbCounter = 0; this.rbCounter < this.npc_Rigidbodies.Length; this.rbCounter++)
		{
			this.npc_Rigidbodies[this.rbCounter].useGravity = sg;
		}
	}

	/// <summary>
	/// Frees the charge slot, clears the ranged timer, darkens the lights, stops every coroutine
	/// and clears the charge. Outside MELEE it also switches off the melee weapons, so a running
	/// melee keeps them live.
	/// </summary>
	private void GO_StopAllCoroutines()
	{
		if (game_Manager.concNpcCharges != null && game_Manager.concNpcCharges.Contains(base.transform))
		{
			game_Manager.concNpcCharges.Remove(base.transform);
		}
		this.isRangedAttackTimerOn = false;
		if (this.npcLeftL != null)
		{
			this.npcLeftL.intensity = 0f;
		}
		if (this.npcRightL != null)
		{
			this.npcRightL.intensity = 0f;
		}
		base.StopAllCoroutines();
		this.setProjectileCharge(false);
		this.melee_timeOfLast = 0f;
		if (this.npcState.NPCSTATE != npc_State.IS.MELEE)
		{
			this.npc_instantMeleeStop();
		}
	}

	/// <summary>
	/// Turns melee off when both hands are missing; otherwise the weapons start disabled.
	/// </summary>
	private void npc_InitMeleeHands()
	{
		if (this.npcRightHand == null && this.npcLeftHand == null)
		{
			this.npc_useMeleeAttack = false;
		}
		if (this.npc_useMeleeAttack)
		{
			this.npc_enable2HandMelee(false);
		}
	}

	/// <summary>
	/// Turning melee off also ends BISHOP2's ghost effect; null weapon entries are skipped.
	/// </summary>
	private void npc_enable2HandMelee(bool eM)
	{
		if (!eM && this.npcState.NPCTYPE == npc_State.TYPE.BISHOP2)
		{
			this.ghostMeleeFx(false);
		}
		if (this.npcMeleeWeapons.Length > 0)
		{
			for (this.mw = 0; this.mw < this.npcMeleeWeapons.Length; this.mw++)
			{
				if (this.npcMeleeWeapons[this.mw] != null)
				{
					this.npcMeleeWeapons[this.mw].enableMelee(eM);
				}
			}
		}
		else if (Application.isEditor)
		{
			Debug.Log("NO MELEE WEAPONS!!!!!!!!!!!");
		}
	}

	public void setProjectileCharge(bool set)
	{
		this.npcState.isInPROJECTILECHARGE = set;
		this.setProjectileChargePfx(set);
	}

	/// <summary>
	/// Also turns gravity back on for all bodies, undoing the worm setting from Awake.
	/// </summary>
	public void setNpcCacheId(int ci)
	{
		this.npcCacheId = ci;
		this.setGravities(true);
	}

	public void setNpcWaveId(int wi)
	{
		this.npcWaveId = wi;
	}

	public void setSpawnPos(Vector3 sPos)
	{
		if (this.npcState.NPCTYPE == npc_State.TYPE.WORM)
		{
			this.npcMovement.setSpeedMod();
		}
		this.startSpawnPoint = sPos;
	}

	public void setNpcUID(int uid)
	{
		this.npcUID = uid;
	}

	public void setNpcIndex(int idx)
	{
		this.npcIndex = idx;
	}

	/// <summary>
	/// Reparents every string transform to MouseLookY.stringPull[ma] at its origin, only when
	/// string renderers exist.
	/// </summary>
	public void setStrings(int ma)
	{
		if (this.npcStrings.Length > 0)
		{
			for (this.st = 0; this.st < this.npcStringTrs.Length; this.st++)
			{
				this.npcStringTrs[this.st].parent = MouseLookY.stringPull[ma];
				this.npcStringTrs[this.st].localPosition = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Uses good-quality avoidance; in a NavMeshAgent a lower avoidancePriority value makes others
	/// give way to this agent.
	/// </summary>
	public void setAvoidancePriority(int ap)
	{
		this.npcMovement.Agent.obstacleAvoidanceType = ObstacleAvoidanceType.GoodQualityObstacleAvoidance;
		this.npcMovement.Agent.avoidancePriority = ap;
	}

	public void setNpcProjectileIndex(int id)
	{
		this.npcProjectileIndex = id;
	}

	public void showDeadRbs(bool show)
	{
		if (this.npcDeadRbs.Length > 0)
		{
			if (show)
			{
				for (this.ndp = 0; this.ndp < this.npcDeadRbs.Length; this.ndp++)
				{
					if (this.npcDeadRbs[this.ndp] != null)
					{
						this.npcDeadRbs[this.ndp].Clear();
						this.npcDeadRbs[this.ndp].Play();
					}
				}
			}
			else
			{
				for (this.ndp = 0; this.ndp < this.npcDeadRbs.Length; this.ndp++)
				{
					if (this.npcDeadRbs[this.ndp] != null)
					{
						this.npcDeadRbs[this.ndp].Clear();
						this.npcDeadRbs[this.ndp].Stop();
					}
				}
			}
		}
	}

	/// <summary>
	/// Credits damage to player 1 or 2 by attack type; plain plunges are not credited and other
	/// types only log in the editor.
	/// </summary>
	public void npc_OnDamageDealt(float damage, e.AT attackType)
	{
		switch (attackType)
		{
		case e.AT.P1GUN:
		case e.AT.P1_LOCK_SWORD:
		case e.AT.P1_FREE_SWORD:
		case e.AT.P1_SAWBLADE:
		case e.AT.P1_WAVE:
		case e.AT.P1_SCISSOR:
		case e.AT.P1_CHARGEDGUN:
		case e.AT.P1_LOCKED_CHARGEDGUN:
		case e.AT.P1_STINGER:
		case e.AT.P1_DAMAGEPLUNGE:
			if (game_Manager.p1Items != null)
			{
				game_Manager.p1Items.OnDamageDealt(damage, attackType);
			}
			break;
		case e.AT.P2GUN:
		case e.AT.P2_LOCK_SWORD:
		case e.AT.P2_FREE_SWORD:
		case e.AT.P2_SAWBLADE:
		case e.AT.P2_WAVE:
		case e.AT.P2_SCISSOR:
		case e.AT.P2_CHARGEDGUN:
		case e.AT.P2_LOCKED_CHARGEDGUN:
		case e.AT.P2_STINGER:
		case e.AT.P2_DAMAGEPLUNGE:
			if (game_Manager.p2Items != null)
			{
				game_Manager.p2Items.OnDamageDealt(damage, attackType);
			}
			break;
		case e.AT.P1_PLUNGE:
		case e.AT.P2_PLUNGE:
			break;
		default:
			if (Application.isEditor)
			{
				Debug.Log("(npc)unknown damage type at calculating score");
			}
			break;
		}
	}

	public int getPMBRandom()
	{
		return Random.Range(31, 43);
	}

	/// <summary>
	/// Melee distance or kind. FORCE skips the charge, sight and melee-roll gates, VULNERABLE and
	/// BACKATTACK1 are PMASTER attacks, and NULL makes playMeleeAttackAnim keep the current clip.
	/// </summary>
	[HideInInspector]
	public enum MD
	{
		NULL,
		CLOSE,
		MID,
		FAR,
		OUT,
		FORCE,
		STINGER,
		VULNERABLE,
		BACKATTACK1
	}

	/// <summary>
	/// Pain reactions selected for a hit; each is handled in npc_Pain, npc_PainStep, npc_PainLoop
	/// and npc_PainReset.
	/// </summary>
	[HideInInspector]
	public enum PTYPE
	{
		NULL,
		PUNCH,
		BLAST,
		SPIN,
		PLAYERPUSH,
		EXPLO,
		SOFTBLAST,
		MELEEJUMP,
		FLAILDRAG,
		PAINDRAG
	}
}
