/*
 * Runs one level of the game from shared static state: it builds object pools, creates both
 * players, drip-feeds NPC waves and runs the stress clock, handles player death and level clear,
 * and hands out pooled objects to other scripts through static methods. Setup is a chain of calls:
 * gm_Awake starts initNPC, which calls gm_Awake2 to build the player, projectile and resource
 * pools. gm_Awake2 then calls initCache to prespawn every NPC with its own projectile row, and
 * gm_Start/game_Start to create the players. initCamModules and waitCache poll every 0.1 s until
 * the camera module and NPC count are ready, then p_Start fades in and calls startGame by name.
 * Most pools are fixed arrays used as ring buffers: the index advances before each use and wraps
 * to zero, so the oldest object is reused, and the editor logs a warning if that object is still
 * active. Almost everything is static, so only one instance at a time should own this state;
 * base_Start publishes it as gm.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
public class game_Manager : MonoBehaviour {
	/// <summary>
	/// Hidden from the inspector because initNPC finds it at runtime from the scene object named
	/// "npcList"; it supplies the wave layout, boss flag and optional extra NPCs.
	/// </summary>
	[HideInInspector]
	public entity_npcList npcList;
	/// <summary>
	/// Set to this instance in base_Start, on every level load, so static callers can reach
	/// instance methods such as npcDeath and getSpawnPoint.
	/// </summary>
	public static game_Manager gm;
	public static Vector3 bulletRndDir;
	public Transform debugCube;
	/// <summary>
	/// Static copy of debugCube, assigned in Awake.
	/// </summary>
	public static Transform dCube;
	/// <summary>
	/// Awake forces entries 1 and 2 to a height of 0.8, and only when the array has exactly three
	/// entries.
	/// </summary>
	public Transform[] resBase; //0 = MID, 1 = LEFT, 2 = RIGHT
	public Color[] pLH; //0 = LEFT, 1 = RIGHT
	public Color[] pFull;
	public Color[] pColor;
	public Color[] pSpecColor;
	public Color[] pDecal;
	public Color[] pVomit;

	public enum RM {
		NONE,//NoDrop
		NORESDROP,//NoDropOnWave
		DIRECT2PLAYERS,
		DROP
	}
	public static RM RESOURCEDROPMODE = RM.NONE;
    public GameObject[] resSpawners;
	public GameObject mPlayerPrefab;
	/// <summary>
	/// Both players are created in game_Start from mPlayerPrefab, parked at mDeadPlayerPos and
	/// deactivated; spawners and death handling move and re-enable them later.
	/// </summary>
	public static GameObject PLAYER1 = null;
	public static GameObject PLAYER2 = null;
	/// <summary>
	/// Off-map parking spot, set to (-500, 500, -500) in Awake. Pooled objects are instantiated
	/// here, and a player who dies is moved here before being deactivated.
	/// </summary>
	public static Vector3 mDeadPlayerPos;
	public static Transform ps_dPlayerPos;
	/// <summary>
	/// Sized 3 in OnLevelWasLoaded so player ids index it directly; slot 0 stays empty, and slots 1
	/// and 2 are found by tag in gm_Awake2.
	/// </summary>
	public static GameObject[] playerSpawners;
	public AudioClip clip_npc_Spawn1;
	public AudioClip clip_npcSpawn_Rope;
	public Gradient ecgColors;
	/// <summary>
	/// Read from the tagged spawners in game_Start; playerKillReset teleports a player back to
	/// these.
	/// </summary>
	public static Vector3 p1SpawnPoint;
	public static Vector3 p2SpawnPoint;
	public static float stageStartTime;
	/// <summary>
	/// Seconds between levelStress increments, set to 1.8 in gm_Awake2, so the stress clock takes
	/// about 100 × 1.8 = 180 s to reach its cap of 100.
	/// </summary>
	public static float stressTimeSpan;
	public GameObject[] bossPrs;
	/// <summary>
	/// The loop counters below are fields shared across methods. The NPC-building loops in
	/// initCache hold i, mi, k and wc, while initPECache and the pool builders it calls use ci, so
	/// the nested calls do not overwrite the outer loop state.
	/// </summary>
	GameObject Pp;
	int p_initNum;
	Vector3 npc_spawnpoint;
	Vector3 checkPos;
	int k;
	int i;
	int wc;
	int ci;
	int allnpc2spawn;
	float j;
	int mi;
	/// <summary>
	/// Set to (0, 0, 2400) in gm_Awake2.
	/// </summary>
	public static Vector3 pFireForce;
	public static Rigidbody P1CC;
	public static Rigidbody P2CC;
	public static bool isPLAYER1;
	public static bool isPLAYER2;

	/// <summary>
	/// Serializable record of one input sample: action, move and look vectors, time, time
	/// difference and lock flag, all copied in by the constructor.
	/// </summary>
	[System.Serializable]
	public class btn {
		public e.I action;
		public Vector3 moveInput;
		public Vector3 lookInput;
		public float time;
		public float timeDiff;
		public bool isLock;
		public btn(e.I actio, Vector3 moveinp, Vector3 lookinp, float ti, float tidiff, bool isl){
			action = actio;
			moveInput = moveinp;
			lookInput = lookinp;
			time = ti;
			timeDiff = tidiff;
			isLock = isl;
		}
	}
	/// <summary>
	/// Taken from each player's Player_walk.playerItems in game_Start; resource pickups, death
	/// handling and targeting reach the players through these.
	/// </summary>
	public static Player_items p1Items;
	public static Player_items p2Items;
	/// <summary>
	/// Static copy of the inspector gradient ecgColors, refreshed in base_Start.
	/// </summary>
	public static Gradient ecgGrad;
	public AudioSource au_Sfx;
	public static Camera p1Camera;
	public static Camera p2Camera;
	//npcSpawningFX
	//-------------------------------------------//
	public static GameObject[] squidgas;
	/// <summary>
	/// Per-type NPC effect pools and their ring indices. Each pool is built only when an NPC type
	/// that needs it is prespawned and the array is still null. OnLevelWasLoaded nulls them, so
	/// each level rebuilds only the pools its own NPC types use.
	/// </summary>
	public static int squidGasIndex;
	public static GameObject[] sbgas;
	public static int sbgasIndex;
	public static GameObject[] redhandBalls;
	public static int redhandBallsIndex;
	public static GameObject[] boneBalls;
	public static GameObject[] boneBallsExplo;
	public static int boneBallsIndex;
	public static int boneExploIndex;
	public static GameObject[] wizBombs;
	public static int wizBombIndex;
	public static GameObject[] wiz2Magic;
	public static int wiz2Index;
	public static GameObject[] skullBalls;
	public static GameObject[] skullExplo;
	public static GameObject[] skullBalls2;
	static int sBallIndex;
	static int sBallIndex2;
	static int sExploIndex;
	public static GameObject[] skel3Wall;
	static int skel3Index;
	public static GameObject[] mum2Shadow;
	static int mum2Index;
	public static GameObject[] rTwigs;
	public static int rTwigsIndex;
	public static GameObject[] npcWarp;
	public static int npcWarpIndex;

	/// <summary>
	/// Templates instantiated hidden in gm_Awake2; p1DeFx and p2DeFx are cloned when a player dies
	/// with attacker id 3.
	/// </summary>
	public static GameObject npcDeFx;
	public static GameObject p1DeFx;
	public static GameObject p2DeFx;
	public static bool isGmInit = false;
	/// <summary>
	/// Reset to 0 in gm_Awake2 and whenever the matching player dies.
	/// </summary>
	public static int p1AttackerCount = 0;
	public static int p2AttackerCount = 0;
	/// <summary>
	/// Set to 1 in gm_Awake2 and copied into current_p1lives and current_p2lives.
	/// </summary>
	public static int def_player_lives;
	public static int npcKills;
	public static int[] levelWaves;
	public static int[,] levelScores;
	public static int levelDifficulty;
	public static float levelStress;
	public static float stress;
	public static int monsterWaveIndex; //+1 this every wave or wave spawn sequence
	/// <summary>
	/// Incremented once per NPC in spawnNpcs and decremented in npcDeath; game_monsterWavesTick
	/// only spawns a new batch while this is below a random 2 or 3.
	/// </summary>
	public static int numOfLivingNpc;
	public static int npcPCacheSize;
	public static int npcPECacheSize;
	public static int npcPCacheIndex;
	public static int npcPECacheIndex;
	/// <summary>
	/// Reset to zero in initCache; waitCache keeps polling every 0.1 s until it equals npcCacheSize
	/// before the level may start.
	/// </summary>
	public static int totalNpcInited;
	/// <summary>
	/// Running count of prespawned NPCs during initCache. Its value at each spawn becomes that
	/// NPC's pool slot, its projectile row and its avoidance priority minus one.
	/// </summary>
	public static int npcCacheSize;
	int maxNpcCacheSum = 0;
	/// <summary>
	/// Every prespawned NPC in wave order, then type order; waves hand out consecutive slices of
	/// it.
	/// </summary>
	public GameObject[] npcPool;
	//~~~> to spawn num off of NPC from the list of npcCache
	public static int spawnedFromPool;
	/// <summary>
	/// npcPool.Length minus spawnedFromPool, recomputed on each wave tick. spawnedFromPool is the
	/// next npcPool index to hand out.
	/// </summary>
	public static int inNpcPool;
	//************
	public static GameObject[][] npcWaves;
	public static GameObject[] npcSpawnFxCache;
	/// <summary>
	/// One row per prespawned NPC, indexed by that NPC's npcCacheSize value, each with maxNpcProjs
	/// slots. Rows of NPC types with no case in initCache keep null slots.
	/// </summary>
	public static GameObject[][] npcProjectiles;
	public static GameObject[][] npcProjectileExplosions;
	/// <summary>
	/// Set to 30 in Awake; it sizes every projectile and explosion row and bounds the wrap in
	/// getNpcFire and spawnNpcExplo.
	/// </summary>
	internal static int maxNpcProjs;
	public static GameObject[] aNpcs;
	bool isFoundPos = false;
	NavMeshHit hitN;
	int navMask;
	int monsterCount;
	//-------------------------------------------//

	public static GameObject[][] stake;
	/// <summary>
	/// Stake explosion pools of 20 for each player. The stake array above is indexed by player id:
	/// row 0 is a one-slot filler so ids 1 and 2 index rows of 20 directly.
	/// </summary>
	public static GameObject[] stake1exp;
	public static GameObject[] stake2exp;
	public static GameObject[] grenades;
	public static GameObject[] waveBombs;
	public static GameObject[] bossAttack1;
	public static GameObject[] bossAttack2;
	/// <summary>
	/// Damage constants assigned in base_Start: stake 2, grenade 7, wave bomb 7, sword 20.
	/// </summary>
	public static float stakeDamage;
	public static float grenadeDamage;
	public static float waveBombDamage;
	public static float swordDamage;
	public static int shellIndex;
	public static int grenadeIndex;
	public static int waveBombIndex;
	public static int bossAttack1Index;
	public static int bossAttack2Index;
	public static int p1exindex;
	public static int p2exindex;
	//-------------------------------------------//

	public static GameObject[] resourceDrops;
	/// <summary>
	/// Both resource pools hold 40 objects built in gm_Awake2; spawnRes and spawnWastedRes cycle
	/// through them.
	/// </summary>
	public static GameObject[] wastedResDrops;
	public static int resIndex;
	public static int wastedResIndex;
	/// <summary>
	/// Sword level thresholds filled in Awake: 10000 up to 60000 in steps of 10000.
	/// </summary>
	[HideInInspector]
	public int[] swordLevs;

	//Need spawned points to be distributed properly
	List<Vector3> spawned;

	/// <summary>
	/// Copied from npc_Cache.npcSpPoints in gm_Start, skipping element 0. The list spawned records
	/// points already handed out, so getSpawnPoint does not repeat a point until all have been
	/// used.
	/// </summary>
	public static Vector3[] npcSpawnPoints;
	public GameObject[] pts1;
	public GameObject[] pts2;

	//LEVEL
	public static int currentLevel;
	public static int currentWave;
	/// <summary>
	/// Lives per player, refilled from def_player_lives in gm_Awake2.
	/// </summary>
	public static int current_p1lives = 0;
	public static int current_p2lives = 0;
	public static int swordChargeEctoCountMAX;
	private  int isp;
	private  int perWS;
	/// <summary>
	/// Index of the pool slot spawnNpcs is currently activating.
	/// </summary>
	private  int snc;
	/// <summary>
	/// Batch size and living-NPC threshold for the current wave tick; both are drawn as 2 or 3 each
	/// tick.
	/// </summary>
	private  int rndS;
	private  int rndMin;
	/// <summary>
	/// Counts spawned batches since p_Start; it selects the batch-size rule in
	/// game_monsterWavesTick.
	/// </summary>
	public static int monsterTickCounter;

	/// <summary>
	/// Movement transforms of spawned NPCs, appended in spawnNpcs; npcDistCheck, averageNpcDir and
	/// getClosestNpc search this list.
	/// </summary>
	public static List<Transform> livingNpcs;
	public static List<Transform> concNpcCharges;
	private  int anpi;

	/// <summary>
	/// 2 on HARD difficulty for non-boss levels, otherwise 1. It multiplies every wave's cache
	/// length and per-type NPC count.
	/// </summary>
	private  int diffNpcMult;
	public static Transform p1RB;
	public static Transform p2RB;
	/// <summary>
	/// Slots 1 and 2 hold each player's NPC health bar, found through Player_targetLock in
	/// game_Start.
	/// </summary>
	public static entity_healthBar[] pNpcBar;
	public static GameObject pickupRes;

	/// <summary>
	/// Template instances loaded per NPC type in initCache; initPECache and the pool builders clone
	/// them into their pools.
	/// </summary>
	GameObject npcPEloaderP;
	GameObject npcPEloaderE;
	public static GameObject p1_deathSpotlight;
	public static GameObject p2_deathSpotlight;
	float zombieTickWait;
	float caclsd;
	public static GameObject[] pShells;
	public static GameObject[] playerHitFx1;
	public static GameObject[] playerHitFx2;
	/// <summary>
	/// Thresholds set in base_Start: fatal NPC health 4, fatal player health 7, low player health
	/// 40.
	/// </summary>
	public static float fatality_npcHealth;
	public static float fatality_playerHealth;
	public static float low_playerHealth;
	public static float chargedSwordPower;
	public static GameObject[] scene_lights;
	/// <summary>
	/// Static scratch vector for placing death spotlights at floor height.
	/// </summary>
	static Vector3 calcdspot;
	static Vector3 setRSpos;
	static int tol;
	// Use this for initialization
	void Awake () {
		// Three entries so plFire can index by player id 1 or 2. Awake also sets per-instance
		// constants; safepos copies mDeadPlayerPos, so pooled NPC projectiles start at the same
		// off-map spot.
		pindex = new int[3];
		// With any other length the bases are left untouched.
		if(resBase.Length == 3){
			setRSpos = resBase[1].position;
			setRSpos.y = 0.8f;
			resBase[1].position = setRSpos;

			setRSpos = resBase[2].position;
			setRSpos.y = 0.8f;
			resBase[2].position = setRSpos;
		}
		swordLevs = new int[6];
		swordLevs[0] = 10000;
		swordLevs[1] = 20000;
		swordLevs[2] = 30000;
		swordLevs[3] = 40000;
		swordLevs[4] = 50000;
		swordLevs[5] = 60000;
		swordChargeEctoCountMAX = 10;
		in_p_Start = false;
		chargedSwordPower = 4.2f;
		maxNpcCacheSum = 0;
		dCube = debugCube;
		mDeadPlayerPos = new Vector3(-500f, 500f, -500f);
		safepos = mDeadPlayerPos;
		safeHandPos = new Vector3(0f, 80f, -20f);
		// Must be set before initCache runs, since every projectile row is allocated with this
		// length.
		maxNpcProjs = 30;
	}

	/// <summary>
	/// Routes this manager's sound effects through the mixer group held by MouseLookY.
	/// </summary>
	void Start () {
		au_Sfx.outputAudioMixerGroup = MouseLookY.amg_sfx;
	}

	/// <summary>
	/// Cleared on enable so the flag only turns true once p_Start runs for this level.
	/// </summary>
	void OnEnable(){
		in_p_Start = false;
	}
	/// <summary>
	/// Runs on each scene load. It replaces the spawner array, reruns base_Start, and nulls the
	/// per-type effect pools so initCache's null checks rebuild them for the new level's NPC types.
	/// It also zeroes the count of resources in flight.
	/// </summary>
	void OnLevelWasLoaded () {
		playerSpawners = new GameObject[3];

		base_Start();
		squidgas = null;
		sbgas = null;
		boneBalls = null;
		boneBallsExplo = null;
		wizBombs = null;
		redhandBalls = null;
		wiz2Magic = null;
		skullBalls = null;
		skullExplo = null;
		skullBalls2 = null;
		skel3Wall = null;
		mum2Shadow = null;
		rTwigs = null;
		npcWarp = null;
		RESINTHEAIR = 0;
	}

	/// <summary>
	/// Hides the level-complete and victory screens, turns fog off, resets damage and health
	/// constants, and publishes this instance as gm.
	/// </summary>
	void base_Start(){
		entity_levelCompleteScreen.LCS.SetActive(false);
		entity_VictoryScreen.VCS.SetActive(false);
		RenderSettings.fog = false;
		p1GrHelper = Vector3.zero;
		p2GrHelper = Vector3.zero;
		ecgGrad = ecgColors;
		fatality_npcHealth = 4f;
		fatality_playerHealth = 7f;
		low_playerHealth = 40f;

		waveBombDamage = 7f;
		grenadeDamage = 7f;
		stakeDamage = 2f;
		swordDamage = 20f;

		gm = this;
		// The spotlights are only created in gm_Awake2, so they are null on the first load.
		if(p1_deathSpotlight != null){
			p1_deathSpotlight.SetActive(false);
		}
		if(p2_deathSpotlight != null){
			p2_deathSpotlight.SetActive(false);
		}
	}
	/// <summary>
	/// Collects the scene lights and starts the asynchronous setup chain.
	/// </summary>
	void gm_Awake () {
		scene_lights = GameObject.FindGameObjectsWithTag("scene_light");
		StartCoroutine(initNPC());
	}

	/// <summary>
	/// Waits one frame, then finds the npcList object and continues setup; initCache and the wave
	/// logic read npcList, so it must be set first.
	/// </summary>
	public IEnumerator initNPC () {
		yield return null;
		npcList = GameObject.Find("npcList").GetComponent<entity_npcList>();
		gm_Awake2();
	}
	/// <summary>
	/// Order matters: playerSpawners[1] must be found before initCache, which instantiates NPCs at
	/// its position. The stake explosion and shell pools must exist before any plFire call.
	/// gm_Start runs last because it creates the players.
	/// </summary>
	void gm_Awake2(){
		floor = GameObject.Find("levelfloor").transform;
		def_player_lives = 1;
		current_p1lives = def_player_lives;
		current_p2lives = def_player_lives;
		// Template for spawnResPickupFX, which clones it on each pickup.
		pickupRes = (GameObject)Instantiate(Resources.Load("Player/p_PickupResFX", typeof(GameObject)));
		pickupRes.SetActive(false);
		// Initial capacities only; the lists grow as needed.
		spawned = new List<Vector3>(100);
		livingNpcs = new List<Transform>(30);
		concNpcCharges = new List<Transform>(3);
		pFireForce = new Vector3(0, 0, 2400f);
		shellIndex = 0;
		pindex[1] = 0;
		pindex[2] = 0;
		p1exindex = 0;
		p2exindex = 0;
		grenadeIndex = 0;
		waveBombIndex = 0;
		bossAttack1Index = 0;
		bossAttack2Index = 0;
		playerHitFxIndex1 = 0;
		playerHitFxIndex2 = 0;
		isHellMode_ON = false;
		stressTimeSpan = 1.8f;
		// Bitwise NOT of the Walkable area bit gives a mask of every area except Walkable; with
		// Walkable as area 0 the mask is ~1, which has every bit set but bit 0.
		navMask = ~(1 << NavMesh.GetAreaFromName("Walkable"));
		isFoundPos = false;
		p1AttackerCount = 0;
		p2AttackerCount = 0;
		levelStress = 0f;
		stress = 0;
		monsterWaveIndex = 0;
		isPLAYER1 = false;
		isPLAYER2 = false;
		// Detached from any parent and hidden until a level clear or game over places them.
		p1_deathSpotlight = (GameObject)Instantiate (Resources.Load ("DeathSpotlight1", typeof(GameObject)));
		p1_deathSpotlight.transform.parent = null;
		p1_deathSpotlight.SetActive(false);
		p2_deathSpotlight = (GameObject)Instantiate (Resources.Load ("DeathSpotlight2", typeof(GameObject)));
		p2_deathSpotlight.transform.parent = null;
		p2_deathSpotlight.SetActive(false);
		playerSpawners[1] = GameObject.FindWithTag("p1MpSpawn");
		playerSpawners[2] = GameObject.FindWithTag("p2MpSpawn");
		resourceDrops = new GameObject[40];
		wastedResDrops = new GameObject[40];
		resIndex = 0;
		wastedResIndex = 0;
		// The names res0 to res39 make pooled drops easy to tell apart in the hierarchy.
		for(i = 0; i < resourceDrops.Length;i++){
			resourceDrops[i] = (GameObject)Instantiate(Resources.Load("resource1", typeof(GameObject)));
			resourceDrops[i].name = "res" + i;
			resourceDrops[i].SetActive(false);
		}
		for(i = 0; i < wastedResDrops.Length;i++){
			wastedResDrops[i] = (GameObject)Instantiate(Resources.Load("i_res1", typeof(GameObject)));
			wastedResDrops[i].name = "wres" + i;
			wastedResDrops[i].SetActive(false);
		}

		// Rows 1 and 2 are filled in game_Start; row 0 holds one never-filled slot so player ids
		// map to rows.
		stake = new GameObject[3][];
		stake[0] = new GameObject[1];
		stake[1] = new GameObject[20];
		stake[2] = new GameObject[20];
		stake1exp = new GameObject[20];
		stake2exp = new GameObject[20];
		grenades = new GameObject[20];
		waveBombs = new GameObject[10];
		pShells = new GameObject[40];
		playerHitFx1 = new GameObject[20];
		playerHitFx2 = new GameObject[20];
		// Hard-coded 20 matches both hit-effect arrays allocated just above.
		for(i = 0; i < 20;i++){
			playerHitFx1[i] = (GameObject)Instantiate(Resources.Load("playerHitFx1", typeof(GameObject)),mDeadPlayerPos, Quaternion.identity);
			playerHitFx1[i].name = "playerHitFx1" + i;
			playerHitFx1[i].SetActive(false);
			playerHitFx2[i] = (GameObject)Instantiate(Resources.Load("playerHitFx2", typeof(GameObject)),mDeadPlayerPos, Quaternion.identity);
			playerHitFx2[i].name = "playerHitFx2" + i;
			playerHitFx2[i].SetActive(false);
		}
		for(i = 0; i < pShells.Length; i++){
			pShells[i] = (GameObject)Instantiate(Resources.Load("Player/p_bulletc", typeof(GameObject)),mDeadPlayerPos, Quaternion.identity);
			pShells[i].name = "pshell" + i;
			pShells[i].SetActive(false);
		}
		// One loop fills stake1exp, stake2exp and grenades because all three have 20 slots;
		// changing one size means splitting this loop.
		for(i = 0; i < 20;i++){
			stake1exp[i] = (GameObject)Instantiate(Resources.Load("Player/pStake1Explo", typeof(GameObject)),mDeadPlayerPos, Quaternion.identity);
			stake1exp[i].name = "p1_pstakeEx" + i.ToString();
			stake1exp[i].SetActive(false);
			stake2exp[i] = (GameObject)Instantiate(Resources.Load("Player/pStake2Explo", typeof(GameObject)),mDeadPlayerPos, Quaternion.identity);
			stake2exp[i].name = "p2_pstakeEx" + i.ToString();
			stake2exp[i].SetActive(false);
			grenades[i] = (GameObject)Instantiate(Resources.Load("Player/pGrenade", typeof(GameObject)),mDeadPlayerPos, Quaternion.identity);
			grenades[i].name = "grenade" + i.ToString();
			grenades[i].SetActive(false);
		}
		for(i = 0; i < waveBombs.Length;i++){
			waveBombs[i] = (GameObject)Instantiate(Resources.Load("Player/waveBomb", typeof(GameObject)),mDeadPlayerPos, Quaternion.identity);
			waveBombs[i].name = "waveBomb" + i.ToString();
			waveBombs[i].SetActive(false);
		}
		// Guarantees a skull explosion pool even on levels without MOUTHSPAWN, so spawnSkullExplo
		// has objects to use. Here the loaded asset itself is the template, and the MOUTHSPAWN
		// case then skips creation because the array is already set.
		if(skullExplo == null){
			initSkullExplo(20, (GameObject)Resources.Load("fireBall4_Explo", typeof(GameObject)));
		}
		npcDeFx = (GameObject)Instantiate(Resources.Load("npc_Defx", typeof(GameObject)));
		npcDeFx.SetActive(false);
		p1DeFx = (GameObject)Instantiate(Resources.Load("p1_Defx", typeof(GameObject)));
		p1DeFx.SetActive(false);
		p2DeFx = (GameObject)Instantiate(Resources.Load("p2_Defx", typeof(GameObject)));
		p2DeFx.SetActive(false);
		MouseLookY.spawnInds();
		// Scene with build index 1 gets no NPC cache; gm_Start also skips creating players there.
		if(SceneManager.GetActiveScene().buildIndex != 1){
			initCache();
		}
		gm_Start();
	}

	/// <summary>
	/// Copies spawn positions from npc_Cache, dropping element 0: seven transforms give six points
	/// from elements 1 to 6. When npc_Cache has none, the static array keeps whatever it held
	/// before.
	/// </summary>
	void gm_Start () {
		if(npc_Cache.npcSpPoints != null){
			npcSpawnPoints = new Vector3[npc_Cache.npcSpPoints.Length-1];
			for(i = 0; i < npc_Cache.npcSpPoints.Length-1; i++){
				npcSpawnPoints[i] = npc_Cache.npcSpPoints[i+1].position;
			}
		}
		if(SceneManager.GetActiveScene().buildIndex == 1){
			if(Application.isEditor){
				Debug.Log("loadedlevel 1??");
			}
		} else {
			game_Start();
		}
	}

	/// <summary>
	/// Creates both players at the parking spot, caches their components in the static fields, then
	/// builds their stake pools. It deactivates the players and hands over to initCamModules, which
	/// eventually reaches p_Start.
	/// </summary>
	void game_Start(){
		p1SpawnPoint = playerSpawners[1].transform.position;
		p2SpawnPoint = playerSpawners[2].transform.position;
		pNpcBar = new entity_healthBar[3];
		PLAYER1 = (GameObject)Instantiate(mPlayerPrefab, mDeadPlayerPos, Quaternion.identity);
		PLAYER1.name = "PLAYER1";
		// The player id is set before playerItems is read and before any other setup.
		PLAYER1.GetComponent<Player_walk>().setPID(1);
		p1Items = PLAYER1.GetComponent<Player_walk>().playerItems;
		PLAYER1.transform.parent = this.transform;
		P1CC = PLAYER1.GetComponent<Rigidbody>();
		pts1 = PLAYER1.GetComponent<Player_walk>().tpts;
		p1RB =  PLAYER1.GetComponent<Player_walk>().p_ragdollRigidBodies[0].transform;
		pNpcBar[1] = PLAYER1.GetComponent<Player_targetLock>().npcHealthBar.gameObject.GetComponent<entity_healthBar>();
		P1CAMTARGET = PLAYER1.transform;
		P1TR = PLAYER1.transform;
		PLAYER2 = (GameObject)Instantiate(mPlayerPrefab, mDeadPlayerPos, Quaternion.identity);
		PLAYER2.name = "PLAYER2";
		PLAYER2.GetComponent<Player_walk>().setPID(2);
		p2Items = PLAYER2.GetComponent<Player_walk>().playerItems;
		PLAYER2.transform.parent = this.transform;
		P2CC = PLAYER2.GetComponent<Rigidbody>();
		pts2 = PLAYER2.GetComponent<Player_walk>().tpts;
		p2RB = PLAYER2.GetComponent<Player_walk>().p_ragdollRigidBodies[0].transform;
		pNpcBar[2] = PLAYER2.GetComponent<Player_targetLock>().npcHealthBar.gameObject.GetComponent<entity_healthBar>();
		P2CAMTARGET = PLAYER2.transform;
		P2TR = PLAYER2.transform;

		// Fills the 20-slot stake rows allocated in gm_Awake2; the bound must match that size.
		for(i = 0; i < 20; i++){
			stake[1][i] = (GameObject)Instantiate((GameObject)Resources.Load("Player/pStake1", typeof(GameObject)),mDeadPlayerPos, Quaternion.identity);
			stake[1][i].name = "p1stake_"+i.ToString();
			stake[1][i].SetActive(false);
			stake[2][i] = (GameObject)Instantiate((GameObject)Resources.Load("Player/pStake2", typeof(GameObject)),mDeadPlayerPos, Quaternion.identity);
			stake[2][i].name = "p2stake_"+i.ToString();
			stake[2][i].SetActive(false);
		}
		initPtargets();
		PLAYER1.SetActive(false);
		PLAYER2.SetActive(false);
		initCamModules();
        // Solo modes switch off the second resource spawner; every other mode switches on spawners
        // 1 and 2.
        switch (MouseLookY.GAMEMODE)
        {
            case e.GM.SOLO:
            case e.GM.CUSTOM_SOLO:
                resSpawners[2].SetActive(false);
                break;
            default:
                resSpawners[1].SetActive(true);
                resSpawners[2].SetActive(true);
                break;
        }

	}
	/// <summary>
	/// Example: HARD on a normal level returns 2, so a wave with npcCacheMaxLength 5 caches 10
	/// NPCs; a boss level or any other difficulty returns 1.
	/// </summary>
	int setDiffNpcMult(){
		switch (MouseLookY.GAMEDIFF){
			case e.GD.HARD:
			{
				if(npcList.isBossLevel){
					return 1;
				}
				return 2;
			}
		default:
			return 1;
		}
	}
	/// <summary>
	/// Prespawns every NPC for the level. The first pass sums each wave's npcCacheMaxLength times
	/// diffNpcMult to size npcPool. The second pass allocates the wave rows and one projectile row
	/// per NPC. The third pass instantiates npcMinMax[mi].y × diffNpcMult copies of each NPC type,
	/// so those counts per wave must not exceed the wave's cache length. Example: two waves with
	/// lengths 4 and 6 on HARD give npcPool 20, wave rows of 8 and 12, and 20 projectile rows of 30
	/// slots.
	/// </summary>
	void initCache(){
		diffNpcMult = setDiffNpcMult();
		allnpc2spawn = 0;
		// With no waves, allnpc2spawn stays 0 and npcPool is an empty array.
		if(npcList.npcWaves != null){
			for(i = 0; i < npcList.npcWaves.Length; i++){
				allnpc2spawn = allnpc2spawn + npcList.npcWaves[i].npcCacheMaxLength * diffNpcMult;
			}
		}
		npcPool = new GameObject[allnpc2spawn];
		numOfLivingNpc = 0;
		totalNpcInited = 0;
		npcPCacheSize = 50;
		npcPECacheSize = 50;
		npcCacheSize = 0;
		if(npcList.npcWaves != null){
			wc = 0;
			npcWaves = new GameObject[npcList.npcWaves.Length][];
			for(i = 0; i < npcList.npcWaves.Length;i++){
				npcWaves[i] = new GameObject[npcList.npcWaves[i].npcCacheMaxLength * diffNpcMult];
				maxNpcCacheSum = maxNpcCacheSum + npcList.npcWaves[i].npcCacheMaxLength * diffNpcMult;
			}
			npcProjectiles = new GameObject[maxNpcCacheSum][];
			npcProjectileExplosions = new GameObject[maxNpcCacheSum][];
			for(i = 0; i < maxNpcCacheSum;i++){
				npcProjectiles[i] = new GameObject[maxNpcProjs];
				npcProjectileExplosions[i] = new GameObject[maxNpcProjs];
			}
			// Cleared before the loop; the SQUIDBOSS, REDHAND and PMASTER cases set it back to
			// true.
			MouseLookY.isBossLevel = false;
			for (i = 0; i < npcList.npcWaves.Length; i++){
				wc = 0;
				for(mi = 0; mi < npcList.npcWaves[i].npcCache.Length; mi++){
					for(k = 0; k < npcList.npcWaves[i].npcMinMax[mi].y * diffNpcMult; k++){
						// NPCs are created at player spawner 1 and only moved to real spawn points
						// by spawnNpcs.
						npcWaves[i][wc] = (GameObject)Instantiate(npcList.npcWaves[i].npcCache[mi], playerSpawners[1].transform.position , Quaternion.identity);
						// The NPC receives npcCacheSize, the same row initPECache fills below, so
						// its later getNpcFire and spawnNpcExplo calls read its own row.
						npcWaves[i][wc].SendMessage("setNpcProjectileIndex", npcCacheSize);
						// The prefab name chooses the projectile and explosion templates cloned
						// into this NPC's row. Shared extra pools are created only for the first
						// NPC of a type that finds them null.
						switch(npcList.npcWaves[i].npcCache[mi].name){
							case "MUMMY1":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBallM1", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBallM1_Explo", typeof(GameObject)));
								npcPEloaderP.name = "MUMMY1Ball9";
								npcPEloaderE.name = "MUMMY1Ball3_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "MUMMY2":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("mummy2Ball", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall3b_Explo", typeof(GameObject)));
								npcPEloaderP.name = "MUMMY2Ball";
								npcPEloaderE.name = "MUMMY2b_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								if(mum2Shadow == null){
									npcPEloaderP = (GameObject)Instantiate(Resources.Load("mummy2Shadow", typeof(GameObject)));
									npcPEloaderP.name = "m2Shadow";
									npcPEloaderP.SetActive(false);
									initMum2Shadow(20, npcPEloaderP);
								}
								break;
							}
							case "SNAKE1":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("npc_Spec3", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("snake1proj3_Explo", typeof(GameObject)));
								npcPEloaderP.name = "SNAKE1_fire";
								npcPEloaderE.name = "SNAKE1_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "SNAKE2":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("npc_Spec4", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("snake2proj_Explo", typeof(GameObject)));
								npcPEloaderP.name = "SNAKE2_fire";
								npcPEloaderE.name = "SNAKE2_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "BISHOP1":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall2a", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall2_Explo", typeof(GameObject)));
								npcPEloaderP.name = "BISHOPBall2a";
								npcPEloaderE.name = "BISHOPBall2_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "BISHOP2":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("bishop2Ball", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("bishop2Ball2_Explo", typeof(GameObject)));
								npcPEloaderP.name = "BISHOP2Ball";
								npcPEloaderE.name = "BISHOP2Ball_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "BISHOP3":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("bishop3Ball", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("bishop3Ball_Explo", typeof(GameObject)));
								npcPEloaderP.name = "BISHOP3Ball2";
								npcPEloaderE.name = "BISHOP3Ball2_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "MERMAD2":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall1a", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall1a_Explo", typeof(GameObject)));
								npcPEloaderP.name = "MERMAD2Ball1a";
								npcPEloaderE.name = "MERMAD2Ball1a_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "MERMAD1":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall1", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall1_Explo", typeof(GameObject)));
								npcPEloaderP.name = "MERMAD1Ball1";
								npcPEloaderE.name = "MERMAD1Ball1_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "MOUTHSPAWN":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall4", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall4_Explo", typeof(GameObject)));
								npcPEloaderP.name = "MOUTHSPAWNBall4";
								npcPEloaderE.name = "MOUTHSPAWNBall4_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								if(skullBalls == null){
									npcPEloaderP = (GameObject)Instantiate(Resources.Load("npcGrenade", typeof(GameObject)));
									npcPEloaderP.name = "skullball";
									npcPEloaderP.SetActive(false);
									initSkullBalls(20, npcPEloaderP);
								}
								if(skullExplo == null){
									npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall4_Explo", typeof(GameObject)));
									npcPEloaderE.name = "skullExplo";
									npcPEloaderE.SetActive(false);
									initSkullExplo(20, npcPEloaderE);
								}
								break;
							}
							case "MOUTHSPAWN2":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall4a", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall4a_Explo", typeof(GameObject)));
								npcPEloaderP.name = "MOUTHSPAWN2Ball4";
								npcPEloaderE.name = "MOUTHSPAWN2Ball4_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								if(skullBalls2 == null){
									npcPEloaderP = (GameObject)Instantiate(Resources.Load("mspawn_ball2", typeof(GameObject)));
									npcPEloaderP.name = "MOUTHSPAWN2ball";
									npcPEloaderP.SetActive(false);
									initSkullBalls2(20, npcPEloaderP);
								}
								break;
							}
							case "SQUID1":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall5", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall5_Explo", typeof(GameObject)));
								npcPEloaderP.name = "SQUID1Ball5";
								npcPEloaderE.name = "SQUID1Ball5_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								if(squidgas == null){
									npcPEloaderP = (GameObject)Instantiate(Resources.Load("squidgas_Explo", typeof(GameObject)));
									npcPEloaderP.name = "squid1_gas";
									npcPEloaderP.SetActive(false);
									initSquidGas(15, npcPEloaderP);
								}
								break;
							}
							case "SQUID2":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall12", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall5_Explo", typeof(GameObject)));
								npcPEloaderP.name = "SQUID2Ball12";
								npcPEloaderE.name = "SQUID2Ball5_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "WIZARD1":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall8", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall8_Explo", typeof(GameObject)));
								npcPEloaderP.name = "WIZARD1Ball6";
								npcPEloaderE.name = "WIZARD1Ball6_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);

								if(wizBombs == null){
									npcPEloaderP = (GameObject)Instantiate(Resources.Load("wizardDropping", typeof(GameObject)));
									npcPEloaderP.name = "wizBomb";
									npcPEloaderP.SetActive(false);
									initWizBombs(30, npcPEloaderP);
								}
								break;
							}
							case "WIZARD2":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall8", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall8_Explo", typeof(GameObject)));
								npcPEloaderP.name = "WIZARD2Ball6";
								npcPEloaderE.name = "WIZARD2Ball6_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								if(wiz2Magic == null){
									npcPEloaderP = (GameObject)Instantiate(Resources.Load("wizard2_magic1", typeof(GameObject)));
									npcPEloaderP.name = "wiz2magic";
									npcPEloaderP.SetActive(false);
									initWiz2Magic(15, npcPEloaderP);
								}
								break;
							}
							case "SKELETON1":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBallB", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBallB_Explo", typeof(GameObject)));
								npcPEloaderP.name = "SKELETON1BallB";
								npcPEloaderE.name = "SKELETON1BallB_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								if(boneBalls == null){
									npcPEloaderP = (GameObject)Instantiate(Resources.Load("boneBall1", typeof(GameObject)));
									npcPEloaderP.name = "SKELETON1Ball1";
									npcPEloaderP.SetActive(false);
									npcPEloaderE = (GameObject)Instantiate(Resources.Load("boneBall1_Explo", typeof(GameObject)));
									npcPEloaderE.name = "SKELETON1Ball1_Explo";
									npcPEloaderE.SetActive(false);
									initBoneBalls(15, npcPEloaderP, npcPEloaderE);
								}
								break;
							}
							case "SKELETON2":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBallB", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBallB_Explo", typeof(GameObject)));
								npcPEloaderP.name = "SKELETON2BallB";
								npcPEloaderE.name = "SKELETON2BallB_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "SKELETON3":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("iceBall1", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("iceBall1_Explo", typeof(GameObject)));
								npcPEloaderP.name = "SKELETON3Ball1";
								npcPEloaderE.name = "SKELETON3Ball1_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								if(skel3Wall == null){
									npcPEloaderP = (GameObject)Instantiate(Resources.Load("icewallshot1", typeof(GameObject)));
									npcPEloaderP.name = "icewall";
									npcPEloaderP.SetActive(false);
									initSkel3Wall(15, npcPEloaderP);
								}
								break;
							}
							case "RAVEN1":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall10", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall10_Explo", typeof(GameObject)));
								npcPEloaderP.name = "RAVEN1Ball10";
								npcPEloaderE.name = "RAVEN1Ball10_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "SQUIDBOSS":
							{
								MouseLookY.isBossLevel = true;
								npcPEloaderP = (GameObject)Instantiate(bossPrs[0]);
								npcPEloaderE = (GameObject)Instantiate(bossPrs[1]);
								npcPEloaderP.name = "quadshot";
								npcPEloaderE.name = "quadshot_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								if(sbgas == null){
									npcPEloaderP = (GameObject)Instantiate(Resources.Load("squidBoss_gas", typeof(GameObject)));
									npcPEloaderP.name = "squidboss_gas";
									npcPEloaderP.SetActive(false);
									initSBGas(15, npcPEloaderP);
								}
								break;
							}
							case "REDHAND":
							{
								MouseLookY.isBossLevel = true;
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBallRH", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBallRH_Explo", typeof(GameObject)));
								npcPEloaderP.name = "REDHANDBallRH";
								npcPEloaderE.name = "REDHANDBall10_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);

								if(rTwigs == null){
									npcPEloaderP = (GameObject)Instantiate(Resources.Load("redHandTwigs", typeof(GameObject)));
									npcPEloaderP.name = "rTwigs";
									npcPEloaderP.SetActive(false);
									initrTwigs(30, npcPEloaderP);
								}
								if(redhandBalls == null){
									npcPEloaderP = (GameObject)Instantiate(Resources.Load("bouncyboom1", typeof(GameObject)));
									npcPEloaderP.name = "redhandBall";
									npcPEloaderP.SetActive(false);
									initRedhandBalls(30, npcPEloaderP);
								}
								break;
							}
							case "TINY":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall10", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall10_Explo", typeof(GameObject)));
								npcPEloaderP.name = "fireBall10";
								npcPEloaderE.name = "fireBall10_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "EYETOWER":
							{
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall10", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall10_Explo", typeof(GameObject)));
								npcPEloaderP.name = "fireBall10";
								npcPEloaderE.name = "fireBall10_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							case "PMASTER":
							{
								MouseLookY.isBossLevel = true;
								npcPEloaderP = (GameObject)Instantiate(Resources.Load("fireBall11", typeof(GameObject)));
								npcPEloaderE = (GameObject)Instantiate(Resources.Load("fireBall11_Explo", typeof(GameObject)));
								npcPEloaderP.name = "PMASTERBall11";
								npcPEloaderE.name = "PMASTERBall11_Explo";
								initPECache(npcCacheSize, npcPEloaderP, npcPEloaderE);
								break;
							}
							// Unknown names only log in the editor, leaving this NPC's projectile
							// row empty.
							default:
							{
								if(Application.isEditor){
									Debug.Log("Unhandled NPC name: " + npcList.npcWaves[i].npcCache[mi].name);
								}
								break;
							}
						}
						// Names like "MUMMY1_5" pair the type with its pool slot.
						npcWaves[i][wc].name = npcList.npcWaves[i].npcCache[mi].name + "_" + npcCacheSize.ToString();
						npcPool[npcCacheSize] = npcWaves[i][wc];
						npcPool[npcCacheSize].GetComponent<npc_movement>().Agent.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
						// Gives each NPC a distinct navigation avoidance priority: the first
						// cached NPC gets 1, the tenth gets 10.
						npcPool[npcCacheSize].GetComponent<npc_movement>().Agent.avoidancePriority = npcCacheSize + 1;
						wc++;
						npcCacheSize++;
					}
				}
			}
			if(Application.isEditor){
				Debug.Log(npcCacheSize + " npcs prespawned");
			}
			spawnedFromPool = 0;
		}
		// One spawn effect per prespawned NPC; with no waves this is an empty array.
		npcSpawnFxCache = new GameObject[npcCacheSize];
		for(i = 0; i < npcSpawnFxCache.Length; i++){
			npcSpawnFxCache[i] = (GameObject)Instantiate(Resources.Load("npc_SpawnFx", typeof(GameObject)));
			npcSpawnFxCache[i].name = "npc_SpawnFx" + i.ToString();
			npcSpawnFxCache[i].SetActive(false);
		}

		// Only a level whose first wave starts with REDHAND gets the two boss attack pools;
		// useBossAttack1 and useBossAttack2 do nothing while these stay null.
		if(npcList.npcWaves != null && npcList.npcWaves.Length > 0){
			switch(npcList.npcWaves[0].npcCache[0].name){
				case "REDHAND":
				{
					bossAttack1 = new GameObject[10];
					bossAttack2 = new GameObject[10];
					for(i = 0; i < bossAttack1.Length; i++){
						bossAttack1[i] = (GameObject)Instantiate((GameObject)Resources.Load("redhandWave", typeof(GameObject)),
						mDeadPlayerPos, Quaternion.identity);
						bossAttack1[i].name = "bossAttack1" + i.ToString();
						bossAttack1[i].SetActive(false);
						bossAttack2[i] = (GameObject)Instantiate((GameObject)Resources.Load("redhandWave2", typeof(GameObject)),
						mDeadPlayerPos, Quaternion.identity);
						bossAttack2[i].name = "bossAttack2" + i.ToString();
						bossAttack2[i].SetActive(false);
					}
					break;
				}
				default:{break;}
			}
		}
		// The warp effect pool is rebuilt on every initCache run.
		initNpcWarps();
		if(npcList.aNpc != null){
			// Equal bounds give a fixed count. Otherwise the upper bound gets +1 because the
			// integer Random.Range excludes its maximum, so min 2 and max 4 can yield 2, 3 or 4.
			if(npcList.aNpc.aNpcMin == npcList.aNpc.aNpcMax){
				aNpcCount = npcList.aNpc.aNpcMax;
			}else{
				aNpcCount = UnityEngine.Random.Range(npcList.aNpc.aNpcMin, npcList.aNpc.aNpcMax + 1);
			}
			aNpcs = new GameObject[aNpcCount];
			for(i = 0; i < aNpcCount; i++){
				aNpcs[i] = (GameObject)Instantiate(npcList.aNpc.aNpc, playerSpawners[1].transform.position , Quaternion.identity);
				aNpcs[i].name = npcList.aNpc.aNpc.name + "_" + i.ToString();
				aNpcs[i].SetActive(false);
				if(Application.isEditor){
					Debug.Log("BOSS: " +aNpcs[i].name + " prespawned");
				}
			}
		}
	}
	/// <summary>
	/// Fills row npcCacheSize, read from the field, with maxNpcProjs hidden projectile and
	/// explosion clones at safepos. It then reallocates both read-index arrays at full row count,
	/// all zero, so the arrays left after the last NPC cover every row.
	/// </summary>
	void initPECache(int ind, GameObject goProj, GameObject goExp){//Creates an array of instantiated projectiles and explosions per NPC
		for(ci = 0; ci < npcProjectiles[npcCacheSize].Length; ci++){
			npcProjectiles[npcCacheSize][ci] = (GameObject)Instantiate(goProj, safepos , Quaternion.identity);
			npcProjectiles[npcCacheSize][ci].name = goProj.name + "_" + ci.ToString();
			npcProjectiles[npcCacheSize][ci].SetActive(false);
			npcProjectileExplosions[npcCacheSize][ci] = (GameObject)Instantiate(goExp, safepos , Quaternion.identity);
			npcProjectileExplosions[npcCacheSize][ci].name = goExp.name + "_" + ci.ToString();
			npcProjectileExplosions[npcCacheSize][ci].SetActive(false);
		}
		npcProjCacheIndex = new int[npcProjectiles.Length];
		npcExpCacheIndex = new int[npcProjectileExplosions.Length];
		for(ci = 0; ci < npcProjectiles.Length; ci++){
			npcProjCacheIndex[ci] = 0;
			npcExpCacheIndex[ci] = 0;
		}
	}

	/// <summary>
	/// Builds a pool of cacheSize hidden clones of the template at safepos and resets its ring
	/// index; the init methods below follow the same pattern for their own pools.
	/// </summary>
	void initSBGas(int cacheSize, GameObject sq){
		sbgas = new GameObject[cacheSize];
		for(ci = 0; ci < cacheSize; ci++){
			sbgas[ci] = (GameObject)Instantiate(sq, safepos , Quaternion.identity);
			sbgas[ci].name = "squidbossgas_" +ci.ToString();
			sbgas[ci].SetActive(false);
		}
		sbgasIndex = 0;
	}

	void initSkullExplo(int cacheSize, GameObject sq){
		skullExplo = new GameObject[cacheSize];
		for(ci = 0; ci < cacheSize; ci++){
			skullExplo[ci] = (GameObject)Instantiate(sq, safepos , Quaternion.identity);
			skullExplo[ci].name = "skullExplo_" +ci.ToString();
			skullExplo[ci].SetActive(false);
		}
		sExploIndex = 0;
	}

	/// <summary>
	/// Twenty hidden warp effects, loaded from resources rather than from a passed template.
	/// </summary>
	void initNpcWarps(){
		npcWarp = new GameObject[20];
		for(ci = 0; ci < npcWarp.Length; ci++){
			npcWarp[ci] = (GameObject)Instantiate(Resources.Load("npcAgentWarp", typeof(GameObject)));
			npcWarp[ci].name = "npcWarp_" +ci.ToString();
			npcWarp[ci].SetActive(false);
		}
		npcWarpIndex = 0;
	}

	void initMum2Shadow(int cacheSize, GameObject sq){
		mum2Shadow = new GameObject[cacheSize];
		for(ci = 0; ci < cacheSize; ci++){
			mum2Shadow[ci] = (GameObject)Instantiate(sq, safepos , Quaternion.identity);
			mum2Shadow[ci].name = "mum2Shadow_" +ci.ToString();
			mum2Shadow[ci].SetActive(false);
		}
		mum2Index = 0;
	}

	void initSkullBalls(int cacheSize, GameObject sq){
		skullBalls = new GameObject[cacheSize];
		for(ci = 0; ci < cacheSize; ci++){
			skullBalls[ci] = (GameObject)Instantiate(sq, safepos , Quaternion.identity);
			skullBalls[ci].name = "skullBall_" +ci.ToString();
			skullBalls[ci].SetActive(false);
		}
		sBallIndex = 0;
	}

	void initSkullBalls2(int cacheSize, GameObject sq){
		skullBalls2 = new GameObject[cacheSize];
		for(ci = 0; ci < cacheSize; ci++){
			skullBalls2[ci] = (GameObject)Instantiate(sq, safepos , Quaternion.identity);
			skullBalls2[ci].name = "skullBall2_" +ci.ToString();
			skullBalls2[ci].SetActive(false);
		}
		sBallIndex2 = 0;
	}

	void initSquidGas(int cacheSize,GameObject sq){
		squidgas = new GameObject[cacheSize];
		for(ci = 0; ci < cacheSize; ci++){
			squidgas[ci] = (GameObject)Instantiate(sq, safepos , Quaternion.identity);
			squidgas[ci].name = "squidgas_" +ci.ToString();
			squidgas[ci].SetActive(false);
		}
		squidGasIndex = 0;
	}

	/// <summary>
	/// Every clone gets the same name, unlike the indexed names in most other pools.
	/// </summary>
	void initRedhandBalls(int cSize, GameObject proj){
		redhandBalls = new GameObject[cSize];
		for(ci = 0; ci < cSize; ci++){
			redhandBalls[ci] = (GameObject)Instantiate(proj, safepos , Quaternion.identity);
			redhandBalls[ci].name = "rhBalls";
			redhandBalls[ci].SetActive(false);
		}
		redhandBallsIndex = 0;
	}

	void initWizBombs(int cSize, GameObject proj){
		wizBombs = new GameObject[cSize];
		for(ci = 0; ci < cSize; ci++){
			wizBombs[ci] = (GameObject)Instantiate(proj, safepos , Quaternion.identity);
			wizBombs[ci].name = "wizBomb";
			wizBombs[ci].SetActive(false);
		}
		wizBombIndex = 0;
	}

	void initrTwigs(int cSize, GameObject proj){
		rTwigs = new GameObject[cSize];
		for(ci = 0; ci < cSize; ci++){
			rTwigs[ci] = (GameObject)Instantiate(proj, safepos , Quaternion.identity);
			rTwigs[ci].name = "rTwigs";
			rTwigs[ci].SetActive(false);
		}
		rTwigsIndex = 0;
	}

	void initWiz2Magic(int cSize, GameObject proj){
		wiz2Magic = new GameObject[cSize];
		for(ci = 0; ci < cSize; ci++){
			wiz2Magic[ci] = (GameObject)Instantiate(proj, safepos , Quaternion.identity);
			wiz2Magic[ci].name = "wiz2Magic_" +ci.ToString();
			wiz2Magic[ci].SetActive(false);
		}
		wiz2Index = 0;
	}

	void initSkel3Wall(int cSize, GameObject proj){
		skel3Wall = new GameObject[cSize];
		for(ci = 0; ci < cSize; ci++){
			skel3Wall[ci] = (GameObject)Instantiate(proj, safepos , Quaternion.identity);
			skel3Wall[ci].name = "iceWall_" +ci.ToString();
			skel3Wall[ci].SetActive(false);
		}
		skel3Index = 0;
	}

	/// <summary>
	/// Builds two pools of equal size: projectiles read through getBoneBall and explosions used by
	/// spawnSpecPrjExplo.
	/// </summary>
	void initBoneBalls(int cSize, GameObject proj, GameObject explo){
		boneBalls = new GameObject[cSize];
		for(ci = 0; ci < cSize; ci++){
			boneBalls[ci] = (GameObject)Instantiate(proj, safepos , Quaternion.identity);
			boneBalls[ci].name = "boneBalls_" +ci.ToString();
			boneBalls[ci].SetActive(false);
		}
		boneBallsIndex = 0;
		boneBallsExplo = new GameObject[cSize];
		for(ci = 0; ci < cSize; ci++){
			boneBallsExplo[ci] = (GameObject)Instantiate(explo, safepos , Quaternion.identity);
			boneBallsExplo[ci].name = "boneBallsExplo_" +ci.ToString();
			boneBallsExplo[ci].SetActive(false);
		}
		boneExploIndex = 0;
	}

	/// <summary>
	/// Frees all 16 target slots for each player; the local i keeps the shared field untouched.
	/// </summary>
	void initPtargets(){
		for(int i = 0; i < p1TargetOccupied.Length; i++){
			p1TargetOccupied[i] = false;
		}
		for(int i = 0; i < p2TargetOccupied.Length; i++){
			p2TargetOccupied[i] = false;
		}
	}
	/// <summary>
	/// p_initNum ends as 0 or 1. Until MouseLookY reports it is initialised, this retries every 0.1
	/// s through waitForPinit.
	/// </summary>
	void initCamModules(){
		p_initNum = 0;
		if(MouseLookY.isInited){
			p_initNum++;
		}
		if(p_initNum == 1){
			waitCache();
		} else {
			StartCoroutine(waitForPinit());
		}
	}

	IEnumerator waitForPinit () {
		yield return new WaitForSeconds(0.1f);
		initCamModules();
	}

	/// <summary>
	/// Retries every 0.1 s until totalNpcInited reaches npcCacheSize; a level without waves goes
	/// straight to p_Start.
	/// </summary>
	void waitCache(){
		if(Application.isEditor){
			Debug.Log("totalnpcInit: "+totalNpcInited + " npcCachesize: " + npcCacheSize);
		}
		if(npcList.npcWaves != null){
			if(totalNpcInited == npcCacheSize){
				p_Start();
			} else {
				StartCoroutine(waitForCache());
			}
		} else {
			p_Start();
		}
	}

	IEnumerator waitForCache () {
		yield return new WaitForSeconds(0.1f);
		waitCache();
	}

    /// <summary>
    /// Starts the level timer kept by MouseLookY at the current time.
    /// </summary>
    public void startGameTimer()
    {
        MouseLookY.canLevelTime = true;
        MouseLookY.stat_levelStartTime = Time.time;
    }


	/// <summary>
	/// Resets the kill, zombie, tick and stress counters, then asks entity_fxWait to fade in and
	/// call "startGame" on this object by name, so renaming startGame breaks the chain.
	/// </summary>
	void p_Start(){
		npcKills = 0;
		zombieCount = 0;
		lastZombieSpawnTime = 0;
		monsterTickCounter = 0;
		in_p_Start = true;
		levelStress = 0;
		stress = 0;
		monsterWaveIndex = 0;
		isHellMode_ON = false;
		entity_fxWait.Instance.beginfadeIn(this.gameObject, "startGame");
	}

	/// <summary>
	/// Build index 0 only reveals the menu. Any other scene enters PLAY and records the stage, then
	/// spawns the first batch: the whole pool on boss levels, a normal wave tick otherwise. It then
	/// starts the stress clock, resets head counts and death counters, and opens the curtains.
	/// </summary>
	public void startGame(){
		switch(SceneManager.GetActiveScene().buildIndex){
			case 0:
			{
				if(Application.isEditor){
					Debug.Log("TEST TEST TEST TEST TEST TEST loadedlevel 0 ");
				}
				MouseLookY.Instance.hideGameHudStuff();
				MouseLookY.Instance.menuReveal();
				break;
			}
			default:{
				MouseLookY.Instance.changeGAMESTATE(e.GS.PLAY);
				Profile.Instance.lastPlayedLevel = MouseLookY.Instance.currentStage;
				stageStartTime = Time.time;
				numOfLivingNpc = 0;
				if(npcList.npcWaves != null){
					MouseLookY.Instance.showGameHudStuff();
					MouseLookY.Instance.stressClock.transform.localEulerAngles = Vector3.zero;
					MouseLookY.Instance.hud_victoryAlert.SetActive(false);
					// A level whose wave array exists but is empty hides the HUD and never starts
					// the stress clock.
					if(npcList.npcWaves.Length > 0){
						if(npcList.isBossLevel){
							perLevelMonsterSpawnLogic(e.SP.BOSS_FIRST);
						} else {
							perLevelMonsterSpawnLogic(e.SP.FIRST);
						}
						game_levelStressTick();
					} else {
						MouseLookY.Instance.hideGameHudStuff();
					}
				}
				MouseLookY.Instance.resetHeadCounts();
				MouseLookY.Instance.spawnHeadCounts();
				MouseLookY.isLOADING = false;
				MouseLookY.openCurtains();
				MouseLookY.Instance.playerDeathCounter[1] = 0;
				MouseLookY.Instance.playerDeathCounter[2] = 0;
				break;
			}
		}
		MouseLookY.Instance.playCrowdSound(0);
	}

	/// <summary>
	/// Called once per stress increment to advance the background darkening when that component
	/// exists.
	/// </summary>
	void OnLevelStressTick(){
		if(entity_bgDarkening.Instance != null){
			entity_bgDarkening.Instance.OnBgdarkTick();
		}
	}

	void OnMaxLevelStress(){
		if(Application.isEditor){
			Debug.Log("max levelStress reached: " + Time.timeSinceLevelLoad);
		}
	}

	/// <summary>
	/// Self-sustaining loop: each call refreshes the clock and starts levelStressWait, which
	/// increments levelStress and calls back here. At 100 the loop stops and the clock flips once.
	/// </summary>
	public void game_levelStressTick(){
		MouseLookY.Instance.updateStressClock();
		if(levelStress < 100){
			StartCoroutine(levelStressWait());
		} else {
			OnMaxLevelStress();
			StartCoroutine(nightmareClockTurn());
		}
	}

	IEnumerator levelStressWait () {
		yield return new WaitForSeconds(stressTimeSpan);
		levelStress++;
		// levelStress is a float, so the division keeps fractions: 37 gives a stress of 3.7.
		stress = levelStress / 10;
		OnLevelStressTick();
		game_levelStressTick();
	}

	/// <summary>
	/// Start time and rotation for the one-second clock flip.
	/// </summary>
	float sTime;
	Vector3 clockRot;
	/// <summary>
	/// Each frame sets the clock's x rotation to the elapsed fraction of one second times 180
	/// degrees; at 0.5 s that is 90.
	/// </summary>
	IEnumerator nightmareClockTurn () {
		sTime = Time.time;
		clockRot = Vector3.zero;
		while(Time.time - sTime < 1f){
			clockRot.x = Mathf.Lerp(0f, 180f, (Time.time - sTime) / 1f);
			MouseLookY.Instance.stressClock.transform.localEulerAngles = clockRot;
			yield return 0;
		}
	}

	/// <summary>
	/// Passes anpi + 1 so the id is never 0, keeping these NPCs off the boss-only branch of
	/// getSpawnPoint.
	/// </summary>
	public void spawnAllAnpcs(){
		for(anpi = 0; anpi < aNpcs.Length; anpi++){
			aNpcs[anpi].transform.position = getSpawnPoint(anpi+1);
			aNpcs[anpi].SetActive(true);
		}
	}

	/// <summary>
	/// FIRST and ON_NPC_DEATH both run a normal wave tick. BOSS_FIRST activates the entire pool
	/// from index 0 at once, and BOSS_ON_MINION_DEATH only logs.
	/// </summary>
	public void perLevelMonsterSpawnLogic(e.SP wave){
		switch(wave){
			case e.SP.FIRST:{
				if(Application.isEditor){
					Debug.Log("first npc spawn");
				}
				game_monsterWavesTick();
				break;
			}
			case e.SP.ON_NPC_DEATH:{
				if(Application.isEditor){
					Debug.Log("on npc_death npc spawn");
				}
				game_monsterWavesTick();
				break;
			}
			case e.SP.BOSS_FIRST:{
				if(Application.isEditor){
					Debug.Log("boss first spawn");
				}
				playHandAnim();
				spawnNpcs(npcPool.Length, 0);
				break;
			}
			case e.SP.BOSS_ON_MINION_DEATH:{
				if(Application.isEditor){
					Debug.Log("boss minion death");
				}
				break;
			}
			default:{break;}
		}
	}
	/// <summary>
	/// Spawns the next batch only while the pool has NPCs left and fewer than rndMin (2 or 3) are
	/// alive. Batch size comes from the tick count: first tick 2 or 3; second tick 3 or 4 clamped
	/// to 3; later ticks 4 or 5 clamped to 4. Clamp(v, v, max) returns max whenever v exceeds it. A
	/// batch never takes more than what remains: with 2 left and a batch size of 4, only 2 spawn.
	/// </summary>
	public void game_monsterWavesTick(){
		inNpcPool = npcPool.Length - spawnedFromPool; //potential spawns
		if(inNpcPool > 0){
			rndS = UnityEngine.Random.Range(2, 4);
			rndMin = UnityEngine.Random.Range(2,4);
			if(numOfLivingNpc < rndMin){
				switch(monsterTickCounter){
					case 0:{
						break;
					}
					case 1:{
						rndS += 1;
						rndS = Mathf.Clamp(rndS, rndS, 3);
						break;
					}
					default:{
						rndS += 2;
						rndS = Mathf.Clamp(rndS, rndS, 4);
						break;
					}
				}
				if(rndS <= inNpcPool){ // Spawn monsters wave
					playHandAnim();
					if(Application.isEditor){
						Debug.Log("index: " + spawnedFromPool + " to spawn: " + rndS);
					}
					game_spawnMonsters(rndS, spawnedFromPool);
					spawnedFromPool = spawnedFromPool + rndS;
				} else {//Spawn whats left in pool only
					playHandAnim();
					if(Application.isEditor){
						Debug.Log("index: " + spawnedFromPool + " to spawn: " + inNpcPool);
					}
					game_spawnMonsters(inNpcPool, spawnedFromPool);
					spawnedFromPool = spawnedFromPool + inNpcPool;
				}
				//TICK COUNTER
				monsterTickCounter++;
			}

		}
	}

	/// <summary>
	/// On normal levels it moves the camera to the hand, plays the "pull" animation at 0.6 speed
	/// and the rope sound. On boss levels it parks the hand at safeHandPos and plays "hidden".
	/// </summary>
	public void playHandAnim(){
		if(!MouseLookY.isBossLevel){
			MouseLookY.setCamPos2HandPos();
			MouseLookY.hand.transform.position = Vector3.zero;
			MouseLookY.hand.Stop();
			MouseLookY.hand["pull"].speed = 0.6f;
			MouseLookY.hand.Play("pull", PlayMode.StopAll);
			au_Sfx.Stop();
			au_Sfx.clip = clip_npcSpawn_Rope;
			au_Sfx.Play();
		} else {
			MouseLookY.hand.transform.position = safeHandPos;
			MouseLookY.hand.Stop();
			MouseLookY.hand.Play("hidden");
		}
	}

	public void game_spawnMonsters(int mWave, int indx){
		spawnNpcs(mWave, indx);
	}


	/// <summary>
	/// ma cycles 0 to 3 across one batch for the setStrings message; sn holds the chosen spawn
	/// position.
	/// </summary>
	int ma;
	Vector3 sn;
	/// <summary>
	/// Activates pool slots nIndex up to nIndex + mWave - 1. Each NPC is placed, rotated, enabled
	/// and sent its ids, and its transform is added to livingNpcs. setNpcWaveId receives mWave, the
	/// batch size. ma restarts at 0 on each call, so a batch of 6 sends 0, 1, 2, 3, 0, 1.
	/// </summary>
	public void spawnNpcs(int mWave, int nIndex){
			ma = 0;
			snc = nIndex;
			while(snc < mWave + nIndex){
				if(Application.isEditor){
					Debug.Log(npcPool[snc].name + " is about to be spawned id: " + snc);
				}
				sn = getSpawnPoint(snc);
				npcPool[snc].transform.position = sn;
				npcPool[snc].transform.rotation = getSpawnDir();
				npcPool[snc].SetActive(true);
				npcPool[snc].SendMessage("setNpcCacheId", snc);
				npcPool[snc].SendMessage("setNpcWaveId", mWave);
				livingNpcs.Add(npcPool[snc].GetComponent<npc_movement>().s_MoveModel);
				npcPool[snc].SendMessage("setNpcUID", snc);
				npcPool[snc].SendMessage("setNpcIndex", snc);
				npcPool[snc].SendMessage("setSpawnPos", sn);
				npcPool[snc].SendMessage("setStrings", ma);
				if(ma == 3){
					ma = 0;
				} else {
					ma++;
				}
				numOfLivingNpc++;
				snc++;
			}
	}

	public void spawnZombie(int zIndex){
	}
	/// <summary>
	/// While the level-end gate is active it returns 10 until seven zombies exist, then 0.
	/// Otherwise it returns 6 minus the gap between living NPCs and zombies while their sum is
	/// under 6: 3 NPCs and 1 zombie give 4, and 2 and 2 give 6.
	/// </summary>
	public static int shouldSpawn(){
		if(trigger_LevelEndGate.LEG.gameObject.activeInHierarchy){
			if(zombieCount < 7){
				return 10;
			} else {
				return 0;
			}
		} else {
			if(numOfLivingNpc + zombieCount < 6){
				if(numOfLivingNpc > zombieCount){
					return 6 - (numOfLivingNpc - zombieCount);
				} else {
					return 6 - (zombieCount - numOfLivingNpc);
				}
			} else {
				return 0;
			}
		}
	}
	/// <summary>
	/// Fixed sword base damage cap of 30.
	/// </summary>
	public float perk_maxSwordBaseDamage(){
		return 30f;
	}
	/// <summary>
	/// Node 7 of the player's profile adds 1 to the stake damage, turning the base 2 into 3.
	/// </summary>
	public float perk_getStakeNodeDamage(int pid){
		if(Profile.Instance.pnodes[pid].nodes[7]){
			return stakeDamage + 1f;
		}
		return stakeDamage;
	}
	public static void OnLCS(){
	}
	/// <summary>
	/// Credits the resource to the given player and removes one from the in-flight count; any id
	/// other than 1 or 2 changes nothing.
	/// </summary>
	public void addResQueue(int playerId, int resNum){
		switch(playerId){
			case 2:{
				p2Items.pickupRes(resNum);
				resInTheAirMod(-1);
				break;
			}
			case 1:{
				p1Items.pickupRes(resNum);
				resInTheAirMod(-1);
				break;
			}
		}
	}
	/// <summary>
	/// Resources still in flight; OnLevelCleared waits until this reaches zero. It is reset on each
	/// level load.
	/// </summary>
	public int RESINTHEAIR = 0;
	public void resInTheAirMod(int value){
		RESINTHEAIR = RESINTHEAIR + value;
		// Going below zero only logs, in every build.
		if(RESINTHEAIR < 0){
			Debug.Log("!!!!!!!!! " + RESINTHEAIR);
		}
	}
	/// <summary>
	/// Polls every 0.2 s through waitForRes, started by name so StopCoroutine by name can cancel
	/// it. Once nothing is in flight, the level is finished.
	/// </summary>
	public void OnLevelCleared () {
		if(RESINTHEAIR > 0){
			StartCoroutine("waitForRes");
		} else {
			StopCoroutine("waitForRes");
			OnLevelClearedOk();
		}
	}
	IEnumerator waitForRes () {
		yield return new WaitForSeconds(0.2f);
		OnLevelCleared();
	}
	/// <summary>
	/// Opens the level-end gate. For each active player it drops that player's spotlight to floor
	/// height under the ragdoll root and parents it to the player so it follows, then calls
	/// setDirection2ELT(true). It also plays crowd sound 2, hides the stress clock and shows the
	/// victory alert.
	/// </summary>
	public void OnLevelClearedOk () {
		if(!trigger_LevelEndGate.LEG.activeInHierarchy){
			trigger_LevelEndGate.LEG.SetActive(true);
		}
		if(isPLAYER1){
			calcdspot = p1Items.playerWalk.p_ragdollRigidBodies[0].transform.position;
			calcdspot.y = 0.0f;
			p1_deathSpotlight.SetActive(true);
			p1_deathSpotlight.transform.position = calcdspot;
			p1_deathSpotlight.transform.parent = p1Items.playerWalk.transform;
			p1Items.playerWalk.setDirection2ELT(true);
		}
		if(isPLAYER2){
			calcdspot = p2Items.playerWalk.p_ragdollRigidBodies[0].transform.position;
			calcdspot.y = 0.0f;
			p2_deathSpotlight.SetActive(true);
			p2_deathSpotlight.transform.position = calcdspot;
			p2_deathSpotlight.transform.parent = p2Items.playerWalk.transform;
			p2Items.playerWalk.setDirection2ELT(true);
		}
		MouseLookY.Instance.playCrowdSound(2);
		MouseLookY.Instance.stressClock.SetActive(false);
		MouseLookY.Instance.hud_victoryAlert.SetActive(true);
	}
	//++++++++++++++++
	public static void onPlayerDeath (int plad, int pattacker) {
		// Solo, custom solo and custom versus always go to gameOver. Every other mode removes only
		// the dying player, and ends the game once the other player is spawned and already dead.
		switch(MouseLookY.GAMEMODE)
		{
			case e.GM.SOLO:
			{
				gameOver(plad, pattacker);
				break;
			}
			case e.GM.CUSTOM_SOLO:
			{
				gameOver(plad, pattacker);
				break;
			}
            case e.GM.CUSTOM_VERSUS:
            {
                gameOver(plad, pattacker);
                break;
            }
			default:{
				if(plad == 1){
					gameOverForPlayer(plad, pattacker);
					if(MouseLookY.isPlayerSpawned[2] && p2Items.playerWalk.PLAYER == Player_walk.P.DEATH){
						gameOver(plad, pattacker);
					}
				}
				if(plad == 2){
					gameOverForPlayer(plad, pattacker);
					if(MouseLookY.isPlayerSpawned[1] && p1Items.playerWalk.PLAYER == Player_walk.P.DEATH){
						gameOver(plad, pattacker);
					}
				}
				break;
			}

		}
	}
	/// <summary>
	/// Parks and hides the dead player and clears their attacker count. Attacker id 3 also spawns a
	/// death effect and disables and hides the ragdoll.
	/// </summary>
	public static void gameOverForPlayer(int dpid, int attacker){
		if(dpid == 1){
			MouseLookY.Instance.setpPanelToDeath(1);
			PLAYER1.transform.position = mDeadPlayerPos;
			p1AttackerCount = 0;
			PLAYER1.SetActive(false);
			if(attacker == 3){
				GameObject go = (GameObject)Instantiate(p1DeFx, p1Items.transform.position, Quaternion.identity);
				go.SetActive(true);
				p1Items.playerWalk.enablePlayerRagdoll(false);
				p1Items.playerWalk.hidePlayerRagdoll();
			}
		}
		if(dpid == 2){
			MouseLookY.Instance.setpPanelToDeath(2);
			PLAYER2.transform.position = mDeadPlayerPos;
			p2AttackerCount = 0;
			PLAYER2.SetActive(false);
			if(attacker == 3){
				GameObject go = (GameObject)Instantiate(p2DeFx, p2Items.transform.position, Quaternion.identity);
				go.SetActive(true);
				p2Items.playerWalk.enablePlayerRagdoll(false);
				p2Items.playerWalk.hidePlayerRagdoll();
			}
		}
	}
	/// <summary>
	/// Does what gameOverForPlayer does, plus the mode's end rule. In custom versus, the game ends
	/// only when both death counters exceed PLAYERDEATHS. With a limit of 3, a player at 2 deaths
	/// respawns through their spawner, and one at 4 opens the level-end gate instead. Duo and other
	/// modes end only when the other player is spawned and dead.
	/// </summary>
	public static void gameOver(int pd, int attacker){
		if(pd == 1){
			MouseLookY.Instance.setpPanelToDeath(1);
			PLAYER1.transform.position = mDeadPlayerPos;
			p1AttackerCount = 0;
			PLAYER1.SetActive(false);
			switch(MouseLookY.GAMEMODE)
			{
				case e.GM.CUSTOM_VERSUS:{
					if(MouseLookY.Instance.playerDeathCounter[2] > MouseLookY.PLAYERDEATHS && MouseLookY.Instance.playerDeathCounter[1] > MouseLookY.PLAYERDEATHS)
					{
						gameOverScreen();
					} else if(MouseLookY.Instance.playerDeathCounter[1] <= MouseLookY.PLAYERDEATHS){
						playerSpawners[1].SetActive(true);
						playerSpawners[1].SendMessage("reEnableSpawner");
						MouseLookY.Instance.setpPanelToStart(1);
					} else {
						if(!trigger_LevelEndGate.LEG.gameObject.activeInHierarchy)
						{
							trigger_LevelEndGate.LEG.SetActive(true);
						}
					}
					break;
				}
				case e.GM.SOLO:
				case e.GM.CUSTOM_SOLO:
				{
					gameOverScreen();
					break;
				}
				case e.GM.DUO:
				case e.GM.CUSTOM_DUO:
				{
					if(MouseLookY.isPlayerSpawned[2] && p2Items.playerWalk.PLAYER == Player_walk.P.DEATH){
						gameOverScreen();
					}
					break;
				}
				default:{
					if(MouseLookY.isPlayerSpawned[2] && p2Items.playerWalk.PLAYER == Player_walk.P.DEATH){
						gameOverScreen();
					}
					break;
				}
			}
			if(attacker == 3){
				GameObject go = (GameObject)Instantiate(p1DeFx, p1Items.transform.position, Quaternion.identity);
				go.SetActive(true);
				p1Items.playerWalk.enablePlayerRagdoll(false);
				p1Items.playerWalk.hidePlayerRagdoll();
			}
		}
		if(pd == 2){
			MouseLookY.Instance.setpPanelToDeath(2);
			PLAYER2.transform.position = mDeadPlayerPos;
			p2AttackerCount = 0;
			PLAYER2.SetActive(false);
			switch(MouseLookY.GAMEMODE)
			{
				case e.GM.CUSTOM_VERSUS:{
					if(MouseLookY.Instance.playerDeathCounter[2] > MouseLookY.PLAYERDEATHS && MouseLookY.Instance.playerDeathCounter[1] > MouseLookY.PLAYERDEATHS)
					{
						gameOverScreen();
					} else if(MouseLookY.Instance.playerDeathCounter[2] <= MouseLookY.PLAYERDEATHS){
						playerSpawners[2].SetActive(true);
						playerSpawners[2].SendMessage("reEnableSpawner");
						MouseLookY.Instance.setpPanelToStart(2);
					} else {
						if(!trigger_LevelEndGate.LEG.gameObject.activeInHierarchy)
						{
							trigger_LevelEndGate.LEG.SetActive(true);
						}
					}
					break;
				}
				case e.GM.SOLO:
				case e.GM.CUSTOM_SOLO:
				{
					gameOverScreen();
					break;
				}
				case e.GM.DUO:
				case e.GM.CUSTOM_DUO:
				{
					if(MouseLookY.isPlayerSpawned[1] && p1Items.playerWalk.PLAYER == Player_walk.P.DEATH){
						gameOverScreen();
					}
					break;
				}
				default:{
					if(MouseLookY.isPlayerSpawned[1] && p1Items.playerWalk.PLAYER == Player_walk.P.DEATH){
						gameOverScreen();
					}
					break;
				}
			}
			if(attacker == 3){
				GameObject go = (GameObject)Instantiate(p2DeFx, p2Items.transform.position, Quaternion.identity);
				go.SetActive(true);
				p2Items.playerWalk.enablePlayerRagdoll(false);
				p2Items.playerWalk.hidePlayerRagdoll();
			}
		}
	}

	/// <summary>
	/// Returns early while the level-complete screen is already up or a load is running, so
	/// repeated deaths open it only once. It pauses play, places both spotlights under both
	/// ragdolls at floor height, and shows the screen.
	/// </summary>
	public static void gameOverScreen () {
		if(entity_levelCompleteScreen.LCS.activeInHierarchy){return;}
    	if(MouseLookY.isLOADING){return;}
		MouseLookY.Instance.changeGAMESTATE(e.GS.PAUSED);
		calcdspot = p1Items.playerWalk.p_ragdollRigidBodies[0].transform.position;
		calcdspot.y = 0.0f;
		p1_deathSpotlight.SetActive(true);
		p1_deathSpotlight.transform.position = calcdspot;
		calcdspot = p2Items.playerWalk.p_ragdollRigidBodies[0].transform.position;
		calcdspot.y = 0.0f;
		p2_deathSpotlight.SetActive(true);
		p2_deathSpotlight.transform.position = calcdspot;
		entity_levelCompleteScreen.LCS.SetActive(true);
		entity_levelCompleteScreen.LCS.SendMessage("enable");
	}

//---------------------------------------------//
	public static void spawnResPickupFX (Vector3 sResPos){
		// Creates a fresh clone each call instead of drawing from a pool.
		GameObject go = (GameObject)Instantiate(pickupRes, sResPos, Quaternion.identity);
		go.SetActive(true);
	}

	/// <summary>
	/// Ids other than 1 and 2 do nothing.
	/// </summary>
	public static void playerKillReset(int pk){
		if(pk == 1){
			PLAYER1.transform.position = p1SpawnPoint;
		}
		if(pk == 2){
			PLAYER2.transform.position = p2SpawnPoint;
		}
	}
	/// <summary>
	/// Boss levels face NPCs the way the boss spawn point faces, when one exists; every other case
	/// uses no rotation.
	/// </summary>
	public Quaternion getSpawnDir () {
		if(npcList.isBossLevel){
			if (npc_Cache.boss_spawnPoint != null){ //BOSS_CACHE
				return npc_Cache.boss_spawnPoint.rotation;
			} else {
				if(Application.isEditor){
					Debug.Log("NO SPAWNPOINT FOR BOSS");
				}
				return Quaternion.identity;
			}
		} else {
			return Quaternion.identity;
		}
	}
	/// <summary>
	/// Snaps to the nearest navmesh point within 10 units across all areas (mask -1). On failure it
	/// returns Vector3.zero, which callers cannot tell apart from a real point at the origin.
	/// </summary>
	public static Vector3 justGetSpawnPoint (Vector3 pos) {
		NavMeshHit hit;
		if (NavMesh.SamplePosition(pos, out hit, 10f, -1)){
			return hit.position;
		} else {
			if(Application.isEditor){
				Debug.Log("Couldn't find a spawn point!!!!!");
			}
			return Vector3.zero;
		}
	}
	//----
	public Vector3 getSpawnPoint (int npcId) {
		// Id 0 on a boss level uses the boss spawn point snapped to the navmesh. Otherwise it
		// picks random spawn points until one is not in spawned. The list is emptied once it holds
		// as many entries as there are points, so with 6 points the seventh call starts a fresh
		// round. npcSpawnPoints needs at least one entry.
		if(npcList.isBossLevel && npcId == 0){
			if (npc_Cache.boss_spawnPoint != null){ //BOSS_CACHE
				NavMeshHit hit;
				if (NavMesh.SamplePosition(npc_Cache.boss_spawnPoint.position, out hit, 10f, -1)){
					return hit.position;
				} else {
					if(Application.isEditor){
						Debug.Log("NO SPAWNPOINT ON NAVMESH");
					}
					return Vector3.zero;
				}
			} else {
				if(Application.isEditor){
					Debug.Log("NO SPAWNPOINT FOR BOSS");
				}
				return Vector3.zero;
			}
		} else {
			if(spawned.Count >= npcSpawnPoints.Length){
				spawned.Clear();
			}
			while(true){
				checkPos = npcSpawnPoints[UnityEngine.Random.Range(0, npcSpawnPoints.Length)];
				if(!spawned.Contains(checkPos)){
					spawned.Add(checkPos);
					return checkPos;
				}
			}
		}
	}
	/// <summary>
	/// The index advances before use, so with 10 slots the first call uses slot 1 and slot 0 comes
	/// up on the tenth. Both boss attack methods do nothing unless initCache built the pools.
	/// </summary>
	public static void useBossAttack1(Vector3 dropPos){
		if(bossAttack1 != null){
			bossAttack1Index = (bossAttack1Index + 1) % bossAttack1.Length;
			bossAttack1[bossAttack1Index].SetActive(true);
			bossAttack1[bossAttack1Index].transform.position = dropPos;
			bossAttack1[bossAttack1Index].transform.rotation = Quaternion.identity;
		}
	}
	public static void useBossAttack2(Vector3 dropPos){
		if(bossAttack2 != null){
			bossAttack2Index = (bossAttack2Index + 1) % bossAttack2.Length;
			bossAttack2[bossAttack2Index].SetActive(true);
			bossAttack2[bossAttack2Index].transform.position = dropPos;
			bossAttack2[bossAttack2Index].transform.rotation = Quaternion.identity;
		}
	}
	/// <summary>
	/// The wave bomb pool is shared by both players; setOwner records which player dropped this
	/// one.
	/// </summary>
	public static void playerDropWaveBomb (int playerNum, Vector3 dropPos) {
		waveBombIndex = (waveBombIndex + 1) % waveBombs.Length;
		waveBombs[waveBombIndex].SetActive(true);
		waveBombs[waveBombIndex].SendMessage("setOwner", playerNum);
		waveBombs[waveBombIndex].transform.position = dropPos;
		waveBombs[waveBombIndex].transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Both players share one grenade ring, told apart by tag and owner. Velocities are zeroed
	/// before repositioning so a reused grenade carries no old motion. Launch velocity is (up +
	/// forward + drop speed with y removed) × 0.72: up (0,1,0), forward (0,0,1) and a drop speed of
	/// (2,5,0) give (1.44, 0.72, 0.72).
	/// </summary>
	public static void playerDropGrenade (Transform tr_G, Vector3 dropSpeedMod, int P_G) {
		if(P_G == 1){
			grenadeIndex = (grenadeIndex + 1) % grenades.Length;
			grenades[grenadeIndex].SetActive(true);
			grenades[grenadeIndex].gameObject.tag = "Grenade1";
			grenades[grenadeIndex].gameObject.SendMessage("setOwner", 1);
			p1GrHelper = dropSpeedMod;
			p1GrHelper.y = 0f;
			grenades[grenadeIndex].GetComponent<Rigidbody>().velocity = Vector3.zero;
			grenades[grenadeIndex].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			grenades[grenadeIndex].transform.position = tr_G.position;
			grenades[grenadeIndex].transform.rotation = tr_G.rotation;
			grenades[grenadeIndex].GetComponent<Rigidbody>().velocity = (tr_G.up + tr_G.forward + p1GrHelper) * 0.72f;
		}
		if(P_G == 2){
			grenadeIndex = (grenadeIndex + 1) % grenades.Length;
			grenades[grenadeIndex].SetActive(true);
			grenades[grenadeIndex].gameObject.tag = "Grenade2";
			grenades[grenadeIndex].gameObject.SendMessage("setOwner", 2);
			p2GrHelper = dropSpeedMod;
			p2GrHelper.y = 0f;
			grenades[grenadeIndex].GetComponent<Rigidbody>().velocity = Vector3.zero;
			grenades[grenadeIndex].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			grenades[grenadeIndex].transform.position = tr_G.position;
			grenades[grenadeIndex].transform.rotation = tr_G.rotation;
			grenades[grenadeIndex].GetComponent<Rigidbody>().velocity = (tr_G.up + tr_G.forward + p2GrHelper) * 0.72f;
		}
	}
	/// <summary>
	/// Separate ring indices for each player's hit effect pool.
	/// </summary>
	static int playerHitFxIndex1;
	static int playerHitFxIndex2;
	public static void playerHit (int p, Vector3 hitPos) {
		if(p == 1){
			playerHitFxIndex1 = (playerHitFxIndex1 + 1) % playerHitFx1.Length;
			playerHitFx1[playerHitFxIndex1].SetActive(true);
			playerHitFx1[playerHitFxIndex1].transform.position = hitPos;
		}
		if(p == 2){
			playerHitFxIndex2 = (playerHitFxIndex2 + 1) % playerHitFx2.Length;
			playerHitFx2[playerHitFxIndex2].SetActive(true);
			playerHitFx2[playerHitFxIndex2].transform.position = hitPos;
		}
	}
	/// <summary>
	/// Fills the caller's sTarget from farPos; both arrays need at least five entries. When locked,
	/// slot 0 is the target and slots 1 to 4 are dropped to its height. gunType 0 fires once at
	/// slot 0. gunType 1 fires by bulletCount: 4 uses slots 1 to 4, 3 uses 1, 0 and 4, 2 uses 2 and
	/// 3, 1 uses 0. Any other gunType or count fires nothing.
	/// </summary>
	public static void playerFire(int P, Transform tr, Transform ejectShellPos, bool isLocked, Transform lockedTarget, int gunType, bool isEcto, Transform[] farPos, Vector3[] sTarget, int bulletCount){
		if(isLocked){
			sTarget[0] = lockedTarget.position;
			sTarget[0].y = lockedTarget.position.y;
			sTarget[1] = farPos[1].position;
			sTarget[1].y = lockedTarget.position.y;
			sTarget[2] = farPos[2].position;
			sTarget[2].y = lockedTarget.position.y;
			sTarget[3] = farPos[3].position;
			sTarget[3].y = lockedTarget.position.y;
			sTarget[4] = farPos[4].position;
			sTarget[4].y = lockedTarget.position.y;
		} else {
			sTarget[0] = farPos[0].position;
			sTarget[1] = farPos[1].position;
			sTarget[2] = farPos[2].position;
			sTarget[3] = farPos[3].position;
			sTarget[4] = farPos[4].position;
		}
		if(gunType == 0){
			plFire(P, tr, ejectShellPos, isEcto, sTarget[0], gunType);
		}
		if(gunType == 1){
			switch(bulletCount){
				case 4:{
					plFire(P, tr, ejectShellPos, isEcto, sTarget[1], gunType);
					plFire(P, tr, ejectShellPos, isEcto, sTarget[2], gunType);
					plFire(P, tr, ejectShellPos, isEcto, sTarget[3], gunType);
					plFire(P, tr, ejectShellPos, isEcto, sTarget[4], gunType);
					break;
				}
				case 3:{
					plFire(P, tr, ejectShellPos, isEcto, sTarget[1], gunType);
					plFire(P, tr, ejectShellPos, isEcto, sTarget[0], gunType);
					plFire(P, tr, ejectShellPos, isEcto, sTarget[4], gunType);
					break;
				}
				case 2:{
					plFire(P, tr, ejectShellPos, isEcto, sTarget[2], gunType);
					plFire(P, tr, ejectShellPos, isEcto, sTarget[3], gunType);
					break;
				}
				case 1:{
					plFire(P, tr, ejectShellPos, isEcto, sTarget[0], gunType);
					break;
				}
				default :
					break;
			}
		}
	}

	/// <summary>
	/// Takes the next stake in the player's ring and configures it by message. It zeroes its motion
	/// and places it at tr, then turns tr itself toward the target, so the caller's transform is
	/// rotated as a side effect. (tr - target) normalized × -10 points at the target: from the
	/// origin toward (0,0,20) it is (0,0,10); ecto stakes use 15. A shell is also ejected with a
	/// random sideways push plus an upward force of 190.
	/// </summary>
	static void plFire(int P, Transform tr, Transform ejectShellPos, bool isEcto, Vector3 sTarget, int gunType){
		pindex[P] = (pindex[P] + 1) % stake[P].Length;
		stake[P][pindex[P]].SetActive(true);
		stake[P][pindex[P]].SendMessage("setPlayerId", P);
		stake[P][pindex[P]].SendMessage("setSize", gunType);
		if(isEcto){
			stake[P][pindex[P]].SendMessage("setEcto", isEcto);
		} else {
			stake[P][pindex[P]].SendMessage("setEcto", false);
		}
		stake[P][pindex[P]].GetComponent<Rigidbody>().velocity = Vector3.zero;
		stake[P][pindex[P]].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		stake[P][pindex[P]].transform.position = tr.position;
		tr.LookAt(sTarget);
		stake[P][pindex[P]].transform.rotation = tr.rotation;
		if(isEcto){
			stake[P][pindex[P]].GetComponent<Rigidbody>().velocity = (tr.position - sTarget).normalized * -15f;
		} else {
			stake[P][pindex[P]].GetComponent<Rigidbody>().velocity = (tr.position - sTarget).normalized * -10f;
		}
		shellIndex = (shellIndex + 1) % pShells.Length;
		pShells[shellIndex].SetActive(true);
		pShells[shellIndex].GetComponent<Rigidbody>().velocity = Vector3.zero;
		pShells[shellIndex].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		pShells[shellIndex].transform.position = ejectShellPos.position;
		pShells[shellIndex].transform.rotation = ejectShellPos.rotation;
		pShells[shellIndex].GetComponent<Rigidbody>().AddForce((tr.right * Random.Range(-1.2f, 1.2f) + tr.up) * 190f);
	}

	/// <summary>
	/// Places the next warp effect from the 20-slot ring.
	/// </summary>
	public static void getNpcWarpFx(Vector3 pos){
		npcWarpIndex = (npcWarpIndex + 1) % npcWarp.Length;
		npcWarp[npcWarpIndex].SetActive(true);
		npcWarp[npcWarpIndex].transform.position = pos;
	}

	/// <summary>
	/// Each player has a separate 20-slot explosion ring.
	/// </summary>
	public static void playerFireExplo(int P, Transform tr){
		if(P == 1){
			p1exindex = (p1exindex + 1) % stake1exp.Length;
			stake1exp[p1exindex].SetActive(true);
			stake1exp[p1exindex].transform.position = tr.position;
			stake1exp[p1exindex].transform.rotation = tr.rotation;
		}
		if(P == 2){
			p2exindex = (p2exindex + 1) % stake2exp.Length;
			stake2exp[p2exindex].SetActive(true);
			stake2exp[p2exindex].transform.position = tr.position;
			stake2exp[p2exindex].transform.rotation = tr.rotation;
		}
	}

	/// <summary>
	/// Advances this NPC's own row index, wrapping after maxNpcProjs - 1, and returns the
	/// projectile without activating or placing it; the caller does that. The row must have been
	/// filled by initPECache.
	/// </summary>
	public static GameObject getNpcFire(int fireIndex){
		npcProjCacheIndex[fireIndex]++;
		if(npcProjCacheIndex[fireIndex] > maxNpcProjs - 1){npcProjCacheIndex[fireIndex] = 0;}
		if(npcProjectiles[fireIndex][npcProjCacheIndex[fireIndex]].activeSelf){
			if(Application.isEditor){
				Debug.Log(npcProjectiles[fireIndex][npcProjCacheIndex[fireIndex]].name+ "!!! at index: " + fireIndex + " is running out of cache!!!");
			}
		}
		return npcProjectiles[fireIndex][npcProjCacheIndex[fireIndex]];
	}

	/// <summary>
	/// Returns the next shadow without activating it; the caller positions and enables it.
	/// </summary>
	public static GameObject getMum2Shadow(){
		mum2Index++;
		if(mum2Index > mum2Shadow.Length - 1){mum2Index = 0;}
		if(mum2Shadow[mum2Index].activeSelf){
			if(Application.isEditor){
				Debug.Log(mum2Shadow[mum2Index].name+ "!!! at index: " + mum2Index + " is running out of cache!!!");
			}
		}
		return mum2Shadow[mum2Index];
	}

	/// <summary>
	/// Returns the next magic effect inactive, for the caller to place.
	/// </summary>
	public static GameObject getWizard2Magic1(){
		wiz2Index++;
		if(wiz2Index > wiz2Magic.Length - 1){wiz2Index = 0;}
		if(wiz2Magic[wiz2Index].activeSelf){
			if(Application.isEditor){
				Debug.Log(wiz2Magic[wiz2Index].name+ "!!! at index: " + wiz2Index + " is running out of cache!!!");
			}
		}
		return wiz2Magic[wiz2Index];
	}

	/// <summary>
	/// Activates and places the next bone-ball explosion.
	/// </summary>
	public static void spawnSpecPrjExplo(Vector3 st){
		boneExploIndex++;
		if(boneExploIndex > boneBallsExplo.Length - 1){boneExploIndex = 0;}
		if(boneBallsExplo[boneExploIndex].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("boneballsexplo " + boneExploIndex + " is running out of cache!!!");
			}
		}
		boneBallsExplo[boneExploIndex].SetActive(true);
		boneBallsExplo[boneExploIndex].transform.position = st;
	}

	/// <summary>
	/// Uses the NPC's explosion row with its own index, wrapping at maxNpcProjs like getNpcFire,
	/// and activates the explosion at st.
	/// </summary>
	public static void spawnNpcExplo (int exploIndex, Vector3 st){
		npcExpCacheIndex[exploIndex]++;
		if(npcExpCacheIndex[exploIndex] > maxNpcProjs - 1){npcExpCacheIndex[exploIndex] = 0;}
		if(npcProjectileExplosions[exploIndex][npcExpCacheIndex[exploIndex]].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("!!! " + exploIndex + " is running out of cache!!!");
			}
		}
		npcProjectileExplosions[exploIndex][npcExpCacheIndex[exploIndex]].SetActive(true);
		npcProjectileExplosions[exploIndex][npcExpCacheIndex[exploIndex]].transform.position = st;
	}

	/// <summary>
	/// Activates and places the next squid boss gas cloud.
	/// </summary>
	public static void spawnSBGas(Vector3 sg){
		sbgasIndex++;
		if(sbgasIndex > sbgas.Length - 1){sbgasIndex = 0;}
		if(sbgas[sbgasIndex].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("!!!squidbossgas " + sbgasIndex + " is running out of cache!!!");
			}
		}
		sbgas[sbgasIndex].SetActive(true);
		sbgas[sbgasIndex].transform.position = sg;
	}

	/// <summary>
	/// Activates and places the next skull explosion; gm_Awake2 guarantees this pool exists.
	/// </summary>
	public static void spawnSkullExplo(Vector3 sg){
		sExploIndex++;
		if(sExploIndex > skullExplo.Length - 1){sExploIndex = 0;}
		if(skullExplo[sExploIndex].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("!!!skullballsExplo " + sExploIndex + " is running out of cache!!!");
			}
		}
		skullExplo[sExploIndex].SetActive(true);
		skullExplo[sExploIndex].transform.position = sg;
	}

	/// <summary>
	/// Activates the next skull ball at sg.
	/// </summary>
	public static void spawnSkullBall (Vector3 sg, Vector3 force) {
		sBallIndex++;
		if(sBallIndex > skullBalls.Length - 1){sBallIndex = 0;}
		if(skullBalls[sBallIndex].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("!!!skullballs " + sBallIndex + " is running out of cache!!!");
			}
		}
		skullBalls[sBallIndex].SetActive(true);
		skullBalls[sBallIndex].transform.position = sg;
	}

	/// <summary>
	/// Activates the next second-type skull ball at sg.
	/// </summary>
	public static void spawnSkullBall2 (Vector3 sg, Vector3 force) {
		sBallIndex2++;
		if(sBallIndex2 > skullBalls2.Length - 1){sBallIndex2 = 0;}
		if(skullBalls2[sBallIndex2].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("!!!skullballs2 " + sBallIndex2 + " is running out of cache!!!");
			}
		}
		skullBalls2[sBallIndex2].SetActive(true);
		skullBalls2[sBallIndex2].transform.position = sg;
	}

	/// <summary>
	/// Places the next ice wall with the given position and rotation.
	/// </summary>
	public static void spawnIceWall (Vector3 pos, Quaternion rot) {
		skel3Index++;
		if(skel3Index > skel3Wall.Length - 1){skel3Index = 0;}
		if(skel3Wall[skel3Index].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("!!!skel3Wall " + skel3Index + " is running out of cache!!!");
			}
		}
		skel3Wall[skel3Index].SetActive(true);
		skel3Wall[skel3Index].transform.position = pos;
		skel3Wall[skel3Index].transform.rotation = rot;
	}

	/// <summary>
	/// Activates and places the next squid gas cloud.
	/// </summary>
	public static void spawnSquidGas (Vector3 sg) {
		squidGasIndex++;
		if(squidGasIndex > squidgas.Length - 1){squidGasIndex = 0;}
		if(squidgas[squidGasIndex].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("!!!squidgas " + squidGasIndex + " is running out of cache!!!");
			}
		}
		squidgas[squidGasIndex].SetActive(true);
		squidgas[squidGasIndex].transform.position = sg;
	}

	/// <summary>
	/// Returns the next wizard bomb inactive; the caller enables it.
	/// </summary>
	public static GameObject getWizBomb(){
		wizBombIndex++;
		if(wizBombIndex > wizBombs.Length - 1){wizBombIndex = 0;}
		if(wizBombs[wizBombIndex].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("wizbomb " + wizBombIndex + " is running out of cache!!!");
			}
		}
		return wizBombs[wizBombIndex];
	}

	/// <summary>
	/// Activates the next bouncing ball with the given position and rotation.
	/// </summary>
	public static void getRedHandBall(Vector3 pos, Quaternion rot){
		redhandBallsIndex++;
		if(redhandBallsIndex > redhandBalls.Length - 1){redhandBallsIndex = 0;}
		if(redhandBalls[redhandBallsIndex].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("redhandBalls " + redhandBallsIndex + " is running out of cache!!!");
			}
		}
		redhandBalls[redhandBallsIndex].SetActive(true);
		redhandBalls[redhandBallsIndex].transform.position = pos;
		redhandBalls[redhandBallsIndex].transform.rotation = rot;
	}

	/// <summary>
	/// Returns the next twig effect inactive.
	/// </summary>
	public static GameObject getRTwigs(){
		rTwigsIndex++;
		if(rTwigsIndex > rTwigs.Length - 1){rTwigsIndex = 0;}
		if(rTwigs[rTwigsIndex].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("rTwigs " + rTwigsIndex + " is running out of cache!!!");
			}
		}
		return rTwigs[rTwigsIndex];
	}

	/// <summary>
	/// Returns the next bone ball inactive.
	/// </summary>
	public static GameObject getBoneBall(){
		boneBallsIndex++;
		if(boneBallsIndex > boneBalls.Length - 1){boneBallsIndex = 0;}
		if(boneBalls[boneBallsIndex].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("boneballs " + boneBallsIndex + " is running out of cache!!!");
			}
		}
		return boneBalls[boneBallsIndex];
	}
	//---------------------------------------//
	public static void spawnRes (Vector3 atPos, int setResAmount, int onCollected, bool isColl) {
		// Takes the next of the 40 drops and clears its parent before placing it. It then sets the
		// amount and sends OnCollected or OnResWasted, chosen by isColl, with onCollected as the
		// argument.
		resIndex++;
		if(resIndex > resourceDrops.Length - 1){resIndex = 0;}
		if(resourceDrops[resIndex].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("resdrops " + resIndex + " is running out of cache!!!");
			}
		}
		resourceDrops[resIndex].SetActive(true);
		resourceDrops[resIndex].transform.parent = null;
		resourceDrops[resIndex].transform.position = atPos;
		resourceDrops[resIndex].SendMessage("setResAmount", setResAmount);
		if(isColl){
			resourceDrops[resIndex].SendMessage("OnCollected", onCollected);
		} else {
			resourceDrops[resIndex].SendMessage("OnResWasted", onCollected);
		}
	}

	/// <summary>
	/// Logs in every build. It places the next wasted drop and registers it in
	/// MouseLookY.floatingItems with the current time and the target id, which are written to the
	/// entry just added.
	/// </summary>
	public static void spawnWastedRes (Vector3 atPos, int resTarget) {
		Debug.Log("spawnvastedrestarget: " + resTarget);
		wastedResIndex++;
		if(wastedResIndex > wastedResDrops.Length - 1){wastedResIndex = 0;}
		if(wastedResDrops[wastedResIndex].activeInHierarchy){
			if(Application.isEditor){
				Debug.Log("wastedresdrops " + wastedResIndex + " is running out of cache!!!");
			}
		}
		wastedResDrops[wastedResIndex].SetActive(true);
		wastedResDrops[wastedResIndex].transform.position = atPos;
		MouseLookY.Instance.floatingItems.Add(wastedResDrops[wastedResIndex].GetComponent<entity_ItemCollectable>());
		MouseLookY.Instance.floatingItems[MouseLookY.Instance.floatingItems.Count-1].sTime = Time.time;
		MouseLookY.Instance.floatingItems[MouseLookY.Instance.floatingItems.Count-1].myTarget = resTarget;
	}

	/// <summary>
	/// The level clears when kills equal the pool size: with 20 pooled NPCs, the 20th death
	/// triggers it. NPCs in aNpcs are not in npcPool, so they are not part of that count. On normal
	/// levels each other death asks for the next wave tick.
	/// </summary>
	public void npcDeath(int npcW, e.SP npcE){
		numOfLivingNpc--;
		npcKills++;
		if(npcKills == npcPool.Length){
			MouseLookY.Instance.globalHudtext.showGlobalHudText(1);
			OnLevelCleared();
		} else {
		  if(!MouseLookY.isBossLevel){
				perLevelMonsterSpawnLogic(e.SP.ON_NPC_DEATH);
		  }
		}
		MouseLookY.Instance.updateHeadCounts();
	}

	/// <summary>
	/// Creates a fresh death effect each call, the fatality version when isFatality is true.
	/// </summary>
	public static void npcDeathFx (Vector3 dpos, int npcIndex, bool isFatality) {
		GameObject go;
		if(isFatality)	{
			go = (GameObject)Instantiate(Resources.Load("npc_FatDefx", typeof(GameObject)), dpos, Quaternion.identity);
			go.SetActive(true);
		} else {
			go = (GameObject)Instantiate(Resources.Load("npc_Defx", typeof(GameObject)), dpos, Quaternion.identity);
			go.SetActive(true);
		}
	}

	/// <summary>
	/// Returns the nearest living NPC whose position differs from tpos, so calling it from an NPC's
	/// own position skips that NPC. With NPCs at distances 5, 0 (the caller) and 3, it returns the
	/// one at 3. It needs at least two living NPCs; with one or none it returns null.
	/// </summary>
	public static Transform npcDistCheck(Vector3 tpos){
		if(livingNpcs.Count > 0){
			int ni, closest;
			float cdist;
			float mdist = 0f;
			closest = 0;
			if(livingNpcs.Count > 1){
				for(ni = 0; ni < livingNpcs.Count; ni++){
					if(tpos != livingNpcs[ni].position){
						mdist = Vector3.Distance(tpos, livingNpcs[ni].position);
						closest = ni;
						break;
					}
				}
				for(ni = 0; ni < livingNpcs.Count; ni++){
					if(tpos != livingNpcs[ni].position){
						cdist = Vector3.Distance(tpos, livingNpcs[ni].position);
						if(cdist != 0f && cdist < mdist){
							mdist = cdist;
							closest = ni;
						}
					}
				}
				return livingNpcs[closest];
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// 16 target slots per player, all cleared by initPtargets in game_Start.
	/// </summary>
	public static bool[] p1TargetOccupied = new bool[16];
	public static bool[] p2TargetOccupied = new bool[16];

	/// <summary>
	/// Cleared in gm_Awake2 and p_Start.
	/// </summary>
	public static bool isHellMode_ON;
	public static int zombieCount;
	public static float lastZombieSpawnTime;
	public static bool isWaterLevel;

	/// <summary>
	/// Static scratch values for getClosestNpc, overwritten on each call.
	/// </summary>
	public static Vector3 pos;
	public static Vector3 p1GrHelper;
	public static Vector3 p2GrHelper;
	public static float pdist;
	public static float checkDist;
	public static int closestNpcIndex;
	public static int ti;
	public static int aNpcCount;
	public static int si;

	/// <summary>
	/// Averages the vectors from each NPC to dfrom, which equals dfrom minus the NPCs' centroid and
	/// points away from the crowd. With dfrom at the origin and NPCs at (2,0,0) and (0,0,4), it
	/// returns (-1, 0, -2). With no NPCs it returns Vector3.down.
	/// </summary>
	public static Vector3 averageNpcDir(Vector3 dfrom){
		if(livingNpcs.Count > 0)
		{
			int cf;
			Vector3 bd;
			if(livingNpcs.Count > 1)
			{
				bd = dfrom - livingNpcs[0].position;
				for(cf = 1; cf < livingNpcs.Count; cf++)
				{
					bd += dfrom - livingNpcs[cf].position;
				}
				bd = bd * ( 1f / livingNpcs.Count);
				return bd;
			} else
			{
				bd = dfrom - livingNpcs[0].position;
				return bd;
			}
		}	else
		{
			return Vector3.down;
		}
	}

	/// <summary>
	/// Returns the id of the nearer active player; a tie goes to player 2, and 0 means neither is
	/// active.
	/// </summary>
	public static int getClosestPlayer(Vector3 pos){
		if(isPLAYER1 && isPLAYER2){
			if(Vector3.Distance(p1Items.transform.position, pos) < Vector3.Distance(p2Items.transform.position, pos)){
				return 1;
			} else {
				return 2;
			}
		} else {
			if(isPLAYER1){
				return 1;
			} else {
				if(isPLAYER2){
					return 2;
				} else {
					return 0;
				}
			}
		}
	}
	//++
	public static Transform P1CAMTARGET;
	/// <summary>
	/// Both camera targets and player transforms are set to the player roots in game_Start.
	/// </summary>
	public static Transform P2CAMTARGET;
	public static Transform P1TR;
	public static Transform P2TR;
	/// <summary>
	/// In solo modes, the spawner and HUD panel of the player who did not spawn are switched off.
	/// </summary>
	public void mpSpawnOffOnSolo(int playerId){
		if(MouseLookY.GAMEMODE == e.GM.SOLO || MouseLookY.GAMEMODE == e.GM.CUSTOM_SOLO){
			switch(playerId){
			case 1:{
				playerSpawners[2].SetActive(false);
				MouseLookY.Instance.hidePlayerPanel(2);
				break;
			}
			case 2:{
				playerSpawners[1].SetActive(false);
				MouseLookY.Instance.hidePlayerPanel(1);
				break;
			}
		}
			
		}
	}
	//V2
	public static Transform floor;
	/// <summary>
	/// Scratch copies of both players' states taken at the start of getClosestNpc.
	/// </summary>
	public static Player_walk.P PLAYER1State;
	public static Player_walk.P PLAYER2State;

	/// <summary>
	/// Set in Awake: safepos equals mDeadPlayerPos, and safeHandPos is where the hand is parked on
	/// boss levels.
	/// </summary>
	public static Vector3 safepos;
	public static Vector3 safeHandPos;
	/// <summary>
	/// Becomes true in p_Start; Awake and OnEnable clear it.
	/// </summary>
	public static bool in_p_Start;
	/// <summary>
	/// Measures from player pi's ragdoll root to each living NPC and keeps the nearest. If the two
	/// players' root transforms are closer to each other than that NPC, it returns the other
	/// player's ragdoll root instead. With no NPCs, or both players dead, it returns the other
	/// player's root if that player is alive, otherwise null.
	/// </summary>
	public static Transform getClosestNpc(int pi){
		PLAYER1State = p1Items.playerWalk.PLAYER ;
		PLAYER2State = p2Items.playerWalk.PLAYER ;
		pos = Vector3.zero;
		pdist = 0.0f;
		checkDist = 0.0f;
		closestNpcIndex = 0;
		if (PLAYER1State != Player_walk.P.DEATH || PLAYER2State != Player_walk.P.DEATH){
				pos = p1RB.position;
				if(pi == 2){
					pos = p2RB.position;
				}
			if(livingNpcs.Count > 0){
					pdist = Vector3.Distance(pos, livingNpcs[0].position);
				if(livingNpcs.Count > 1){
					for (ti = 0; ti < livingNpcs.Count; ti++){
						checkDist = Vector3.Distance(pos, livingNpcs[ti].position);
						if (checkDist < pdist){
							pdist = checkDist;
							closestNpcIndex = ti;
						}
					}
				}
				if(pi == 1 && Vector3.Distance(PLAYER1.transform.position, PLAYER2.transform.position) < pdist){
					return p2RB;
				}
				if(pi == 2 && Vector3.Distance(PLAYER1.transform.position, PLAYER2.transform.position) < pdist){
					return p1RB;
				}
				return livingNpcs[closestNpcIndex];
			}
		}
		if(pi == 1 && PLAYER2State != Player_walk.P.DEATH){return p2RB;}
		if(pi == 2 && PLAYER1State != Player_walk.P.DEATH){return p1RB;}
		if(pi == 1 && PLAYER2State == Player_walk.P.DEATH){return null;}
		if(pi == 2 && PLAYER1State == Player_walk.P.DEATH){return null;}
		return null;
	}
	//

	public static int[] npcProjCacheIndex;
	/// <summary>
	/// Next-slot counters per NPC row, one for projectiles and one for explosions, both allocated
	/// by initPECache.
	/// </summary>
	public static int[] npcExpCacheIndex;

	/// <summary>
	/// Refreshes the player's XP text from Profile, and adds the damage to the HUD score only while
	/// that score is shown.
	/// </summary>
	public static void updateExpFromDamage (int player, int damage) {
		if(player == 1){
			MouseLookY.Instance.pExpT[1].text = Profile.Instance.getXpResPoints(e.UT.Xp, 1);
			if(MouseLookY.Instance.playerHudScores[1].gameObject.activeInHierarchy){
				MouseLookY.Instance.playerHudScores[1].updateScore(damage);
			}
		}
		if(player == 2){
			MouseLookY.Instance.pExpT[2].text = Profile.Instance.getXpResPoints(e.UT.Xp, 2);
			if(MouseLookY.Instance.playerHudScores[2].gameObject.activeInHierarchy){
				MouseLookY.Instance.playerHudScores[2].updateScore(damage);
			}
		}
	}

	/// <summary>
	/// Stake ring positions per player id, allocated in Awake and reset to 0 in gm_Awake2.
	/// </summary>
	public static int[] pindex;
	/// <summary>
	/// Stops every coroutine this component started, including the stress clock loop, the resource
	/// wait and the setup polling.
	/// </summary>
	public void playersLeftTheStage () {
		StopAllCoroutines();
	}
}
