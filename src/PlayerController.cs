using UnityEngine;

/// <summary>
/// Sits on the main camera: ends the level once and advances the three active quests that the
/// menu saved under Quest{i}, QuestDesc{i}, QuestFinish{i} and QuestCount{i}.
/// </summary>
public class PlayerController : MonoBehaviour 
{
	public CanvasController canvas;

	private bool end;
	private bool mine;
	private bool withoutVehicle;

	public void BreakJoint()
	{
		withoutVehicle = true;
	}

	public void Loose(GameObject man)
	{
		if (end)
			return;
		end = true;
		canvas.End (false);
	}

	public void ChangeChekpoint()
	{
		if (end)
			return;
		end = true;
		int level = PlayerPrefs.GetInt ("LoadLevel");
		int character = PlayerPrefs.GetInt ("Char");
		for (int i = 0; i < 3; i++) 
		{
			int id = PlayerPrefs.GetInt ("Quest" + i);
			if ((id < 15 && id % 5 == level) || (id >= 15 && id < 24 && (id - 15) % 3 == character) || (id >= 24 && id < 27)
				|| (id >= 47 && id < 50 && withoutVehicle) || (id == 50 && mine))
				AddCount (i);
			else if (id >= 39 && id < 44 && id - 39 == level)
			{
				// Each character counts once; the menu resets the count to 0 for a new quest.
				string chars = PlayerPrefs.GetInt ("QuestCount" + i) > 0 ? PlayerPrefs.GetString ("QuestChars" + i) : "";
				if (!chars.Contains (character.ToString ()))
				{
					PlayerPrefs.SetString ("QuestChars" + i, chars + character);
					AddCount (i);
				}
			}
		}
		canvas.End (true);
	}

	public void ChekMineQuest()
	{
		mine = true;
		ChekQuests (27, 29);
	}

	public void ChekHookedQuest()
	{
		ChekQuests (30, 32);
	}

	public void ChekForAvoidCannon()
	{
		ChekQuests (33, 35);
		ChekQuests (44, 46);
	}

	void ChekQuests(int first, int last)
	{
		for (int i = 0; i < 3; i++) 
		{
			int id = PlayerPrefs.GetInt ("Quest" + i);
			if (id >= first && id <= last)
				AddCount (i);
		}
	}

	void AddCount(int slot)
	{
		// A finished quest stays at its target until the menu pays it out.
		int count = PlayerPrefs.GetInt ("QuestCount" + slot);
		int finish = PlayerPrefs.GetInt ("QuestFinish" + slot);
		if (count >= finish)
			return;
		PlayerPrefs.SetInt ("QuestCount" + slot, count + 1);
		canvas.ShowQuestProgress (PlayerPrefs.GetString ("QuestDesc" + slot), count + 1, finish);
	}
}
