/*
 * Tracks kills of common targets, VIPs and breakables against quotas and maxima, and records the
 * level result in SaveScript each frame. Meeting every quota gives score 2, unlocks the next level
 * or zone and saves. Reaching every maximum, or bossMaxed, gives score 3. The met and maxed flags
 * make each branch act once. In flappy mode the quota becomes the saved best, and only the best
 * score is stored.
 */
using UnityEngine;

public class Objectives : MonoBehaviour 
{
	public GameObject objectiveGrid; //objective list (top left of screen)
	public GameObject resultGrid; //results list (right of screen)
	public GameObject thumbPrefab; //not-completed objective icon
	public string type; //mission, recon, covert
	public int commonQuota;
	public int vipQuota;
	public int breakQuota;
	public int commonCount; //# of common people
	public int vipCount; //# of vip
	public int breakCount; //# of barrels
	public int pedLimit; //activation of notification
	public float timeLimit; //activation of notification
	public int commonKills;
	public int vipKills;
	public int breakKills;
	public int timeElapsed;
	public bool met = false; //silver result objectives
	public bool maxed = false; //gold result objectives
	public bool bossMet = false; //orange result objectives
	public bool bossMaxed = false; //gold result objectives
	public bool finished;
	public bool isFlappy;
	public int flappyBest = 0;

	public int levelNum;
	public int bestScore;
	public int currentScore;
	public int zone;
	
	public int commonMax = 10000;
	public int vipMax = 10000;
	public int breakMax = 10000;
	public bool bulletTimeEnabled = true;
	public float surviveTime = 60;
	

	private void Awake()
	{
		// The zone is the fourth character of the scene name minus one, so a 2 there gives zone 1.
		// A non-digit there makes int.Parse throw.
		zone = int.Parse(Application.loadedLevelName.Substring(3, 1)) - 1;
	}
	
	private void Start () 
	{
		if(isFlappy)
		{
			commonQuota = SaveScript.flappyBestScore;
		}
	 
		levelNum = CalculateLevelNum();
		if(levelNum-1 >= 0)
		{
			bestScore = SaveScript.levelScore[zone,levelNum-1];
		}

		// 10000 marks a maximum left unset, and it falls back to that category's total count.
		if(commonMax == 10000)
		{
			commonMax = commonCount;
		}
		if(vipMax == 10000)
		{
			vipMax = vipCount;
		}
		if(breakMax == 10000)
		{
			breakMax = breakCount;
		}


	}

	private void Update () 
	{
		CheckCompletion();
	}
	
	//Not essential feature
	private void CountObjectives()
	{
		GameObject[] g = GameObject.FindGameObjectsWithTag("PersonContainer");
		foreach(GameObject o in g)
		{
			Person p = o.GetComponent<Person>();
			if(p.role.ToLower().Equals("common"))
			{
				commonCount++;
			}
			else if(p.role.ToLower().Equals("vip"))
			{
				vipCount++;
			}
		}
	}
	
	private void CheckCompletion()
	{
		if(isFlappy && commonKills>0 && commonKills > SaveScript.flappyBestScore)
		{
			SaveScript.flappyBestScore = commonKills;
			SaveScript.SaveFlappy();
		}

		if(!met && commonKills >= commonQuota && vipKills >= vipQuota && breakKills >= breakQuota && !isFlappy)
		{
			met = true;
			currentScore = 2;
			Debug.Log(SaveScript.unlockCount.Length + " || " + zone);
			// Finishing a level equal to the zone's unlock count (and below its level count)
			// unlocks one more level. Finishing at or past the zone's level count moves to the
			// next zone and unlocks its first level, but only when that zone exists and is still
			// locked.
			if(levelNum < SaveScript.levelCount[zone] && levelNum == SaveScript.unlockCount[zone])
			{
				SaveScript.unlockCount[zone]++;
			}
			else if(levelNum >= SaveScript.levelCount[zone]
				&& SaveScript.unlockCount.Length > zone+1 && SaveScript.unlockCount[zone+1] == 0)
			{
				SaveScript.currentZone++;
				SaveScript.unlockCount[zone+1] = 1;
			}
			
			// If maxed is already set, the score is 3. Otherwise 2 is written only when the stored
			// best is below 2, so an earlier 3 is not lowered.
			if(maxed)
			{
				SaveScript.levelScore[zone, levelNum-1] = 3;
				currentScore = 3;
			}
			else if(bestScore < 2)
			{
				SaveScript.levelScore[zone, levelNum-1] = 2;
			}
			SaveScript.SaveProgress();

			Debug.Log("CURRENT SCORE SET: " + currentScore);
		}

		if(!maxed && commonKills >= commonMax && vipKills >= vipMax && breakKills >= breakMax && !isFlappy)
		{
			maxed = true;
			SaveScript.levelScore[zone, levelNum-1] = 3;
			currentScore = 3;
			SaveScript.SaveProgress();

			Debug.Log("CURRENT SCORE SET: " + currentScore);
		}

		// Flappy mode counts as met only when kills strictly exceed the best score read at Start.
		if(!met && commonKills > commonQuota && isFlappy)
		{
			met = true;
		}

		if(!maxed && bossMaxed)
		{
			maxed = true;
			SaveScript.levelScore[zone, levelNum-1] = 3;
			currentScore = 3;
			SaveScript.SaveProgress();

			Debug.Log("CURRENT SCORE SET: " + currentScore);
		}

		if(bossMet)
		{
			finished = true;
		}
	}
	
	private void AddObjectiveItem(GameObject list, string name, string count)
	{
		GameObject p = (GameObject) Instantiate(thumbPrefab);
		Debug.Log(name);
		if(name.Equals("Standard Kills"))
		{
			p.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "skull_logo";
		}
		else if(name.Equals("VIP Kills"))
		{
			p.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "skull_crowned_logo";
		}
		
		p.transform.FindChild("Count").GetComponent<UILabel>().text = count;
		p.transform.parent = list.transform;
		// Setting the parent keeps world scale, so the local scale is set back to 1 before UIGrid
		// lays the items out again.
		p.transform.localScale = new Vector3(1,1,1);
		list.GetComponent<UIGrid>().Reposition();
	}


	
	private int CalculateLevelNum()
	{
		string name = Application.loadedLevelName;
		char[] chars = new char[]{'_'};
		string[] splits = name.Split(chars);
		int ln = 0;
		if(splits.Length > 1)
		{
			ln = int.Parse(splits[1]);
		}
		return ln;
	}

	public int GetLevelScore()
	{
		
		// levelNum must be at least 1, since the score table is indexed with levelNum - 1.
		return SaveScript.levelScore[zone, levelNum-1];
	}
}
