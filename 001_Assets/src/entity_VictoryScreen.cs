/*
 * Shows the end-of-level results and waits for the player's choice. enable resets the panels and
 * fills one stat panel per player according to game mode. In campaign modes it also records the
 * level as beaten. Update waits for playerStats to report its stats done, then reveals one option
 * panel (final end, custom end or campaign) and listens for Enter, Ctrl or Back. A choice passes
 * through restartOrLeave, which settles XP and resources and then reaches the matching
 * second-stage method by name via entity_fxWait.beginfadeOut. isIn blocks further choices, and
 * isAfterLoadResetNeeded hides the screen after the next level load.
 */
using UnityEngine;
using InControl;

public class entity_VictoryScreen : MonoBehaviour {
	/// <summary>
	/// Only indices 1 and 2 of skullRank, ppanels and offPanels are touched here, one per player.
	/// </summary>
	public int[] skullRank;
	public GameObject[] winSigns;

	public GameObject[] offPanels;
	public AudioSource auSrc_LCS;

	public Transform etcRoot;
	public Transform[] p1roots;
	public Transform[] p2roots;

	public Transform[]ppanels;
	public GameObject rolRoot;
	public GameObject endRolRoot;
	public GameObject cusendRoot;
	public TextMesh[] rol;
	public TextMesh[] end;
	public TextMesh[] cus_end;
	
	private bool isIn;
	private bool isListenForInput;
	private bool listenSwitch;

	private bool isAfterLoadResetNeeded;
	
	public static GameObject VCS;
	
	public Player_stats playerStats;
	
	private int i;
	private Vector3 rotfx;
	
	/// <summary>
	/// Selects which keys Update listens for once the option panel is shown.
	/// </summary>
	private EN ENDOPS;
	
	public enum EN{
		NONE,
		END,
		CAMP,
		CUS_END
	}
	
	public static entity_VictoryScreen Instance;
	/// <summary>
	/// Panels are hidden by moving them to game_Manager.safepos and shown by zeroing their local
	/// position; the object deactivates itself, so callers reach it through Instance or VCS.
	/// </summary>
	void Awake(){
		VCS = gameObject;
		Instance = this;
		gameObject.SetActive(false);
		isIn = false;
		
		isAfterLoadResetNeeded = false;
		rolRoot.transform.position = game_Manager.safepos;
		endRolRoot.transform.position = game_Manager.safepos;
		cusendRoot.transform.position = game_Manager.safepos;
		ppanels[1].position = game_Manager.safepos;
		ppanels[2].position = game_Manager.safepos;
	}
	
	void OnLevelWasLoaded(){
		// The output is re-pointed to the menu mixer group after every load.
		auSrc_LCS.outputAudioMixerGroup = MouseLookY.amg_menu;
		if(isAfterLoadResetNeeded){
			isIn = false;
			isAfterLoadResetNeeded = false;
			// This runs only when a choice was made, so the screen closes after the level it
			// triggered has loaded.
			VCS.SetActive( false );
		}
	}
	
	public void enable(){
		skullRank[1] = 0;
		skullRank[2] = 0;
		winSigns[0].SetActive(false);
		winSigns[1].SetActive(false);
		winSigns[2].SetActive(false);
		ENDOPS = EN.NONE;
		// Clearing this makes Update wait for a fresh stat pass before showing options.
		playerStats.statUpdateIsDone = false;
		// This cancels any coroutines left running from a previous showing.
		StopAllCoroutines();
		etcRoot.localPosition = Vector3.zero;
		rolRoot.transform.position = game_Manager.safepos;
		endRolRoot.transform.position = game_Manager.safepos;
		cusendRoot.transform.position = game_Manager.safepos;
		isListenForInput = false;
		ppanels[1].position = game_Manager.safepos;
		ppanels[2].position = game_Manager.safepos;
		offPanels[1].SetActive( true );
		offPanels[2].SetActive( true );
		listenSwitch = false;
		
		isIn = false;
		VCS = gameObject;
		
		MouseLookY.Instance.hideGameHudStuff();
		updateControlTexts();
		switch(MouseLookY.GAMEMODE){
			case e.GM.SOLO:
			case e.GM.CUSTOM_SOLO:
				// In solo modes only spawned players get a stat panel; a missing player's offPanel
				// stays active.
				if(MouseLookY.isPlayerSpawned[1]){
					playerStats.updatePlayerStats(1);
					ppanels[1].localPosition = Vector3.zero;
					offPanels[1].SetActive( false );
				}
				if(MouseLookY.isPlayerSpawned[2]){
					playerStats.updatePlayerStats(2);
					ppanels[2].localPosition = Vector3.zero;
					offPanels[2].SetActive( false );
				}
			break;
			case e.GM.DUO:
			case e.GM.CUSTOM_DUO:
			case e.GM.CUSTOM_VERSUS:
			case e.GM.VERSUS:
				playerStats.updatePlayerStats(1);
				ppanels[1].localPosition = Vector3.zero;
				playerStats.updatePlayerStats(2);
				ppanels[2].localPosition = Vector3.zero;
				offPanels[1].SetActive( false );
				offPanels[2].SetActive( false );
			break;
		}
		// Only campaign modes record the level as beaten; custom modes skip it.
		switch(MouseLookY.GAMEMODE){
			case e.GM.SOLO:
			case e.GM.DUO:
			case e.GM.VERSUS:
				Profile.Instance.OnLevelBeaten( MouseLookY.Instance.currentStage , (int)MouseLookY.GAMEDIFF );
			break;
		}
	}
		
	// Update is called once per frame
	void Update () {
		animateMenu();
		
		// listenSwitch makes the reveal happen once per enable, even though statUpdateIsDone stays
		// true.
		if( playerStats.statUpdateIsDone && !listenSwitch ){
			showControlTextPanels();
			listenSwitch = true;
			isListenForInput = true;
		}
		else{
			
		}
		
		if( isListenForInput && !isIn ){
			// Enter maps to choice 2 (continue), Ctrl to 1 (restart), and Back to 0 (main menu);
			// the end screens offer only Enter to leave.
			switch(ENDOPS){
				case EN.CAMP:
					if(MouseLookY.Instance.menuActions.ENTER){
						isIn = true;
						restartOrLeave( 2 );
					}
					if(MouseLookY.Instance.menuActions.CTRL){
						isIn = true;
						restartOrLeave( 1 );
					}
					if(MouseLookY.Instance.menuActions.BACK){
						isIn = true;
						restartOrLeave( 0 );
					}
				break;
				case EN.END:
					if(MouseLookY.Instance.menuActions.ENTER){
						isIn = true;
						restartOrLeave( 0 );
					}
				break;
				case EN.CUS_END:
					if(MouseLookY.Instance.menuActions.ENTER){
						isIn = true;
						restartOrLeave( 0 );
					}
				break;
			}
		}
	}
	
	void animateMenu(){
		for(i = 0; i < p1roots.Length; i++){
			rotfx = Vector3.zero;
			// Each root's z angle is four times that of the matching game-menu rotator, so 5
			// degrees becomes 20. p2roots is indexed with p1roots' length.
			rotfx.z = MouseLookY.gameMenu.menuRotFx[i].localEulerAngles.z * 4f;
			p1roots[i].localEulerAngles = rotfx;
			p2roots[i].localEulerAngles = rotfx;
		}
	}
	
	public void listenForControlInput(){
		isIn = false;
	}
	
	void showControlTextPanels(){
		ENDOPS = EN.NONE;
		// Level code 31 takes priority over the game mode.
		if(MouseLookY.levelCodeHolder[0] == 31){ // final level, show final end scr
			endRolRoot.transform.localPosition = Vector3.zero;
			ENDOPS = EN.END;
		}
		else{
			switch(MouseLookY.GAMEMODE){
				case e.GM.CUSTOM_SOLO:
				case e.GM.CUSTOM_DUO:
				case e.GM.CUSTOM_VERSUS:
					cusendRoot.transform.localPosition = Vector3.zero;
					ENDOPS = EN.CUS_END;
				break;
				case e.GM.SOLO:
				case e.GM.DUO:
				case e.GM.VERSUS:
					rolRoot.transform.localPosition = Vector3.zero;
					ENDOPS = EN.CAMP;
				break;
			}
		}
	}
	
	void updateControlTexts(){
		// When the action has exactly three bindings, the third binding's name is appended after
		// the keyboard label; otherwise only the keyboard label shows.
		if(MouseLookY.Instance.menuActions.ENTER.Bindings.Count == 3){
			end[0].text = "Enter / "+ MouseLookY.Instance.menuActions.ENTER.Bindings[2].Name;
		}
		else{
			end[0].text = "Enter";
		}
		if(MouseLookY.Instance.menuActions.ENTER.Bindings.Count == 3){
			cus_end[0].text = "Enter / "+ MouseLookY.Instance.menuActions.ENTER.Bindings[2].Name;
		}
		else{	
			cus_end[0].text = "Enter";
		}
		if(MouseLookY.Instance.menuActions.ENTER.Bindings.Count == 3){
			rol[0].text = "Enter / "+ MouseLookY.Instance.menuActions.ENTER.Bindings[2].Name;
		}
		else{	
			rol[0].text = "Enter";
		}
		
		if(MouseLookY.Instance.menuActions.BACK.Bindings.Count == 3){
			rol[1].text = "Esc / "+ MouseLookY.Instance.menuActions.BACK.Bindings[2].Name;
		}
		else{
			rol[1].text = "Esc";
		}
		
		if(MouseLookY.Instance.menuActions.CTRL.Bindings.Count == 3){
			rol[2].text = "Ctrl / "+ MouseLookY.Instance.menuActions.CTRL.Bindings[2].Name;
		}
		else{
			rol[2].text = "Ctrl";
		}
	}
	
	void restartOrLeave( int choice ){
		// This is set first, so that whichever path loads a level, OnLevelWasLoaded hides this
		// screen.
		isAfterLoadResetNeeded = true;
		
		if(playerStats.gameObject.activeInHierarchy){
			playerStats.StopAllCoroutines();
		}

		switch(MouseLookY.GAMEMODE){
			case e.GM.CUSTOM_SOLO:
			case e.GM.CUSTOM_DUO:
			case e.GM.CUSTOM_VERSUS:
				// Custom games discard earned XP and resources; campaign games transfer them and
				// save to the current slot before the fade.
				Profile.Instance.deleteCurrentXpAndResources();
			break;
			case e.GM.SOLO:
			case e.GM.DUO:
			case e.GM.VERSUS:
				Profile.Instance.transferXpAndResourcesWhenVictory();
				Profile.Instance.SaveGame( MouseLookY.SAVESLOT );
			break;
		}
		
		MouseLookY.Instance.screenDarkPfx.Play();
		auSrc_LCS.Play();
		switch(choice){
			case 2:
				contnext1();
			break;
			case 1:
				restart1();
			break;
			case 0:
				backtoMain1();
			break;
		}
	}

	void contnext1(){
		// beginfadeOut sends the message at once through SendMessage, so contnext2 runs in this
		// same frame.
		entity_fxWait.Instance.beginfadeOut( gameObject , "contnext2");
	}

	void hidePanels(){
		etcRoot.position = game_Manager.safepos;
		
		rolRoot.transform.position = game_Manager.safepos;
		endRolRoot.transform.position = game_Manager.safepos;
		cusendRoot.transform.position = game_Manager.safepos;
		ppanels[1].position = game_Manager.safepos;
		ppanels[2].position = game_Manager.safepos;
		offPanels[1].SetActive( false );
		offPanels[2].SetActive( false );
		winSigns[0].SetActive(false);
		winSigns[1].SetActive(false);
		winSigns[2].SetActive(false);
	}
	
	public void contnext2(){
		hidePanels();
		MouseLookY.gameMusic.stopMusic();
		MouseLookY.Instance.menuHide();
		MouseLookY.Instance.hideNpcIndicators();
		MouseLookY.Instance.continueToNextLevel();
		MouseLookY.Instance.loadUpgradeScene();
	}
	
	void restart1(){
		entity_fxWait.Instance.beginfadeOut( gameObject , "restart2");
	}
	
	public void restart2(){
		MouseLookY.Instance.restartLevel();
	}

	void backtoMain1(){
		entity_fxWait.Instance.beginfadeOut( gameObject , "backtoMain2");
	}
	
	public void backtoMain2(){
		hidePanels();
		// The loading flag is raised before panels and music are torn down and the main menu
		// loads.
		MouseLookY.isLOADING = true;
		MouseLookY.gameMusic.stopMusic();
		MouseLookY.Instance.hidePanels();
		MouseLookY.goBackToMainMenuFromCustom();
		MouseLookY.Instance.loadMainMenu();
	}
}
