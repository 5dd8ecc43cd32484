using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps a fixed number of sections active ahead of the player. It either reveals prebuilt sections
/// or instantiates chunks from InfiniGen and hides the ones left behind.
/// </summary>
public class LevelGen : MonoBehaviour 
{
	public GameObject[] sects;     //the sections of level
	public GameObject[] enclosures; //the enclosures of the level

	private FirstPersonController fpc; //player script
	private GameObject[] levelSections; //PUT SECTIONS IN NUMERICAL ORDER
	private int sspacing = 150;
	private int espacing = 50;
	private int sectionIndex; //index of current section player is on
	private int enclosureIndex; //index of current enclosure player is on
	private int keepCount = 3; //number of sections to "keep in front" at a time
	private bool isDestroying; //whether currently removing a section
	private float destroyCount; //count for destroying sections over time
	private LevelConverter converter;
	private int backCount;
	private InfiniGen infiniGen;
	private Queue<GameObject> queue = new Queue<GameObject>();
	private Queue<GameObject> destroyQueue = new Queue<GameObject>();
	private Queue<bool> uniqueQueue = new Queue<bool>(); //is current section from intro phase sequence (plays first)

	private int[] phases;
	private int[] chunks;
	private int[] chunkSizes;

	[HideInInspector]
	public bool isConverted; //if level data came from a .lct file
	



	private void Start () 
	{
		GameObject[] o = GameObject.FindGameObjectsWithTag("Obstacle");

		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		converter = GameObject.FindGameObjectWithTag("EditorScript").GetComponent<LevelConverter>();
		infiniGen = GameObject.FindGameObjectWithTag("EditorScript").GetComponent<InfiniGen>();
		sects = converter.sects;
		sspacing = converter.sspacing;
		backCount = converter.backCount;
		keepCount = converter.keepCount;
		enclosures = converter.enclosures;
		espacing = converter.espacing;

		if(isConverted)
		{
			if(converter.infiniGen)
			{
				phases = converter.phases;
				chunks = converter.chunks;
				chunkSizes = converter.chunkSizes;
				PrepInfiniGen();
			}
			else
			{
				HideSections();
			}
		}
	}


	
	private void Update () 
	{
		if(!fpc.IsDead())
		{
			if(isConverted)
			{
				if(isDestroying)
				{
					destroyCount += Time.deltaTime;
				}

				// The destroy waits half a second of unpaused, alive time after the trigger.
				if(isDestroying && destroyCount >= .5f)
				{
					if(converter.infiniGen)
					{
						Destroy(destroyQueue.Dequeue());
						uniqueQueue.Dequeue();
					}
					else
					{
						// This removes the section backCount+1 behind the current one. sectionIndex has
						// already been incremented since isDestroying was set.
						Destroy(sects[sectionIndex-backCount-1]);
					}
					isDestroying = false;
					destroyCount = 0;
				}

				// This fires once the player is a third of the way into the next section. With
				// sspacing 150 and sectionIndex 0, that is z > 150 + 50 = 200.
				if(fpc.rigidbody.position.z > ((sectionIndex+1)*sspacing) + sspacing/3) //called 1/3 into next section
				{
					if(converter.infiniGen)
					{
						DequeueSection(sectionIndex);
					}
					else
					{
						ShowSection();
					}
					sectionIndex++;
				}

				if(fpc.rigidbody.position.z > ((enclosureIndex+1)*espacing) + espacing/3)
				{

					//Show current enclosure and hide old one
					if(converter.infiniGen)
					{
						// In infinite mode this returns from Update entirely, so enclosures never
						// advance.
						return;
					}
					else
					{
						ShowEnclosure();
					}
					enclosureIndex++;
				}
			}
		}
	}

	private void ShowSection()
	{
		Vector3 v = new Vector3(0,0, sspacing + sectionIndex + (keepCount-1)*sspacing);

		if(sectionIndex >= backCount)
		{
			isDestroying = true;
		}

		if(sectionIndex+keepCount < sects.Length)
		{
			sects[sectionIndex+keepCount].SetActive(true);
		}
	}

	/// <summary>
	/// Each call takes one queued section, places it keepCount sections ahead of ind, and queues it
	/// for later destruction. If the queue is empty, a whole new chunk is picked first.
	/// </summary>
	private void DequeueSection(int ind)
	{
		if(ind >= backCount)
		{
			isDestroying = true;
		}

		//dequeue and position a section
		if(queue.Count == 0)
		{
			int chunk = infiniGen.PickChunk();
			EnqueueChunk(chunk);
		}
		if(queue.Count > 0)
		{
			GameObject g = queue.Dequeue();
			destroyQueue.Enqueue(g);
			// For example, ind 2 and keepCount 3 put the section at z = 5*sspacing.
			Vector3 v = new Vector3(0,0, (ind + keepCount)*sspacing);
			g.transform.position = v;
			g.SetActive(true);
		}
	}

	private void ShowEnclosure()
	{
		Vector3 v = new Vector3(0,0, espacing + enclosureIndex + (keepCount-1)*espacing);

		if(enclosureIndex >= backCount)
		{
			Destroy(enclosures[enclosureIndex-backCount]);
		}

		if(enclosureIndex+keepCount < enclosures.Length)
		{
			enclosures[enclosureIndex+keepCount].SetActive(true);
		}
	}

	private void HideSections()
	{
		// Only the first keepCount sections start visible; ShowSection reveals the rest one at a
		// time.
		for(int i=keepCount; i<sects.Length; i++)
		{
			sects[i].SetActive(false);
		}
	}

	private void PrepInfiniGen()
	{
		//queue first keepCount sections and play them
		int count = keepCount;
		// The loop subtracts chunk sizes, so it can queue more than keepCount sections. The extra
		// sections stay queued for later calls.
		while(count>0)
		{
			int c = infiniGen.PickChunk();
			EnqueueChunk(c);
			count -= converter.chunkSizes[c];
		}
		for(int i=0; i<keepCount; i++)
		{
			// A negative ind places the first keepCount sections at z = 0, sspacing and so on. It
			// also keeps ind below backCount, so nothing is marked for destruction yet.
			DequeueSection(i-keepCount);
		}
	}

	private void EnqueueChunk(int chunk_num)
	{
		// A chunk covers chunkSizes[chunk_num] consecutive entries of sects, starting at
		// chunks[chunk_num]. Each copy is created inactive.
		for(int i=0; i<chunkSizes[chunk_num]; i++)
		{
			GameObject copy = (GameObject) Instantiate(sects[chunks[chunk_num] + i]);
			copy.SetActive(false);
			queue.Enqueue(copy);
			uniqueQueue.Enqueue(true);
		}
	}

	/// <summary>
	/// Rebuilds sects so that index i holds the object named "LevelSection"+i. A slot stays null
	/// when no object has that name.
	/// </summary>
	private void SortSections()
	{
		sects = new GameObject[levelSections.Length];
		for(int i=0; i<levelSections.Length; i++)
		{
			for(int j=0; j<levelSections.Length; j++)
			{
				GameObject o = levelSections[j];
				if(o.name.Equals("LevelSection" + i))
				{
					sects[i] = o;
					break;
				}
			}
		}
	}

	IEnumerator LoadOverTime(float time_span)
	{
		yield return null;
	}
}
