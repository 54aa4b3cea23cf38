/*
 * Plays boss animations through the Animation component on npc_Self. It crossfades into death and
 * special-attack clips chosen by index and queues a random idle when the boss enters IDLE or MOVE.
 * It also toggles the attack effect objects held in aFx. The state callbacks change nothing once
 * the NPC is in DEATH.
 */
using UnityEngine;

public class npc_bossAnims : MonoBehaviour {

	public npc_Self npcSelf;
	public AnimationClip[] idle;
	public AnimationClip[] closeMeleeStart;
	public AnimationClip[] closeMelee;
	
	public AnimationClip[] midMeleeStart;
	public AnimationClip[] midMelee;
	public AnimationClip[] farMeleeStart;
	public AnimationClip[] farMelee;
	
	public AnimationClip[] vulnerAttackStart;
	public AnimationClip[] vulnerAttack;
	
	public AnimationClip[] specAttackStart;	
	public AnimationClip[] specAttack;
	
	public AnimationClip[] death;
	
	//skeleton lasers, cylinders
	public Transform[] aFx;
	
	int rndC;
	int i;
	
	/// <summary>
	/// All effect objects start hidden each time the boss is enabled.
	/// </summary>
	public void OnEnable(){
		//tracking lasers to false
		for(i=0;i<aFx.Length;i++){
			aFx[i].gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// fxI must be a valid index into aFx; a null slot is skipped.
	/// </summary>
	public void setBossFx(int fxI, bool set){
		if(aFx[fxI] != null){
			aFx[fxI].gameObject.SetActive(set);
		}
	}
	
	/// <summary>
	/// The index must be within the matching clip array. The chosen clip becomes the Animation's
	/// default clip and is crossfaded in over 0.25 seconds.
	/// </summary>
	public void deathAnim(int track){
		npcSelf.npc_Animation.clip = death[track];
		npcSelf.npc_Animation.CrossFade(npcSelf.npc_Animation.clip.name, 0.25f);
	}
	
	public void specialAttackStart(int sas){
		npcSelf.npc_Animation.clip = specAttackStart[sas];
		npcSelf.npc_Animation.CrossFade(npcSelf.npc_Animation.clip.name, 0.25f);
	}
	
	public void specialAttack(int sas){
		npcSelf.npc_Animation.clip = specAttack[sas];
		npcSelf.npc_Animation.CrossFade(npcSelf.npc_Animation.clip.name, 0.25f);
	}
	
	public void OnChangeToState(npc_State.IS NSTATE){
		if(npcSelf.npcState.NPCSTATE == npc_State.IS.DEATH) return;
		switch(NSTATE){
			case npc_State.IS.IDLE:
			case npc_State.IS.MOVE:
				playRandomIdleAfterCurrent();
				break;
			default:break;
		}
	}
	/// <summary>
	/// Returns without change while the spawn clip is current, or while a clip whose name contains
	/// "idle" is still playing. Otherwise a random idle is queued to start after the current clip
	/// completes, with a 0.45-second fade.
	/// </summary>
	public void playRandomIdleAfterCurrent(){
		if(npcSelf.npcState.NPCSTATE == npc_State.IS.DEATH) return;
		
		if(npcSelf.npc_Animation.clip.name == npcSelf.ac_Spawn.name){
			return;
		}
		
		if(idle.Length > 0){
		
			if(npcSelf.npc_Animation.clip.name.Contains("idle") && npcSelf.npc_Animation.isPlaying){
				return;
			}
			
			rndC = Random.Range(0,idle.Length);
			npcSelf.npc_Animation.clip = idle[rndC];
			npcSelf.npc_Animation.CrossFadeQueued(npcSelf.npc_Animation.clip.name, 0.45f, QueueMode.CompleteOthers);
		}
	}
	
	/// <summary>
	/// Leaving MELEE as a PMASTER hides every effect except index 5, which is left as it is.
	/// </summary>
	public void OnLeavingState(npc_State.IS LSTATE){
		switch(LSTATE){
			case npc_State.IS.MELEE:{
				switch(npcSelf.npcState.NPCTYPE){
					case npc_State.TYPE.PMASTER:{
						for(i=0;i<aFx.Length;i++){
							if(i != 5){ // absorb
								aFx[i].gameObject.SetActive(false);
							}
						}
					}break;
					
				}			
			}break;
			
			default:break;
		}
	}
}
