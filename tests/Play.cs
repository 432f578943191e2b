using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from empty saved data and a seeded Random, and plays the example's scenes
// through the host's commands.
public abstract class Play
{
	protected Play()
	{
		PlayerPrefs.DeleteAll();
		Random.InitState(7);
		Time.timeScale = 1;
		Advertisement.result = ShowResult.Finished;
		Application.quitting = false;
		Application.targetFrameRate = 50;
	}

	protected static void Do(params string[] commands)
	{
		foreach (var command in commands)
			Host.Do(command);
	}

	protected static bool Shown(string name) => Host.Find(name) != null;
	protected static string Text(string name) => Host.Find(name).GetComponent<Text>().text;
	protected static int Pref(string key) => PlayerPrefs.GetInt(key);
	protected static void Set(string key, int value) => PlayerPrefs.SetInt(key, value);
	protected static string Scene => SceneManager.GetActiveScene().name;

	// Opens a level as the menu leaves it: the level's index and the three quests of the slots
	// (the menu's "Complete N quests", which play never advances, where none is given).
	protected static void Level(int level, params int[] quests)
	{
		Set("LoadLevel", level);
		for (int i = 0; i < 3; i++)
		{
			Set("Quest" + i, i < quests.Length ? quests[i] : 36);
			Set("QuestFinish" + i, 5);
			PlayerPrefs.SetString("QuestDesc" + i, "quest " + i);
		}
		Host.Open(level == 5 || level == 6 ? 2 : 1);
	}
}
