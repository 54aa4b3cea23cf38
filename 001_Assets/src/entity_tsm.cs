/*
 * Empty component with no behaviour of its own on its GameObject.
 */
using UnityEngine;

public class entity_tsm : MonoBehaviour {

}
