/*
 * Logs, in the editor only, the name of each collider that enters this trigger.
 */
using UnityEngine; 
 public class Player_swTrigger : MonoBehaviour {
 
  void OnTriggerEnter(Collider coll) {
  if(Application.isEditor){
  Debug.Log("swtrigger collided with: "+coll.gameObject.name);  
  }
  
  }
 


 }
