using UnityEngine;

public class entity_propSpawnPoints : MonoBehaviour {

	public Transform[] propSpawnPoints;
	int i;
	int dictCount;
	int rndDictItem;
	int rndPos;
	int propCount;
	bool[] isSpawnPointTaken;
	Vector3 randomRot;
	public static entity_propSpawnPoints Instance;
	
	GameObject respawnCopy;
	GameObject prop;
	// Use this for initialization
	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// Places props on distinct random points. Each prop gets an inactive twin at the same pose as
	/// its respawn object.
	/// </summary>
	public void On_Start()
	{
		//active in props, because aach mission uses differnt props
		//array to be sure that two props are not in same position
		isSpawnPointTaken = new bool[propSpawnPoints.Length];
		
		//set false on all spawn points, becasue props may be not killed on time leaving props on those spawn points.
		for(i=0;i<propSpawnPoints.Length;i++)
		{
			isSpawnPointTaken[i] = false;
		}
		
		if(entity_physicsPropList.physPropDict != null)
		{
			// The int Random.Range upper bound is exclusive: propCount is in [propCountMin,
			// propCountMax-1].
			propCount = Random.Range(entity_physicsPropList.propCountMin, entity_physicsPropList.propCountMax);
			//checking with entry array length
			dictCount = entity_physicsPropList.physPropDict.Count;
			
			if(entity_physicsPropList.propCountMax > 1 && entity_physicsPropList.propCountMax >= entity_physicsPropList.propCountMin)
			{
				// Strict less-than keeps at least one point free, so the rejection loop below
				// always ends.
				if(propCount < propSpawnPoints.Length)
				{
					for(i=0;i<propCount;i++)
					{
						//random position and not same position
						rndDictItem = Random.Range(0, dictCount);
						while(true)
						{
							rndPos = Random.Range(0, propSpawnPoints.Length);
							if(!isSpawnPointTaken[rndPos])
							{
								isSpawnPointTaken[rndPos] = true;
								break;
							}
						}
						
						//we need some random rotations on y, -29f > 29f
						randomRot = Vector3.zero;
						randomRot.y = Random.Range(-29f, 29f);
						
						// physPropDict is keyed by the index as a string, "0" to "count-1"; every
						// key in that range must exist.
						respawnCopy = Instantiate(entity_physicsPropList.physPropDict[rndDictItem.ToString()], propSpawnPoints[rndPos].position, Quaternion.Euler(randomRot)) as GameObject;
						// The twin is made inactive before the live prop is created, so only one
						// instance is live.
						respawnCopy.SetActive(false);
						prop = Instantiate(entity_physicsPropList.physPropDict[rndDictItem.ToString()], propSpawnPoints[rndPos].position, Quaternion.Euler(randomRot)) as GameObject;
						prop.SendMessage("setObjSpawn", respawnCopy);
					}
				}
				else
				{
					if(Application.isEditor)
					{
						Debug.Log("!!!More props to spawn than spawnpoints available");
					}
				}
			}
			else
			{
				if(Application.isEditor)
				{
					Debug.Log("No props to spawn");
				}
			}
		}
		
	}
}
