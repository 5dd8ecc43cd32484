/*
 * Keeps progress, options and alternate keys both in static fields and under named PlayerPrefs
 * keys. The Save methods set the fields and write the matching keys, then call PlayerPrefs.Save.
 * LoadProgress reads every key back into the fields. SaveInitialState resets all of them through
 * the same Save methods and then sets hasSave.
 */
using UnityEngine;

/// <summary>
/// The game's save: progress, options and alternate keys, kept in PlayerPrefs.
/// </summary>
public static class SaveScript {

	/// <summary>
	/// No act may exceed 10 levels, because levelScore holds 10 per act.
	/// </summary>
	public static int[] levelCount = {10, 10, 9, 8};	// levels per act
	public static int[] unlockCount = new int[4];		// levels open per act
	public static int[,] levelScore = new int[4, 10];	// best score per level: 0 none, 2 silver, 3 gold
	public static int currentZone;
	public static int flappyBestScore;
	public static bool kidBlood;
	public static bool audioEnabled;
	public static bool thugMode;
	public static KeyCode select;						// alternate keys; 0 when unbound
	public static KeyCode reset;
	public static KeyCode pause;
	public static KeyCode left;
	public static KeyCode right;

	// the save of a first start: act 1 level 1 open, blood off, audio on, thug off, no alternate keys
	public static void SaveInitialState () {
		// The arrays are replaced, not cleared, so any code still holding the old arrays will not
		// see the reset.
		unlockCount = new int[] {1, 0, 0, 0};
		currentZone = 0;
		levelScore = new int[4, 10];
		SaveProgress();
		flappyBestScore = 0;
		SaveFlappy();
		SaveOptions(false, true, false);
		// Casting 0 to KeyCode gives KeyCode.None, which stands for an unbound alternate key.
		SaveInputs((KeyCode)0, (KeyCode)0, (KeyCode)0, (KeyCode)0, (KeyCode)0);
		PlayerPrefs.SetInt("hasSave", 1);
		PlayerPrefs.Save();
	}

	public static void LoadProgress () {
		// Keys are built from the indexes, for example levelScore2_7 for act 3, level 8. A missing
		// key reads as PlayerPrefs' default 0, so before any save audioEnabled loads as false,
		// even though the first-start save sets it true.
		for(int zone = 0; zone < unlockCount.Length; zone++) {
			unlockCount[zone] = PlayerPrefs.GetInt("unlockCount" + zone);
			for(int level = 0; level < levelScore.GetLength(1); level++) {
				levelScore[zone, level] = PlayerPrefs.GetInt("levelScore" + zone + "_" + level);
			}
		}
		currentZone = PlayerPrefs.GetInt("currentZone");
		flappyBestScore = PlayerPrefs.GetInt("flappyBestScore");
		kidBlood = PlayerPrefs.GetInt("kidBlood") == 1;
		audioEnabled = PlayerPrefs.GetInt("audioEnabled") == 1;
		thugMode = PlayerPrefs.GetInt("thugMode") == 1;
		// Keys are stored as their int values and cast back here.
		select = (KeyCode)PlayerPrefs.GetInt("select");
		reset = (KeyCode)PlayerPrefs.GetInt("reset");
		pause = (KeyCode)PlayerPrefs.GetInt("pause");
		left = (KeyCode)PlayerPrefs.GetInt("left");
		right = (KeyCode)PlayerPrefs.GetInt("right");
	}

	public static void SaveProgress () {
		for(int zone = 0; zone < unlockCount.Length; zone++) {
			PlayerPrefs.SetInt("unlockCount" + zone, unlockCount[zone]);
			for(int level = 0; level < levelScore.GetLength(1); level++) {
				PlayerPrefs.SetInt("levelScore" + zone + "_" + level, levelScore[zone, level]);
			}
		}
		PlayerPrefs.SetInt("currentZone", currentZone);
		PlayerPrefs.Save();
	}

	public static void SaveFlappy () {
		PlayerPrefs.SetInt("flappyBestScore", flappyBestScore);
		PlayerPrefs.Save();
	}

	public static void SaveOptions (bool blood, bool audio, bool thug) {
		kidBlood = blood;
		audioEnabled = audio;
		thugMode = thug;
		PlayerPrefs.SetInt("kidBlood", blood ? 1 : 0);
		PlayerPrefs.SetInt("audioEnabled", audio ? 1 : 0);
		PlayerPrefs.SetInt("thugMode", thug ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void SaveInputs (KeyCode selectKey, KeyCode resetKey, KeyCode pauseKey, KeyCode leftKey, KeyCode rightKey) {
		select = selectKey;
		reset = resetKey;
		pause = pauseKey;
		left = leftKey;
		right = rightKey;
		PlayerPrefs.SetInt("select", (int)selectKey);
		PlayerPrefs.SetInt("reset", (int)resetKey);
		PlayerPrefs.SetInt("pause", (int)pauseKey);
		PlayerPrefs.SetInt("left", (int)leftKey);
		PlayerPrefs.SetInt("right", (int)rightKey);
		PlayerPrefs.Save();
	}
}
