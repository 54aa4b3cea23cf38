/*
 * Relays the swordAttackTrigger animation event's float to the assigned Player_walk.
 */
using UnityEngine;
 
public class Player_animEvents : MonoBehaviour {
    public Player_walk playerWalk;
 
    public void swordAttackTrigger(float t) {
      playerWalk.swordAttackStartEvent(t);
    }
}
