// The intro, the menu scene "lev00" with the persistent hub, and the upgrade screen: the objects the game's code finds,
// binds or dereferences, with blank placeholders for the art. The hub's camera looks along +z; what it shows sits at z 10.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static PrefabKit;

public static class MenuScenes
{
	/// <summary>
	/// Builds the intro: a tagged camera, the start menu 10 units ahead with its fields bound to
	/// blank children, two looping clips and a 0.5 s entity_fxWait.
	/// </summary>
	public static void Intro()
	{
		Add<Camera>("Main Camera").tag = "MainCamera";
		entity_StartMenu sm = Add<entity_StartMenu>("entity_StartMenu", null, 0f, 0f, 10f);
		// With menu set, only array entries are stepped 0.5 downwards, so these single fields all
		// sit at the start menu's origin; a name the component lacks makes Bind throw
		// ArgumentException.
		Bind(sm, "stopPfx arteryLogo pkeyPFX fadePlane auSrc auSrc2 pressanykey", true);
		sm.auSrc.clip = Clip("introMusic", 60f);
		sm.auSrc2.clip = Clip("introAmbience", 60f);
		// The chained assignment sets all four flags true; this turns playOnAwake back on, since
		// every AudioSource made through Bind starts with it off.
		sm.auSrc.playOnAwake = sm.auSrc2.playOnAwake = sm.auSrc.loop = sm.auSrc2.loop = true;
		// A linear ramp, 0 at time 0 to 1 at time 1.
		sm.alMoveCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		sm.cBlack = Color.black;
		sm.isWaitingForKey = true;
		Add<entity_fxWait>("entity_fxWait").wait = 0.5f;
	}

	public static void Lev00()
	{
		// Hub runs only while MouseLookY.Instance is null, so a load of lev00 that finds a hub
		// already present builds just the manager and the language menu.
		if (MouseLookY.Instance == null)
			Hub();
		game_Manager gm = Add<game_Manager>("game_Manager");
		// Add by name calls AddComponent without Serialize, so array fields stay null unless set,
		// as resBase is here.
		gm.resBase = new Transform[0];
		// This overload goes through Serialize and leaves playOnAwake off.
		gm.au_Sfx = Add<AudioSource>(gm.gameObject);
		// Six named styles in this order, so each language's index in customStyles is its place in
		// the list, english 0 to russian 5.
		GUIStyle[] flags = System.Array.ConvertAll(new[] { "english", "french", "espanol", "german", "magyar", "russian" }, n => new GUIStyle { name = n });
		Add<LanguageMenu>("LanguageMenu").gui_skin = new GUISkin { name = "gui_skin", customStyles = flags };
	}

	// The hub, kept across scenes: MouseLookY with its camera, curtains, sounds, profile, menu, HUD and end screens.
	public static void Hub()
	{
		GameObject hub = Node("MouseLookY");
		Transform h = hub.transform;
		MouseLookY ml = hub.AddComponent<MouseLookY>();
		// Two 1 s clips with "open" as the default; neither plays until called, as Anim turns
		// playAutomatically off.
		ml.curtainAnim = Anim(hub, 1f, "open", "close");
		// Fires at time 1, the end of the 1 s "open" clip, and calls OnCurtainFullyOpened on the
		// hub's scripts.
		ml.curtainAnim.GetClip("open").AddEvent(new AnimationEvent { time = 1f, functionName = "OnCurtainFullyOpened" });
		// At z 5 the curtains stand between the camera at the hub's origin and the menu, HUD and
		// end screens at z 10.
		MouseLookY.curtainsRoot = Node("curtains", h, 0f, 0f, 5f).transform;
		MouseLookY.mainCamera = Add<Camera>("mainCamera", h);
		MouseLookY.mainCamera.tag = "MainCamera";
		ml.AA = MouseLookY.mainCamera.gameObject.AddComponent<Antialiasing>();
		// One mixer with three groups: sfx for the effect sources, menu for menu and end-screen
		// sounds, music for the crowd; the assignments follow here and in Sfx, Menu and
		// EndScreens.
		MouseLookY.am_Sfx = new AudioMixer { name = "am_Sfx" };
		MouseLookY.amg_sfx = new AudioMixerGroup { name = "sfx", audioMixer = MouseLookY.am_Sfx };
		MouseLookY.amg_menu = new AudioMixerGroup { name = "menu", audioMixer = MouseLookY.am_Sfx };
		MouseLookY.amg_music = new AudioMixerGroup { name = "music", audioMixer = MouseLookY.am_Sfx };
		hub.AddComponent<entity_fxWait>().wait = 1f;
		hub.AddComponent<menu_funcs>();
		ml.mwc = hub.AddComponent<mwc>();
		Profile pr = hub.AddComponent<Profile>();
		// Three profile entries of twelve flags each; twelve is also the count of node objects
		// Upgrade makes per player.
		pr.pnodes = new Profile.pns[3];
		for (int p = 0; p < 3; p++)
			pr.pnodes[p] = new Profile.pns { nodes = new bool[12] };
		pr.p_tempEp = new int[3];
		pr.p_tempExp = new int[3];

		ml.gameSound = hub.AddComponent<game_Sound>();
		// The [1-2] range makes an array of three with [0] left null, which is why only [1] and
		// [2] get a mixer group below.
		Bind(ml.gameSound, "pSound menuAsrc playerUpgrSounds[1-2]", true);
		// Runs after Bind so that only clip and material fields still null get blanks.
		Blanks(ml.gameSound);
		ml.gameSound.pSound.outputAudioMixerGroup = ml.gameSound.menuAsrc.outputAudioMixerGroup = MouseLookY.amg_menu;
		ml.gameSound.playerUpgrSounds[1].outputAudioMixerGroup = ml.gameSound.playerUpgrSounds[2].outputAudioMixerGroup = MouseLookY.amg_menu;
		MouseLookY.gameMusic = hub.AddComponent<game_music>();
		Bind(MouseLookY.gameMusic, "as_gameMusic", true);
		MouseLookY.gameMusic.as_gameMusic.loop = true;
		MouseLookY.gameMusic.level = Clips("level", 1, 120f);
		Sfx(hub.AddComponent<sfx>(), h);
		Bind(ml, "crowdSound", true);
		ml.crowdSound.outputAudioMixerGroup = MouseLookY.amg_music;
		MouseLookY.p1ResColl = ResCollect(h, 1);
		MouseLookY.p2ResColl = ResCollect(h, 2);
		ml.crowdClips = Clips("crowd", 4, 2f);
		MouseLookY.hand = Anim(Node("hand", h), 2f, "pull", "hidden");
		// Four pull strings under the hand, at y 0, -0.5, -1 and -1.5.
		Bind(ml, "stringPull[4]", true, MouseLookY.hand.transform);
		Bind(ml, "ind_npc[64]", true, Node("npcIndicators", h).transform);

		// The ticket sits down and right of the menu's centre, on the same z 10 plane.
		ml.menuTicket = Add<menuTicket>("menuTicket", h, 6f, -4f, 10f);
		Bind(ml.menuTicket, "stageSigils[28] gameModes[3] propSigils[7] bgSigils[7] npcSigils[7]", true);
		// Menu reads ml.gameSound and the hub's menu_funcs, so it must run after both are added
		// above; EndScreens likewise needs amg_menu already set.
		Menu(ml, h);
		Hud(ml, h);
		EndScreens(h);
	}

	/// <summary>
	/// Fills the sfx component: eight sources sent to the sfx group, the effect prefabs and a decal
	/// prefab.
	/// </summary>
	static void Sfx(sfx s, Transform h)
	{
		s.sfxRoot = Node("sfxRoot", h).transform;
		Bind(s, "AuSrcs[8] DMAT_NBLOODS[5]", true, s.sfxRoot);
		Blanks(s);
		foreach (AudioSource a in s.AuSrcs)
			a.outputAudioMixerGroup = MouseLookY.amg_sfx;
		// -1 sets every bit, so the mask covers all layers.
		s.floorMask = -1;
		// effect prefabs that restart their particle system on "PfxEnabled", then the emitters'
		foreach (string n in new[] { "DUSTFX1", "WATERFX1", "BLOODSPLASH01", "P1SPLASH1", "P2SPLASH1", "HITP1FX", "HITP2FX" })
			typeof(sfx).GetField(n).SetValue(s, Prefab(n, g =>
				g.AddComponent<entity_particleFx>().pSystem = new[] { g.AddComponent<ParticleSystem>() }));
		// GetField looks each field up by name, so every name must match a public field of sfx
		// exactly, or GetField returns null and SetValue throws.
		foreach (string n in new[] { "WOODFX1", "POTFX1", "STONEFX1", "METALFX1" })
			typeof(sfx).GetField(n).SetValue(s, Prefab(n, g => g.AddComponent<ParticleEmitter>()));
		s.MEATFX1 = Prefab("MEATFX1", g => { });
		// Add first gives the renderer a material named DECAL_DEF; this replaces it with one named
		// decal.
		s.DECAL_DEF = Prefab("DECAL_DEF", g => g.AddComponent<MeshRenderer>().sharedMaterial = Mat("decal"));
	}

	/// <summary>
	/// Builds the menu 10 units ahead: its bound parts, the twelve menu groups with their labels,
	/// the players' top panels and the device icons.
	/// </summary>
	static void Menu(MouseLookY ml, Transform h)
	{
		menu_gameMenu m = Add<menu_gameMenu>("menu_gameMenu", h, 0f, 0f, 10f);
		MouseLookY.gameMenu = m;
		Transform mt = m.transform;
		m.gameObject.AddComponent<menu_waitForKey>();
		m.gSound = ml.gameSound;
		m.menuFuncs = h.GetComponent<menu_funcs>();
		m.mNormalColor = new Color(0.5f, 0.5f, 0.5f);
		m.mWhiteColor = Color.white;
		m.cDark = new Color(0.2f, 0.2f, 0.2f);
		// With menu set, each array's entries stand 0.5 apart downwards, e.g. levelArrows3 at y
		// -1.5.
		Bind(m, "menuRot levelArrows[4] pNoCtrlFx[1-2] changeMenuPfx mapSfx[6] menuRotFx[10] pGlows[1-2] blackPlane " +
			"singleCoopMenuDeco[2] todTitleText todLogo darkCurtain guiCurtain ttLight cmFX tipTexts[3] tipActs[3] " +
			"menuCurrentItemFx", true);
		m.tod_title_Light = m.ttLight.transform;
		// Each mapSfx entry is an entity_audioFader on its own child; it gets a looping 10 s clip
		// named after that child, mapSfx0 to mapSfx5.
		foreach (entity_audioFader f in m.mapSfx)
		{
			f.auSrc = Sound(f.gameObject, f.name, 10f);
			f.auSrc.loop = true;
			f.auSrc.outputAudioMixerGroup = MouseLookY.amg_menu;
		}
		Bind(m.menuCurrentItemFx, "itemFx[1]", true);

		// menu groups 1..12 (11 and 12 share the yes/no panel), away below until shown
		Transform[] r = m.menuRoots = new Transform[13];
		// Roots 0 to 11, each 500 below menuRot; roots 0 and 7 get no labels here.
		for (int i = 0; i < 12; i++)
			r[i] = Node("menuRoot" + i, m.menuRot, 0f, -500f).transform;
		r[12] = r[11];
		// Entry i of each list is named after the list plus i and sits at y -0.5 * i, so a menu's
		// item index is its label's position; the five save slots start blank.
		m.save_select_menu = Labels("save_select_menu", r[1], "", "", "", "", "");
		m.new_main_menu = Labels("new_main_menu", r[2], "PLAY", "OPTIONS", "QUIT");
		m.ingame_main_menu = Labels("ingame_main_menu", r[3], "RESUME", "RESTART", "OPTIONS", "MAIN MENU");
		m.options_menu = Labels("options_menu", r[4], "GRAPHICS", "PLAYER 1 CONTROLS", "PLAYER 2 CONTROLS", "MOUSE SENSITIVITY",
			"MUTE AUDIO", "MUSIC VOLUME", "SFX VOLUME", "VIBRATION");
		// Ten entries, as many as item_controlTex binds below; entries 5 to 8 are blank and TARGET
		// LOCK is entry 9.
		m.controls_menu = Labels("controls_menu", r[5], "GUN", "SWORD", "JUMP", "ECTO RAGE", "SPECIAL", "", "", "", "", "TARGET LOCK");
		m.gfxsetting_menu = Labels("gfxsetting_menu", r[6], "RESOLUTION", "FULLSCREEN", "VSYNC", "TEXTURE QUALITY", "ANTIALIASING");
		m.custom_game_menu = Labels("custom_game_menu", r[8], "GAME MODE", "STAGE", "PROPS", "BACKGROUND", "MONSTERS", "RANDOMIZE",
			"PLAY", "DIFFICULTY", "", "");
		m.single_game_menu = Labels("single_game_menu", r[9], "");
		// The difficulties share root 9 with the single game menu and the campaign map.
		m.gameDiffs = Labels("gameDiffs", r[9], "EASY", "NORMAL", "HARD");
		m.gametypes_menu = Labels("gametypes_menu", r[10], "SOLO PLAY", "DUOLOGUE", "DRAMA", "CUSTOM GAME");
		m.confirmyn_menu = Labels("confirmyn_menu", r[11], "YES", "NO");
		// Single fields all land at the root's y 0; item_p_input1 and item_p_input2 stand at -0.5
		// and -1.
		Bind(m, "item_mouse_X item_music item_audio item_csens item_p_input[1-2]", true, r[4]);
		m.item_muteaudio = Label("item_muteaudio", r[4], 0f, "on").gameObject;
		m.item_vibration = Label("item_vibration", r[4], 0f, "on").gameObject;
		Bind(m, "playerControlsTitle tip_Controls item_controlTex[10]", true, r[5]);
		Bind(m, "item_reso item_texqual item_aas", true, r[6]);
		m.item_fullscr = Label("item_fullscr", r[6], 0f, "on").gameObject;
		m.item_vsyn = Label("item_vsyn", r[6], 0f, "on").gameObject;
		Bind(m, "levelcode_text[8]", true, r[8]);
		Bind(m, "gameMode_text nameOfStageNum stageNames[3]", true, r[9]);
		Bind(m, "confirmyn_text", true, r[11]);
		m.menuCampaignMap = Add<menu_campaignMap>("menu_campaignMap", r[9]);
		m.menuCampaignMap.map = Node("map", m.menuCampaignMap.transform).transform;
		// 28 lock and position effects, as many as the stage sigils bound on the ticket.
		Bind(m.menuCampaignMap, "lockFx[28] posPfx[28]", true, m.menuCampaignMap.map);

		// the players' top panels: pins (what the device beams hit), device names, Ep and Exp
		ml.p1root = Node("p1root", mt, -6f, 4f).transform;
		ml.p2root = Node("p2root", mt, 6f, 4f).transform;
		// Size 3 so a player id 1 or 2 indexes directly; [0] stays null.
		m.pPins = new Rigidbody[3];
		m.pTopInputTexts = new TextMesh[3];
		m.pTopEps = new TextMesh[3];
		m.pTopExps = new TextMesh[3];
		for (int p = 1; p < 3; p++)
		{
			Transform top = p == 1 ? ml.p1root : ml.p2root;
			// Pins are tagged Player1 and Player2 and take their panel's layer, as Node does when
			// no layer is given.
			GameObject pin = Node("pin" + p, top, 0f, 0f, 0f, "Player" + p);
			pin.AddComponent<BoxCollider>();
			m.pPins[p] = Body(pin, true);
			// The three texts stack 0.5 apart below the pin.
			m.pTopInputTexts[p] = Label("pTopInputText" + p, top, -0.5f);
			m.pTopEps[p] = Label("pTopEp" + p, top, -1f);
			m.pTopExps[p] = Label("pTopExp" + p, top, -1.5f);
		}

		// device icons (0 keyboard and mouse, 1..4 pads), each casting its beam upwards onto a player's pin
		ml.controlAssignStuff = Node("controlAssignStuff", mt, 0f, 4.5f);
		Bind(ml, "ctrlDummieIcons[5] ctrlDummieIconPos[5]", true, ml.controlAssignStuff.transform);
		for (int i = 0; i < 5; i++)
		{
			entity_raycaster rc = ml.ctrlDummieIcons[i].gameObject.AddComponent<entity_raycaster>();
			// Icon 0 gets id -1 and icons 1 to 4 get ids 0 to 3.
			rc.myId = i - 1;
			rc.raycastRate = 0.1f;
			rc.gameMenu = m;
			rc.rcStart = rc.transform;
			// The beam point is one unit above the icon, so the ray runs from rcStart straight up
			// toward it.
			rc.rcPoint = Node("beam", rc.transform, 0f, 1f).transform;
			rc.rcMask = -1;
		}
	}

	/// <summary>
	/// Builds the HUD 10 units ahead: bound parts, the two player panels with their texts and DOOM
	/// meters, and the boss health bar.
	/// </summary>
	static void Hud(MouseLookY ml, Transform h)
	{
		ml.gameHud = Node("gameHud", h, 0f, 0f, 10f);
		Transform hud = ml.gameHud.transform;
		Bind(ml, "pPanels[1-2] pDeathSigns[1-2] pExpT[1-2] m_ECG[1-2] hudTexts[1-2] globalHudtext playerHudScores[1-2] " +
			"stressClock hud_victoryAlert headCount pFallWarnings[1-2] screenDarkPfx p1_hudPain p2_hudPain p1fx_h " +
			"p1fx_arm p1fx_res p2fx_h p2fx_arm p2fx_res", true, hud);
		// These must follow the first Bind, which creates pPanels; the same holds for player 2
		// below.
		Bind(ml, "t_p1_health t_p1_armor t_p1_res p1_hudAnims[3]", true, ml.pPanels[1].transform);
		Bind(ml, "t_p2_health t_p2_armor t_p2_res p2_hudAnims[3]", true, ml.pPanels[2].transform);
		// Indexed by player id: 0 white, 1 blue, 2 red.
		ml.pColor = new[] { Color.white, new Color(0.2f, 0.6f, 1f), new Color(1f, 0.3f, 0.2f) };
		for (int p = 1; p < 3; p++)
		{
			ml.hudTexts[p].hText = Label("hText", ml.hudTexts[p].transform);
			Bind(ml.playerHudScores[p], "s_shadow1 s_shadow2 scoreText scoreFx1", true);
			DoomMeter(ml.pPanels[p].transform, p);
		}
		ml.globalHudtext.gText = Label("gText", ml.globalHudtext.transform);
		ml.bossHealthBar = Bar(Node("bossHealthBar", hud));
	}

	// The player's DOOM meter: four letters, each a bone rising from its lower to its upper point as the charge fills,
	// and their glow when it is full.
	static void DoomMeter(Transform panel, int p)
	{
		// Player 1's meter sits left of its panel's centre and player 2's right, both one unit
		// down.
		Player_hudChargeLetter d = Add<Player_hudChargeLetter>("doomMeter" + p, panel, p == 1 ? -1f : 1f, -1f);
		d.id = p;
		Bind(d, "glowLetters[4] ectoSparks", true);
		d.cItems = new Player_hudChargeLetter.chargeItem[4];
		for (int l = 0; l < 4; l++)
		{
			// Names join player, letter and index: player 1's third letter is doom1O2, at x 0.8.
			Transform letter = Node("doom" + p + "DOOM"[l] + l, d.transform, l * 0.4f).transform;
			// The upper point is 0.4 above the lower, the height a bone rises.
			d.cItems[l] = new Player_hudChargeLetter.chargeItem { lower_point = letter, upper_point = Node("top", letter, 0f, 0.4f).transform };
			d.cItems[l].upper_bone = Add<MeshRenderer>(Node(letter.name + "_bone", letter)).transform;
			d.glowLetters[l].name = letter.name + "_glow";
			// The glow children share the letters' parent, so adding 0.4 up puts each glow at its
			// letter's upper point.
			d.glowLetters[l].transform.localPosition = letter.localPosition + Vector3.up * 0.4f;
			Add<MeshRenderer>(d.glowLetters[l]);
		}
	}

	// The end-of-stage screens (LCS: failure, VCS: victory) live in the hub, as their after-load resets expect.
	static void EndScreens(Transform h)
	{
		entity_levelCompleteScreen lcs = Add<entity_levelCompleteScreen>("LCS", h, 0f, 0f, 10f);
		Bind(lcs, "auSrc_LCS k_restart k_esc c_restart c_esc rolRoot contRoot tm_continue", true);
		lcs.auSrc_LCS.clip = Clip("failure", 3f);
		lcs.auSrc_LCS.outputAudioMixerGroup = MouseLookY.amg_menu;
		entity_VictoryScreen vcs = Add<entity_VictoryScreen>("VCS", h, 0f, 0f, 10f);
		Bind(vcs, "skullRank[3] winSigns[3] offPanels[1-2] auSrc_LCS etcRoot p1roots[3] p2roots[3] ppanels[1-2] rolRoot " +
			"endRolRoot cusendRoot playerStats", true);
		vcs.auSrc_LCS.clip = Clip("victory", 3f);
		// rolRoot, endRolRoot and cusendRoot exist only after the Bind above, so these three Binds
		// must follow it.
		Bind(vcs, "rol[3]", true, vcs.rolRoot.transform);
		Bind(vcs, "end[1]", true, vcs.endRolRoot.transform);
		Bind(vcs, "cus_end[1]", true, vcs.cusendRoot.transform);
		// playerStats was made by that Bind as a Player_stats on its own child.
		Player_stats ps = vcs.playerStats;
		Bind(ps, "text_levelTime text_p1Score text_p2Score p1_plasmWasted p1_plasmColl p2_plasmWasted p2_plasmColl " +
			"skullRanks[1-2] statAS statBonusAS statClips[3] p1pfxs[6] p2pfxs[6] statPfx[1]", true);
		ps.statAS.outputAudioMixerGroup = ps.statBonusAS.outputAudioMixerGroup = MouseLookY.amg_menu;
		ps.rotStuff = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		// Only players 1 and 2: skullRanks[0] is null from the [1-2] range.
		for (int p = 1; p < 3; p++)
		{
			Bind(ps.skullRanks[p], "Ranks[4]", true);
			// Each player's four ranks get a TextMesh reading skull rank 0 to skull rank 3.
			for (int r = 0; r < 4; r++)
				ps.skullRanks[p].Ranks[r].AddComponent<TextMesh>().text = "skull rank " + r;
		}
	}

	// Where collected resources fly: a trigger in the camera's view that counts them for its player.
	static Transform ResCollect(Transform h, int p)
	{
		// Player 1's collector sits at x -3 and player 2's at +3, 2 up and at z 8, in front of the
		// z 10 plane.
		trigger_ResCollect rc = Add<trigger_ResCollect>("p" + p + "ResColl", h, p == 1 ? -3f : 3f, 2f, 8f);
		rc.playerNum = p;
		// A 0.5 radius trigger sphere, without a rigidbody of its own.
		Ball(rc.gameObject, 0.5f, true);
		return rc.transform;
	}

	/// <summary>
	/// Adds a health bar to g, with its start, end and bone points bound to children at g's origin.
	/// </summary>
	static entity_healthBar Bar(GameObject g)
	{
		entity_healthBar b = g.AddComponent<entity_healthBar>();
		Bind(b, "startPos endPos startBone endBone AstartPos AendPos AstartBone AendBone armorR", true);
		// Moving both end points one unit right gives each bar a length of 1 from start to end.
		b.endPos.localPosition = b.AendPos.localPosition = Vector3.right;
		return b;
	}

	// Player_upgrade: per player a root with the speed, gun and sword bars, the twelve nodes (three rows of four, each
	// needing the one before) and OK, each a menu item linked to its neighbours.
	public static void Upgrade()
	{
		// Builds the upgrade screen: bound parts, then per player the percent texts, three bars,
		// twelve toggle nodes and the OK item, linked for menu navigation.
		Player_upgrade u = Add<Player_upgrade>("Player_upgrade");
		Bind(u, "pUp[1-2] pDown[1-2] wfop[1-2] auSrc[1-2] gunRoot[1-2] gtRoots[1-2] isPREADY[3] lines[1-2] " +
			"nodePriceText[1-2] comboText[1-2] NodeExplanation[1-2] nodePriceIcon[1-2] currentFx1 currentFx2 tipTexts1[3] " +
			"tipActs1[3] tipTexts2[3] tipActs2[3] p1lines[5] p2lines[5] menuPos1[16] menuPos2[16] p1Root p2Root", true);
		// One curve shared by both fields: 0 at time 0, up to 0.1 at 0.1, back to 0 at 1.
		u.punchAct1 = u.punchFail1 = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 0.1f), new Keyframe(1f, 0f));
		u.wfop[1].text = u.wfop[2].text = "WAITING FOR THE OTHER PLAYER";
		// Size 3 for indexing by player id, with [0] unused.
		u.pBars = new Player_upgrade.pb[3];
		u.presT = new Player_upgrade.pts[3];
		u.pexpT = new Player_upgrade.pts[3];
		u.ptriPercent = new Player_upgrade.ptp[3];
		for (int p = 1; p < 3; p++)
		{
			Transform root = (p == 1 ? u.p1Root : u.p2Root).transform;
			u.lines[p].SetVertexCount(6);
			// Passing false keeps the explanation's local position when it moves under the
			// player's root.
			u.NodeExplanation[p].transform.SetParent(root, false);
			u.presT[p] = new Player_upgrade.pts { t = Add<Text>("res" + p, root) };
			u.pexpT[p] = new Player_upgrade.pts { t = Add<Text>("exp" + p, root) };
			u.ptriPercent[p] = new Player_upgrade.ptp { t = new[] { Add<Text>("speed%" + p, root), Add<Text>("gun%" + p, root), Add<Text>("sword%" + p, root) } };
			u.pBars[p] = new Player_upgrade.pb { hb = new entity_healthBar[3] };
			GameObject[] nodes = new GameObject[12];
			menu_genericMenuItem[] item = new menu_genericMenuItem[16];
			for (int i = 0; i < 16; i++)
			{
				// Bars (0 to 2) and OK (15) stand at x 0 and nodes at x 1 to 4 by column, each
				// item 0.5 lower than the one before; item 9 lands at x 3, y -4.5.
				GameObject g = Node((e.U)i + "_" + p, root, i < 3 || i == 15 ? 0f : 1f + (i - 3) % 4, -0.5f * i);
				item[i] = g.AddComponent<menu_genericMenuItem>();
				item[i].mItem = (e.U)i;
				item[i].pid = p;
				// Items 0 to 2 are bars, 3 to 14 the nodes with a Toggle, and 15 the OK item with
				// only its menu item.
				if (i < 3)
					(u.pBars[p].hb[i] = Bar(g)).self_genericMenuItem = item[i];
				else if (i < 15)
					(nodes[i - 3] = g).AddComponent<Toggle>();
			}
			// The bars form a column: item 0 has no up, and item 2's down is item 3, the first
			// node.
			for (int i = 0; i < 3; i++)
			{
				item[i].mUp = i > 0 ? item[i - 1] : null;
				item[i].mDown = item[i + 1];
			}
			// Nodes link in a 3 by 4 grid: row 0 goes up to bar 2, row 2 goes down to OK, and edge
			// columns have no left or right; item 10 (row 1, column 3) gets left 9, up 6, down 14
			// and no right.
			for (int i = 3; i < 15; i++)
			{
				int row = (i - 3) / 4, col = (i - 3) % 4;
				item[i].mLeft = col > 0 ? item[i - 1] : null;
				item[i].mRight = col < 3 ? item[i + 1] : null;
				item[i].mUp = item[row > 0 ? i - 4 : 2];
				item[i].mDown = item[row < 2 ? i + 4 : 15];
			}
			// Up from OK reaches item 11, the first node of the last row; OK's other links stay
			// unset.
			item[15].mUp = item[11];
			if (p == 1)
				u.p1nodes = nodes;
			else
				u.p2nodes = nodes;
		}
	}
}
