// The rules the levels rest on: Objectives' scores and unlocks, InfiniGen's chunk picks and
// LevelConverter's phases, chunks and counts, each on a level the player builds.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelRuleTests {

	// Starts the level on the save, gives it these counts and runs frames for Objectives (and a boss)
	// to judge.
	static Objectives Play (string level, string prefs, int common, int vip, int breaks) {
		Game.Start(level, prefs);
		Objectives goals = Game.Find<Objectives>("CrossLevelObjects");
		goals.commonKills = common;
		goals.vipKills = vip;
		goals.breakKills = breaks;
		Game.Run("frames 2");
		return goals;
	}

	static LevelConverter Converter () {
		return GameObject.FindGameObjectWithTag("EditorScript").GetComponent<LevelConverter>();
	}

	static InfiniGen Gen () {
		return GameObject.FindGameObjectWithTag("EditorScript").GetComponent<InfiniGen>();
	}

	// The level's markers as the editor keeps them, in order.
	static List<GameObject> Markers () {
		List<GameObject> list = new List<GameObject>();
		foreach (Transform t in Converter().levelContainer.transform.Find("Markers")) {
			list.Add(t.gameObject);
		}
		return list;
	}

	[Fact]
	public void MetQuotasGiveSilverAndOnlyTheNewestLevelUnlocksTheNext () {
		string prefs = Game.SaveWith(("unlockCount0", 5));
		Objectives goals = Play("Act1_3", prefs, 2, 1, 1);
		Assert.True(goals.met);
		Assert.False(goals.maxed);
		Assert.Equal(2, goals.currentScore);
		Assert.Equal(2, PlayerPrefs.GetInt("levelScore0_2"));
		Assert.Equal(5, PlayerPrefs.GetInt("unlockCount0"));

		Play("Act1_5", prefs, 2, 1, 1);
		Assert.Equal(6, PlayerPrefs.GetInt("unlockCount0"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelScore0_4"));
		Assert.Equal(0, PlayerPrefs.GetInt("unlockCount1"));
	}

	[Fact]
	public void MaxCountsGiveGoldThatALaterSilverRunKeeps () {
		string prefs = Game.SaveWith();
		// the level holds 4 common, 2 vip and 3 breakables
		Objectives goals = Play("Act1_1", prefs, 4, 2, 3);
		Assert.True(goals.maxed);
		Assert.Equal(3, goals.currentScore);
		Assert.Equal(3, PlayerPrefs.GetInt("levelScore0_0"));

		goals = Play("Act1_1", prefs, 3, 1, 1);
		Assert.True(goals.met);
		Assert.False(goals.maxed);
		Assert.Equal(3, goals.bestScore);
		Assert.Equal(3, PlayerPrefs.GetInt("levelScore0_0"));
		Assert.Equal(3, SaveScript.levelScore[0, 0]);
	}

	[Fact]
	public void LastLevelOfAnActOpensTheNextActOnce () {
		string prefs = Game.SaveWith();
		Play("Act1_10", prefs, 20, 0, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("unlockCount1"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentZone"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockCount0"));

		// already open further: neither the act's unlocks nor the current act move
		prefs = Game.SaveWith(("unlockCount1", 4), ("currentZone", 1));
		Play("Act1_10", prefs, 20, 0, 3);
		Assert.Equal(4, PlayerPrefs.GetInt("unlockCount1"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentZone"));

		// the last act has no next one
		prefs = Game.SaveWith(("unlockCount3", 8), ("currentZone", 3));
		Play("Act4_8", prefs, 0, 1, 2);
		Assert.Equal(3, PlayerPrefs.GetInt("levelScore3_7"));
		Assert.Equal(8, PlayerPrefs.GetInt("unlockCount3"));
		Assert.Equal(3, PlayerPrefs.GetInt("currentZone"));
	}

	[Fact]
	public void FlappyLevelKeepsItsBestKillCountAsTheQuota () {
		string prefs = Game.SaveWith(("flappyBestScore", 5));
		Objectives goals = Play("Leaderboard Level", prefs, 3, 0, 0);
		Assert.Equal(5, goals.commonQuota);
		Assert.Equal(5, PlayerPrefs.GetInt("flappyBestScore"));
		Assert.False(goals.met);

		goals.commonKills = 7;
		Game.Run("frames 1");
		Assert.Equal(7, PlayerPrefs.GetInt("flappyBestScore"));
		Assert.True(goals.met);
		// no level score for a flappy run
		Assert.Equal(0, PlayerPrefs.GetInt("levelScore0_0"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockCount0"));
	}

	[Fact]
	public void RandomPicksStayInTheChunkRangeOfTheirPhase () {
		// Tony's phases start at chunks 0, 1, 3, 4, 6, 7, 8 of 9
		Game.Start("Act1_10");
		EngineHost.Seed(11);
		InfiniGen gen = Gen();
		int[][] ranges = { new[] { 0, 0 }, new[] { 1, 2 }, new[] { 3, 3 }, new[] { 4, 5 }, new[] { 6, 6 }, new[] { 7, 7 }, new[] { 8, 8 } };
		for (int phase = 0; phase < ranges.Length; phase++) {
			gen.ChangePhase(phase, "rand");
			HashSet<int> seen = new HashSet<int>();
			for (int i = 0; i < 40; i++) {
				seen.Add(gen.PickChunk());
			}
			for (int c = ranges[phase][0]; c <= ranges[phase][1]; c++) {
				Assert.Contains(c, seen);
			}
			Assert.Equal(ranges[phase][1] - ranges[phase][0] + 1, seen.Count);
			Assert.Equal(40, gen.phaseChunkCount);
		}
	}

	[Fact]
	public void SequencePicksRunThroughThePhaseThenWrap () {
		Game.Start("Act1_10");
		InfiniGen gen = Gen();
		gen.ChangePhase(3, "seq");
		Assert.Equal(4, gen.PickChunk());
		Assert.False(gen.seqFinished);
		Assert.Equal(5, gen.PickChunk());
		Assert.True(gen.seqFinished);
		Assert.Equal(4, gen.PickChunk());
		Assert.False(gen.seqFinished);

		// a new phase starts from its own first chunk; a one-chunk phase finishes on every pick
		gen.ChangePhase(2);
		Assert.Equal(3, gen.PickChunk());
		Assert.True(gen.seqFinished);
		Assert.Equal(3, gen.PickChunk());
		Assert.Equal(2, gen.phaseChunkCount);
	}

	[Fact]
	public void ConversionMakesOnePhasePerPhaseMarkerAndSizesChunksToTheNextStart () {
		Game.Start("Act1_10");
		LevelConverter lc = Converter();
		Assert.Equal(9, lc.sects.Length);
		Assert.Equal(new[] { 0, 1, 3, 4, 6, 7, 8 }, lc.phases);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }, lc.chunks);
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 }, lc.chunkSizes);

		// without the chunk marker of section 2 and the phase marker of section 8, chunk 1 spans
		// two sections and the last chunk runs to the end of the level
		Game.Run("unconvert");
		List<GameObject> markers = Markers();
		Assert.Equal("ChunkMarker", markers[2].name);
		Assert.Equal("PhaseMarker", markers[8].name);
		Object.DestroyImmediate(markers[2]);
		Object.DestroyImmediate(markers[8]);
		// a chunk marker in phase 1's section starts no chunk of its own and loses no phase
		GameObject extra = new GameObject("ChunkMarker");
		extra.transform.parent = markers[0].transform.parent;
		extra.transform.position = new Vector3(0, 0, 60);
		Game.Run("convert");
		Assert.Equal(9, lc.sects.Length);
		Assert.Equal(new[] { 0, 1, 3, 4, 5, 6, 7 }, lc.chunks);
		Assert.Equal(new[] { 1, 2, 1, 1, 1, 1, 2 }, lc.chunkSizes);
		Assert.Equal(new[] { 0, 1, 2, 3, 5, 6 }, lc.phases);
		Assert.False(GameObject.Find("EndTrigger"));
	}

	[Fact]
	public void ConversionPointsEachOfTwentyOneTrippersAtTheConvertedTargets () {
		Game.Start("Act1_1");
		Game.Run("unconvert");
		LevelConverter lc = Converter();
		GameObject tripper = lc.levelContainer.transform.Find("MovingObstacles/Tripper").gameObject;
		for (int i = 0; i < 20; i++) {
			((GameObject)Object.Instantiate(tripper)).transform.parent = tripper.transform.parent;
		}
		Game.Run("convert");
		Assert.False(lc.levelContainer.activeSelf);
		// the trippers (z 240) land in section 4, their motors (z 270-280) in section 5
		int count = 0;
		foreach (Transform t in lc.sects[4].transform) {
			Tripper trip = t.GetComponent<Tripper>();
			if (trip != null) {
				count++;
				Assert.All(trip.targets, target => Assert.Equal(lc.sects[5].transform, target.transform.parent));
			}
		}
		Assert.Equal(21, count);
	}

	[Fact]
	public void ConversionCountsTheFixedLevelsSectionsAndObjectivesAfresh () {
		Game.Start("Act1_1");
		Objectives goals = Game.Find<Objectives>("CrossLevelObjects");
		LevelConverter lc = Converter();
		// 400 long: 8 sections and 3 spare; peds and bombs are not objectives
		Assert.Equal(11, lc.sects.Length);
		Assert.Equal(4, goals.commonCount);
		Assert.Equal(2, goals.vipCount);
		Assert.Equal(3, goals.breakCount);

		// a vip carried on a moving obstacle still counts, and a second conversion does not add up
		Game.Run("unconvert");
		Transform level = lc.levelContainer.transform;
		Transform vip = null;
		foreach (Transform t in level.Find("Objectives")) {
			Person p = t.GetComponent<Person>();
			if (p != null && p.role == "vip") {
				vip = t;
			}
		}
		vip.parent = level.Find("MovingObstacles/SliderMotor/MovingContainer");
		Game.Run("convert");
		Assert.Equal(11, lc.sects.Length);
		Assert.Equal(4, goals.commonCount);
		Assert.Equal(2, goals.vipCount);
		Assert.Equal(3, goals.breakCount);
	}
}
