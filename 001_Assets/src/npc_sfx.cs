/*
 * Plays NPC sounds chosen by an NSF value. Pain, pain 2 and death use npcDeathSrc and every other
 * sound uses npcAudioSrc, so those can overlap with sounds on the other source. Each case sets the
 * clip, randomizes pitch and restarts the source, which cuts off whatever it was playing. A case
 * with no clip assigned does nothing. Start routes both sources to the shared effects mixer group.
 */
using UnityEngine;

public class npc_sfx : MonoBehaviour {
	
	
	[HideInInspector]
	public enum NSF {
		NONE,
		SFX_CHARGE,
		SFX_SHOOT,
		SFX_MELEE,
		SFX_PAIN,
		SFX_DEATH,
		SFX_IDLE,
		SFX_CLOSEHIT,
		SFX_MELEEHIT,
		SFX_SPAWN,
		SFX_FLEE,
		SFX_FASTSPEED,
		SFX_STRAFE,
		SFX_PAIN2
	};
	
	public AudioClip npc_charge;
	public AudioClip npc_pain;
	public AudioClip npc_pain_2;
	public AudioClip npc_death;
	public AudioClip npc_idle;
	public AudioClip npc_closeHit;
	public AudioClip npc_meleeHit;
	public AudioClip npc_meleeCharge;
	public AudioClip npc_Spawn;
	public AudioClip npc_Flee;
	public AudioClip npc_Strafe;
	public AudioClip npc_FastSpeed;

	
	public AudioSource npcAudioSrc;
	public AudioSource npcDeathSrc;
	
	private void Start () {
		npcAudioSrc.outputAudioMixerGroup =  MouseLookY.amg_sfx;
		npcDeathSrc.outputAudioMixerGroup =  MouseLookY.amg_sfx;
	}

	public void nsPlay (NSF NPC_SOUND) {
		switch (NPC_SOUND){
			case NSF.NONE:
			// NONE, and any value without its own case such as SFX_SHOOT, only logs in the editor
			// and plays nothing.
			default:
				if (Application.isEditor) Debug.Log("nsPlay called with: " + NPC_SOUND + "no such sound:  pls make a sound for it");
				break;
			
			case NSF.SFX_SPAWN:
				if (npc_Spawn != null) {
					npcAudioSrc.clip = npc_Spawn;
					// Spawn uses a lower pitch range of 0.7 to 1.0, most cases use 0.8 to 1.5, and
					// the movement sounds use 0.9 to 1.2.
					npcAudioSrc.pitch = Random.Range(0.7f, 1.0f);
					npcAudioSrc.Play();
				}
				break;
				
			case NSF.SFX_PAIN2:
				if (npc_pain_2 != null) {
					npcDeathSrc.clip = npc_pain_2;
					npcDeathSrc.pitch = Random.Range(0.8f, 1.5f);
					npcDeathSrc.Play();
				}
				break;
				
	
			case NSF.SFX_CHARGE:
				if (npc_charge != null) {
					npcAudioSrc.clip = npc_charge;
					npcAudioSrc.pitch = Random.Range(0.8f, 1.5f);
					npcAudioSrc.Play();
				}
				break;
				
				
			case NSF.SFX_MELEE:
				if (npc_meleeCharge != null) {
					npcAudioSrc.clip = npc_meleeCharge;
					npcAudioSrc.pitch = Random.Range(0.8f, 1.5f);
					npcAudioSrc.Play();
				}
				break;
				
	
			case NSF.SFX_PAIN:
				if (npc_pain != null) {
					npcDeathSrc.clip = npc_pain;
					npcDeathSrc.pitch = Random.Range(0.8f, 1.5f);
					npcDeathSrc.Play();
				}
				break;
				
			case NSF.SFX_DEATH:
				if (npc_death != null) {
					npcDeathSrc.clip = npc_death;
					npcDeathSrc.pitch = Random.Range(0.8f, 1.5f);
					npcDeathSrc.Play();
				}
				break;
				
			//Melee AP attack
			case NSF.SFX_MELEEHIT:
				if (npc_meleeHit != null) {
					npcAudioSrc.clip = npc_meleeHit;
					npcAudioSrc.pitch = Random.Range(0.8f, 1.5f);
					npcAudioSrc.Play();
				}
				break;
				
			case NSF.SFX_IDLE:
				if (npc_idle != null) {
					npcAudioSrc.clip = npc_idle;
					npcAudioSrc.pitch = Random.Range(0.8f, 1.5f);
					npcAudioSrc.Play();
				}
				break;
				
			case NSF.SFX_CLOSEHIT:
				if (npc_closeHit != null) {
					npcAudioSrc.clip = npc_closeHit;
					npcAudioSrc.pitch = Random.Range(0.8f, 1.5f);
					npcAudioSrc.Play();
				}
				break;
				
			case NSF.SFX_FASTSPEED:
				// A melee hit that is still playing is not interrupted by the fast-speed sound.
				if (npcAudioSrc.clip == npc_meleeHit && npcAudioSrc.isPlaying) {return;}
				if (npc_FastSpeed != null) {
					npcAudioSrc.clip = npc_FastSpeed;
					npcAudioSrc.pitch = Random.Range(0.9f, 1.2f);
					npcAudioSrc.Play();
				}
				break;
			
			case NSF.SFX_FLEE:
				if (npc_Flee != null) {
					npcAudioSrc.clip = npc_Flee;
					npcAudioSrc.pitch = Random.Range(0.9f, 1.2f);
					npcAudioSrc.Play();
				}
				break;
				
			case NSF.SFX_STRAFE:
				if (npc_Strafe != null) {
					npcAudioSrc.clip = npc_Strafe;
					npcAudioSrc.pitch = Random.Range(0.9f, 1.2f);
					npcAudioSrc.Play();
				}
				break;
				
		}
	}
}
