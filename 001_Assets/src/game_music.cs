/*
 * Routes as_gameMusic to the music mixer group, plays level[0] for level code 0, and stops music
 * for any other code.
 */
using UnityEngine;

public class game_music : MonoBehaviour {
	public AudioSource as_gameMusic;
	public AudioClip[] level;

	void Start() {
		as_gameMusic.outputAudioMixerGroup = MouseLookY.amg_music;
	}

	public void playMusic(int levelCode){
		switch(levelCode){
			case 0:
				// A repeat call while music is playing does not restart it; a null level[0] keeps
				// the previous clip.
				if(!as_gameMusic.isPlaying){ 
					if(level[levelCode] != null){ as_gameMusic.clip = level[levelCode]; }
					as_gameMusic.Play();
				}
				break;
			default:
				as_gameMusic.Stop();
				break;
		}
	}

	public void stopMusic(){
		as_gameMusic.Stop();
	}
}
