using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out chunk indices for LevelGen, either in order or at random, limited to the chunk range
/// of the current phase.
/// </summary>
public class InfiniGen : MonoBehaviour
{
	[HideInInspector]
	public int[] uniquePhases = new int[]{2};

	private LevelConverter converter;
	private int[] phases;
	private int[] chunks;

	private int lowerChunk; //lower bound of chunk range for current phase
    private int upperChunk;	//upper bound
	
	private int currChunkIndex; //index of current chunk in phase
	private int chunkSize; //size of current chunk

	private string genType = "seq";
	private int[] chunkRange = new int[2];
	[HideInInspector]
	public KeyValuePair<int, float> uniqueEnds = new KeyValuePair<int, float>();

	[HideInInspector]
	public bool seqFinished;
	[HideInInspector]
	public int phase;
	[HideInInspector]
	public int phaseChunkCount;


	void Awake()
	{
		converter = GameObject.FindGameObjectWithTag("EditorScript").GetComponent<LevelConverter>();
		phases = converter.phases;
		chunks = converter.chunks;
	}

	public void ChangePhase(int phase_num)
	{
		phase = phase_num;
		currChunkIndex = 0;//reset index of current chunk relative to phase
		// Resetting the index makes the next sequential pick start at the first chunk of the new
		// phase.
		chunkSize = 0; //set chunkSize to 0 so that a new chunk is picked from new chunk range
		phaseChunkCount = 0; //chunks played since start of current phase
		seqFinished = false;
		for(int i=0; i<uniquePhases.Length; i++)
		{
			if(uniquePhases[i] == phase_num)
			{ 
			}
		}
	}

	public void ChangePhase(int phase_num, string type)
	{
		ChangePhase(phase_num);
		Debug.Log("phaese: " + phase_num);
		genType = type;
	}

	public void SetGenType(string type)
	{
		genType = type;
	}

	public int PickChunk()
	{
		int chunk_num = -1;

		//find chunk range of current phase
		lowerChunk = phases[phase];
        // A phase's chunks run from its own start entry to one before the next phase's start; the
        // last phase runs to the end of chunks. For example, phases {0,3} with 5 chunks gives
        // phase 0 the range 0..2 and phase 1 the range 3..4.
        upperChunk = (phase < phases.Length-1) ? phases[phase+1] - 1 : chunks.Length-1;
        if(genType == "seq")
        {
        	//pick the next chunk in sequence within phase
	    	chunk_num = lowerChunk + currChunkIndex;
	    	// The index wraps at the range size, so a three-chunk range yields 0,1,2,0.
	    	// seqFinished turns true on the pick that returns the last chunk.
	    	currChunkIndex = (currChunkIndex + 1) % ((upperChunk-lowerChunk) + 1);
	    	if(currChunkIndex == 0)
	    	{
	    		seqFinished = true;
	    	}
	    	else
	    	{
	    		seqFinished = false;
	    	}
    	}
        else if(genType == "rand")
        {
        	//pick a random chunk within phase
	    	chunk_num = Random.Range(lowerChunk, upperChunk+1);
    	}
        // This counts every call, including one with an unknown genType, which returns -1.
        phaseChunkCount++;

		return chunk_num;
	}

	public int GetChunkSize()
	{
		return -1;
	}
}
