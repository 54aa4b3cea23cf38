/*
 * A homing grenade that drifts toward the nearest player each physics step, applies hit effects on
 * its first collision in a short window, and explodes after a fixed lifetime. FixedUpdate steers
 * through game_Manager's player lookup. OnCollisionEnter and triggerWait share the isTriggered
 * flag. OnEnable and safeDestroyGrenade form the lifetime: selfDestruct only deactivates the
 * object, so re-enabling it starts a fresh 6.5 s timer and clears the trigger flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class Player_grenade : MonoBehaviour
{
    private int target = 0;
    private Transform tform;
    private bool isTriggered = false;
    public Rigidbody rbG;
    public Renderer grenadeR;
    public Renderer gBladeR;
    private float grenadeVel;
    private Vector3 targetPos;
    public bool isDebug;
    static Dictionary<string, int> mp;
    
    void Awake() {
      target = 0;
      isTriggered = false;
    }
    
    void OnEnable() {
      StartCoroutine("safeDestroyGrenade");
      tform = null;
      isTriggered = false;
    }
 
    // the owner travels in the "Grenade1/2" tag that game_Manager sets
    void setOwner(int owner) {
    }
 
    /// <summary>
    /// A target of 0 means no player, and the block is skipped. The push aims 0.3 below the items
    /// transform, with a size equal to the distance clamped to 0.5..1.5. At 4 units away, a 1.5
    /// velocity change is added. The clamp to 0.5 then caps the total speed, so the grenade creeps
    /// toward the player rather than flying. Rotation is reset every step to keep it upright.
    /// </summary>
    void FixedUpdate() {
      target = game_Manager.getClosestPlayer(transform.position);
      switch(target) {
        case 1:
          tform = game_Manager.p1Items.transform;
        break;
        case 2:
          tform = game_Manager.p2Items.transform;
        break;
      }
      if( target != 0 && tform != null )
      {
        targetPos = tform.position;targetPos.y = targetPos.y - 0.3f;
        grenadeVel = Vector3.Distance(transform.position, targetPos);
        grenadeVel = Mathf.Clamp(grenadeVel,0.5f,1.5f);
        rbG.AddForce((transform.position - targetPos).normalized * -grenadeVel,ForceMode.VelocityChange);
      }  
      tform = null;
      target = 0;
      rbG.velocity = Vector3.ClampMagnitude(rbG.velocity, 0.5f);
      rbG.rotation = Quaternion.identity;
    }
    
    void OnCollisionEnter(Collision collision)
    {
    // isTriggered allows one effect per 0.5 s window. The return statements skip triggerWait, but
    // any collision that reaches the end of the switch, default cases included, schedules another
    // reset. A player who is still booting takes no damage and gets no effect.
    switch(collision.gameObject.tag) {
      case "deadnpc":
        if(isTriggered){return;} isTriggered = true;
        sfx.Instance.impactSfx(collision.collider.sharedMaterial.name, collision.contacts[0].point, 5.0f, collision.contacts[0].normal);
      break;
      case "EnemyTarget":
        if(isTriggered){return;} isTriggered = true;
        sfx.Instance.impactSfx(collision.collider.sharedMaterial.name, collision.contacts[0].point, 5.0f, collision.contacts[0].normal);
        sfx.Instance.decalSfx(collision);
        collision.collider.SendMessageUpwards("npc_Damage", collision, SendMessageOptions.DontRequireReceiver);	
      break;
      case "SOLID":
      case "Physics":
          if(isTriggered){return;} isTriggered = true;
          if( collision.collider.sharedMaterial != null ){
            sfx.Instance.impactSfx(collision.collider.sharedMaterial.name, collision.contacts[0].point, 2.0f, collision.contacts[0].normal);          
          } else {
              if( Application.isEditor ){
                Debug.Log(collision.collider.name + " has no physicsmat!!!!!!!");
              }
          }         
      break;
      case "Player1":
      if(game_Manager.PLAYER1.GetComponent<Player_walk>().isBooting){return;}
          if(isTriggered){return;} isTriggered = true;
          sfx.Instance.impactSfx("Player1", collision.contacts[0].point, 1.0f, collision.contacts[0].normal);
          game_Manager.p1Items.addDamage(collision,0,false);
          sfx.Instance.decalSfx(collision);
      break;
      case "Player2":
      if(game_Manager.PLAYER2.GetComponent<Player_walk>().isBooting){return;}
          if(isTriggered){return;} isTriggered = true;
          sfx.Instance.impactSfx("Player2", collision.contacts[0].point, 1.0f, collision.contacts[0].normal);
          game_Manager.p2Items.addDamage(collision,0,false);
          sfx.Instance.decalSfx(collision);
      break;
      default:
      break;
    }
    StartCoroutine("triggerWait");
    }
    
    
 
    
    /// <summary>
    /// Fires 6.5 s after each enable. Deactivation stops the coroutine, so an earlier timer cannot
    /// carry over into a later activation.
    /// </summary>
    IEnumerator safeDestroyGrenade() {
        yield return new WaitForSeconds(6.5f);
        selfDestruct();
    }
 
    IEnumerator triggerWait() {
        yield return new WaitForSeconds(0.5f);
        isTriggered = false;
 
    }
 
    void selfDestruct() {
        game_Manager.spawnSkullExplo(transform.position);
        gameObject.SetActive(false);
    }
}
