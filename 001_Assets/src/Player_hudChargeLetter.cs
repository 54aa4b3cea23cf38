/*
 * Shows a four-letter doom-charge meter. updateDoomLevel splits a 0..1 level into four quarter
 * bands, and each band raises one letter's bone between its lower and upper points. When all four
 * are full, fullCharge lights the glow letters and flags ecto as ready on the player matching id,
 * which is 1 or 2. Awake starts with every letter collapsed and unlit.
 */
using UnityEngine;
 
public class Player_hudChargeLetter : MonoBehaviour {
   
   public int id;
   
   public chargeItem[] cItems;
   public GameObject[] glowLetters;
   public ParticleSystem ectoSparks;
   
   private int i;
   
   [System.Serializable]
   public class chargeItem {
      public Transform upper_bone;
      public Transform lower_point;
      public Transform upper_point;
   }
  
  void Awake() {
      hideGlowLetters();
      hideAllDoomCharge();
  }
  
  /// <summary>
  /// For example, at level 0.6, letters 0 and 1 are full and letter 2 gets mapRange(0, 0.25, 0.1) =
  /// 0.4. cItems needs at least four entries. With isEcto set, a full level raises all letters
  /// without calling fullCharge.
  /// </summary>
  public void updateDoomLevel( float level, bool isEcto ) {
      if( level < 0.25f ) {
          setLetterLevel(0,mapRange(0.0f,0.25f,level));
      } else if( level < 0.5f ) {
          setLetterLevel(0,1);
          setLetterLevel(1,mapRange(0.0f,0.25f,(level - 0.25f)));
      } else if( level < 0.75f ) {
          setLetterLevel(0,1);
          setLetterLevel(1,1);
          setLetterLevel(2,mapRange(0.0f,0.25f,(level - 0.50f)));
      } else if( level < 1.0f ) {
          setLetterLevel(0,1);
          setLetterLevel(1,1);
          setLetterLevel(2,1);
          setLetterLevel(3,mapRange(0.0f,0.25f,(level - 0.75f)));
      } else {
          setLetterLevel(0,1);
          setLetterLevel(1,1);
          setLetterLevel(2,1);
          setLetterLevel(3,1);
          if( !isEcto ) {fullCharge();}
      }
  }
  
  /// <summary>
  /// Vector3.Lerp clamps lettrLev to 0..1, so a negative level leaves the bone at lower_point.
  /// </summary>
  void setLetterLevel(int lettrInd, float lettrLev){
       cItems[lettrInd].upper_bone.position = Vector3.Lerp(cItems[lettrInd].lower_point.position, cItems[lettrInd].upper_point.position, lettrLev); 
  }
  
  public void fullCharge() {
      for(i=0;i<glowLetters.Length;i++){glowLetters[i].SetActive(true);}
      if(id == 1 && game_Manager.p1Items != null ) {game_Manager.p1Items.playerWalk.setEctoReady(true);}
      if(id == 2 && game_Manager.p2Items != null ) {game_Manager.p2Items.playerWalk.setEctoReady(true);}
  }
  
  public void showGlowLetters() {
      for(i=0;i<glowLetters.Length;i++){glowLetters[i].SetActive(true);}
  }
  public void hideGlowLetters() {
      for(i=0;i<glowLetters.Length;i++){glowLetters[i].SetActive(false);}
  }
  
  public void hideAllDoomCharge() {
      for(i=0;i<cItems.Length;i++){cItems[i].upper_bone.position = cItems[i].lower_point.position;}
  }
  
  /// <summary>
  /// Linearly maps s from a1..a2 onto 0..1, for example (0, 0.25, 0.1) gives 0.4. The result is not
  /// clamped, and equal a1 and a2 would divide by zero.
  /// </summary>
  float mapRange( float a1, float a2, float s ) {
      return 0 + (s - a1) * (1 - 0) / (a2 - a1);
  }
}
