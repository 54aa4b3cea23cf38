/*
 * At start, if canSpawn is set, finds every object tagged "rss_point" and instantiates prefabs
 * from itemsToSpawn at randomly picked free points, parenting each copy to its point and marking
 * that point occupied. MAGICNUMBER mode gives item i (counting from 1) i times magicNum copies, so
 * later items are more common. PERCENTAGE mode places up to maxEnts items, each chosen by a random
 * value split into equal slices. getFalseRandomPos supplies the free points and returns -1 when it
 * gives up, which ends that spawn loop. boolTestInSoccupied then logs how many points ended up
 * filled or empty.
 */
using UnityEngine;
using System;

public class entity_spawn_random : MonoBehaviour {
	[HideInInspector]public enum SRMODE {NONE, MAGICNUMBER,PERCENTAGE}
	public bool canSpawn=true;
	public GameObject[] itemsToSpawn;
	public SRMODE SPAWNMODE;
	public int maxEnts=10;
	private GameObject[] sTrans;
	private GameObject sp;
	private int si;
	private int sPos;
	private int sTrSize;
	private int spInd;
	/// <summary>
	/// Parallel to sTrans by index; true once something has been spawned at that point.
	/// </summary>
	private bool[] sOccupied;
	private int sC;
	
	private int itsSize;
	private int magicNum;
	private int itsSum;
	private int falses;
	private int trues;
	/// <summary>
	/// Accumulated in Start and never reset, which holds because Start runs once per component.
	/// </summary>
	private int idealS;
	private int mi;
	private int mam;

	private float percPerItem;
	private float rndPerItem;
	private int iT;

	// Use this for initialization
	void Start () {
		if(canSpawn){
			sTrans=GameObject.FindGameObjectsWithTag("rss_point");
			sTrSize=sTrans.Length;
			if(Application.isEditor) Debug.Log("Available spawn points: "+sTrSize);
			sOccupied=new bool[sTrSize];
			switch(SPAWNMODE){
				case SRMODE.MAGICNUMBER:
					itsSize=itemsToSpawn.Length;
					// Triangular sum 1+2+…+n, the total copies per unit of magicNum; for 3 items
					// it is 6.
					itsSum=(itsSize*(itsSize+1))/2;
					if(Application.isEditor) Debug.Log(itsSum.ToString());
					// Integer division: maxEnts 10 with 3 items gives 10/6 = 1, so 1+2+3 = 6 items
					// spawn; with 4 items the sum is 10 and maxEnts 9 gives 0, so nothing spawns.
					magicNum=maxEnts/itsSum;
					if(magicNum<1){
						if(Application.isEditor) Debug.Log(magicNum +" is too small!!! magicNum should be minimum:1");
					}
					if(Application.isEditor) Debug.Log("magic number: "+magicNum);
					
					for(si=0;si<itsSize;si++){
						idealS+=(si+1)*magicNum;
					}
					if(Application.isEditor) Debug.Log("Ideal amount of items to spawn: "+idealS);
					if(idealS>=sTrSize) if(Application.isEditor) Debug.Log("maxEnts >= sTrSize More/equal items than spawnpoints!!!");
					
					for(si=0;si<itsSize;si++){
						mam=(si+1)*magicNum;
						for(mi=0;mi<mam;mi++){
							spInd=getFalseRandomPos();
							if(spInd>=0){
								sp=Instantiate(itemsToSpawn[si],sTrans[spInd].transform.position,sTrans[spInd].transform.rotation) as GameObject;
								sp.transform.parent=sTrans[spInd].transform;
								sOccupied[spInd]=true;
							} else {
								if(Application.isEditor) Debug.Log("Not found a spawn position : spawnpos.length was: "+sTrSize+" while tried to spawn: "+si+"entities");
								// Leaves only the inner loop; the outer loop still tries the next
								// item type.
								break;
							}
						}
					}
					if(Application.isEditor) Debug.Log("Spawning random items:Done.");
					boolTestInSoccupied();
					break;
				case SRMODE.PERCENTAGE:
					itsSize=itemsToSpawn.Length;
					// Each item owns an equal slice of the range; with 4 items the slice is 0.25.
					percPerItem=1/((float)itsSize);
					
					for(si=0;si<maxEnts;si++){
						spInd=getFalseRandomPos();
						if(spInd>=0){
							rndPerItem=gameData.monteCarloRnd();
							iT=0;
							// Walks thresholds p, 2p, … and takes the first one at or above the
							// random value; with 4 items and 0.6 the threshold 0.75 matches,
							// giving index 2. If no threshold matches, nothing spawns and the
							// point stays free.
							for(float a=0+percPerItem;a<=1;a+=percPerItem){
								if(rndPerItem<=a){
									sp=Instantiate(itemsToSpawn[iT],sTrans[spInd].transform.position,sTrans[spInd].transform.rotation) as GameObject;
									sp.transform.parent=sTrans[spInd].transform;
									sOccupied[spInd]=true;
									break;
								}
								iT++;
							}
						} else {
							if(Application.isEditor) Debug.Log("Not found a spawn position : spawnpos.length was: "+sTrSize+" while tried to spawn: "+si+"entities");
							break;
						}
					}					
					boolTestInSoccupied();
					break;
				default:
					if(Application.isEditor) Debug.Log("Set the SPAWNMODE in the inspector to somethin other than NONE.KTHX.");
					break;
			}
		}
	}

	void boolTestInSoccupied(){
		for(int o=0;o<sTrSize;o++){
			if(sOccupied[o]){
				trues+=1;
			} else {
				falses+=1;
			}
		}
		if(Application.isEditor) Debug.Log("trues: "+trues+" falses: "+falses);
	}
	int getFalseRandomPos(){
		sC=0;
		do{
			// The int overload of Random.Range excludes the upper bound, so sPos is always a valid
			// index.
			sPos=Mathf.CeilToInt(UnityEngine.Random.Range(0,sTrSize));
			sC+=1;
			// The counter goes up before this check, so with maxEnts 10 the eleventh draw returns
			// -1 before it is tested; at most maxEnts points are tried.
			if(sC>maxEnts){
				if(Application.isEditor) Debug.Log("sC was bigger than 10 : "+sC);
				return -1;
			}
		} while (sOccupied[sPos] == true);

		return sPos;
	}
}
