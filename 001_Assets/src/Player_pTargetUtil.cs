/*
 * Turns its transform 20 degrees about local up whenever rotPts runs.
 */
using UnityEngine;

public class Player_pTargetUtil : MonoBehaviour 
{
	#region AWAKE
	void Awake()
	{
	}
	#endregion
	void rotPts()
	{
		this.transform.Rotate (Vector3.up, 20, Space.Self);
	}
}
