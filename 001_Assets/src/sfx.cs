/*
 * Turns string keys naming a physic material, a hit target or a decal type into sounds, pooled
 * particle objects and floor decals, through a single instance reached by a static reference set
 * on wake. Every sound goes through playClipAtPoint, which reuses a fixed ring of AudioSources and
 * skips a clip whose name is already on a source that started it under 1.4 seconds ago.
 * OnLevelWasLoaded builds or resets the dust, water, blood and player-hit pools and reallocates
 * the per-source start times, so the spawn and play methods depend on a level load having run
 * first. Decals are dropped onto the floor mask by a downward raycast and kept in a list trimmed
 * to at most 51, oldest destroyed first.
 */
using UnityEngine;

public class sfx : MonoBehaviour {

	/// <summary>
	/// Set in Awake; if several instances wake, the last one to wake is the one held here.
	/// </summary>
	internal static sfx Instance;
	/// <summary>
	/// Slot of the most recently used source. playClipAtPoint advances it before use, so starting
	/// from 0 the first clip lands on source 1, and with a single source it wraps straight back to
	/// 0.
	/// </summary>
	int ausrcIndex;
	public Transform sfxRoot;
	/// <summary>
	/// Ring of sources reused in turn. A source whose clip is null ends the duplicate scan in
	/// playClipAtPoint.
	/// </summary>
	public AudioSource[] AuSrcs;

	public AudioClip STONE_BUTTON_PRESS_1;
	public AudioClip STONE_BUTTON_LOCKED_1;
	public AudioClip PUZZLE_SOLVED_1;
	public AudioClip PLAYER_PUSH_1;

	public AudioClip SHELLC;
	public AudioClip GLASSHIT1;
	public AudioClip WOODHIT1;
	public AudioClip WOODHIT2;
	public AudioClip WOODBREAK1;
	public AudioClip WOODBREAK2;
	public AudioClip METALBREAK1;
	public AudioClip METALBREAK2;
	public AudioClip POTHIT1;
	public AudioClip POTHIT2;
	public AudioClip POTBREAK1;
	public AudioClip STONEHIT1;
	public AudioClip STONEHIT2;
	public AudioClip STONEBREAK1;
	public AudioClip MEATHIT1;
	public AudioClip MEATHIT2;
	public AudioClip METALHIT1;
	public AudioClip SHIELDHIT1;
	public AudioClip PLAYERHIT1;
	public AudioClip PBODYFALL1;
	public AudioClip PBODYFALL2;
	public AudioClip NPCBODYFALL1;
	public AudioClip NPCBODYFALL2;
	public AudioClip NPCBODYFALL3;
	public AudioClip WATERSPLASH1;
	public AudioClip WATERSPLASH2;
	public AudioClip WATERSPLASH3;
	public AudioClip WATERBUBBLES1;

	public GameObject WATERFX1;
	public GameObject WOODFX1;
	public GameObject POTFX1;
	public GameObject STONEFX1;
	public GameObject MEATFX1;
	public GameObject METALFX1;
	public GameObject DUSTFX1;
	public GameObject HITP1FX;
	public GameObject HITP2FX;
	public GameObject BLOODSPLASH01;
	public GameObject P1SPLASH1;
	public GameObject P2SPLASH1;
	/// <summary>
	/// Pools are created on the first level load and kept across later loads. Each index holds the
	/// slot used last and is advanced before use, so with 30 slots the sequence runs 1, 2 … 29, 0.
	/// </summary>
	GameObject[] npcSplash;
	GameObject[] p1Splash;
	GameObject[] p2Splash;
	GameObject[] dustFx;
	GameObject[] hitp1;
	GameObject[] hitp2;
	GameObject[] waterSplashFx;
	int npcSplashIndex;
	int p1SplashIndex;
	int p2SplashIndex;
	int dustFxIndex;
	int hitp1Index;
	int hitp2Index;
	int waterFxIndex;


	//DECALS
	public GameObject DEF3DECAL;
	public GameObject DECAL_DEF;
	
	public Material DMAT_PBLOOD;
	/// <summary>
	/// Picked with the integer Random.Range(0, 5), which yields 0 to 4, so this array needs at
	/// least five entries.
	/// </summary>
	public Material[] DMAT_NBLOODS;
	public Material DMAT_EXPLO;
	public Material DMAT_EXPLODARK;
	public Material DMAT_EXPLODARK2;
	public Material DMAT_P1VOMIT;
	public Material DMAT_P2VOMIT;
	public LayerMask floorMask;

	/// <summary>
	/// Each decalSfx overload writes its own public hit buffer, so one overload's floor hit never
	/// overwrites another's.
	/// </summary>
	public RaycastHit rHitInf;
	public RaycastHit rHitInf2;
	public RaycastHit rHitInf3;
	public Vector3 decp;
	public Vector3 cdecp;

	float rv;
	int pi;
	int bsi;
	int psi;
	int psj;
	int c;
	int wi;
	int si;

	Vector3 th;
	Vector3 bloodT;
	float auDist;
	float impDist;
	float breakDist;

	/// <summary>
	/// Time.time at which each source last started, parallel to AuSrcs. It is reallocated on every
	/// load, so duplicate history does not carry between scenes.
	/// </summary>
	float[] prevClips;

	/// <summary>
	/// Oldest decal first; the decal methods destroy from the front.
	/// </summary>
	public System.Collections.Generic.List<GameObject> DecalList = new System.Collections.Generic.List<GameObject>();

	private void Awake () {
		Instance = this;
		ausrcIndex = 0;
	}

    public enum BTN {DEFAULT, STONE, STATUE, SECRET}
    public enum BTN_ACTION {DEFAULT, PRESS, LOCKED}
    public enum SLIST {SOLVED, PUSHPLAYER}

    /// <summary>
    /// Runs after each scene load. The pools are skipped when the active scene has build index 1,
    /// but prevClips is allocated even there. On the first qualifying load each pool is
    /// instantiated under sfxRoot at game_Manager.safepos and left inactive. On later loads the
    /// same objects are moved back to safepos and deactivated, and the ring indices keep their old
    /// positions.
    /// </summary>
    void OnLevelWasLoaded () {

		prevClips = new float[AuSrcs.Length];
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 1) {

			if (dustFx == null) {
				dustFxIndex=0;
				dustFx = new GameObject[30];
				bsi = 0;
				while (bsi<30) {
					dustFx[bsi] = Instantiate (DUSTFX1, game_Manager.safepos, Quaternion.identity) as GameObject;
					dustFx[bsi].name = "dustFx_"+bsi;
					dustFx[bsi].transform.parent = sfxRoot;
					dustFx[bsi].transform.position = game_Manager.safepos;
					dustFx[bsi].SetActive (false);
					bsi++;
				}
			} else {
				bsi = 0;
				while (bsi<30) {
					dustFx[bsi].transform.position = game_Manager.safepos;
					dustFx[bsi].SetActive (false);
					bsi++;
				}
			}

			if (waterSplashFx == null) {
				waterFxIndex=0;
				waterSplashFx = new GameObject[30];
				bsi = 0;
				while (bsi<30) {
					waterSplashFx[bsi] = Instantiate (WATERFX1, game_Manager.safepos, Quaternion.identity) as GameObject;
					waterSplashFx[bsi].name = "waterFx_"+bsi;
					waterSplashFx[bsi].transform.parent = sfxRoot;
					waterSplashFx[bsi].transform.position = game_Manager.safepos;
					waterSplashFx[bsi].SetActive (false);
					bsi++;
				}
			} else {
				bsi = 0;
				while (bsi<30) {
					waterSplashFx[bsi].transform.position = game_Manager.safepos;
					waterSplashFx[bsi].SetActive (false);
					bsi++;
				}
			}

			if (npcSplash == null) {
				npcSplashIndex = 0;
				npcSplash = new GameObject[20];
				bsi = 0;
				while (bsi<20) {
					npcSplash[bsi] = Instantiate (BLOODSPLASH01, game_Manager.safepos, Quaternion.identity) as GameObject;
					npcSplash[bsi].name = "npcSplash_"+bsi;
					npcSplash[bsi].transform.parent = sfxRoot;
					npcSplash[bsi].transform.position = game_Manager.safepos;
					npcSplash[bsi].SetActive (false);
					bsi++;
				}
			} else {
				bsi = 0;
				while (bsi<20) {
					npcSplash[bsi].transform.position = game_Manager.safepos;
					npcSplash[bsi].SetActive (false);
					bsi++;
				}
			}

			if (p1Splash == null) {
				p1SplashIndex = 0;
				p1Splash = new GameObject[10];
				psi = 0;
				while (psi<10) {
					p1Splash[psi] = Instantiate (P1SPLASH1, game_Manager.safepos, Quaternion.identity) as GameObject;
					p1Splash[psi].name = "p1Splash_"+psi;
					p1Splash[psi].transform.parent = sfxRoot;
					p1Splash[psi].transform.position = game_Manager.safepos;
					p1Splash[psi].SetActive (false);
					psi++;
				}
			} else {
				psi = 0;
				while (psi<10) {
					p1Splash[psi].transform.position = game_Manager.safepos;
					p1Splash[psi].SetActive (false);
					psi++;
				}
			}



			if (hitp1 == null) {
				hitp1Index = 0;
				hitp1 = new GameObject[10];
				psi = 0;
				while (psi<10) {
					hitp1[psi] = Instantiate (HITP1FX, game_Manager.safepos, Quaternion.identity) as GameObject;
					hitp1[psi].name = "hitp1_"+psi;
					hitp1[psi].transform.parent = sfxRoot;
					hitp1[psi].transform.position = game_Manager.safepos;
					hitp1[psi].SetActive (false);
					psi++;
				}
			} else {
				psi = 0;
				while (psi<10) {
					hitp1[psi].transform.position = game_Manager.safepos;
					hitp1[psi].SetActive (false);
					psi++;
				}
			}

			if (p2Splash == null) {
				p2SplashIndex = 0;
				p2Splash = new GameObject[10];
				psj = 0;
				while (psj<10) {
					p2Splash[psj] = Instantiate (P2SPLASH1, game_Manager.safepos, Quaternion.identity) as GameObject;
					p2Splash[psj].name = "p2Splash_"+psj;
					p2Splash[psj].transform.parent = sfxRoot;
					p2Splash[psj].transform.position = game_Manager.safepos;
					p2Splash[psj].SetActive (false);
					psj++;
				}
			} else {
				psj = 0;
				while (psj<10) {
					p2Splash[psj].transform.position = game_Manager.safepos;
					p2Splash[psj].SetActive (false);
					psj++;
				}
			}


			if (hitp2 == null) {
				hitp2Index = 0;
				hitp2 = new GameObject[10];
				psi = 0;
				while (psi<10) {
					hitp2[psi] = Instantiate (HITP2FX, game_Manager.safepos, Quaternion.identity) as GameObject;
					hitp2[psi].name = "hitp2_"+psi;
					hitp2[psi].transform.parent = sfxRoot;
					hitp2[psi].transform.position = game_Manager.safepos;
					hitp2[psi].SetActive (false);
					psi++;
				}
			} else {
				psi = 0;
				while (psi<10) {
					hitp2[psi].transform.position = game_Manager.safepos;
					hitp2[psi].SetActive (false);
					psi++;
				}
			}


		}
	}


	/// <summary>
	/// Target selects the pool: Player1, Player2 or Npc. The slot is advanced, activated, sent
	/// PfxEnabled (RequireReceiver makes Unity log an error if nothing handles it), then placed.
	/// lookAt is flattened to the point's height, so the splash only turns around the vertical
	/// axis. For example, point (0,1,0) and lookAt (3,5,4) give a target of (3,1,4).
	/// </summary>
	public void bloodSplash(string Target, Vector3 point, Vector3 lookAt) {
		switch (Target) {
		case "Player1":
			p1SplashIndex = (p1SplashIndex+1)%p1Splash.Length;
			p1Splash[p1SplashIndex].SetActive (true);
			p1Splash[p1SplashIndex].SendMessage ("PfxEnabled", SendMessageOptions.RequireReceiver);
			p1Splash[p1SplashIndex].transform.position = point;
			bloodT = lookAt;
			bloodT.y = point.y;
			p1Splash[p1SplashIndex].transform.LookAt (bloodT ,Vector3.up);
			break;
		case "Player2":
			p2SplashIndex = (p2SplashIndex+1)%p2Splash.Length;
			p2Splash[p2SplashIndex].SetActive (true);
			p2Splash[p2SplashIndex].SendMessage ("PfxEnabled", SendMessageOptions.RequireReceiver);
			p2Splash[p2SplashIndex].transform.position = point;
			bloodT = lookAt;
			bloodT.y = point.y;
			p2Splash[p2SplashIndex].transform.LookAt (bloodT ,Vector3.up);
			break;
		case "Npc":
			npcSplashIndex = (npcSplashIndex+1)%npcSplash.Length;
			npcSplash[npcSplashIndex].SetActive (true);
			npcSplash[npcSplashIndex].SendMessage ("PfxEnabled", SendMessageOptions.RequireReceiver);
			npcSplash[npcSplashIndex].transform.position = point;
			bloodT = lookAt;
			bloodT.y = point.y;
			npcSplash[npcSplashIndex].transform.LookAt (bloodT ,Vector3.up);
			break;
		default:
			if (Application.isEditor)
				Debug.Log ("!!! "+Target+" not implemented yet!!!");
			break;
		}
	}

	/// <summary>
	/// Only the two player names make a sound, and both use the same clip at full volume. Any other
	/// name is silently ignored.
	/// </summary>
	public void playSfx(string sName, Vector3 sPos) {
		switch (sName) {
		case "Player1":
			playClipAtPoint (PLAYERHIT1, sPos, 1, true);
			break;
		case "Player2":
			playClipAtPoint (PLAYERHIT1, sPos, 1, true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Picks one of two clips per material with a coin flip and plays it at volume 1 with random
	/// pitch. Unknown materials only log in the editor.
	/// </summary>
	public void playBreakSfx(Vector3 playpos, string materialName) {
		breakDist = Mathf.Clamp (Vector3.Distance(playpos, MouseLookY.gameCamera.transform.position),7,20);
		breakDist = 1/(impDist-6);
		switch (materialName) {
		case "wood":
			if (Random.value>0.5f) {
				playClipAtPoint (WOODBREAK1, playpos, 1, true);
			} else {
				playClipAtPoint (WOODBREAK2, playpos, 1, true);
			}
			break;
		case "metal":
			if (Random.value>0.5f) {
				playClipAtPoint (METALBREAK1, playpos, 1, true);
			} else {
				playClipAtPoint (METALBREAK2, playpos, 1, true);
			}
			break;
		default:
			if (Application.isEditor)
				Debug.Log ("!!!!!!!  "+materialName+" isn't implemented yet!!!!!!!");
			break;
		}
	}

	/// <summary>
	/// Random.value is split into thirds: above 0.66 plays clip 1, above 0.33 plays clip 2, and
	/// anything else plays clip 3.
	/// </summary>
	public void waterSplashSound(Vector3 cPoint) {
		rv = Random.value;
		if (rv>0.66) {
			playClipAtPoint(WATERSPLASH1, cPoint, 1, true);
		}else if (rv>0.33f) {
			playClipAtPoint(WATERSPLASH2, cPoint, 1, true);
		}else{
			playClipAtPoint(WATERSPLASH3, cPoint, 1, true);
		}
	}

	/// <summary>
	/// cPoint is a struct copy, so setting y to 0 only moves the splash effect down to height 0.
	/// The caller's vector is unchanged.
	/// </summary>
	public void waterBubbles(Vector3 cPoint) {
		playClipAtPoint(WATERBUBBLES1, cPoint, 1, true);
		cPoint.y = 0;
		spawnSplashFx (cPoint);
	}

	/// <summary>
	/// Returns without any effect while the level-complete or victory screen is active.
	/// </summary>
	public void collSfx(string mName, Vector3 cPoint, float hitPower) {
		if (entity_levelCompleteScreen.LCS.activeInHierarchy) {
			return;
		}
		if (entity_VictoryScreen.VCS.activeInHierarchy) {
			return;
		}
		// Distance is clamped to 5–20, and 1/(d−4) then maps it to a volume from 1 at 5 or closer
		// down to 1/16 at 20 or farther. For example, at distance 8 the volume is 1/4.
		auDist = Mathf.Clamp (Vector3.Distance(cPoint, MouseLookY.gameCamera.transform.position),5,20);
		auDist = 1/(auDist-4);
		switch (mName) {
		case "bulletc":
			playClipAtPoint (SHELLC, cPoint, auDist, true);
			break;
		case "water":
			spawnSplashFx (cPoint);
			rv = Random.value;
			if (rv>0.66) {
				playClipAtPoint(WATERSPLASH1, cPoint, 1, true);
			}else if (rv>0.33f) {
				playClipAtPoint(WATERSPLASH2, cPoint, 1, true);
			}else{
				playClipAtPoint(WATERSPLASH3, cPoint, 1, true);
			}
			break;
		case "glass":
			playClipAtPoint (GLASSHIT1, cPoint, auDist, true);
				// Dust appears only above power 1. The int cast truncates the power, so 3.7
				// becomes 3 and emits 6 particles.
				if (hitPower>1)
					spawnDustPfx (cPoint, (int)hitPower);
			break;
		case "pSword_pmat":
		case "metal":
			playClipAtPoint (METALHIT1, cPoint, auDist, true);
			if (hitPower>1)
				spawnDustPfx (cPoint, (int)hitPower);
			break;
		case "wood":
			if (Random.value>0.5f) {
				playClipAtPoint (WOODHIT1, cPoint, auDist, true);
			} else {
				playClipAtPoint (WOODHIT2, cPoint, auDist, true);
			}
			if (hitPower>1)
				spawnDustPfx (cPoint, (int)hitPower);
			break;
		case "stone":
			if (Random.value>0.5f) {
				playClipAtPoint (STONEHIT1, cPoint, auDist, true);
			} else {
				playClipAtPoint (STONEHIT2, cPoint, auDist, true);
			}
			if (hitPower>1)
				spawnDustPfx (cPoint, (int)hitPower);
			break;
		case "pottery":
			if (Random.value>0.5f) {
				playClipAtPoint (POTHIT1, cPoint, auDist, true);
			} else {
				playClipAtPoint (POTHIT2, cPoint, auDist, true);
			}
			if (hitPower>1)
				spawnDustPfx (cPoint, (int)hitPower);
			break;
		case "pStake_pmat":
			if (Random.value>0.5f) {
				playClipAtPoint (POTHIT1, cPoint, auDist, true);
			} else {
				playClipAtPoint (POTHIT2, cPoint, auDist, true);
			}
			break;
		case "npc_mummy_pmat":
		case "npc_generic_pmat":
			if (Random.value>0.5f) {
				playClipAtPoint (MEATHIT1, cPoint, auDist, true);
			} else {
				playClipAtPoint (MEATHIT2, cPoint, auDist, true);
			}
			break;
		// Body falls spawn dust whatever the power, so a power below 1 emits nothing. The three
		// fall clips are chosen by thirds as in waterSplashSound.
		case "EnemyTarget":
		case "deadnpc":
			spawnDustPfx(cPoint, (int)hitPower);
			rv = Random.value;
			if (rv>0.66) {
				playClipAtPoint(NPCBODYFALL1, cPoint, 1, true);
			}else if (rv>0.33f) {
				playClipAtPoint(NPCBODYFALL2, cPoint, 1, true);
			}else{
				playClipAtPoint(NPCBODYFALL3, cPoint, 1, true);
			}
			break;
		case "Player1":
		case "Player2":
			spawnDustPfx(cPoint, (int)hitPower);
			if (Random.value>0.5f) {
				playClipAtPoint (PBODYFALL1, cPoint, 1, true);
			} else {
				playClipAtPoint (PBODYFALL2, cPoint, 1, true);
			}
			break;
		default:
			if (Application.isEditor)
				Debug.Log (mName+" wtf is");
			break;
		}
	}

	/// <summary>
	/// Advances through the water ring of 30 and reuses the oldest slot even if its effect is still
	/// playing.
	/// </summary>
	public void spawnSplashFx(Vector3 cPoint) {
		waterFxIndex = (waterFxIndex+1)%waterSplashFx.Length;
		waterSplashFx [waterFxIndex].SetActive (true);
		waterSplashFx[waterFxIndex].SendMessage ("PfxEnabled", SendMessageOptions.RequireReceiver);
		waterSplashFx [waterFxIndex].transform.position = cPoint;
	}

	/// <summary>
	/// Powers below 29 use a particle size of 2.4, and larger powers use 7. Twice the power is
	/// emitted, so power 30 gives 60 particles at size 7.
	/// </summary>
	public void spawnDustPfx(Vector3 cPoint, int cPower) {
		dustFxIndex = (dustFxIndex+1)%dustFx.Length;
		dustFx [dustFxIndex].SetActive (true);
		dustFx[dustFxIndex].SendMessage ("PfxEnabled", SendMessageOptions.RequireReceiver);
		dustFx [dustFxIndex].transform.position = cPoint;
		if (cPower<29)
			dustFx [dustFxIndex].GetComponent<ParticleSystem>().startSize = 2.4f;
		else
			dustFx [dustFxIndex].GetComponent<ParticleSystem>().startSize = 7f;
		dustFx [dustFxIndex].GetComponent<ParticleSystem> ().Emit(2*cPower);
	}

	/// <summary>
	/// Uses the same screen checks as collSfx but a different curve: distance is clamped to 7–20
	/// and 1/(d−6) gives a volume of 1 at 7 or closer and 1/14 at 20. For example, distance 10
	/// gives 0.25.
	/// </summary>
	public void impactSfx(string iMat, Vector3 iPos, float iPower, Vector3 iNormal) {
		if (entity_levelCompleteScreen.LCS.activeInHierarchy) {
			return;
		}
		if (entity_VictoryScreen.VCS.activeInHierarchy) {
			return;
		}
		impDist = Mathf.Clamp (Vector3.Distance(iPos, MouseLookY.gameCamera.transform.position),7,20);
		impDist = 1/(impDist-6);
		switch (iMat) {
		case "bouncyboom":
		case "wood":
			playClipAtPoint (WOODHIT1, iPos, impDist, true);
			if (iPower>1) {
				// These effects are fresh instances rather than pooled ones. Their emission counts
				// and random velocity scale with power, and they are pushed along the surface
				// normal at twice its length.
				GameObject impactEfect = (GameObject)Instantiate (WOODFX1, iPos, Quaternion.identity);
				impactEfect.GetComponent<ParticleEmitter>().minEmission*=iPower;
				impactEfect.GetComponent<ParticleEmitter>().maxEmission*=iPower;
				impactEfect.GetComponent<ParticleEmitter> ().rndVelocity *= iPower;
				impactEfect.GetComponent<ParticleEmitter> ().worldVelocity = iNormal*2;
			}
			break;
		case "pottery":
			playClipAtPoint (POTHIT2, iPos, impDist, true);
			if (iPower>1) {
				GameObject impactEfect = (GameObject)Instantiate (POTFX1, iPos, Quaternion.identity);
				impactEfect.GetComponent<ParticleEmitter>().minEmission*=iPower;
				impactEfect.GetComponent<ParticleEmitter>().maxEmission*=iPower;
				impactEfect.GetComponent<ParticleEmitter> ().rndVelocity *= iPower;
				impactEfect.GetComponent<ParticleEmitter> ().worldVelocity = iNormal*2;
			}
			break;
		case "stone":
			playClipAtPoint (STONEHIT2, iPos, impDist, true);
			if (iPower>1) {
				GameObject impactEfect = (GameObject)Instantiate (STONEFX1, iPos, Quaternion.identity);
				// Stone doubles the emission scaling, so power 3 multiplies both emission bounds
				// by 6.
				impactEfect.GetComponent<ParticleEmitter>().minEmission*=iPower*2;
				impactEfect.GetComponent<ParticleEmitter>().maxEmission*=iPower*2;
				impactEfect.GetComponent<ParticleEmitter> ().rndVelocity *= iPower;
				impactEfect.GetComponent<ParticleEmitter> ().worldVelocity = iNormal*2;
			}
			break;
		case "npcProjectile":
		case "glass":
		case "metal":
		case "pSword_pmat":
			playClipAtPoint (METALHIT1, iPos, impDist, true);
			if (iPower>1) {
				GameObject impactEfect = (GameObject)Instantiate (METALFX1, iPos, Quaternion.identity);
				impactEfect.GetComponent<ParticleEmitter>().minEmission*=iPower;
				impactEfect.GetComponent<ParticleEmitter>().maxEmission*=iPower;
				impactEfect.GetComponent<ParticleEmitter> ().rndVelocity *= iPower;
				impactEfect.GetComponent<ParticleEmitter> ().worldVelocity = iNormal*2;
			}
			break;
		case "npc_mummy_pmat":
		case "npc_generic_pmat":
		case "npc":
			playClipAtPoint (MEATHIT1, iPos, impDist, true);
			// The meat effect is instantiated without any power scaling.
			if (iPower>1) {
				GameObject impactEfect = (GameObject)Instantiate (MEATFX1, iPos, Quaternion.identity);
			}
			break;
		case "Player1":
			// Player hits reuse the two rings of 10 and only show above power 1. They play no
			// sound here.
			if (iPower>1) {
				hitp1Index = (hitp1Index+1)%hitp1.Length;
				hitp1[hitp1Index].SetActive (true);
				hitp1[hitp1Index].SendMessage ("PfxEnabled", SendMessageOptions.RequireReceiver);
				hitp1[hitp1Index].transform.position = iPos;
			}
			break;
		case "Player2":
			if (iPower>1) {
				hitp2Index = (hitp2Index+1)%hitp2.Length;
				hitp2[hitp2Index].SetActive (true);
				hitp2[hitp2Index].SendMessage ("PfxEnabled", SendMessageOptions.RequireReceiver);
				hitp2[hitp2Index].transform.position = iPos;
			}
			break;
		// Listed on its own so grenades stay silent without reaching the editor log in the default
		// case.
		case "grenade":
			break;
		default:
			if (Application.isEditor)
				Debug.Log (iMat+" not implemented yet");
			break;
		}
	}

	/// <summary>
	/// Casts 10 units down from the hit point itself and requires the hit collider to carry a
	/// physic material. The decal is created at the hit point, tinted by material name, then moved
	/// onto the floor.
	/// </summary>
	public void decalSfx(RaycastHit rHit) {
		if (Physics.Raycast (rHit.point, Vector3.down, out rHitInf, 10, floorMask)) {
			if (rHit.collider.sharedMaterial != null) {
				GameObject decal = (GameObject)Instantiate (DECAL_DEF, rHit.point, Quaternion.identity);
				switch (rHit.collider.sharedMaterial.name) {
				case "npc":
					decal.GetComponent<Renderer> ().material = DMAT_NBLOODS [Random.Range (0, 5)];
					break;
				case "player":
					decal.GetComponent<Renderer> ().material = DMAT_NBLOODS [Random.Range (0, 5)];
					if (rHit.collider.name == "PLAYER1")
						decal.GetComponent<Renderer> ().material.SetColor ("_TintColor", game_Manager.gm.pDecal [1]);
					if (rHit.collider.tag == "Player1")
						decal.GetComponent<Renderer> ().material.SetColor ("_TintColor", game_Manager.gm.pDecal [1]);
					if (rHit.collider.name == "PLAYER2")
						decal.GetComponent<Renderer> ().material.SetColor ("_TintColor", game_Manager.gm.pDecal [2]);
					if (rHit.collider.tag == "Player2")
						decal.GetComponent<Renderer> ().material.SetColor ("_TintColor", game_Manager.gm.pDecal [2]);
					break;
				default:
					decal.GetComponent<Renderer> ().material = DMAT_EXPLO;
					break;
				}
				decp = rHitInf.point;
				// Lifting the decal 0.002 above the floor keeps it from flickering against the
				// floor surface.
				decp.y += 0.002f;
				decal.transform.position = decp;
				// Scales the decal by a random factor from 8 to 16 and turns it by a whole number
				// of degrees from 0 to 359 around world up.
				decal.transform.localScale *= Random.Range (8f, 16f);
				decal.transform.Rotate (Vector3.up, Random.Range (0, 360), Space.World);
				// Trims the list to 50 before adding, so at most 51 decals exist. Each removed
				// decal is destroyed along with its entry.
				while (DecalList.Count > 50) {
					Destroy (DecalList [0]);
					DecalList.RemoveAt (0);
				}
				DecalList.Add (decal);
			} else if (Application.isEditor)
				Debug.Log (rHit.collider.name + " has no physmat!!! unable to spawn decalSfx!");
		}
	}

	/// <summary>
	/// The ray starts one unit above dPos, so a position lying on or just under the floor still
	/// finds the floor within 10 units. Unknown types fall back to the default explosion material.
	/// </summary>
	public void decalSfx(string decalType, Vector3 dPos) {
		if (Physics.Raycast (dPos + Vector3.up, Vector3.down, out rHitInf2, 10, floorMask)) {
			GameObject decal = (GameObject)Instantiate (DECAL_DEF, dPos, Quaternion.identity);
			switch (decalType) {
			case "p1vomit":
				decal.GetComponent<Renderer>().material = DMAT_P1VOMIT;
				break;
			case "PLAYER1":
				decal.GetComponent<Renderer> ().material = DMAT_NBLOODS [Random.Range (0, 5)];
				// Multiplying the Color by 0.75 scales every channel, alpha included. For example,
				// (1, 0.4, 0.2, 1) becomes (0.75, 0.3, 0.15, 0.75).
				decal.GetComponent<Renderer> ().material.SetColor ("_TintColor", game_Manager.gm.pDecal [1]*0.75f);
				break;
			case "PLAYER2":
				decal.GetComponent<Renderer> ().material = DMAT_NBLOODS [Random.Range (0, 5)];
				decal.GetComponent<Renderer> ().material.SetColor ("_TintColor", game_Manager.gm.pDecal [2]*0.75f);
				break;
			case "p2vomit":
				decal.GetComponent<Renderer>().material = DMAT_P2VOMIT;
				break;
			case "EXPLODARK":
				decal.GetComponent<Renderer>().material = DMAT_EXPLODARK;
				break;
			case "EXPLODARKBIG":
				decal.GetComponent<Renderer>().material = DMAT_EXPLODARK2;
				break;
			default:
				decal.GetComponent<Renderer>().material = DMAT_EXPLO;
				break;
			}
			cdecp = rHitInf2.point;
			cdecp.y+=0.002f;
			decal.transform.position = cdecp;
			// The big dark explosion uses a factor of 22 to 24; every other type uses 8 to 16.
			if (decalType=="EXPLODARKBIG") {
				decal.transform.localScale*=Random.Range (22f,24f);
			}else {
				decal.transform.localScale*=Random.Range (8f,16f);
			}
			decal.transform.Rotate (Vector3.up, Random.Range(0,360), Space.World);
			while (DecalList.Count > 50) {
				Destroy (DecalList [0]);
				DecalList.RemoveAt (0);
			}
			DecalList.Add (decal);
		}
	}

	/// <summary>
	/// Only the first contact point is used, and the collision needs at least one contact. Wood,
	/// stone and metal get the dark material.
	/// </summary>
	public void decalSfx(Collision iCollision) {
		if (Physics.Raycast (iCollision.contacts[0].point + Vector3.up, Vector3.down, out rHitInf3, 10, floorMask)) {
			if (iCollision.collider.sharedMaterial != null) {
				GameObject decal = (GameObject)Instantiate (DECAL_DEF, iCollision.contacts[0].point, Quaternion.identity);
				switch (iCollision.collider.sharedMaterial.name) {
				case "npc":
					decal.GetComponent<Renderer> ().material = DMAT_NBLOODS [Random.Range (0, 5)];
					break;
				case "player":
					decal.GetComponent<Renderer> ().material = DMAT_NBLOODS [Random.Range (0, 5)];
					if (iCollision.collider.name == "PLAYER1")
						decal.GetComponent<Renderer> ().material.SetColor ("_TintColor", game_Manager.gm.pDecal [1]*0.75f);
					if (iCollision.collider.tag == "Player1")
						decal.GetComponent<Renderer> ().material.SetColor ("_TintColor", game_Manager.gm.pDecal [1]*0.75f);
					if (iCollision.collider.name == "PLAYER2")
						decal.GetComponent<Renderer> ().material.SetColor ("_TintColor", game_Manager.gm.pDecal [2]*0.75f);
					if (iCollision.collider.tag == "Player2")
						decal.GetComponent<Renderer> ().material.SetColor ("_TintColor", game_Manager.gm.pDecal [2]*0.75f);
					break;
				case "wood":
				case "stone":
				case "metal":
					decal.GetComponent<Renderer> ().material = DMAT_EXPLODARK;
					break;
				default:
					// Unlisted materials still create a decal, which is deactivated, destroyed and
					// never added to the list.
					if (Application.isEditor)
						Debug.Log ("unhandled hit: " + iCollision.collider.name+" physmat: "+iCollision.collider.sharedMaterial.name);
					decal.SetActive (false);
					Destroy (decal);
					return;
				}
				// Colliders on layer 23 get the dark material whatever the case above chose,
				// including npc and player.
				if (iCollision.collider.gameObject.layer == 23) {
					decal.GetComponent<Renderer> ().material = DMAT_EXPLODARK;
				}
				decp = rHitInf3.point;
				decp.y += 0.002f;
				decal.transform.position = decp;
				// Collision decals use a larger scale range, 14 to 24.
				decal.transform.localScale *= Random.Range (14f, 24f);
				decal.transform.Rotate (Vector3.up, Random.Range (0, 360), Space.World);
				while (DecalList.Count > 50) {
					Destroy (DecalList [0]);
					DecalList.RemoveAt (0);
				}
				DecalList.Add (decal);
			} else if (Application.isEditor)
				Debug.Log (iCollision.collider.name + " has no physmat!!! unable to spawn decalSfx!");
		}
	}

	/// <summary>
	/// bMat is not read, so every material gives the same dust. The speed is clamped to 0–5 and
	/// truncated, so a speed of 3.8 emits 6 particles and the most ever emitted is 10.
	/// </summary>
	public void breakSfx(string bMat, Vector3 bPos, Vector3 bVel) {
		spawnDustPfx (bPos, (int)Mathf.Clamp (bVel.magnitude, 0, 5));
	}

	/// <summary>
	/// Call this only after a level load has allocated prevClips. The scan walks the sources in
	/// order and stops at the first one with no clip.
	/// </summary>
	public void playClipAtPoint(AudioClip clip, Vector3 pos, float volume, bool isRandomPitch) {
		for (c=0; c<AuSrcs.Length; c++) {
			if (AuSrcs[c].clip==null) {
				break;
			}
			// Same-named clips are compared by name. If the request at t=11.0 follows a start at
			// t=10.0, then 11.0−1.4=9.6 is below 10.0 and the call is dropped; at t=11.5 the value
			// is 10.1, so the clip plays.
			if (clip.name == AuSrcs[c].clip.name && Time.time-1.4f<prevClips[c]) {
				return;
			}
		}

		ausrcIndex++;
		if (ausrcIndex>=AuSrcs.Length) {
			ausrcIndex = 0;
		}
		// A source still playing is cut off here. The editor log marks a ring too small for the
		// current sound load.
		if (AuSrcs [ausrcIndex].isPlaying && Application.isEditor)
			Debug.Log ("ausrcs running out of ausrc!!!!!!!!!!");
		// Stopping first ends the old clip before the source moves, so its tail is not heard at
		// the new position.
		AuSrcs [ausrcIndex].Stop ();
		AuSrcs [ausrcIndex].transform.position = pos;
		if (isRandomPitch) {
			// Random pitch runs from 0.85 to 1.15, so repeated clips sound a little different;
			// otherwise pitch is reset to 1.
			AuSrcs [ausrcIndex].pitch = Random.Range (0.85f, 1.15f);
		}else
			AuSrcs [ausrcIndex].pitch = 1;
		AuSrcs [ausrcIndex].clip = clip;
		AuSrcs [ausrcIndex].volume = volume;
		// This timestamp is what the duplicate check compares against on later calls.
		prevClips [ausrcIndex] = Time.time;
		AuSrcs [ausrcIndex].Play ();
	}
}
