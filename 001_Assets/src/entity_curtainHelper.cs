/*
 * Forwards the curtain-open event to MouseLookY.OnCurtainFullyOpened only when isRun is set; the
 * int argument is not read.
 */
using UnityEngine;

public class entity_curtainHelper : MonoBehaviour {
	public bool isRun;

	public void OnOpenCurtain(int on){
		if(isRun) MouseLookY.Instance.OnCurtainFullyOpened();
	}
	
	public void OnOpenStarts(int on){
	}
}
