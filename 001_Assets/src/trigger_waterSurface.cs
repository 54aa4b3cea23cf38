/*
 * A component that declares no fields or methods, so it adds no behaviour.
 */
using UnityEngine;

public class trigger_waterSurface : MonoBehaviour {

	
}
