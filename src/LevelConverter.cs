/*
 * Splits an authored level into sections by distance. ConvertLevel copies each child of
 * levelContainer's named groups into a LevelSection chosen by its z position, then hides the
 * source container. For fixed levels it then counts objectives; for infiniGen levels it builds
 * phase and chunk tables from markers. Trippers are cloned before any section is filled, so their
 * target lists can be pointed at the copies as those copies are made. RemoveConvertedLevel
 * destroys the converted tree and shows the source again. CreateEnclosure builds evenly spaced
 * enclosures, and in infiniGen mode it relies on sects from an earlier ConvertLevel.
 */
using UnityEngine;

public class LevelConverter : MonoBehaviour {
	public int backCount;
	public GameObject levelContainer;
	public int sspacing = 50;
	public int keepCount = 4;
	public GameObject enclosurePrefab;
	public int espacing = 50;
	public bool infiniGen;
	public GameObject[] chunkEnclosures;

	[HideInInspector]
	public GameObject[] sects;
	[HideInInspector]
	public GameObject[] enclosures;
	[HideInInspector]
	public int commonCount;
	[HideInInspector]
	public int vipCount;
	
	GameObject finalContainer;
	GameObject enclosureContainer;
	Objectives levelObjectives;
	LevelGen levelGen;

	public int[] phases;
	public int[] chunks;
	public int[] chunkSizes;

	int phaseIndex;
	int chunkIndex;
	public GameObject endTrigger;

	GameObject[] realTrippers;
	GameObject[] trippers;
	int[] targetInd;
	GameObject[,] tripperTargets;
	int tripInd;

	public void ConvertLevel()
	{
		Tripper[] trip = FindObjectsOfType<Tripper>();
		realTrippers = new GameObject[trip.Length];
		trippers = new GameObject[trip.Length];
		for (int i = 0; i < trip.Length; i++)
		{
			realTrippers[i] = trip[i].gameObject;
			// SegmentByDistance later places this clone instead of instantiating the tripper
			// again, matching it through realTrippers.
			trippers[i] = (GameObject)Instantiate (realTrippers[i]);
		}
		// Each row belongs to one tripper and holds up to 20 target entries. These entries are
		// compared against each source child as it is copied.
		tripperTargets = new GameObject[trippers.Length, 20];
		for (int i = 0; i < trippers.Length; i++)
		{
			Tripper tripper = trippers[i].GetComponent<Tripper>();
			for (int j = 0; j < tripper.targets.Length; j++)
			{
				tripperTargets[i, j] = tripper.targets[j];
			}
		}

		// targetInd[i] is the next slot to overwrite in tripper i's targets array.
		targetInd = new int[trippers.Length];
		for (int i = 0; i < targetInd.Length; i++)
		{
			targetInd[i] = 0;
		}

		levelObjectives = GameObject.FindGameObjectWithTag ("CrossLevelObjects").
				GetComponent<Objectives>();
		levelGen = GetComponent<LevelGen>();

		finalContainer = new GameObject ("ConvertedContainer");

		if(endTrigger == null)
		{
			endTrigger = GameObject.Find("EndTrigger");
		}
		float endDist = endTrigger.transform.position.z;

		if(infiniGen)
		{
			// With EndTrigger at z 1000 and spacing 50 this gives 20 sections, or 23 for a fixed
			// level.
			sects = new GameObject[(int)(endDist / sspacing)];
		} else {
			sects = new GameObject[(int)(endDist / sspacing) + 3];
		}

		for(int i = 0; i < sects.Length; i++)
		{
			sects[i] = new GameObject("LevelSection" + i);
			sects[i].transform.position = new Vector3(0, 0, i * sspacing);
			sects[i].transform.parent = finalContainer.transform;
			sects[i].tag = "LevelSection";

			//Deactivate sections
			if(i >= keepCount || infiniGen)
			{
				sects[i].SetActive(false);
			}
		}

		GameObject obstacles = levelContainer.transform.Find("Obstacles").gameObject;
		SegmentByDistance(obstacles);
		GameObject powers = levelContainer.transform.Find("Powers").gameObject;
		SegmentByDistance(powers);
		GameObject objectives = levelContainer.transform.Find("Objectives").gameObject;
		SegmentByDistance(objectives);
		GameObject wallstuff = levelContainer.transform.Find("WallStuff").gameObject;
		SegmentByDistance(wallstuff);
		GameObject visuals = levelContainer.transform.Find("OtherVisuals").gameObject;
		SegmentByDistance(visuals);
		GameObject movingObstacles = levelContainer.transform.Find ("MovingObstacles").
				gameObject;
		SegmentByDistance(movingObstacles);

		// Under infiniGen, the Enclosures and Markers groups may be absent; otherwise Enclosures
		// must exist.
		if(infiniGen)
		{
			Transform encT = levelContainer.transform.Find ("Enclosures");
			if(encT != null)
			{
				SegmentByDistance (encT.gameObject);
			}
			Transform markT = levelContainer.transform.Find ("Markers");
			if(markT != null)
			{
				GameObject markers = markT.gameObject;
				SegmentPhases(markers);
			}
			GameObject.Find("EndTrigger").SetActive (false);
		} else {
			GameObject enclosures = levelContainer.transform.Find("Enclosures").gameObject;
			SegmentByDistance(enclosures);
		}

		//If this is an infiniGen level you should not need to count objectives.
		if(!infiniGen)
		{
			//Count objectives for the level pass
			levelObjectives.commonCount = 0;
			levelObjectives.vipCount = 0;
			levelObjectives.breakCount = 0;

			CountObjectives(objectives);
			CountObjectives(movingObstacles);
		}

		// The source stays in the scene but inactive, which RemoveConvertedLevel undoes, and
		// isConverted records the state on LevelGen.
		levelContainer.SetActive(false);
		levelGen.isConverted = true;
	}

	public void RemoveConvertedLevel()
	{
		levelGen = GetComponent<LevelGen>();

		DestroyImmediate(GameObject.Find("ConvertedContainer"));
		
		levelContainer.SetActive(true);
		levelGen.isConverted = false;

		if(endTrigger == null)
		{
			endTrigger = GameObject.Find("EndTrigger");
		}
		endTrigger.SetActive(true);
	}

	public void CreateEnclosure()
	{
		enclosureContainer = GameObject.Find("EnclosureContainer");
		if(enclosureContainer != null)
		{
			DestroyImmediate(enclosureContainer);
		}
		enclosureContainer = new GameObject("EnclosureContainer");

		if(infiniGen)
		{
			// Only an empty array sized to the sections is made here, so sects must already be set
			// by ConvertLevel.
			enclosures = new GameObject[sects.Length];
		} else {
			float endDist = GameObject.Find("EndTrigger").transform.position.z;
			enclosures = new GameObject[(int)(endDist / espacing) + 3];

			for(int i = 0; i < enclosures.Length; i++)
			{
				// Enclosure i is centred at espacing * (i + 0.5), so with 50 the first two sit at
				// z 25 and 75.
				enclosures[i] = (GameObject)Instantiate(enclosurePrefab,
					                                     new Vector3(0, 0,
					                                             espacing * (i + 0.5f)),
					                                     Quaternion.identity);
				enclosures[i].transform.parent = enclosureContainer.transform;
				enclosures[i].name = "Enclosure" + i;

				//Deactivate enclosures
				if(i >= keepCount)
				{
					enclosures[i].SetActive(false);
				}
			}
		}
	}

	void SegmentByDistance(GameObject container)
	{
		foreach(Transform obj in container.transform)
		{
			Vector3 pos = obj.position;
			// z 120 with spacing 50 lands in section 2; the cast truncates, so z 49.9 still gives
			// section 0.
			int sectionInd = (int)(pos.z / sspacing);
			GameObject instance = null;

			Tripper tripper = obj.GetComponent<Tripper>();
			if(tripper != null)
			{
				for(int i = 0; i < realTrippers.Length; i++)
				{
					if(realTrippers[i].Equals(tripper.gameObject))
					{
						instance = trippers[i];
					}
				}
			} else {
				instance = (GameObject)Instantiate(obj.gameObject);
			}
			// The source child stays in levelContainer; only the copy, or the tripper's clone,
			// moves into the section.
			instance.transform.parent =  sects[sectionInd].transform;

			if(instance.tag == "Obstacle")
			{
				instance.AddComponent<Obstacle>();
			}

			// Each tripper whose target row lists this source child gets the copy written into its
			// clone's next targets slot. Targets therefore end up in the order their sources are
			// copied.
			for(int i = 0; i < tripperTargets.GetLength(0); i++)
			{
				if(trippers[i] != null)
				{
					for(int j = 0; j < tripperTargets.GetLength(1); j++)
					{
						if(tripperTargets[i,j] != null &&
						   tripperTargets[i,j].Equals(obj.gameObject))
						{
							trippers[i].GetComponent<Tripper>().targets[targetInd[i]] = instance;
							targetInd[i]++;
						}
					}
				} else {
					// A null clone ends the scan over the remaining trippers.
					break;
				}
			}
		}
	}

	void SegmentPhases(GameObject container)
	{
		// Each slot holds 0 for no marker, 1 for a phase marker and 2 for a chunk marker.
		int[] markerArr = new int[sects.Length];
		int phaseCount = 0;
		int chunkCount = 0;
		foreach(Transform obj in container.transform)
		{
			Vector3 pos = obj.position;
			// One marker counts per section; a phase marker outranks a chunk marker there.
			int sectionInd = (int)(pos.z / sspacing);

			Debug.Log ("looping: " + sectionInd);
			if(obj.name == "PhaseMarker" && markerArr[sectionInd] != 1)
			{
				if(markerArr[sectionInd] == 0)
				{
					// A phase marker in a section already counted as a chunk upgrades that section
					// without counting a second chunk.
					chunkCount++;
				}
				markerArr[sectionInd] = 1;
				phaseCount++;
			} else if (obj.name == "ChunkMarker" && markerArr[sectionInd] == 0)
			{
				// A phase marker also starts a chunk, so chunkCount counts both kinds.
				markerArr[sectionInd] = 2;
				chunkCount++;
			}
		}

		Debug.Log(chunkCount + " | " + phaseCount);

		phases = new int[phaseCount];
		chunks = new int[chunkCount];
		chunkSizes = new int[chunkCount];
		phaseIndex = 0;
		chunkIndex = 0;

		for(int i = 0; i < phases.Length; i++)
		{
			phases[i] = -1;
		}
		for(int i = 0; i < chunks.Length; i++)
		{
			chunks[i] = -1;
		}
		for(int i = 0; i < chunkSizes.Length; i++)
		{
			chunkSizes[i] = -1;
		}
		// markerArr [1, 0, 2, 1, 0] gives chunks [0, 2, 3] as starting sections and phases [0, 2]
		// as the chunk index where each phase starts.
		for(int i = 0; i < markerArr.Length; i++)
		{
			int marker = markerArr[i];
			if(marker == 1)
			{
				chunks[chunkIndex] = i;
				phases[phaseIndex] = chunkIndex;
				Debug.Log ("PhaseMarker: " + chunkIndex + "=" + chunks[chunkIndex] + "|" + phaseIndex + "=" +
				          	phases[phaseIndex]);
				chunkIndex++;
				phaseIndex++;
			} else if (marker == 2)
			{
				chunks[chunkIndex] = i;
				Debug.Log (chunkIndex + " | " + phaseIndex);
				Debug.Log("ChunkMarker: " + chunkIndex + "=" + chunks[chunkIndex] + "|" + phaseIndex + "=" +
				          (phaseIndex > 0 ? phases[phaseIndex-1] : -1));
				chunkIndex++;
			}
		}

		// Each chunk size is the section gap to the next chunk start, and the last chunk runs to
		// the end, so that example gives [2, 1, 2]. The last step needs at least one marker.
		for(int i = 0; i < chunks.Length - 1; i++)
		{
			chunkSizes[i] = chunks[i+1] - chunks[i];
		}
		int indF = chunks.Length;
		Debug.Log ("final chunk length: " + sects.Length + " | " +
		           chunks[indF-1] + " (( " + (indF - 1) + "");
		chunkSizes[indF-1] = sects.Length - chunks[indF-1];
	}

	/// <summary>
	/// Direct children count by Person role, compared case-insensitively, or as breakable
	/// Objectives. Any other child is searched recursively, while a Person with another role is
	/// skipped along with its children.
	/// </summary>
	void CountObjectives(GameObject container)
	{
		foreach(Transform child in container.transform)
		{
			Person person = child.GetComponent<Person>();
			Objective obj = child.GetComponent<Objective>();
			ObjectMotor motor = child.GetComponent<ObjectMotor>();

			if(person != null)
			{
				if(person.role.ToLower().Equals("common"))
				{
					levelObjectives.commonCount++;
				} else if(person.role.ToLower().Equals("vip"))
				{
					levelObjectives.vipCount++;
				}
			} else if(obj != null && obj.type == "breakable")
			{
				levelObjectives.breakCount++;
			}else
			{
				AddRecursiveObjectives(child);
			}
		}
	}

	/// <summary>
	/// Unlike CountObjectives, this counts the node and then always descends into its children, so
	/// objectives nested under a counted one are also counted.
	/// </summary>
	void AddRecursiveObjectives(Transform t)
	{
		Person person = t.GetComponent<Person>();
		Objective obj = t.GetComponent<Objective>();
		if(person != null)
		{
			if(person.role.ToLower().Equals("common"))
			{
				levelObjectives.commonCount++;
			} else if(person.role.ToLower().Equals("vip"))
			{
				levelObjectives.vipCount++;
			}
		} else if(obj != null)
		{
			if(obj.type == "breakable")
			{
				levelObjectives.breakCount++;
			}
		}
			
		foreach(Transform child in t)
		{
			if(child != null)
			{
				AddRecursiveObjectives(child);
			}
		}
	}
}
