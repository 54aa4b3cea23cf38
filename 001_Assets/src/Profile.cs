/*
 * Holds the two-player progress profile for a Unity game and keeps it as per-slot text records in
 * encrypted files. Awake resets the in-memory profile, picks a save directory from the publisher
 * value and writes screen scaling values into Global, which Start then reads. Save data goes from
 * the arrays into the static h_saveData dictionary under keys ending in '*' plus the slot number,
 * is flattened to 'key=value' lines and is encrypted into saveN.dat with a password-derived AES
 * key. LoadSavedGames reverses this for slots 0 to 5, and it must run before LoadGame or the slot
 * previews read the dictionary.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using System.Collections.Generic;


public class Profile : MonoBehaviour {
	
	
	public bool b_timeSlip = true;
	
	/// <summary>
	/// Chooses the platform branch in Awake: the directory saves go to and the b_isAndroid and
	/// HumbleBuild flags.
	/// </summary>
	internal Publisher en_publisher = Publisher.Steam;
	/// <summary>
	/// Set in Awake. OnLevelBeaten writes level times through it, so it has to point at this
	/// component before any level is beaten.
	/// </summary>
	internal static Profile Instance;
	
	internal bool HumbleBuild = false;
	
	private Vector2 scrollViewVector = Vector2.zero;
	public float playerBaseColorTone = 0.720f;
	
	/// <summary>
	/// True for the Amazon, GooglePlay, Samsung, OperaAndroid and HumbleAndroid publishers, and it
	/// also sends saves to persistentDataPath.
	/// </summary>
	public static bool b_isAndroid;
	public static bool b_facebookEnabled = false;
	/// <summary>
	/// LoadGame sets this to true before it copies any saved field, so a true value does not mean
	/// that the copy has finished.
	/// </summary>
	public static bool b_ready;
	private float updateInterval = 1.0f;
	private float fps = 15f;
	private float f_deltaTime;
	private float accum; // FPS accumulated over the interval
	private int frames; // Frames drawn over the interval 
	private float timeleft; // Left time for current interval 
	private double lastSample; 
	private int gotIntervals; 
	private bool b_fpsCap = true;
	private string s_fps;
	/// <summary>
	/// Slot (0 to 5) that was last loaded or saved. LoadGame and SaveGame both set it.
	/// </summary>
	public int i_currentSaveIdx; 
	public string Language;
	
	
	
	
	private bool b_debug;
	private string s_version;
	private string s_saveData;
	private string s_savePath;
	
	public static bool debug_AllLevelUnlocked = false; // debug
	public static bool debug_OneNpcOnLevel = false; //debug
	public static bool debug_fastStats = false; //debug
	private bool b_steamAPI;
	
	/// <summary>
	/// Length in bytes of the random salt stored at the start of every save file. Encrypt and
	/// Decrypt both read it, so they always agree on the layout.
	/// </summary>
	private const int SaltSize = 8;
	private int i_width;
	private int i_height;
    private float f_fps;
	private float iet1;
	private float iet2;
	private float iet3;
	private string tms;
	private int i;
	private int j;
	private int k;
	private int sv;
	private int lv;
	private int i_idx;
	private int diffc;
	private int dfc;
	private int ul;
	private int ulCount;
	private int allc;
	private int allclear;
	private string[] s_lines;
	private string[] s_keyValue;
	private string s_key;
	/// <summary>
	/// Upper bound on banked experience, applied in transferXpAndResourcesWhenVictory. Awake sets
	/// it.
	/// </summary>
	private int maxExp;
    internal bool b_tutorial = false;
    public static string s_tutorialText;
    private Matrix4x4 tRotation;
	
	public static string s_character;
	public static Texture t_character;
	private bool b_endTitle;
	internal bool b_newGame;
	
	/// <summary>
	/// Stored difficulty: 0 is easy, 1 normal and 2 hard. setGameDifficulty turns any other value
	/// into 1.
	/// </summary>
	public int gDifficulty;
	
	
	/// <summary>
	/// resetPlayerSaveData allocates 28 entries for each per-level array. The completion counters
	/// skip index 0, and index 27 is the final level.
	/// </summary>
	public bool[] isLevelUnlocked;
	public bool[] isLevelBeaten;
	public int[] levelBeatedOn;
	[HideInInspector]
	public int[] currentResourcesWasted;
	/// <summary>
	/// Player arrays have three entries and use indices 1 and 2. playerResources and playerExp are
	/// banked totals, while the current arrays collect one level's gains until
	/// transferXpAndResourcesWhenVictory adds them in.
	/// </summary>
	public int[] playerResources;
	public int[] currentPlayerResources;
	public int[] playerExp;
	public int[] currentPlayerExp;
	public int[] cHitsCount;
	
	public int[] swordLevel;
	public int[] gunLevel;
	public int[] speedLevel;
	
	/// <summary>
	/// Awake assigns these ceilings and node thresholds. At the 130000 ceiling the perk formulas
	/// give 0.6305 for speed, 6.5 for sword (before any duo bonus) and 2.145 for gun.
	/// </summary>
	public int gunMax;
	public int swordMax;
	public int speedMax;
	public int gunNode2;
	public int gunNode3;
	public int gunNode4;
	public int swordNode2;
	public int swordNode3;
	public int swordNode4;
	public int speedNode2;
	public int speedNode3;
	public int speedNode4;
	
	public float[] pMaxMoveSpeed;
	public float[] hitCharge;
	public float[] normalizedCharge;
	public float pMaxHitCharge;
	public float ectoPower;
	public float itemArmor;
	public float itemHealth;
	
	/// <summary>
	/// Highest level index beaten so far, below the last level. Reset to -1 and raised only in
	/// OnLevelBeaten.
	/// </summary>
	public int beatenLvlWeReAt;
	public float[] levelTimes;
	
	public int lastPlayedLevel;
	public bool firstFullUnlock;
	
	/// <summary>
	/// Slot preview values that menu_SaveSlotCheckEpExp fills for the menu. They leave the live
	/// player arrays unchanged.
	/// </summary>
	public int[] p_tempEp;
	public int[] p_tempExp;
	
	/// <summary>
	/// Wraps one player's unlocked upgrade nodes so the array can be edited in the Inspector. Index
	/// n of nodes matches the UPGR(n+1) labels; for example, node 7 is the clip-size upgrade that
	/// perk_getMaxBullet checks.
	/// </summary>
	[System.Serializable]
	public class pns{
		public bool[] nodes;
	}
	/// <summary>
	/// Entries 1 and 2 hold the two players. Both nodes arrays must have the same length, because
	/// loops bounded by pnodes[1] also index pnodes[2]. Nothing in this class allocates the array,
	/// so the Inspector must supply it before Awake calls resetPlayerSaveData.
	/// </summary>
	public pns[] pnodes;
	
	// Dictionary of save values. Note this is a static dictionary, so values
	// will persist for as long as the game is running.
	public static Dictionary<string, string> h_saveData = new Dictionary<string, string>();
	
	private void Awake()
	{
		lastPlayedLevel = -1;
		maxExp = 999999999;
		// Replaces the static dictionary, so a reloaded scene starts with no cached slot data.
		h_saveData = new Dictionary<string, string>();
		// The reset only touches memory, not files, and it runs before the save path is chosen
		// below.
		resetPlayerSaveData();
		
		speedMax = 130000;
		gunMax = 130000;
		swordMax = 130000;
		
		speedNode2 = 20000;
		speedNode3 = 40000;
		speedNode4 = 60000;
		
		gunNode2 = 20000;
		gunNode3 = 40000;
		gunNode4 = 60000;
		
		swordNode2 = 20000;
		swordNode3 = 40000;
		swordNode4 = 60000;
		
		pMaxHitCharge = 320f;
		ectoPower = 1.65f;
		
		itemArmor = 1f;
		itemHealth = 1f;
		
		if(Application.isEditor) Debug.Log("haslocalsave: "+HasLocalSave());
		Instance = this;
		
		
		
		if(Application.isEditor) Debug.Log("Publisher: "+en_publisher);
		if(en_publisher == Publisher.Amazon || en_publisher == Publisher.GooglePlay || en_publisher == Publisher.Samsung || en_publisher == Publisher.OperaAndroid || en_publisher == Publisher.HumbleAndroid){
			b_isAndroid = true;
		}else{
			b_isAndroid = false;
		}
		
		if(en_publisher == Publisher.Humble || en_publisher == Publisher.HumbleAndroid){
			HumbleBuild = true;
		}else{
			HumbleBuild = false;
		}
		
		
		// Set save path according to publisher
		if (en_publisher == Publisher.Standalone)
		{
			s_savePath = Application.dataPath;
		}
		
		if (en_publisher == Publisher.Steam)
		{
			s_savePath = Application.dataPath;
		}
		
		// Mac builds save under the home Library folder, which is created on first run.
		if(en_publisher == Publisher.Apple){ // apple savepath
			s_savePath = System.Environment.GetEnvironmentVariable("HOME");
			s_savePath =s_savePath + "/Library/Theatre of Doom";
			if(!System.IO.Directory.Exists(s_savePath))
                System.IO.Directory.CreateDirectory(s_savePath);
		}
		
		if(en_publisher == Publisher.iOS){
			s_savePath = Application.persistentDataPath;
		}
		
		if(b_isAndroid){ // android savepath
			s_savePath = Application.persistentDataPath;
		}
		
		if(en_publisher == Publisher.Humble){
			s_savePath = Application.dataPath;
		}
		
		
		
        // Setup Screen metrics
        Global.f_screenDiameter = Mathf.Sqrt
            (Convert.ToSingle(Screen.width) * Convert.ToSingle(Screen.width) +
            Convert.ToSingle(Screen.height) * Convert.ToSingle(Screen.height)) / Screen.dpi;
            
         // The diameter above is pixels divided by dpi, in inches. When the screen is under 768
         // pixels high, a virtual layout 768 pixels high is used: for 1366x600 the scale is
         // 0.78125, which gives 1748x768 after rounding.
         Global.b_screenScaleMod = false;
       	 if(Screen.height < 768){
        	 Global.b_screenScaleMod = true;
        	 Global.f_screenScale = Convert.ToSingle(Screen.height) / 768f;
       		 Global.i_modWidth = Convert.ToInt32(Convert.ToSingle(Screen.width) / Global.f_screenScale);
        	 Global.i_modHeight = Convert.ToInt32(Convert.ToSingle(Screen.height) / Global.f_screenScale);
        	 if(Application.isEditor) Debug.Log(string.Empty+Global.f_screenScale+" | "+Global.i_modWidth+" | "+Global.i_modHeight);
       	 } 
        
        
	   // Vertical offset that centres a 4:3 background, taken from the real screen size. For
	   // 1024x600 it is (768 - 600) / 2 = 84, and it turns negative when the screen is taller than
	   // 4:3.
	   Global.f_bgOffsetY = (Convert.ToSingle(Screen.width) * 0.75f - Convert.ToSingle(Screen.height)) / 2f;
	}
	
	
	/// <summary>
	/// When Awake turned on scaling, i_width and i_height hold the virtual layout size instead of
	/// the real pixels.
	/// </summary>
	private void Start()
	{
		i_width = Screen.width;
		i_height = Screen.height;
		
		if (Global.b_screenScaleMod)
		{
			i_width = Global.i_modWidth;
			i_height = Global.i_modHeight;
		}
		
		
		s_version = "0.999";
		
		// Init fps counter
		timeleft = updateInterval;
		lastSample = Time.realtimeSinceStartup;
	}
	
	
	/// <summary>
	/// Unlocks every upgrade node for both players, in memory only. Nothing reaches disk until
	/// SaveGame runs.
	/// </summary>
	public void nodeC(){
		i = 0;
		while (i < pnodes[1].nodes.Length)
		{
			pnodes[1].nodes[i] = true;
			pnodes[2].nodes[i] = true;
			i++;
		}
	}
	
	/// <summary>
	/// Maps the stored integer to the enum. Out-of-range values read as NORMAL, and gDifficulty
	/// itself is left unchanged.
	/// </summary>
	public e.GD getGameDifficulty(){
	
		switch(gDifficulty){
		
			case 0:
				return e.GD.EASY;
			case 1:
				return e.GD.NORMAL;
			case 2:
				return e.GD.HARD;
			default:
				return e.GD.NORMAL;
		}
	}
	
	/// <summary>
	/// Also pushes the value to MouseLookY.GAMEDIFF, so calling this instead of assigning
	/// gDifficulty keeps the two in step. For example, 5 is stored as 1 and becomes NORMAL.
	/// </summary>
	public void setGameDifficulty(int diff){
		gDifficulty = diff;
		switch(gDifficulty){
		
			case 0:
				MouseLookY.GAMEDIFF = e.GD.EASY;
				break;
			case 1:
				MouseLookY.GAMEDIFF = e.GD.NORMAL;
				break;
			case 2:
				MouseLookY.GAMEDIFF = e.GD.HARD;
				break;
			default:
				gDifficulty = 1;
				MouseLookY.GAMEDIFF = e.GD.NORMAL;
				break;
			
		}
	}
	
	/// <summary>
	/// Records a win only in SOLO, DUO and VERSUS modes; other modes change nothing. The difficulty
	/// argument is stored as given, and checkLevelBeatedOn later compares it with 1, 2 and 3.
	/// </summary>
	public void OnLevelBeaten(int level,int difficulty)
	{
		if(Application.isEditor) Debug.Log("beaten level: "+level);
		switch (MouseLookY.GAMEMODE)
		{
		
			case e.GM.SOLO:
			case e.GM.DUO:
			case e.GM.VERSUS:
				isLevelBeaten[level] = true;
				levelBeatedOn[level] = difficulty;
				// Levels 0 to 26 unlock the next index. Level 27 is the last of the 28 slots, so
				// beating it runs the difficulty achievement check instead.
				if (level < 27)
				{
					isLevelUnlocked[level + 1] = true;
					if (level > beatenLvlWeReAt)
					{
						beatenLvlWeReAt = level;
					}
				}
				else
				{
					if(Application.isEditor) Debug.Log("all the levels are unlocked");
					checkLevelBeatedOn();
					// The score is submitted once per profile. firstFullUnlock guards this, and
					// SaveGame persists it.
					if (!firstFullUnlock)
						{
							firstFullUnlock = true;
							if(Application.isEditor) Debug.Log("finalscore: "+ getFinalScore(0));
							if (SteamManager.Initialized)
							{
								SteamManager.Instance.SendScore(0, getFinalScore(0));
							}
						}
				}
				// The level time comes from MouseLookY.stat_LevelTime and replaces any earlier
				// time, whether or not it is faster.
				Instance.levelTimes[level] = MouseLookY.stat_LevelTime;
				break;
		}
	}
	
	/// <summary>
	/// Adds speed, gun and sword levels to the banked and current experience of both players.
	/// </summary>
	public int getFinalScore(int gamemode)
	{
		return (speedLevel[1] + gunLevel[1] + swordLevel[1] + currentPlayerExp[1] + playerExp[1]) + (speedLevel[2] + gunLevel[2] + swordLevel[2] + currentPlayerExp[2] + playerExp[2]) ;
	}

	
	
	/// <summary>
	/// Each pass counts the levels 1 to 27 whose recorded difficulty is 1, 2 or 3 in turn, and
	/// reports achievement 10, 11 or 12 when all 27 match. A level counts only toward the
	/// difficulty of its latest win.
	/// </summary>
	private void checkLevelBeatedOn()
	{
		diffc = 0;
		dfc = 1; // skip dull knife level
		while (dfc < levelBeatedOn.Length)
		{
			if (levelBeatedOn[dfc] == 1)
			{
				diffc++;
			}
			dfc++;
		}
		
		if (diffc == 27)
		{
			AchievementHandler.Instance.IncreaseAchievementProgress(10, 1);
		}
		
		diffc = 0;
		dfc = 1;// skip dull knife level
		while (dfc < levelBeatedOn.Length)
		{
			if (levelBeatedOn[dfc] == 2)
			{
				diffc++;
			}
			dfc++;
		}
		
		if (diffc == 27)
		{
			AchievementHandler.Instance.IncreaseAchievementProgress(11, 1);
		}
		
		diffc = 0;
		dfc = 1;// skip dull knife level
		while (dfc < levelBeatedOn.Length)
		{
			if (levelBeatedOn[dfc] == 3)
			{
				diffc++;
			}
			dfc++;
		}
		
		if (diffc == 27)
		{
			AchievementHandler.Instance.IncreaseAchievementProgress(12, 1);
		}
	}
	
	public void initPlayerProfileData()
	{
	}
	
	/// <summary>
	/// Resources are added only when positive; experience is added either way and then capped at
	/// maxExp. For example, 999999000 banked plus 5000 gained gives 999999999. The current counters
	/// are zeroed afterwards.
	/// </summary>
	public void transferXpAndResourcesWhenVictory()
	{
		if (currentPlayerResources[1] > 0)
			playerResources[1] += currentPlayerResources[1];
		
		if (currentPlayerResources[2] > 0)
			playerResources[2] += currentPlayerResources[2];
		
		playerExp[1] += currentPlayerExp[1];
		playerExp[2] += currentPlayerExp[2];
		
		if (playerExp[1] > maxExp)
			playerExp[1] = maxExp;
		
		if (playerExp[2] > maxExp)
			playerExp[2] = maxExp;
		
		deleteCurrentXpAndResources();
	}
	
	/// <summary>
	/// Clears only player slots 1 and 2 of the in-level counters; banked totals stay as they are.
	/// </summary>
	public void deleteCurrentXpAndResources()
	{
		currentPlayerResources[1] = 0;
		currentPlayerResources[2] = 0;
		
		currentPlayerExp[1] = 0;
		currentPlayerExp[2] = 0;
		
		currentResourcesWasted[1] = 0;
		currentResourcesWasted[2] = 0;
	}
	
	
	
	/// <summary>
	/// Returns true as soon as any one of the four banked values is positive.
	/// </summary>
	public bool isAllResAndXpMoreThan0()
	{
		if (playerResources[1] > 0)
			return true;
		if (playerResources[2] > 0)
			return true;
		
		if (playerExp[1] > 0)
			return true;
		if (playerExp[2] > 0)
			return true;
		
		return false;
	}
	
	
	/// <summary>
	/// Base Ecto-Charge length of 6, plus 1 for each of nodes 1, 3 and 11 the player owns, so 6 to
	/// 9. With nodes 1 and 11 owned it returns 8. pid must be 1 or 2.
	/// </summary>
	public float getEctoFuryMaxTime(int pid){
		if(pnodes[pid].nodes[1]){
			iet1 = 1f;
		}else{
			iet1 = 0;
		}
		
		if(pnodes[pid].nodes[3]){
			iet2 = 1f;
		}else{
			iet2 = 0;
		}
		
		if(pnodes[pid].nodes[11]){
			iet3 = 1f;
		}else{
			iet3 = 0;
		}
		return 6f+iet1+iet2+iet3;
		
	}
	
	
	/// <summary>
	/// Returns 0 for any player other than 1 or 2. Otherwise it returns speedLevel times 4.85e-6,
	/// so 20000 gives 0.097.
	/// </summary>
	public float perk_getSpeedLevelPower(int player)
	{
		if (player != 1 && player != 2)
		{
			if(Application.isEditor) Debug.Log("aww shit pspeed called with: " + player);
			return 0;
		}
		else
		return speedLevel[player] * 4.85f * 0.000001f;
	}
	
	/// <summary>
	/// Clip size is 10 bullets, or 12 once node 7 is owned.
	/// </summary>
	public int perk_getMaxBullet(int pid){
		if(pnodes[pid].nodes[7]){
			return 12;
		}
		return 10;
	}
	
	/// <summary>
	/// Sword power is swordLevel times 5e-5, so 40000 gives 2. In DUO and CUSTOM_DUO modes
	/// MouseLookY.Instance.cfr is added, and invalid players get 0.
	/// </summary>
	public float perk_getSwordLevelPower(int player)
	{
		
		if (player != 1 && player != 2)
		{
			if(Application.isEditor) Debug.Log("aww shit psword called with: " + player);
			return 0;
		}
		else
		{
         if (MouseLookY.GAMEMODE == e.GM.CUSTOM_DUO || MouseLookY.GAMEMODE == e.GM.DUO)
            {
               return (swordLevel[player] * 5) * 0.00001f + MouseLookY.Instance.cfr;
            }
            else
            {
			return (swordLevel[player] * 5) * 0.00001f;
			}
		}
	}
	
	
	/// <summary>
	/// Gun power is gunLevel times 1.65e-5, so 60000 gives 0.99. Invalid players get 0.
	/// </summary>
	public float perk_getGunLevelPower(int player)
	{
		if (player != 1 && player != 2)
		{
			if(Application.isEditor) Debug.Log("!!!!!!!!!!!pgun called with: " + player);
			return 0 ;
		}
		else
		return (gunLevel[player] * 1.65f) * 0.00001f;
	}
	
	
	/// <summary>
	/// Reads the in-level counters, not the banked totals. Unknown types give an empty string.
	/// </summary>
	public string getXpResPoints(e.UT type,int pid)
	{
		switch(type)
		{
			case e.UT.Xp:
				return currentPlayerExp[pid].ToString();
			case e.UT.Res:
				return currentPlayerResources[pid].ToString();
			
			default:
				return string.Empty;
		}
	}
	
	
	
	/// <summary>
	/// Button labels for the upgrade tree. Unknown nodes show N/A.
	/// </summary>
	public string getNodeText(e.U nodeName)
	{
		switch(nodeName)
		{
			case e.U.SPEED:
				return "Speed";
			case e.U.GUN:
				return "Gun";
			case e.U.SWORD:
				return "Sword";
			case e.U.OK:
				return "OK";
			
			case e.U.UPGR1:
				return "Quad shot";
			case e.U.UPGR2:
				return "Ecto-Charge time+";
			case e.U.UPGR3:
				return "Quad shot II.";
			case e.U.UPGR4:
				return "Ecto-Charge time+";
			case e.U.UPGR5:
				return "Ecto-Charged Gun";
			case e.U.UPGR6:
				return "Item Discovery +";
			case e.U.UPGR7:
				return "Fast Reload";
			case e.U.UPGR8:
				return "Clip Size +";
			case e.U.UPGR9:
				return "Item Discovery +";
			case e.U.UPGR10:
				return "Ecto-Charged Sword";
			case e.U.UPGR11:
				return "Item Discovery +";
			case e.U.UPGR12:
				return "Ecto-Charge time+";
			
			default:
				return "N/A";
		}
	}
	
	/// <summary>
	/// Only the three base stats have descriptions.
	/// </summary>
	public string getTriInfoText(e.U nodeName)
	{
		switch(nodeName)
		{
			case e.U.SPEED:
				return "Increase the max flying speed\n of the jet pack suit.";
			case e.U.GUN:
				return "Increase the damage\n of your gun.";
			case e.U.SWORD:
				return "Increase the damage\n of your sword";
			
			default:
				return "N/A";
		}
	}
	
	/// <summary>
	/// Descriptions for UPGR1 to UPGR12, where repeated upgrades share one text. Any other value
	/// gives an empty string.
	/// </summary>
	public string getUpgrNodeText(e.U nodeName)
	{
		switch(nodeName)
		{
			case e.U.UPGR1:
				return "Fire four bullets at once.";
			case e.U.UPGR2:
			case e.U.UPGR4:
			case e.U.UPGR12:
				return "Increase the length of the\nEcto-Charge";
			case e.U.UPGR3:
				return "Fire quad shots at a faster rate.";
			case e.U.UPGR5:
				return "Infuse your Gun with\nectoplasm while in Ecto-Charge";
			case e.U.UPGR6:
			case e.U.UPGR9:
			case e.U.UPGR11:
				return "Slightly increases the chance\nthat you will find healing items";
			case e.U.UPGR7:
				return "The Sword attack decreases\n the Gun's reload time\n";
			case e.U.UPGR8:
				return "Increase your Gun's\nclip capacity with 2 ";
			case e.U.UPGR10:
				return "Infuse your Sword with\nectoplasm while in Ecto-Charge";
		
			default:
				return string.Empty;
		}
	}
	
	
	/// <summary>
	/// Letter-spaced labels. Values outside the three enums give an empty string.
	/// </summary>
	public string getDifficultyTex(e.GD gdiff)
	{
		switch(gdiff)
		{
			case e.GD.EASY:
				return "e a s y";
			case e.GD.NORMAL:
				return "n o r m a l";
			case e.GD.HARD:
				return "h a r d";
			
			default:
				return string.Empty;
		}
		
	}
	
	/// <summary>
	/// Checks slots 0 to 5 and stops at the first saveN.dat it finds.
	/// </summary>
	public bool HasLocalSave()
	{
		for (int a = 0; a <= 5; a++)
		{
			if (File.Exists(s_savePath+"/save"+a+".dat"))
			{
				return true;
			}			
		}
		return false;
	}
	
	public bool HasLocalSave(int i_idx)
	{
		if(Application.isEditor) Debug.Log("File exists"+s_savePath+"/save"+i_idx+".dat");
		if (File.Exists(s_savePath+"/save" + i_idx + ".dat"))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Asks the Steam cloud through SteamManager about the same six file names, so
	/// SteamManager.Instance has to exist.
	/// </summary>
	public bool HasCloudSave()
	{
		for (int a = 0; a <= 5; a++)
		{
			if (SteamManager.Instance.CloudExists("save" + a + ".dat"))
			{
				return true;
			}
			
			
		}
		
		return false;
	}
	
	public bool HasCloudSave(int i_idx)
	{
		if (SteamManager.Instance.CloudExists("save" + i_idx + ".dat"))
		{
			return true;
		}
		
		
		
		return false;
	}
	
	/// <summary>
	/// Each existing local slot is decrypted into s_saveData, replacing what it held. That
	/// plaintext and the password then go to CloudWrite, and the local files stay on disk.
	/// </summary>
	public void CopyLocalSaveToCloud()
	{
		for (int i = 0; i <= 5; i++)
		{
			if (File.Exists(s_savePath + "/save" + i + ".dat"))
			{
				Decrypt(new FileInfo(s_savePath + "/save" + i + ".dat"), "12345678");
				SteamManager.Instance.CloudWrite("save" + i + ".dat", "12345678", s_saveData);
			}
		}
	}
	
	
	
	/// <summary>
	/// Single-slot form of the copy above, and it overwrites s_saveData in the same way.
	/// </summary>
	public void CopyLocalSaveToCloud(int i_idx)
	{
		
		
		if (File.Exists(s_savePath + "/save" + i_idx + ".dat"))
		{
			Decrypt(new FileInfo(s_savePath + "/save" + i_idx + ".dat"), "12345678");
			SteamManager.Instance.CloudWrite("save" + i_idx + ".dat", "12345678", s_saveData);
		}
	}
	
	
	/// <summary>
	/// Renames the slot to saveN_inCloud.bak instead of deleting it. Any older backup is removed
	/// first, because File.Move fails when the destination already exists.
	/// </summary>
	public void RemoveLocalSave(int i_idx)
	{
		if (File.Exists(s_savePath + "/save" + i_idx + ".dat"))
		{
			// will backup local saves also for diag. reasons
			
			if (File.Exists(s_savePath + "/save" + i_idx + "_inCloud.bak"))
			{
				File.Delete(s_savePath + "/save" + i_idx + "_inCloud.bak");
			}
			
			File.Move(s_savePath + "/save" + i_idx + ".dat", s_savePath + "/save" + i_idx + "_inCloud.bak");
		}
	}
	
	/// <summary>
	/// Same rename pattern with a _bak.bak suffix. The slot then reads as empty, but its data can
	/// still be recovered from the backup.
	/// </summary>
	public void DeleteLocalSave(int i_idx)
	{
		if (File.Exists(s_savePath + "/save" + i_idx + ".dat"))
		{
			if (File.Exists(s_savePath + "/save" + i_idx + "_bak.bak"))
			{
				File.Delete(s_savePath + "/save" + i_idx + "_bak.bak");
			}
			
			File.Move(s_savePath + "/save" + i_idx + ".dat", s_savePath + "/save" + i_idx + "_bak.bak");
		}
	}
	
	public bool isSaveSlotExist(int sslot)
	{
		if (File.Exists(s_savePath + "/save" + sslot + ".dat"))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// An existing slot is loaded from h_saveData, so LoadSavedGames must have run first. A missing
	/// slot resets the profile and writes a fresh file for it straight away.
	/// </summary>
	public void menu_SaveSlotSelected(int sslot)
	{
		if (File.Exists(s_savePath + "/save" + sslot + ".dat"))
		{
			LoadGame(sslot);
		}
		else
		{
			resetPlayerSaveData();
			SaveGame(sslot);
			
		}
		
	}
	
	private void resetPtempEpExps(){
		p_tempEp[1] = 0;
		p_tempEp[2] = 0;
		p_tempExp[1] = 0;
		p_tempExp[2] = 0;
	}
	
	/// <summary>
	/// Fills the preview values from the cached dictionary. The lookup throws if this slot's keys
	/// were never loaded.
	/// </summary>
	public void menu_SaveSlotCheckEpExp(int sslot){
		if (File.Exists(s_savePath + "/save" + sslot + ".dat"))
		{
			p_tempExp[1] = Convert.ToInt32(h_saveData["playerExp_1*" + sslot]);
			p_tempExp[2] = Convert.ToInt32(h_saveData["playerExp_2*" + sslot]);
			
			p_tempEp[1] = Convert.ToInt32(h_saveData["playerResources_1*" + sslot]);
			p_tempEp[2] = Convert.ToInt32(h_saveData["playerResources_2*" + sslot]);
			MouseLookY.gameMenu.updateTopEpExpWithTemp(1);
			MouseLookY.gameMenu.updateTopEpExpWithTemp(2);
		}
		else
		{
			resetPtempEpExps();
			MouseLookY.gameMenu.updateAllTopEpExpWith0();
			
		}
	}
	
	
	
	
	/// <summary>
	/// Rebuilds the cache from slots 0 to 5. Each 'name*=value' line gets the slot digit added back
	/// onto its key; for example, 'gunLevel_1*=40' in save3.dat becomes key 'gunLevel_1*3' with
	/// value '40'.
	/// </summary>
	public void LoadSavedGames()
	{
		h_saveData.Clear();
		if(s_lines!=null)
			System.Array.Clear(s_lines,0,s_lines.Length);
		if(s_keyValue!=null)
			System.Array.Clear(s_keyValue,0,s_keyValue.Length);
		s_key = string.Empty;
		i_idx = 0;
		
		i_idx = 0;
		while(i_idx <= 5)
		{
			// Cleared for each slot, so a missing file does not reuse the previous slot's text.
			s_saveData = string.Empty;
			if (File.Exists(s_savePath+"/save" + i_idx + ".dat"))
			{
				Decrypt(new FileInfo(s_savePath+"/save" + i_idx + ".dat"), "12345678");
			}
			
			if (s_saveData != string.Empty)
			{
				s_lines = s_saveData.Split("\n"[0]);
				foreach (string s in s_lines)
				{
					// Lines without '=' are skipped, including the trailing zero bytes that
					// Decrypt leaves after the last newline. Only the text between the first and
					// second '=' is kept, Trim strips a trailing carriage return, and Add throws
					// if a file lists the same key twice.
					s_keyValue = s.Split("="[0]);
					if (s_keyValue.Length > 1)
					{
						s_key = s_keyValue[0] + i_idx.ToString();
						h_saveData.Add(s_key, s_keyValue[1].Trim());
						
					}
				}
			}
			i_idx++;
		}
	}
	
	/// <summary>
	/// Slot labels are 1-based, so slot 0 reads '1 : Empty' when its file or its saveDate entry is
	/// absent.
	/// </summary>
	public string getSaveFileDateText(int s){
		if (File.Exists(s_savePath+"/save" + s + ".dat"))
		{
			if(h_saveData.ContainsKey("saveDate*"+s)){
				return (s+1).ToString() + " : " + h_saveData["saveDate*" + s].ToString();
			}else{
				return (s+1).ToString() + " : Empty";
			}
		}else{
			return (s+1).ToString()+ " : Empty";
		}
	}
	
	/// <summary>
	/// Copies slot ai_idx from h_saveData into the live fields, so LoadSavedGames or SaveGame must
	/// have filled that slot. Every key must be present or the lookup throws. Both the parsing here
	/// and SaveGame's formatting use the current culture.
	/// </summary>
	public void LoadGame(int ai_idx)
	{
		b_ready = false;
		i_currentSaveIdx = ai_idx;
		
		b_newGame = false;
		
		b_ready = true;
		
		
		{
			
			
			lv = 0;
			// The loop runs to levelTimes.Length, so the arrays must already have the 28 entries
			// that resetPlayerSaveData allocates.
			while (lv < levelTimes.Length)
			{
				levelTimes[lv] = Convert.ToSingle(h_saveData["levelTimes_" + lv + "*" + ai_idx]);
				levelBeatedOn[lv] = Convert.ToInt32(h_saveData["levelBeatedOn_" + lv + "*" + ai_idx]);
				isLevelUnlocked[lv] = Convert.ToBoolean(h_saveData["isLevelUnlocked_" + lv + "*" + ai_idx]);
				isLevelBeaten[lv] = Convert.ToBoolean(h_saveData["isLevelBeaten_" + lv + "*" + ai_idx]);
				lv++;
			}
			firstFullUnlock = Convert.ToBoolean(h_saveData["firstFullUnlock*" + ai_idx]);
			beatenLvlWeReAt = Convert.ToInt32(h_saveData["beatenLvlWeReAt*" + ai_idx]);
			
			pMaxMoveSpeed[1] = Convert.ToSingle(h_saveData["pMaxMoveSpeed_1*" + ai_idx]);
			pMaxMoveSpeed[2] = Convert.ToSingle(h_saveData["pMaxMoveSpeed_2*" + ai_idx]);
			
			gunLevel[1] = Convert.ToInt32(h_saveData["gunLevel_1*" + ai_idx]);
			gunLevel[2] = Convert.ToInt32(h_saveData["gunLevel_2*" + ai_idx]);
			swordLevel[1] = Convert.ToInt32(h_saveData["swordLevel_1*" + ai_idx]);
			swordLevel[2] = Convert.ToInt32(h_saveData["swordLevel_2*" + ai_idx]);
			speedLevel[1] = Convert.ToInt32(h_saveData["speedLevel_1*" + ai_idx]);
			speedLevel[2] = Convert.ToInt32(h_saveData["speedLevel_2*" + ai_idx]);
			
			
			sv = 0;
			while (sv < pnodes[1].nodes.Length)
			{
				pnodes[1].nodes[sv] = Convert.ToBoolean(h_saveData["pnodes1_" + sv + "*" + ai_idx]);
				pnodes[2].nodes[sv] = Convert.ToBoolean(h_saveData["pnodes2_" + sv + "*" + ai_idx]);
				sv++;
			}
			
			
			playerResources[1] = Convert.ToInt32(h_saveData["playerResources_1*" + ai_idx]);
			playerResources[2] = Convert.ToInt32(h_saveData["playerResources_2*" + ai_idx]);
			
			playerExp[1] = Convert.ToInt32(h_saveData["playerExp_1*" + ai_idx]);
			playerExp[2] = Convert.ToInt32(h_saveData["playerExp_2*" + ai_idx]);
			
			gDifficulty = Convert.ToInt32(h_saveData["gDifficulty*" + ai_idx]);
			
			// Applied again so that MouseLookY.GAMEDIFF follows the loaded value.
			setGameDifficulty(gDifficulty);
		}
	}
	
	/// <summary>
	/// Writes the live fields into h_saveData under keys ending in '*' plus the slot. It then
	/// serialises only that slot's keys and encrypts them into saveN.dat.
	/// </summary>
	public void SaveGame(int ai_idx)
	{
		Debug.Log(ai_idx + " saved");
		
		// ver and saveDate are written first. saveDate holds the month abbreviation, the day and
		// the short time, and getSaveFileDateText shows it.
		h_saveData["ver*" + ai_idx] = 1f.ToString();
		tms = DateTime.Now.ToShortTimeString();
		h_saveData["saveDate*" + ai_idx] = DateTime.Now.ToString("MMM") + "." + DateTime.Now.Day + " " + tms;
		
		sv = 0;
		while (sv < levelTimes.Length)
		{
			h_saveData["levelTimes_" + sv + "*" + ai_idx] = levelTimes[sv].ToString();
			h_saveData["levelBeatedOn_" + sv + "*" + ai_idx] = levelBeatedOn[sv].ToString();
			h_saveData["isLevelUnlocked_" + sv + "*" + ai_idx] = isLevelUnlocked[sv].ToString();
			h_saveData["isLevelBeaten_" + sv + "*" + ai_idx] = isLevelBeaten[sv].ToString();
			sv++;
		}
		
		h_saveData["firstFullUnlock*" + ai_idx] = firstFullUnlock.ToString();
		
		h_saveData["beatenLvlWeReAt*" + ai_idx] = beatenLvlWeReAt.ToString();
		
		h_saveData["pMaxMoveSpeed_1*" + ai_idx] = pMaxMoveSpeed[1].ToString();
		h_saveData["pMaxMoveSpeed_2*" + ai_idx] = pMaxMoveSpeed[2].ToString();
		
		h_saveData["gunLevel_1*" + ai_idx] = gunLevel[1].ToString();
		h_saveData["gunLevel_2*" + ai_idx] = gunLevel[2].ToString();
		h_saveData["swordLevel_1*" + ai_idx] = swordLevel[1].ToString();
		h_saveData["swordLevel_2*" + ai_idx] = swordLevel[2].ToString();
		h_saveData["speedLevel_1*" + ai_idx] = speedLevel[1].ToString();
		h_saveData["speedLevel_2*" + ai_idx] = speedLevel[2].ToString();
		
		sv = 0;
		while (sv < pnodes[1].nodes.Length)
		{
			
			h_saveData["pnodes1_" + sv + "*" + ai_idx] = pnodes[1].nodes[sv].ToString();
			h_saveData["pnodes2_" + sv + "*" + ai_idx] = pnodes[2].nodes[sv].ToString();
			sv++;
		}
		
		
		h_saveData["playerResources_1*" + ai_idx] = playerResources[1].ToString();
		h_saveData["playerResources_2*" + ai_idx] = playerResources[2].ToString();
		
		h_saveData["playerExp_1*" + ai_idx] = playerExp[1].ToString();
		h_saveData["playerExp_2*" + ai_idx] = playerExp[2].ToString();
		
		h_saveData["gDifficulty*" + ai_idx] = gDifficulty.ToString();
		
		i_currentSaveIdx = ai_idx;
		
		
		s_saveData = string.Empty;
		foreach (var key in h_saveData.Keys)
			
		{
			
			s_key = key;
			// Filtering on the '*'+slot suffix keeps other slots' cached keys out of this file.
			// Substring then drops the last character, the single slot digit, so the file stores
			// 'name*=value' and any slot can reload it. This depends on slot numbers being one
			// digit.
			if (s_key.EndsWith("*" + ai_idx.ToString()))
			{
				s_saveData = s_saveData + s_key.Substring(0,s_key.Length - 1) + "=" + h_saveData[s_key] + "\n";
			}
		
		}
		
		if (en_publisher == Publisher.Steam)
		{
			 Encrypt(new FileInfo(s_savePath + "/save" + ai_idx + ".dat"), "12345678");
		}
		else
		{
			Encrypt(new FileInfo(s_savePath + "/save" + ai_idx + ".dat"), "12345678");
		}
	}
	
	/// <summary>
	/// Replaces the per-player and per-level arrays with new ones instead of clearing them, so
	/// references taken earlier keep the old values; pnodes is cleared in place. Levels 0 and 1
	/// start unlocked and difficulty returns to normal.
	/// </summary>
	public void resetPlayerSaveData()
	{
		playerExp = new int[3];
		playerExp[1] = 0;
		playerExp[2] = 0;
		
		currentPlayerExp = new int[3];
		currentPlayerExp[1] = 0;
		currentPlayerExp[2] = 0;
		
		
		playerResources = new int[3];
		
		currentPlayerResources = new int[3];
		
		playerResources[1] = 0;
		playerResources[2] = 0;
		currentPlayerResources[1] = 0;
		currentPlayerResources[2] = 0;
		
		currentResourcesWasted = new int[3];
		currentResourcesWasted[1] = 0;
		currentResourcesWasted[2] = 0;
		
		cHitsCount = new int[3];
		hitCharge = new float[3];
		normalizedCharge = new float[3];
		
		
		
		i = 0;
		while (i < pnodes[1].nodes.Length)
		{
			pnodes[1].nodes[i] = false;
			pnodes[2].nodes[i] = false;
			i++;
		}
		
		gunLevel = new int[3];
		swordLevel = new int[3];
		speedLevel = new int[3];
		
		i = 0;
		while (i < gunLevel.Length)
		{
			gunLevel[i] = 0;
			swordLevel[i] = 0;
			speedLevel[i] = 0;
			i++;
		}
		
		pMaxMoveSpeed = new float[3];
		
		
		// Starting maximum move speed for both players.
		pMaxMoveSpeed[1] = 3.13f;
		pMaxMoveSpeed[2] = 3.13f;
		
		firstFullUnlock = false;
		
		isLevelUnlocked = new bool[28];
		isLevelBeaten = new bool[28];
		levelBeatedOn = new int[28];
		levelTimes = new float[28];
		k = 0;
		while (k < isLevelUnlocked.Length)
		{
			isLevelUnlocked[k] = false;
			isLevelBeaten[k] = false;
			levelBeatedOn[k] = 0;
			levelTimes[k] = 0;
			k++;
		}
		
		isLevelUnlocked[0] = true;
		isLevelUnlocked[1] = true ;
		
		
		
		// -1 means no level below the last one has been beaten yet.
		beatenLvlWeReAt = -1;
		
		gDifficulty = 1;
		setGameDifficulty(gDifficulty);
	}
	
	
	/// <summary>
	/// Counts levels 1 to 27 beaten on any difficulty, meaning levelBeatedOn is above 0. All 27 are
	/// required.
	/// </summary>
	public bool isAllLevelCleared()
	{
		allclear = 0;
		allc = 1; // skip first
		while (allc < levelBeatedOn.Length)
		{
			
			if (levelBeatedOn[allc] > 0)
			{
				allclear++;
			}
			allc++;
		
		}
		if (allclear == 27)
		{
			return true;
		
		}
		return false;
	}
	
	/// <summary>
	/// True only when levels 1 to 27 are all unlocked and level 27 has been beaten at least once.
	/// </summary>
	public bool isAllLevelUnlocked()
	{
		ulCount = 0;
		ul = 1;// skip first
		while (ul < isLevelUnlocked.Length)
		{
			if (isLevelUnlocked[ul])
			{
				ulCount++;
			}
			ul++;
		}
		if (ulCount == 27)
		{
			if (levelBeatedOn[27] == 0) // last level not beated
			{
				return false;
			}
			return true;
		}
		return false;
	}
	
	
	
	/// <summary>
	/// Counts the owned item-discovery nodes 5, 8 and 10, giving 0 to 3.
	/// </summary>
	public int getItemDiscovery(int pid)
	{
		//item discovery
		return Convert.ToInt32(pnodes[pid].nodes[5]) + Convert.ToInt32(pnodes[pid].nodes[8]) + Convert.ToInt32(pnodes[pid].nodes[10]) ;
	}
	
	void SetGame()
	{
		
	}
	
	/// <summary>
	/// Only raises the flag; LoadGame clears it.
	/// </summary>
	public void NewGame()
	{
		b_newGame = true;
	}
	
	public float PlayAudioClip(string as_name, Vector3 position)
	{
		return PlayAudioClip(as_name, position, 1f);
	}
	
	/// <summary>
	/// Loads the clip from a Resources 'Sound/' folder and plays it on a temporary GameObject at
	/// the given position. That object is destroyed after the clip's length, which is also
	/// returned.
	/// </summary>
	public float PlayAudioClip(string as_name, Vector3 position, float af_volume)
	{
		AudioClip ac = Resources.Load("Sound/" + as_name) as AudioClip;
		GameObject go = new GameObject("One shot audio");
		go.transform.position = position;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = ac;
		source.volume = af_volume;
		source.Play();
		Destroy(go, ac.length);
		
		return ac.length;
	}
	
	// Encrypt a file.
	void Encrypt(FileInfo targetFile, string password)
	{
		// Generate random data (a new salt) each time we encrypt
		Rfc2898DeriveBytes keyGenerator = new Rfc2898DeriveBytes(password, SaltSize);
		// The generator yields the IV bytes first and the key bytes next, and Decrypt must draw
		// them in the same order from the same salt. With the Rijndael defaults that is 16 IV
		// bytes, then 32 key bytes.
		Rijndael aesManaged = Rijndael.Create();
		aesManaged.IV = keyGenerator.GetBytes(aesManaged.BlockSize / 8);
		aesManaged.Key = keyGenerator.GetBytes(aesManaged.KeySize / 8);
		
		if(Application.isEditor) Debug.Log("save: " + targetFile);
		// Create the streams used for encryption and write th salt
		FileStream outFs = targetFile.Create();
		// File layout: the 8 salt bytes in the clear, followed by the ciphertext.
		outFs.Write(keyGenerator.Salt, 0, SaltSize);
		CryptoStream outStreamEncrypted =
			new CryptoStream(outFs, aesManaged.CreateEncryptor(), CryptoStreamMode.Write);
			
		
		ASCIIEncoding ascii = new ASCIIEncoding();

		// Convert string
		byte[] byteArray = ascii.GetBytes(s_saveData);
		
			
		// ASCII maps each character to one byte, so the string length equals the byte count.
		// Non-ASCII characters are stored as '?'.
		outStreamEncrypted.Write(byteArray, 0, s_saveData.Length);
		// Closing the CryptoStream writes the final padded block before the file is closed.
		outStreamEncrypted.Close();
		outFs.Close();
	}
	
	void saveTextFile(){
		
	}
	
	/// <summary>
	/// Reads the salt, rebuilds the same IV and key as Encrypt, and leaves the plaintext in
	/// s_saveData, replacing what it held.
	/// </summary>
	void Decrypt(FileInfo sourceFile, string password)
	{
		// Read salt
		using (FileStream inFs = sourceFile.OpenRead())
		{
			byte[] readSalt = new byte[SaltSize];
			inFs.Read(readSalt, 0, SaltSize);
			
			// File size, in bytes, +/- error
			int fileSize = (int)sourceFile.Length;
			
			Rfc2898DeriveBytes keyGenerator = new Rfc2898DeriveBytes(password, readSalt);
			Rijndael aesManaged = Rijndael.Create();
			
			aesManaged.IV = keyGenerator.GetBytes(aesManaged.BlockSize / 8);
			aesManaged.Key = keyGenerator.GetBytes(aesManaged.KeySize / 8);
			

			using (CryptoStream inStreamEncrypted =
				new CryptoStream(inFs, aesManaged.CreateDecryptor(), CryptoStreamMode.Read))
			{
				// The buffer is the whole file length, which is larger than the plaintext because
				// it also counts the salt and padding. For example, 100 text bytes encrypt to 112,
				// the file is 120 bytes, and the last 20 buffer bytes stay zero. Passing false
				// lets ReadAtLeast return without throwing when the stream ends early.
				byte[] byteArray = new byte[fileSize];
				inStreamEncrypted.ReadAtLeast(byteArray, fileSize, false);

				ASCIIEncoding ascii = new ASCIIEncoding();

				
				// The zero bytes turn into NUL characters after the last newline. LoadSavedGames
				// drops them because that segment has no '='.
				s_saveData = ascii.GetString(byteArray);
			}
		}
	}
}
