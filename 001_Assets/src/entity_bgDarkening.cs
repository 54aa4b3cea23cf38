/*
 * On enable it records each light's starting intensity. OnBgdarkTick then blends one group toward
 * zero and the other toward MouseLookY.darkL, using game_Manager.levelStress as a percentage.
 */
using UnityEngine;

public class entity_bgDarkening : MonoBehaviour {
	
	public float lightsValue;
	
	public Light[] Lights2Zero;
	public Light[] Lights2Value;
	
	public float[] zeros;
	public float[] values;
	
	public static entity_bgDarkening Instance;
	
	private int i;
	
	void OnEnable(){
		Instance = this;
		
		zeros = new float[ Lights2Zero.Length ];
		for(i = 0; i < Lights2Zero.Length; i++){
			zeros[i] = Lights2Zero[i].intensity;
		}
		values = new float[ Lights2Value.Length ];
		for(i = 0; i < Lights2Value.Length; i++){
			values[i] = Lights2Value[i].intensity;
		}
	}
	
	public void OnBgdarkTick(){
		for(i = 0; i < Lights2Zero.Length; i++){
			// A stress of 50 gives t = 0.5, halfway from the saved intensity; Lerp clamps t, so
			// stress at or above 100 holds the target.
			Lights2Zero[i].intensity = Mathf.Lerp( zeros[i] , 0f , game_Manager.levelStress * 0.01f );
		}
		for(i = 0; i < Lights2Value.Length; i++){
			Lights2Value[i].intensity = Mathf.Lerp( values[i] , MouseLookY.darkL , game_Manager.levelStress * 0.01f );
		}
	}
}
