/*
 * Plays the player's sword sounds: swipes, plunge, sting, charge swipe and scissor on one source,
 * and the charge-up loop on a second source. Both sources are routed to MouseLookY's sfx mixer
 * group in Start.
 */
using UnityEngine; 
public class Player_sword : MonoBehaviour {
public AudioSource swordSound;
public AudioClip ac_swipe1;
public AudioClip ac_swipe2;
public AudioClip ac_swipe3;
public AudioClip ac_plunge;
public AudioClip ac_sting;
public AudioClip ac_chargeSwipe;
public AudioClip ac_charge_on;
public AudioClip ac_scissor;

public AudioSource swordChargeSound;

public ParticleSystem chargePfx;

private int rnds=0;
	// Use this for initialization
	void Start () {

	swordSound.outputAudioMixerGroup=MouseLookY.amg_sfx;
swordChargeSound.outputAudioMixerGroup=MouseLookY.amg_sfx;

	}
	
	public void OnChargeStart() {
	swordChargeSound.clip=ac_charge_on;
	swordChargeSound.pitch=1f;
	swordChargeSound.Play();
	}
	
	public void OnChargeStop() {
	swordChargeSound.Stop();
	}
	
	private void setSwClip(int i) {
	switch(i){
		case 2:
		swordSound.clip=ac_swipe3;
		break;
		case 1:
		swordSound.clip=ac_swipe2;
		break;
		case 0:
		swordSound.clip=ac_swipe1;
		break;
		default:
		swordSound.clip=ac_swipe1;
		break;
		}
	}
	
	   /// <summary>
	   /// Sound 0 is a swipe: it picks one of three clips at random, Random.Range(0,3) giving 0, 1
	   /// or 2, at a random pitch between 0.8 and 1.15. It uses the charge swipe instead only when
	   /// both isCharged and canCharge are true. Sounds 1 to 4 play fixed clips at pitch 1. Any
	   /// other value plays nothing.
	   /// </summary>
	   public void playerSwordSound(int sound, bool isCharged, bool canCharge) {
      switch(sound){
      	case 0:

      	 rnds = Random.Range(0,3);
      	if(isCharged){
      		if(canCharge){swordSound.clip=ac_chargeSwipe;}else{
      		
      		setSwClip(rnds);
      		
      		}
      	}else{
      		
      		setSwClip(rnds);
      		
      		}
      		
      	
       swordSound.pitch=Random.Range(0.8f,1.15f);
       swordSound.Play();
      	
      	break;
      	case 1:
      	
      	swordSound.clip=ac_plunge;
      	swordSound.pitch=1f;
      	swordSound.Play();
      	
      	break;
      	case 2:
      	
      	swordSound.clip=ac_sting;
      	swordSound.pitch=1f;
      	swordSound.Play();
      	
      	break;
      	case 3:
      	
      	swordSound.clip=ac_chargeSwipe;
      	swordSound.pitch=1f;
      	swordSound.Play();
      	
      	break;
      	case 4:
      	
      	swordSound.clip=ac_scissor;
      	swordSound.pitch=1f;
      	swordSound.Play();
      	
      	break;
      	}
      	}
      	

}
