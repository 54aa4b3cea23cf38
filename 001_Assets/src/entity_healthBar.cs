/*
 * Moves bar bones along lines between marker transforms by the fill fraction current / max. Health
 * moves startBone and armor moves AendBone. updateBar does the same as updateArmor with its
 * arguments in the other order.
 */
using UnityEngine;

public class entity_healthBar : MonoBehaviour {
	public Transform startPos;
	public Transform endPos;
	public Transform startBone;
	public Transform endBone;
	
	private float barFill;
	
	public Transform AstartPos;
	public Transform AendPos;
	public Transform AstartBone;
	public Transform AendBone;
	
	public menu_genericMenuItem self_genericMenuItem;
	
	public Renderer armorR;
	
	public void updateHealth( float hMax , float hCurrent ){
		barFill = hCurrent / hMax;
		
		// With hCurrent 25 and hMax 100, the bone sits a quarter of the way from startPos to
		// endPos; Vector3.Lerp clamps, so over-max values stop at endPos.
		startBone.position = Vector3.Lerp( startPos.position , endPos.position , barFill );
	}
	public void updateArmor( float aMax , float aCurrent ){
		barFill = aCurrent / aMax;
		
		AendBone.position = Vector3.Lerp( AstartPos.position , AendPos.position , barFill );
	}
	
	public void setArmorBar(bool set){
		// Only the renderer is hidden; updateArmor still moves the bone.
		armorR.enabled = set;
	}
	
	public void updateBar( float aCurrent , float aMax ){
		barFill = aCurrent / aMax;
		
		AendBone.position = Vector3.Lerp( AstartPos.position , AendPos.position , barFill );
	}
}
