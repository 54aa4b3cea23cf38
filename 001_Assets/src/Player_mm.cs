/*
 * Tints one player model in that player's colour: setPID stores the index and applies
 * MouseLookY.Instance.pColor[PID] to renderer slots 0, 2, 7–10, 13 and 14 at 72% strength, to slot
 * 5's colour and emission at 55%, and to the lens flare at full strength.
 */
using UnityEngine;

public class Player_mm : MonoBehaviour
{
	public LensFlare pFlare;
	public Renderer[] playerMats;
	public GameObject playerRagdoll;
	public Rigidbody[] p_ragdollRigidBodies;
	public Transform[] tr_animBones;

	private float pr1;
	private float pr2;
	[HideInInspector] public int PID;
	private int ri;
	private int i;

	//------------------------------------------------------------
	public void setPID(int spid)
	{
		this.PID = spid;
		// playerMats needs at least 15 entries and PID must index pColor; Renderer.material gives
		// each renderer its own material copy.
		this.playerMats [0].material.SetColor ("_Color", MouseLookY.Instance.pColor [this.PID] * 0.72f);
		this.playerMats [2].material.SetColor ("_Color", MouseLookY.Instance.pColor [this.PID] * 0.72f);
		this.playerMats [13].material.SetColor ("_Color", MouseLookY.Instance.pColor [this.PID] * 0.72f);
		this.playerMats [14].material.SetColor ("_Color", MouseLookY.Instance.pColor [this.PID] * 0.72f);
		ri = 7;
		while (ri < 11) {
			playerMats [ri].material.SetColor ("_Color", MouseLookY.Instance.pColor [this.PID] * 0.72f);
			ri++;
		}
		this.playerMats [5].material.SetColor ("_Color", MouseLookY.Instance.pColor [this.PID] * 0.55f);//helmetlight
		this.playerMats [5].material.SetColor ("_Emission", MouseLookY.Instance.pColor [this.PID] * 0.55f);
		this.pFlare.color = MouseLookY.Instance.pColor [this.PID];
	}

}
