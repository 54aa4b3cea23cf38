/*
 * Plays menu and gameplay sound effects through either the shared source pSound or a per-player
 * source picked from playerUpgrSounds by pid. Most menu sounds are skipped while
 * entity_fxWait.Instance.isScreenFade is true. Every method sets the clip and pitch before
 * playing, because the sources are reused and otherwise keep whatever the previous call left.
 * Plays on pSound go through pSoundPlayCurrentClip, which records a start time so menuMoveIn and
 * menuMoveBack can drop repeats that arrive within 0.1 s.
 */
using UnityEngine;

public class game_Sound : MonoBehaviour {
	//Audio Source For Processed Sound
	public AudioSource pSound;
	public AudioSource menuAsrc;
	public AudioSource[] playerUpgrSounds;
	
	public AudioClip clip_MenuMove;
	public AudioClip clip_MenuMoveIn;
	public AudioClip clip_MenuMoveBack;
	public AudioClip clip_MenuHide;
	public AudioClip clip_MenuFail;
	public AudioClip clip_MenuBar;
	public AudioClip clip_ExpBarTick;
	public AudioClip clip_deviceDetach;
	public AudioClip clip_Action1;
	public AudioClip clip_Notice;
	public AudioClip clip_Question;
	public AudioClip clip_gunShot;

	/// <summary>
	/// Real time (unaffected by Time.timeScale) at which pSound last started, read by the repeat
	/// checks in menuMoveIn and menuMoveBack.
	/// </summary>
	private float pSoundStartedPlaying;

	void pSoundPlayCurrentClip() {
		pSoundStartedPlaying = Time.realtimeSinceStartup;
		pSound.Play();
	}
	
//SoundFX Start************

	public void menuMove(int pid){
		// A missing per-player source is skipped quietly, but a pid outside the array bounds still
		// throws.
		if(playerUpgrSounds[pid] == null){ return; }
		if(!entity_fxWait.Instance.isScreenFade) {
			playerUpgrSounds[pid].pitch = 1;
			playerUpgrSounds[pid].clip = clip_MenuMove;
			playerUpgrSounds[pid].Play();
		}
	}
	public void menuMove(){
		if(!entity_fxWait.Instance.isScreenFade) {
			pSound.pitch = 1;
			pSound.clip = clip_MenuMove;
			pSoundPlayCurrentClip();
		}
	}

	/// <summary>
	/// Only codes 1 and 6 play; any other code does nothing, and volume on the per-player source is
	/// never changed here.
	/// </summary>
	public void playUpgrSound(int clip, int pid){
		if(playerUpgrSounds[pid] == null){ return; }
		switch(clip){
			case 1: playerUpgrSounds[pid].clip = clip_ExpBarTick; playerUpgrSounds[pid].pitch = 1; playerUpgrSounds[pid].Play(); break;
			case 6: playerUpgrSounds[pid].clip = clip_gunShot; playerUpgrSounds[pid].pitch = 1; playerUpgrSounds[pid].Play(); break; 
		}
	}

	public void play(int clip){
		// Volume goes back to 1 on every call so that the 0.5 set for code 2 does not carry over
		// to later sounds; unknown codes only reset the volume.
		pSound.volume = 1;
		switch(clip){
			case 1: pSound.clip = clip_ExpBarTick; pSound.pitch = 1; pSoundPlayCurrentClip(); break;
			case 2: pSound.clip = clip_deviceDetach; pSound.pitch = 1; pSound.volume = 0.5f; pSoundPlayCurrentClip(); break;
			case 3: pSound.clip = clip_Action1; pSound.pitch = 1; pSoundPlayCurrentClip(); break;
			case 4: pSound.clip = clip_Notice; pSound.pitch = 1; pSoundPlayCurrentClip(); break;
			case 5: pSound.clip = clip_Question; pSound.pitch = 1; pSoundPlayCurrentClip(); break;
			case 6: pSound.clip = clip_gunShot; pSound.pitch = 1; pSoundPlayCurrentClip(); break;
		}
	}

	public void menuMove(float mP){
		if(!entity_fxWait.Instance.isScreenFade) {
			pSound.pitch = 1;
			pSound.clip = clip_MenuMove;
			// Lowers pitch as mP grows, e.g. mP = 40 gives 1 - 40.001 / 80 ≈ 0.5, and mP = 0 gives
			// about 0.99999.
			pSound.pitch = 1 - (mP + 0.001f) / 80.0f;
			pSoundPlayCurrentClip();
		}
	}

	public void menuMoveIn(int pid){
		if(playerUpgrSounds[pid] == null){ return; }
		if(!entity_fxWait.Instance.isScreenFade) {
			playerUpgrSounds[pid].pitch = 1;
			playerUpgrSounds[pid].clip = clip_MenuMoveIn;
			playerUpgrSounds[pid].Play();
		}
	}
	public void menuMoveIn(){
		if(!entity_fxWait.Instance.isScreenFade) {
			// Ignores a second request while the same clip has been playing for under 0.1 s, so
			// rapid repeated calls do not restart it.
			if(pSound.clip == clip_MenuMoveIn && pSound.isPlaying && Time.realtimeSinceStartup - pSoundStartedPlaying < 0.1f) { return; }
			pSound.pitch = 1;
			pSound.clip = clip_MenuMoveIn;
			pSoundPlayCurrentClip();
		}
	}

	public void menuMoveBack() {
		if(!entity_fxWait.Instance.isScreenFade) {
			if(pSound.clip == clip_MenuMoveBack && pSound.isPlaying && Time.realtimeSinceStartup - pSoundStartedPlaying < 0.1f) { return; }

			pSound.pitch = 1;
			pSound.clip = clip_MenuMoveBack;
			pSoundPlayCurrentClip();
		}
	}

	public void menuHide(){
		if(!entity_fxWait.Instance.isScreenFade) {
			pSound.pitch = 1;
			pSound.clip = clip_MenuHide;
			pSoundPlayCurrentClip();
		}
	}

	public void menuBar(int pitch){
		// Centred on 10: pitch = 10 gives 1.0, 20 gives 1.1, and 0 gives 0.9; unlike most of the
		// menu sounds, it also plays during a screen fade.
		pSound.pitch = 1 + ( (float)pitch - 10.0f) * 0.01f;
		pSound.clip = clip_MenuBar;
		pSoundPlayCurrentClip();
	}

	public void menuFail(int pid){
		if(playerUpgrSounds[pid] == null){ return; }
		if(!entity_fxWait.Instance.isScreenFade) {
			playerUpgrSounds[pid].pitch = 1;
			playerUpgrSounds[pid].clip = clip_MenuFail;
			playerUpgrSounds[pid].Play();
		}
	}
	public void menuFail(){
		if(!entity_fxWait.Instance.isScreenFade) {
			pSound.pitch = 1;
			pSound.clip = clip_MenuFail;
			pSoundPlayCurrentClip();
		}
	}
}
