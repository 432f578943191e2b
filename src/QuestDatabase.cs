/*
 * Builds a fixed catalogue of quests, keeps three of them active in saved player preferences, and
 * adds a quest's price to the saved coins once its saved count reaches its finishCount. Awake
 * fills the catalogue, then Start restores or draws the active quests and redraws the UI slots;
 * the order matters because the slots read catalogue entries by saved index. Progress lives in
 * keys suffixed with the slot number: Quest holds the catalogue index, QuestCount the progress,
 * and QuestDesc and QuestFinish copies of the entry's description and finishCount. A finished
 * rewarded ad swaps one slot for a fresh random quest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestDatabase : MonoBehaviour
{
    /// <summary>
    /// Must hold at least five names, and characterNames at least three, because Awake indexes up
    /// to levelNames[4] and characterNames[2]; fewer throws IndexOutOfRangeException before any
    /// quest exists.
    /// </summary>
    public string[] levelNames;
    public string[] characterNames;
    public MenuController mcontroller;
    /// <summary>
    /// Catalogue built in Awake; each entry's position equals its id argument (0 to 50), so a saved
    /// index in Quest{slot} both selects and identifies the quest.
    /// </summary>
    public List<Quest> Quests = new List<Quest>();
    /// <summary>
    /// Active quests, one per slot position 0 to 2; entries are references into Quests, so setting
    /// currCount here changes the catalogue entry too.
    /// </summary>
    public List<Quest> currQuests = new List<Quest>();
    /// <summary>
    /// UI slots refreshed by ChekQuests; slot i shows the quest saved under Quest{i}.
    /// </summary>
    public QuestSlot[] slots;

    /// <summary>
    /// Slot position remembered between ShowRewardedAd and the ad callback that replaces its quest.
    /// </summary>
    int replaceId;

    void Awake()
    {
        // Descriptions are joined once here, so changing levelNames or characterNames later does
        // not update them.
        Quests.Add(new Quest(string.Empty,0 , "Complete the level " + levelNames[0] + " 2 times.",2,0,20));
        Quests.Add(new Quest(string.Empty, 1, "Complete the level " + levelNames[1] + " 2 times.", 2, 0, 20));
        Quests.Add(new Quest(string.Empty, 2, "Complete the level " + levelNames[2] + " 2 times.", 2, 0, 20));
        Quests.Add(new Quest(string.Empty, 3, "Complete the level " + levelNames[3] + " 2 times.", 2, 0, 20));
        Quests.Add(new Quest(string.Empty, 4, "Complete the level " + levelNames[4] + " 2 times.", 2, 0, 20));
        Quests.Add(new Quest(string.Empty, 5, "Complete the level " + levelNames[0] + " 3 times.", 3, 0, 30));
        Quests.Add(new Quest(string.Empty, 6, "Complete the level " + levelNames[1] + " 3 times.", 3, 0, 30));
        Quests.Add(new Quest(string.Empty, 7, "Complete the level " + levelNames[2] + " 3 times.", 3, 0, 30));
        Quests.Add(new Quest(string.Empty, 8, "Complete the level " + levelNames[3] + " 3 times.", 3, 0, 30));
        Quests.Add(new Quest(string.Empty, 9, "Complete the level " + levelNames[4] + " 3 times.", 3, 0, 30));
        Quests.Add(new Quest(string.Empty, 10, "Complete the level " + levelNames[0] + " 5 times.", 5, 0, 50));
        Quests.Add(new Quest(string.Empty, 11, "Complete the level " + levelNames[1] + " 5 times.", 5, 0, 50));
        Quests.Add(new Quest(string.Empty, 12, "Complete the level " + levelNames[2] + " 5 times.", 5, 0, 50));
        Quests.Add(new Quest(string.Empty, 13, "Complete the level " + levelNames[3] + " 5 times.", 5, 0, 50));
        Quests.Add(new Quest(string.Empty, 14, "Complete the level " + levelNames[4] + " 5 times.", 5, 0, 50));
        // Ids 15 to 23 name characterNames[0] to [2]; ids 39 to 43 go through the five levels once
        // more.
        Quests.Add(new Quest(string.Empty, 15, "Complete 3 levels playing for character " + characterNames[0], 3, 0, 30));
        Quests.Add(new Quest(string.Empty, 16, "Complete 3 levels playing for character " + characterNames[1], 3, 0, 30));
        Quests.Add(new Quest(string.Empty, 17, "Complete 3 levels playing for character " + characterNames[2], 3, 0, 30));
        Quests.Add(new Quest(string.Empty, 18, "Complete 5 levels playing for character " + characterNames[0], 5, 0, 50));
        Quests.Add(new Quest(string.Empty, 19, "Complete 5 levels playing for character " + characterNames[1], 5, 0, 50));
        Quests.Add(new Quest(string.Empty, 20, "Complete 5 levels playing for character " + characterNames[2], 5, 0, 50));
        Quests.Add(new Quest(string.Empty, 21, "Complete 7 levels playing for character " + characterNames[0], 7, 0, 30));
        Quests.Add(new Quest(string.Empty, 22, "Complete 7 levels playing for character " + characterNames[1], 7, 0, 30));
        Quests.Add(new Quest(string.Empty, 23, "Complete 7 levels playing for character " + characterNames[2], 7, 0, 30));
        Quests.Add(new Quest(string.Empty, 24, "Complete 5 levels.", 5, 0, 50));
        Quests.Add(new Quest(string.Empty, 25, "Complete 10 levels.", 10, 0, 70));
        Quests.Add(new Quest(string.Empty, 26, "Complete 15 levels.", 15, 0, 100));
        Quests.Add(new Quest(string.Empty, 27, "Blow up on mines 5.", 5, 0, 30));
        Quests.Add(new Quest(string.Empty, 28, "Blow up on mines 10.", 10, 0, 50));
        Quests.Add(new Quest(string.Empty, 29, "Blow up on mines 15.", 15, 0, 70));
        Quests.Add(new Quest(string.Empty, 30, "Get hooked 5 times.", 5, 0, 30));
        Quests.Add(new Quest(string.Empty, 31, "Get hooked 10 times.", 10, 0, 50));
        Quests.Add(new Quest(string.Empty, 32, "Get hooked 15 times.", 15, 0, 70));
        Quests.Add(new Quest(string.Empty, 33, "Avoid cannon balls 5 times.", 5, 0, 30));
        Quests.Add(new Quest(string.Empty, 34, "Avoid cannon balls 7 times.", 7, 0, 50));
        Quests.Add(new Quest(string.Empty, 35, "Avoid cannon balls 10 times.", 10, 0, 70));
        Quests.Add(new Quest(string.Empty, 36, "Complete 5 quests.", 5, 0, 30));
        Quests.Add(new Quest(string.Empty, 37, "Complete 7 quests.", 7, 0, 50));
        Quests.Add(new Quest(string.Empty, 38, "Complete 10 quests.", 10, 0, 70));
        Quests.Add(new Quest(string.Empty, 39, "Complete the level " + levelNames[0] + " for each character.", 3, 0, 70));
        Quests.Add(new Quest(string.Empty, 40, "Complete the level " + levelNames[1] + " for each character.", 3, 0, 70));
        Quests.Add(new Quest(string.Empty, 41, "Complete the level " + levelNames[2] + " for each character.", 3, 0, 70));
        Quests.Add(new Quest(string.Empty, 42, "Complete the level " + levelNames[3] + " for each character.", 3, 0, 70));
        Quests.Add(new Quest(string.Empty, 43, "Complete the level " + levelNames[4] + " for each character.", 3, 0, 70));
        // Ids 44 to 46 have the same text and numbers as 33 to 35 but are separate entries, so a
        // draw can pick either.
        Quests.Add(new Quest(string.Empty, 44, "Avoid cannon balls 5 times.", 5, 0, 30));
        Quests.Add(new Quest(string.Empty, 45, "Avoid cannon balls 7 times.", 7, 0, 50));
        Quests.Add(new Quest(string.Empty, 46, "Avoid cannon balls 10 times.", 10, 0, 70));
        Quests.Add(new Quest(string.Empty, 47, "Complete the level 2 times without a vehicle.", 2, 0, 50));
        Quests.Add(new Quest(string.Empty, 48, "Complete the level 3 times without a vehicle.", 3, 0, 70));
        Quests.Add(new Quest(string.Empty, 49, "Complete the level 5 times without a vehicle.", 5, 0, 100));
        Quests.Add(new Quest(string.Empty, 50, "Blow up on mine and successfully finish the level.", 1, 0, 100));

    }

    void Start ()
    {
       // AddQuests must run first so every slot has a saved catalogue index and settled count
       // before the slots are drawn.
       AddQuests();
        ChekQuests();
	}

    void ChekQuests ()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            // GetInt returns 0 for a missing key, so an unsaved slot displays catalogue entry 0.
            slots[i].UpdateSlot(PlayerPrefs.GetInt("Quest"+i), this);
        }
    }

    /// <summary>
    /// Restores or assigns the three active quests and settles finished ones; t counts the slots
    /// settled in the first pass.
    /// </summary>
    void AddQuests()
    {
        int t = 0;
        // QuestNumber is 0 on first run since GetInt defaults to 0; the branch draws quests for
        // slots from QuestNumber up to 2, then stores the next slot number. Example: 0 gives three
        // draws for slots 0, 1 and 2 and saves QuestNumber 3, so later runs take the else branch.
        if (PlayerPrefs.GetInt("QuestNumber") < 2)
        {
            int a = PlayerPrefs.GetInt("QuestNumber");
            for (int i = a; i < 3; i++)
            {
                // Random.Range with ints excludes the upper bound, giving 0 to Quests.Count - 1 (0
                // to 50); the same quest can be drawn for several slots.
                int random = Random.Range(0, Quests.Count);
                currQuests.Add(Quests[random]);
                // Keys use a, the slot number, while i drives the loop; both advance together.
                PlayerPrefs.SetInt("Quest" + a, random);
                PlayerPrefs.SetString("QuestDesc" + a, Quests[random].QuestDescription);
                PlayerPrefs.SetInt("QuestFinish" + a, Quests[random].finishCount);
                a++;
            }
            PlayerPrefs.SetInt("QuestNumber", a);
        }
        else
        {


            // Restores each slot from its saved index and count and settles it if the count has
            // reached finishCount.
            for (int i = 0; i < 3; i++)
            {
                currQuests.Add(Quests[PlayerPrefs.GetInt("Quest" + i)]);
                currQuests[i].currCount = PlayerPrefs.GetInt("QuestCount" + i);
                // Example: QuestCount0 is 3 and the entry's finishCount is 3, so 3 >= 3 adds its
                // price to Coins, draws a replacement saved with count 0, redraws the UI and adds
                // 1 to t.
                if (currQuests[i].currCount >= currQuests[i].finishCount)
                {
                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + currQuests[i].price);
                    // Refreshes the menu's coin display after the Coins key changes.
                    mcontroller.UpdateCoins();
                    currQuests[i] = null;
                    int random = Random.Range(0, Quests.Count);
                    currQuests[i] = Quests[random];
                    PlayerPrefs.SetInt("Quest" + i, random);
                    PlayerPrefs.SetString("QuestDesc" + i, Quests[random].QuestDescription);
                    PlayerPrefs.SetInt("QuestFinish" + i, Quests[random].finishCount);
                    // Resetting the count keeps the new quest from inheriting the finished one's
                    // progress.
                    PlayerPrefs.SetInt("QuestCount" + i, 0);
                    // Redraws all three slots, since the replaced one now has a new saved index.
                    ChekQuests();
                    t++;
                }
            }
        }
        // Ids 36 to 38 track completed quests, so each slot's saved count is advanced by t (two
        // slots can share one catalogue entry) and paid out in the same way if that reaches its
        // target.
        for (int i = 0; i < currQuests.Count; i++)
        {
            if (currQuests[i].QuestId == 36 || currQuests[i].QuestId == 37 || currQuests[i].QuestId == 38)
            {
                // Example: QuestCount2 is 4 and two slots were settled above (t = 2), so 6 is
                // saved; with finishCount 5 that pays out and redraws this slot.
                currQuests[i].currCount = PlayerPrefs.GetInt("QuestCount" + i) + t;
                PlayerPrefs.SetInt("QuestCount" + i, currQuests[i].currCount);
                if (currQuests[i].currCount >= currQuests[i].finishCount)
                {
                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + currQuests[i].price);
                    mcontroller.UpdateCoins();
                    currQuests[i] = null;
                    int random = Random.Range(0, Quests.Count);
                    currQuests[i] = Quests[random];
                    PlayerPrefs.SetInt("Quest" + i, random);
                    PlayerPrefs.SetString("QuestDesc" + i, Quests[random].QuestDescription);
                    PlayerPrefs.SetInt("QuestFinish" + i, Quests[random].finishCount);
                    PlayerPrefs.SetInt("QuestCount" + i, 0);
                    ChekQuests();
                }
            }
        }

    }

    /// <summary>
    /// Plays a Unity Ads rewarded video only if one is ready; otherwise nothing happens and the
    /// quest stays. id is the slot position 0 to 2 whose quest the callback replaces.
    /// </summary>
    public void ShowRewardedAd(int id)
    {
        if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
        {
            replaceId = id;
            // HandleShowResult is the resultCallback, so the replacement happens when the ad
            // reports its result, not here.
            var options = new UnityEngine.Advertisements.ShowOptions { resultCallback = HandleShowResult };
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        // Only Finished replaces the quest; Skipped and Failed just log and keep the current one.
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Mirrors the completion path in AddQuests but pays no coins: a new random index,
                // its description and finishCount, and a zero count are saved, then all slots are
                // redrawn.
                currQuests[replaceId] = null;
                int random = Random.Range(0, Quests.Count);
                currQuests[replaceId] = Quests[random];
                PlayerPrefs.SetInt("Quest" + replaceId, random);
                PlayerPrefs.SetString("QuestDesc" + replaceId, Quests[random].QuestDescription);
                PlayerPrefs.SetInt("QuestFinish" + replaceId, Quests[random].finishCount);
                PlayerPrefs.SetInt("QuestCount" + replaceId, 0);
                ChekQuests();
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

}
