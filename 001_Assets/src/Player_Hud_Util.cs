/*
 * At Start, and only when hideHUD is set, turns off the Renderer on each assigned HUD and weapon
 * object, leaving those objects active; unassigned fields are skipped.
 */
using UnityEngine;
 
public class Player_Hud_Util: MonoBehaviour
{
    public bool hideHUD;
    public GameObject I_r,
                      H_r,
                      A_r,
                      Am_r,
                      C_r,
                      S_r,
                      hands,
                      stakegun,
                      crosshair;
 
    void Start() {
        if (hideHUD) {
            if (I_r != null) {
               I_r.GetComponent<Renderer>().enabled = false;
            }
            if (H_r != null) {
               H_r.GetComponent<Renderer>().enabled = false;
            }
            if (A_r != null) {
               A_r.GetComponent<Renderer>().enabled = false;
            }
            if (Am_r != null) {
               Am_r.GetComponent<Renderer>().enabled = false;
            }
            if (C_r != null) {
               C_r.GetComponent<Renderer>().enabled = false;
            }
            if (S_r != null) {
               S_r.GetComponent<Renderer>().enabled = false;
            }
            if (hands != null) {
               hands.GetComponent<Renderer>().enabled = false;
            }
            if (stakegun != null) {
               stakegun.GetComponent<Renderer>().enabled = false;
            }
            // The crosshair is deactivated together with all its children rather than having a
            // renderer switched off, so any scripts under it stop as well. Every other assigned
            // object must carry a Renderer, or GetComponent returns null here.
            if (crosshair != null) {
               crosshair.SetActiveRecursively(false);
            }
        }
    }
}
