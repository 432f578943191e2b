/*
 * Shows one active quest: description, price and finishCount from the catalogue entry at the given
 * index, progress from the saved QuestCount key of slotid.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestSlot : MonoBehaviour {

    public Text questText;
    public Text priceText;
    public Text finishCountText;
    public Text currCountText;

    public int questId;
    public int slotid;

	void Start () {
	}
	
    public void UpdateSlot(int questId, QuestDatabase database)
    {
        questText.text = database.Quests[questId].QuestDescription;
        priceText.text = database.Quests[questId].price.ToString();
        finishCountText.text = database.Quests[questId].finishCount.ToString();
        // Reads by slotid, not by position in QuestDatabase.slots, so slotid must match that
        // position to show the right count; a missing key shows 0.
        currCountText.text = PlayerPrefs.GetInt("QuestCount" + slotid).ToString();
    }
}
