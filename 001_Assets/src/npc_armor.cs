/*
 * Plays armor hit feedback. Gun hits play one randomly pitched clip, sword-type hits play another
 * clip plus a particle burst, and breaking the armor hides every armor renderer, then plays the
 * break particles and break clip.
 */
using UnityEngine;

public class npc_armor : MonoBehaviour {

	public ParticleSystem aPs;
	public ParticleSystem breakPs;
	
	public AudioSource auSrc;
	public AudioClip ac_break;
	public AudioClip ac_hit1;
	public AudioClip ac_swhit1;
	
	public Renderer[] armorR;
	
	int i;
	/// <summary>
	/// Any hit type not listed only logs in the editor and makes no sound.
	/// </summary>
	public void OnHit(e.AA hitType){
		switch(hitType){
			case e.AA.GUN:
			case e.AA.CHARGEDGUN:
			case e.AA.LOCKED_CHARGEDGUN:{
				playSfx(1);
			}break;
			
			case e.AA.LOCK_SWORD:
			case e.AA.FREE_SWORD:
			case e.AA.PLUNGE:
			case e.AA.STINGER:
			case e.AA.SWORD:
			{
				playSfx(2);
				aPs.Play();
			}break;
			
			default:{
				if(Application.isEditor){
					Debug.Log("unhandled hitType OnHit: " + hitType.ToString());
				}
			}break;
		}	
	}
	
	public void breakArmorFx(){
		for(i=0;i<armorR.Length;i++){
			armorR[i].enabled=false;
		}
		breakPs.Play();
		playSfx(3);
	}
	
	/// <summary>
	/// Each case stops the single shared AudioSource first, so a new hit cuts off the previous
	/// clip. Pitch is randomized between 0.83 and 1.17 to vary repeats. Values other than 1 to 3 do
	/// nothing.
	/// </summary>
	void playSfx(int ps){
		switch(ps){
			case 1:{
				auSrc.Stop();
				auSrc.clip = ac_hit1;
				auSrc.pitch = Random.Range(0.83f,1.17f);
				auSrc.Play();
			}break;
		
			case 2:{
				auSrc.Stop();
				auSrc.clip = ac_swhit1;
				auSrc.pitch = Random.Range(0.83f,1.17f);
				auSrc.Play();
			}break;
			
			case 3:{
				auSrc.Stop();
				auSrc.clip = ac_break;
				auSrc.pitch = Random.Range(0.83f,1.17f);
				auSrc.Play();
			}break;
			
			default:break;
		}
	}
}
