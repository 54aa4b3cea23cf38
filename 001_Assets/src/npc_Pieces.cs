/*
 * On Awake, picks p2Spawn indices into nPieces, hides every piece, then shows only the chosen
 * ones, and OnDeath hides them all. Each slot gets up to three random draws. checkIfN returns -1
 * when a draw is already taken, and the third draw is kept without a check.
 */
using UnityEngine;

public class npc_Pieces : MonoBehaviour {
	
	public int p2Spawn;
	public Transform[] nPieces;
	
	private int nc;
	private int[] indexS;
	
	private int fRand;
	private int ti;
	private int c;
	private int ci;
	
	void Awake(){
		if(nPieces.Length != 0){
		indexS = new int[p2Spawn];
		
		nc = 0;
		
		while(nc < p2Spawn){
			// Starting every slot at -1 keeps unfilled slots from matching a real index of 0 or
			// more.
			indexS[nc] = -1;
			nc ++;
		}
		
		nc = 0;
		
		//unique spawn pieces
		while(nc < p2Spawn){
			fRand = Random.Range(0, nPieces.Length);
			if(checkIfN(fRand) == -1){
				fRand = Random.Range(0, nPieces.Length);
				
				if(checkIfN(fRand) == -1){
					fRand = Random.Range(0, nPieces.Length);
				}
			}
			indexS[nc] = fRand;
			nc ++;
		}
		
		//deactivate all
		c = 0;
		while(c < nPieces.Length){
			nPieces[c].gameObject.SetActive(false);
			c++;
		}
		
		//activate the chosen pieces
		c = 0;
		while(c < indexS.Length){
			// Showing a duplicate index twice leaves fewer than p2Spawn pieces visible.
			nPieces[indexS[c]].gameObject.SetActive(true);
			c++;
		}
		}
	}
	
	int checkIfN(int checkfRand){
		ti = 0;
		
		ci = 0;
		while(ci < indexS.Length){
			ti ++;
			
			if(indexS[ci] == checkfRand){
				return -1;
			}
			ci ++;
		}
		return 0;
	}
	
	public void OnDeath(){

		if(nPieces.Length == 0){
			return;
		}
		
		c = 0;
		while(c < nPieces.Length){
			nPieces[c].gameObject.SetActive(false);
			c++;
		}
	}
}
