/*
 * Holds an NPC's behaviour state and type tag and resets ranged-attack bookkeeping when
 * do_OnEnable is called. In the editor it also writes debug text each frame through the npc_Self
 * references, showing the state, agent speed, stuck counter and fast-strafe flag.
 */
using UnityEngine;

public class npc_State : MonoBehaviour {
	#region npc tags
	[HideInInspector]public IS NPCSTATE;
	/// <summary>
	/// DEATH is set to -1, outside the 0 to 6 range of the other states.
	/// </summary>
	public enum IS {DEFAULT, IDLE, MOVE, MELEE, FLEE, PAIN, SLEEP, DEATH = -1};
	public TYPE NPCTYPE;
	
	public enum TYPE {NULL, DEFAULT, MUMMY1, MUMMY2, BISHOP1, BISHOP2,	WIZARD1, WIZARD2, DEMON1, DEMON2, DOG1, DOG2, SCORPION1, SCORPION2, MERMAD1, MERMAD2, SQUID1, SQUID2, SKULL1, SKULL2, RAVEN, RAVEN2, SNAKE1, SNAKE2, MOUTHSPAWN, SCARABEUS, REV, WORM, BISHOP3, SCARABEUS2, SKELETON1, SKELETON2, SKELETON3, MOUTHSPAWN2, SQUIDBOSS, REDHAND, TINY, EYETOWER, PMASTER};
	#endregion
	
	public bool isMsgOn;	// onDemand message
	public Renderer npcMat;
	public Transform npcGun2;
	public TextMesh nInfo;
	[HideInInspector]public bool isInPROJECTILECHARGE;
	
	[HideInInspector]public int currentRangedAttackTarget;
	
	public npc_Self npcSelf;
	public void do_OnEnable(){
		isInPROJECTILECHARGE = false;
		currentRangedAttackTarget = 0;
	}
	/// <summary>
	/// Runs only when isMsgOn is set and the game is running in the editor; nInfo and npcSelf must
	/// be assigned.
	/// </summary>
	void Update(){
		if(isMsgOn && Application.isEditor){
			nInfo.text = " state: " + npcSelf.npcState.NPCSTATE.ToString() + " speed: " + npcSelf.npcMovement.Agent.velocity.magnitude.ToString() + " stuck: " + npcSelf.stuckCounter;
			npcSelf.s_DebugText.text = "isFaststrafe: " + npcSelf.npcMovement.isFastStrafe;
		}
	}
}
