/*
 * Exposes one Inspector-set Rigidbody, rdRoot, and has no behaviour of its own.
 */
using UnityEngine;

public class Player_ragdollRoot : MonoBehaviour 
{
	public Rigidbody rdRoot;
}
