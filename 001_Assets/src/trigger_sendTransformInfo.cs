/*
 * On any trigger entry, stores sendPos and sendRot in MouseLookY's static pXY and rXY.
 */
using UnityEngine;

public class trigger_sendTransformInfo : MonoBehaviour {
	public Vector3 sendPos;
	public Vector3 sendRot;

	void OnTriggerEnter () {
		MouseLookY.pXY = sendPos;
		MouseLookY.rXY = sendRot;
	}
}
