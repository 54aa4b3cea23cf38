/*
 * Level-complete screen that puts the game into the paused state and plays its sound. After a 2.2
 * second delay and then a 0.8 second delay it shows a continue prompt and waits for the Enter
 * action, which returns either to the main menu or to stage select depending on the game mode. The
 * static LCS reference lets other scripts reach this object while it is inactive. canInput and
 * isIn gate Update so the exit runs once per enable.
 */
using UnityEngine;
using System.Collections;

public class entity_levelCompleteScreen:MonoBehaviour
{
	public AudioSource auSrc_LCS;
	public TextMesh k_restart;
	public TextMesh k_esc;
	public GameObject c_restart;
	public GameObject c_esc;
	public GameObject rolRoot;
	
	
	int nextLevel;
	bool isAfterLoadResetNeeded;
	public static GameObject LCS;
	public TextMesh  tm_continue;
	public GameObject contRoot;
	bool isIn;
	bool canInput;

	void Awake ()
	{
		LCS = gameObject;
		
		nextLevel = 0;
		//activate this object when needed from related scripts
		gameObject.SetActive (false);
		isAfterLoadResetNeeded = false;
	} //enf od Awake
	
	void OnLevelWasLoaded ()
	{
		if (isAfterLoadResetNeeded) {
			isAfterLoadResetNeeded = false;
			LCS.SetActive (false);
		}
	} //end of OnLevelWasLoaded
	
	public void enable ()
	{
		contRoot.SetActive (false);
		canInput = false;
		isIn = false;
		// Stops any earlier pending delay chain, so calling enable again restarts the sequence
		// from the beginning.
		StopAllCoroutines ();
		
		rolRoot.SetActive (false);
		
		LCS = gameObject;
		
		MouseLookY.Instance.changeGAMESTATE (e.GS.PAUSED);
		
		auSrc_LCS.Play ();
		
		MouseLookY.Instance.hideNpcIndicators ();
		Time.timeScale = 1f;
		
		StartCoroutine (preswait ());
	} //end of enable
	
	IEnumerator preswait () {
		yield return new WaitForSeconds(2.2f);
		Time.timeScale = 1f;	
		MouseLookY.Instance.StopAllVibration();
		MouseLookY.closeCurtains();		
		StartCoroutine(startWaitInp());
	} //end of coro.
	
	IEnumerator startWaitInp()
	{
		yield return new WaitForSeconds (0.8f);
		Time.timeScale = 1f;
		entity_levelSfx.Instance.OnLevelEnd();
		contRoot.SetActive (true);
		// When the Enter action has three bindings, the name of the third binding is added to the
		// prompt as an alternative key.
		if(MouseLookY.Instance.menuActions.ENTER.Bindings.Count==3)
			tm_continue.text="Press Enter / "+MouseLookY.Instance.menuActions.ENTER.Bindings[2].Name+" to continue.";
		else
			tm_continue.text="Press Enter to continue.";
		canInput=true;
	}//end of  w8 for input
	
	void backtomenu()
	{
		Profile.Instance.deleteCurrentXpAndResources();
		
		// Custom modes go to the main menu and the standard modes go to stage select; any other
		// mode only plays the dark effect and hides the screen.
		switch (MouseLookY.GAMEMODE) {
		case e.GM.CUSTOM_SOLO:
		case e.GM.CUSTOM_DUO:
		case e.GM.CUSTOM_VERSUS:
			backtoMainMenu ();
			break;
		case e.GM.SOLO:
		case e.GM.DUO:
		case e.GM.VERSUS:
			MouseLookY.Instance.loadStageSelectFromUpgr ();
			break;
		default:
			break;
		} //end of switch
		
		MouseLookY.Instance.screenDarkPfx.Play ();
		gameObject.SetActive (false);
	} //end of back t m
	
	public void backtoMainMenu()
	{
		MouseLookY.isLOADING = true;
		
		MouseLookY.gameMusic.stopMusic ();
		MouseLookY.Instance.hidePanels ();
		
		MouseLookY.goBackToMainMenuFromCustom();
		
		MouseLookY.Instance.loadMainMenu();
	}
	
	void Update(){
		if(canInput){
			if(!isIn)
			{
				if(MouseLookY.Instance.menuActions.ENTER)
				{
					isIn=true;
					canInput=false;
					backtomenu();
				}
			} //end of if not entered
		} //end of if canInput
	} //end of update
} //end of class
