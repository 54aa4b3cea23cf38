/*
 * Plays a player's movement, pickup, weapon, HUD and jetpack sounds on a few shared AudioSources.
 * Callers pass an int code, a Player_walk.P value or a Player_State.WS value, and each case sets
 * the clip and pitch before Play. Because several cues share pSound or pStepSound, a new cue
 * replaces whatever that source was playing. Start routes the sources through the
 * MouseLookY.amg_sfx mixer group.
 */
using UnityEngine;

public class Player_sound : MonoBehaviour
{
	public Player_walk playerWalk;
	public AudioClip clip_Jump;
	public AudioClip clip_JumpFirst;
	public AudioClip clip_JumpAir;
	public AudioClip clip_DeathProtect;
	public AudioClip clip_PickHealth;
	public AudioClip clip_PickArmor;
	public AudioClip clip_HandGrab;
	public AudioClip clip_PickWeapon;
	public AudioClip clip_HandPush;
	public AudioClip clip_chargeInc;
	public AudioClip clip_swordCharge;
	public AudioClip clip_HitResource;
	public AudioClip clip_ChargedFireStake;
	public AudioClip clip_FireStake;
	public AudioClip clip_PickResource;
	public AudioClip clip_CanGrabBall;
	public AudioClip clip_Shield;
	public AudioClip suitMsgSound;
	public AudioClip suitMsgTyping;
	public AudioClip clip_swordBlock;
	public AudioClip clip_tlock_Miss;
	public AudioClip clip_tlock_Lock;
	public AudioClip clip_tlock_Unlock;
	public AudioClip clip_AmmoOut;
	public AudioClip clip_StakeReload;
	public AudioClip clip_StakeReloadEnd;
	public AudioClip clip_SG_Shot;
	public AudioClip clip_SG_Out;
	public AudioClip clip_JumpWarning;
	public AudioClip clip_fatality;
	public AudioClip clip_coolDownSmoke;
	public AudioClip clip_becomeGrounded;
	public AudioClip clip_becomeGrounded2;
	public AudioClip clip_ectoStart;
	/// <summary>
	/// Despite its name, this source also plays HUD cues and the death-protect sound.
	/// </summary>
	public AudioSource pStepSound;
	/// <summary>
	/// Weapon and movement cues share this source, so a jump cue replaces a weapon cue that is
	/// still playing, and the reverse.
	/// </summary>
	public AudioSource pSound;
	public AudioSource pWeaponSound;
	public AudioSource pJetpackSound;
	public AudioSource ectoSound;
	public AudioSource pJetpackStart;
	public AudioSource pJetpackStop;
	public AudioSource pChargedSound;

	#region AWAKE
	void Awake()
	{
		// Overwrites any Inspector value with the Player_walk on this object.
		playerWalk = GetComponent<Player_walk>();
	}
	#endregion
	/// <summary>
	/// Routes seven sources through the shared sfx mixer group; ectoSound keeps whatever output it
	/// already has.
	/// </summary>
	void Start()
	{
		pStepSound.outputAudioMixerGroup = MouseLookY.amg_sfx;
		pSound.outputAudioMixerGroup = MouseLookY.amg_sfx;
		pWeaponSound.outputAudioMixerGroup = MouseLookY.amg_sfx;
		pJetpackSound.outputAudioMixerGroup = MouseLookY.amg_sfx;
		pChargedSound.outputAudioMixerGroup = MouseLookY.amg_sfx;
		pJetpackStart.outputAudioMixerGroup = MouseLookY.amg_sfx;
		pJetpackStop.outputAudioMixerGroup = MouseLookY.amg_sfx;
	}

	//---------------------------------------------
	public void jetPackStart()
	{
		// A random pitch keeps repeated jetpack starts from sounding identical; stops use a lower,
		// narrower range.
		this.pJetpackStart.pitch = Random.Range (0.65f, 1);
		this.pJetpackStart.Play ();
	}
	public void jetPackStop()
	{
		this.pJetpackStop.pitch = Random.Range (0.65f, 0.8f);
		this.pJetpackStop.Play ();
	}
	public void playXtraSound(int px)
	{
		// Returns early while the player or the step-sound object is inactive, because Unity will
		// not play an AudioSource on an inactive object.
		if (!this.gameObject.activeInHierarchy) { return; }
		if (!this.pStepSound.gameObject.activeInHierarchy) { return; }	
		// Only code 1 is known; other codes log in the editor and play nothing.
		switch (px) {
		case 1: 
			this.pStepSound.clip = this.clip_DeathProtect ;
			this.pStepSound.Play ();
			break;
		default:
			if (Application.isEditor)
				Debug.Log ("unknown sound code: " + px);
			break;
		}
	}
	public void setChargedSound(bool set)
	{
		// Switches the charged sound by activating its object rather than by calling Play or Stop.
		if (set)
			this.pChargedSound.gameObject.SetActive (true);
		else
			this.pChargedSound.gameObject.SetActive (false);
	}
	//---------------------------------------------
	public void playerHUDSound(int hs)
	{
		if (!this.gameObject.activeInHierarchy) { return; }
		if (!this.pStepSound.gameObject.activeInHierarchy) { return; }	
		// Resetting the pitch first undoes code 10's random pitch for every later cue, even for an
		// unknown code that plays nothing.
		this.pStepSound.pitch = 1f;
		// Codes 1 and 2 swap the clip without Stop, codes 3 to 11 stop the current cue first, and
		// unknown codes do nothing.
		switch (hs) {
		case 1: 
			this.pStepSound.clip = this.suitMsgTyping;
			this.pStepSound.Play ();
			break;
		case 2: 
			this.pStepSound.clip = this.suitMsgSound;
			this.pStepSound.Play ();
			break;
		case 3: 
			this.pStepSound.Stop ();
			this.pStepSound.clip = this.clip_tlock_Miss;
			this.pStepSound.Play ();
			break;
		case 4: 
			this.pStepSound.Stop ();
			this.pStepSound.clip = this.clip_tlock_Lock;
			this.pStepSound.Play ();
			break;
		case 5: 
			this.pStepSound.Stop ();
			this.pStepSound.clip = this.clip_tlock_Unlock;
			this.pStepSound.Play ();
			break;
		case 6: 
			this.pStepSound.Stop ();
			this.pStepSound.clip = this.clip_JumpWarning;
			this.pStepSound.Play ();
			break;
		case 7: 
			this.pStepSound.Stop ();
			this.pStepSound.clip = this.clip_fatality;
			this.pStepSound.Play ();
			break;
		case 8: 
			this.pStepSound.Stop ();
			this.pStepSound.clip = this.clip_AmmoOut;
			this.pStepSound.Play ();
			break;
		case 9: 
			this.pStepSound.Stop ();
			this.pStepSound.clip = this.clip_coolDownSmoke;
			this.pStepSound.Play ();
			break;
		case 10: 
			this.pStepSound.Stop ();
			// Uses a random pitch of 0.6–0.95 and an even pick between the two grounded clips.
			this.pStepSound.pitch = Random.Range (0.6f, 0.95f);
			if(Random.value > 0.5f)
				this.pStepSound.clip = this.clip_becomeGrounded;
			else
				this.pStepSound.clip = this.clip_becomeGrounded2;
			this.pStepSound.Play ();
			break;
		case 11: 
			this.pStepSound.Stop ();
			this.pStepSound.clip = this.clip_ectoStart;
			this.pStepSound.Play ();
			break;
		default:
			break;
		}
	}
	//---------------------------------------------
	public void playerWeaponSound(Player_State.WS WSOUND, float power)
	{
		switch (WSOUND) {
		case Player_State.WS.CHARGELEVEL_INC:
			this.pSound.clip = this.clip_chargeInc;
			// Pitch rises with charge: power 4 gives 0.7 + 0.14 = 0.84 and power 10 gives 1.05;
			// this overload ignores every other WSOUND.
			this.pSound.pitch = 0.7f + (power * 0.035f);
			this.pSound.Play ();
			break;
		default:
			break;
		}
	}
	//---------------------------------------------
	public void playerWeaponSound(Player_State.WS WSOUND)
	{
		// FIRE_STAKE, FIRE_BLOCKED and USE_RES stop the source first; the other cues swap the clip
		// directly.
		switch (WSOUND) {
		// NA and SHOTGUN_OUT play the same clip at pitch 1.
		case Player_State.WS.NA:
			this.pSound.clip = this.clip_SG_Out;
			this.pSound.pitch = 1;
			this.pSound.Play ();
			break;
		case Player_State.WS.SHOTGUN_OUT:
			this.pSound.clip = this.clip_SG_Out;
			this.pSound.pitch = 1;
			this.pSound.Play ();
			break;
		case Player_State.WS.FIRE_SHOTGUN:
			this.pSound.clip = this.clip_SG_Shot;
			this.pSound.pitch = Random.Range (0.935f, 1f);
			this.pSound.Play ();
			break;
		case Player_State.WS.CHARGEDSWORD:
			this.pSound.clip = this.clip_swordCharge ;
			this.pSound.pitch = 1;
			this.pSound.Play ();
			break;
		case Player_State.WS.AMMOUT_OUT:
			this.pSound.clip = this.clip_AmmoOut;
			this.pSound.pitch = Random.Range (0.95f, 1.05f);
			this.pSound.Play ();
			break;
		case Player_State.WS.RELOAD_END:
			this.pSound.clip = this.clip_StakeReloadEnd;
			this.pSound.pitch = Random.Range (0.95f, 1.05f);
			this.pSound.Play ();
			break;
		case Player_State.WS.RELOAD_STAKE:
			this.pSound.clip = this.clip_StakeReload;
			this.pSound.pitch = Random.Range (0.95f, 1.05f);
			this.pSound.Play ();
			break;
		case Player_State.WS.FIRE_CHARGE:
			this.pSound.clip = this.clip_ChargedFireStake ;
			this.pSound.pitch = Random.Range (0.8f, 1.2f);
			this.pSound.Play ( );
			break;
		case Player_State.WS.FIRE_STAKE:
			this.pSound.Stop ();
			this.pSound.clip = this.clip_FireStake;
			this.pSound.pitch = Random.Range (0.75f, 1f);
			this.pSound.Play ();
			break;
		case Player_State.WS.FIRE_BLOCKED :
			this.pSound.Stop ();
			this.pSound.clip = this.clip_swordBlock;
			this.pSound.pitch = Random.Range (0.8f, 1.2f);
			this.pSound.Play ();
			break;
		case Player_State.WS.USE_RES:
			this.pSound.Stop ();
			// No pitch is set, so this plays at whatever pitch the previous cue left.
			this.pSound.clip = this.clip_HandPush;
			this.pSound.Play ();
			break;
		default:
			// Unknown values only log, and only in the editor.
			if (Application.isEditor)
				Debug.Log ("!!!WTF is happening at PlayerWeaponSound: Unknown SOUND enum!!!");
			break;
		}
	}

	//---------------------------------------------
	public void playerSound(Player_walk.P PSOUND)
	{
		// Only this method checks its source for null.
		if (this.pSound == null) { return; }
		// Most cues stop the source first; PICKWEAPON and SHIELD swap the clip directly.
		switch (PSOUND) {
		case Player_walk.P.FIRSTJUMP:  
			this.pSound.Stop ();
			this.pSound.clip = this.clip_JumpFirst ;
			this.pSound.pitch = Random.Range (0.82f, 0.9f);
			this.pSound.Play ();
			break;
		// Both air jumps share one clip, and the second uses a lower pitch band.
		case Player_walk.P.AIRJUMP1:  
			this.pSound.Stop ();
			this.pSound.clip = this.clip_JumpAir;
			this.pSound.pitch = Random.Range (0.82f, 0.9f);
			this.pSound.Play ();
			break;
		case Player_walk.P.AIRJUMP2:  
			this.pSound.Stop ();
			this.pSound.clip = this.clip_JumpAir;
			this.pSound.pitch = Random.Range (0.68f, 0.76f);
			this.pSound.Play ();
			break;
		case Player_walk.P.JUMP: 
			this.pSound.Stop ();
			this.pSound.clip = this.clip_Jump;
			this.pSound.pitch = Random.Range (0.75f, 0.95f);
			this.pSound.Play ();
			break;
		case Player_walk.P.PICKHEALTH:  
			this.pSound.Stop ();
			this.pSound.clip = this.clip_PickHealth ;
			this.pSound.pitch = 1;
			this.pSound.Play ();
			break;
		case Player_walk.P.PICKARMOR:  
			this.pSound.Stop ();
			this.pSound.clip = this.clip_PickArmor;
			this.pSound.pitch = 1;
			this.pSound.Play ();
			break;
		case Player_walk.P.PICKWEAPON:  
			// Neither Stop nor a pitch is set, so the pitch of the previous cue carries over.
			this.pSound.clip = this.clip_PickWeapon;
			this.pSound.Play ();
			break;
		case Player_walk.P.PICKRES:  
			this.pSound.Stop ();
			this.pSound.clip = clip_PickResource;
			this.pSound.pitch = 1;
			this.pSound.Play ();
			break;
		case Player_walk.P.SHIELD: 
			this.pSound.clip = this.clip_Shield;
			this.pSound.pitch = Random.Range (0.95f, 1.05f);
			this.pSound.Play ();
			break;
		case Player_walk.P.HITRES:  
			this.pSound.Stop ();
			this.pSound.clip = this.clip_HitResource ;
			this.pSound.pitch = 1;
			this.pSound.Play ();
			break;
		default:
			if (Application.isEditor)
				Debug.Log ("!!!Unknown SOUND enum!!!");
			break;
		}
	}
}
