/*
 * Switches the player's trail renderers, which are held in pTrails as five groups of at least four
 * renderers each. OnEnable starts with only group 0 lit. Jumps light renderers 0 and 2 of one
 * group at a time, rotating through the groups, and initTrails tints every trail with the player's
 * colour.
 */
using UnityEngine; 
public class Player_trails : MonoBehaviour {
 	
public 	trls[] pTrails;
 private int allt;
  private int at;
   private int atr;
    private int tg;
     private int tr;
     private int tot;
     private int tj;
     
     private int trailIndex=0;

[System.Serializable]
public class trls{
   public Renderer[] trails;
 }
 
 public void OnEnable() {
 switchAllTrails(false);
 switchTrailByNumber(0,true);
 trailIndex=0;
 }
 
 public void switchAllTrails(bool swa) {
 allt=0;
  while(allt<5) {
 switchTrailByNumber(allt,swa);
 allt+=1;
 }
 }
 
 /// <summary>
 /// On true, turns off renderers 0 and 2 in all five groups, lights them in group trailIndex, then
 /// advances the index, so index 4 wraps back to 0. On false, it only turns them off.
 /// </summary>
 public void switchJumpTrails(bool sjt) {
 if(sjt){
  tj=0;
  while(tj<5) {
  pTrails[tj].trails[0].enabled=false;
   pTrails[tj].trails[2].enabled=false;
  tj+=1;
  }
  pTrails[trailIndex].trails[0].enabled=sjt;
  pTrails[trailIndex].trails[2].enabled=sjt;
 
   trailIndex+=1;
  if(trailIndex>4){trailIndex=0;}
 
 
 }else{
  tj=0;
  while(tj<5) {
  pTrails[tj].trails[0].enabled=false;
   pTrails[tj].trails[2].enabled=false;
  tj+=1;
  }
 }
 
 }
 
 
 
 public void switchTrailByNumber(int num,bool sw) {
 tot=0;
  while(tot<4){ 
   pTrails[num].trails[tot].enabled=sw;
  tot+=1;
 
  }
 }
 
 /// <summary>
 /// Writes _TintColor on all 20 renderers (5 groups of 4) with game_Manager.gm.pColor for the given
 /// player id; using .material gives each renderer its own material instance.
 /// </summary>
 public void initTrails(int PID) {
 tg=0;
  while(tg<5) {
 tr=0;
  while(tr<4) {
  pTrails[tg].trails[tr].material.SetColor("_TintColor",game_Manager.gm.pColor[PID]);
 tr+=1;
 }
 tg+=1;
 }
 }
 
}
