/*
 * Animates a HUD score text. Each nonzero update shows the value, emits a particle burst and runs
 * a chain of coroutines: scalePunch grows the text and its two shadow offsets for 0.2 s, scaleBack
 * shrinks them over 2.5 s, and waitBeforeFade then fadeScore ease the colour to fadedScoreColor
 * from 3.0 to 3.5 s. Those coroutines share the timer fields, so only one chain may run at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
 
public class Player_hudScore : MonoBehaviour {
   
   public Shadow s_shadow1;
   public Shadow s_shadow2;
   public Vector2 shadow1;
   public Vector2 shadow2;
   public Text scoreText;
   public ParticleSystem scoreFx1;
   public Color normalScoreColor;
   public Color fadedScoreColor;
   private float fadeScoreTime;
   private float scalePushTime;
   private Vector3 punchedScale;
   
   private float spower;
   
   void Awake() {
       // Shadow offsets peak at 1.5 times their Inspector values. For example, shadow1 (2, -2)
       // grows to (3, -3).
       spower = 1.5f;
       punchedScale = new Vector3(1.8f,1.8f,1.8f);
   }
   
   void OnEnable () {
       scoreText.text = string.Empty;
   }
   
   /// <summary>
   /// Zero clears the text and resets it without stopping coroutines. A negative value is drawn red
   /// and a positive one in normalScoreColor.
   /// </summary>
   public void updateScore( int damage ) {
       if( damage == 0 ) {
           scoreText.text = string.Empty;
           scoreText.color = fadedScoreColor;
           scoreText.transform.localScale = Vector3.one;
       } else {
           if( damage < 0 ) {
               // Cancels any punch, shrink or fade still running from an earlier hit, so they
               // cannot overwrite the new value's scale or colour while it animates.
               StopAllCoroutines();
               scoreText.color = Color.red;
               scoreText.text = damage.ToString();
               scoreFx1.Stop();
               scoreFx1.Clear();
               scoreFx1.Emit(2);
               scoreText.transform.localScale = Vector3.one;
               StartCoroutine("scalePunch");
               StartCoroutine("waitBeforeFade",Color.red);
           } else {
               StopAllCoroutines();
               scoreText.color = normalScoreColor;
               scoreText.text = damage.ToString();
               scoreFx1.Stop();
               scoreFx1.Clear();
               scoreFx1.Emit(2);
               scoreText.transform.localScale = Vector3.one;
               StartCoroutine("scalePunch");
               StartCoroutine("waitBeforeFade",normalScoreColor);
           }
       }
   }
 
   IEnumerator scalePunch() {
       scalePushTime = Time.time;
       s_shadow1.effectDistance = Vector2.zero;
       s_shadow2.effectDistance = Vector2.zero;
       while( Time.time - scalePushTime <= 0.20f ) {
           scoreText.transform.localScale = Vector3.Lerp(Vector3.one, punchedScale, (Time.time - scalePushTime) / 0.2f );
           // Multiplying by 5 equals dividing by the 0.2 s duration, so the shadows reach full
           // offset just as the scale peaks.
           s_shadow1.effectDistance = Vector2.Lerp(Vector2.zero,shadow1*spower,(Time.time - scalePushTime)*5);
           s_shadow2.effectDistance = Vector2.Lerp(Vector2.zero,shadow2*spower,(Time.time - scalePushTime)*5);
           yield return 0;
       }
       scoreText.transform.localScale = punchedScale;
       s_shadow1.effectDistance = shadow1*spower;
       s_shadow2.effectDistance = shadow2*spower;
       StartCoroutine("scaleBack");
   }
 
   IEnumerator scaleBack() {
       scalePushTime = Time.time;
       while( Time.time - scalePushTime <= 2.50f ) {
           scoreText.transform.localScale = Vector3.Lerp(punchedScale, Vector3.one, (Time.time - scalePushTime) / 2.5f );
           // Multiplying by 0.5 brings the shadows back to zero at 2 s, half a second before the
           // scale returns to one.
           s_shadow1.effectDistance = Vector2.Lerp(shadow1*spower,Vector2.zero,(Time.time - scalePushTime)*0.5f);
           s_shadow2.effectDistance = Vector2.Lerp(shadow2*spower,Vector2.zero,(Time.time - scalePushTime)*0.5f);
           yield return 0;
       }
       scoreText.transform.localScale = Vector3.one;
       s_shadow1.effectDistance = Vector2.zero;
       s_shadow2.effectDistance = Vector2.zero;
   }
   
   /// <summary>
   /// Takes the colour the text was shown in, so the fade starts from red or normal without a jump.
   /// </summary>
   IEnumerator waitBeforeFade(Color ff) {
       yield return new WaitForSeconds(3.0f);
       StartCoroutine("fadeScore",ff);
   }
   
   IEnumerator fadeScore(Color fadeFrom) {
       fadeScoreTime = Time.time;
       while( Time.time - fadeScoreTime <= 0.5f ) {
           scoreText.color = Color.Lerp(fadeFrom, fadedScoreColor, (Time.time - fadeScoreTime) /0.5f );
           yield return 0;
       }
       // Snaps to the final colour, since the last frame inside the loop can stop just short of t
       // = 1.
       scoreText.color = fadedScoreColor;
   }
}
