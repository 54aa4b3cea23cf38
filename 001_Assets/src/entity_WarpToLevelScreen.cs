/*
 * Keeps a static handle to its own object, hides it on Awake and holds the warp message text. Its
 * isActive flag is separate from the GameObject's active state.
 */
using UnityEngine;

public class entity_WarpToLevelScreen : MonoBehaviour {
	public static GameObject WTLS;
	public TextMesh wtlText;
	
	public bool isActive;
	
	void Awake(){
		isActive = false;
		WTLS = gameObject;
		gameObject.SetActive( false );
	}
	
	public void setActive( bool s ){
		isActive = s;
	}
	
	public void setWarpMsg( string warpMsg ){
		isActive = true;
		wtlText.text = warpMsg;
	}
}
