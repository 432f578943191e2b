/// <summary>
/// A catalogue entry of QuestDatabase: the coin reward is paid once currCount reaches finishCount.
/// </summary>
public class Quest
{
	public string QuestName;
	public int QuestId;
	public string QuestDescription;
	public int finishCount;
	public int currCount;
	public int price;

	public Quest(string name, int id, string description, int finish, int curr, int reward)
	{
		QuestName = name;
		QuestId = id;
		QuestDescription = description;
		finishCount = finish;
		currCount = curr;
		price = reward;
	}
}
