/*
 * Runs the opening screen. On enable it parks the logo off to the left and slides it in along a
 * curve. After a pause it fades the black plane and the music in, and only then accepts input. A
 * key press (or none at all, when isWaitingForKey is false) stops the particle effect and hands
 * control to entity_fxWait. Its callback starts the fade to black that loads the "lev00" scene.
 * The flags isUpdate and isKeyPressed let Update act on a press only once per enable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class entity_StartMenu : MonoBehaviour {
	public ParticleSystem stopPfx;
	public Transform arteryLogo;
	public AnimationCurve alMoveCurve;

	public bool isWaitingForKey;

	public Color cBlack;

	public TextMesh pressanykey;
	public ParticleSystem pkeyPFX;
	public Renderer fadePlane;
	public AudioSource auSrc;
	public AudioSource auSrc2;


	private bool isUpdate;
	private bool isKeyPressed;

	private Color fc;
	private float fadeInStarted;
	private float fadeOutStarted;
	private float startWaitTime;
	private float fadeInTime;
	private float alStarted;
	private float alMoveTime;

	private Vector3 alpos;

	/// <summary>
	/// The plane starts fully black and the time scale is reset to 1, because every WaitForSeconds
	/// below is scaled time.
	/// </summary>
	void Awake(){
		fadePlane.sharedMaterial.color = Color.black;
		Time.timeScale = 1f;
		startWaitTime = 3.7f;
		fadeInTime = 1f;
		alMoveTime = 3f;
		
		// Volumes change only when the saved flag is exactly 0 or 1; with no key, the inspector
		// volumes stay.
		if( PlayerPrefs.HasKey( "MUTEAUDIO" ) ){
			if( PlayerPrefs.GetInt( "MUTEAUDIO" ) == 1 ){
				auSrc.volume = 0f;
				auSrc2.volume = 0f;
			}
			if( PlayerPrefs.GetInt( "MUTEAUDIO" ) == 0 ){
				auSrc.volume = 1f;
				auSrc2.volume = 1f;
			}
		}
	}
	
	void OnEnable(){
		alpos = arteryLogo.position;
		// The logo starts at x = -10; movel later overwrites x with the curve value times 10.
		alpos.x = -10f;
		arteryLogo.position = alpos;
		
		// The music starts silent and is raised by Fade.
		auSrc.volume = 0f;
		
		pressanykey.text = string.Empty;
		
		isUpdate = false;
		isKeyPressed = false;
		
		StartCoroutine( startWait() );
		StartCoroutine( moveLogo() );
	}
	
	void Update () {
		if(isUpdate){
			if(isWaitingForKey){
				// While waiting for a key, isUpdate stays true until a key goes down; without
				// waiting, the next frame counts as a press.
				if(Input.anyKeyDown){
					isUpdate = false;
					isKeyPressed = true;
				}
			}
			else{
				isUpdate = false;
				isKeyPressed = true;
			}
		}
		else if(isKeyPressed){
			isKeyPressed = false;
			stopPfx.Stop();
			// The string must match fxWaitObject_Callback, which entity_fxWait calls by name after
			// its real-time wait.
			entity_fxWait.Instance.run( gameObject, "fxWaitObject_Callback" );
		}
	}
	
	public void fxWaitObject_Callback(){
		StartCoroutine( FadeOut() );
	}
	
	IEnumerator moveLogo(){
		yield return new WaitForSeconds( 0.2f );
		StartCoroutine( movel() );
	}
	
	IEnumerator movel(){
		alStarted = Time.time;
		while(Time.time - alStarted <= alMoveTime){
			// Lerp(0,1,t) only clamps t. For example, 1.5 s into the 3 s move gives t = 0.5 and x
			// = alMoveCurve.Evaluate(0.5) * 10.
			alpos.x = alMoveCurve.Evaluate( Mathf.Lerp( 0f , 1f , ( Time.time - alStarted ) / alMoveTime ) ) * 10f;
			arteryLogo.position = alpos;
			yield return 0;
		}
	}
	
	IEnumerator startWait(){
		// 3.7 s after enable, the fade-in begins; the logo move has started at 0.2 s.
		yield return new WaitForSeconds( startWaitTime );
		stopPfx.Play();
		StartCoroutine( Fade(1) );
	}

	IEnumerator Fade(int In){
		fc = cBlack;
		if(In == 1){
			auSrc.volume = 0f;
			fadeInStarted = Time.time;
			while(Time.time - fadeInStarted <= fadeInTime){
				// Halfway through the 1 s fade, alpha is 0.5 and volume is 0.5 (0 if muted); a
				// missing mute key reads as 0, so the target is 1.
				fc.a = Mathf.Lerp( 1f , 0f, ( Time.time - fadeInStarted ) / fadeInTime );
				auSrc.volume = Mathf.Lerp( 0f, PlayerPrefs.GetInt( "MUTEAUDIO" ) == 1 ? 0f : 1f , ( Time.time - fadeInStarted ) / fadeInTime );
				fadePlane.sharedMaterial.color = fc;
				yield return 0;
			}
			// Alpha is snapped to 0 because the last loop frame can stop just short of the end.
			fc.a = 0f;
			fadePlane.sharedMaterial.color = fc;
			// Input is accepted only after the fade-in completes and the prompt is shown.
			isUpdate = true;
			pressanykey.text = "Press any button to continue";
			pkeyPFX.Play();
		}
	}

	IEnumerator FadeOut(){
		fc = fadePlane.sharedMaterial.color;
		fadeOutStarted = Time.time;
		fc.a = 0f;
		// The fade-out reuses fadeInTime, so it also lasts 1 s.
		while(Time.time - fadeOutStarted <= fadeInTime){
			fc.a = Mathf.Lerp( 0f , 1f , ( Time.time - fadeOutStarted ) / fadeInTime );
			auSrc.volume = Mathf.Lerp( PlayerPrefs.GetInt( "MUTEAUDIO" ) == 1 ? 0f : 1f , 0f , ( Time.time - fadeOutStarted ) / fadeInTime );
			// Renderer.material gives this renderer its own material instance, so the shared
			// material keeps the colour Fade left on it.
			fadePlane.material.color = fc;
			yield return 0;
		}
		fc.a = 1f;
		fadePlane.material.color = fc;
		// The scene loads only once the plane is fully black.
		SceneManager.LoadScene( "lev00" );
		
	}
}
