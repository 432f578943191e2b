/*
 * Tests the menu scene that Host.Open(0) opens on saved data. It covers which layer shows first,
 * the buttons between layers and tabs, buying levels and characters with coins, and starting a
 * level. It also covers the three quest slots that the menu draws, pays out and replaces. Most
 * tests write PlayerPrefs before opening, then click commands named Controller.Method with an
 * optional integer argument and check shown objects, texts and prefs. Play's constructor clears
 * prefs and seeds Random with 7, so the quests drawn on a fresh save repeat between runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void AFreshMenuShowsTheQuestsResetsTheChoiceAndUnlocksWhatIsOwned()
	{
		Set("Norman", 1);
		Set("Char_4", 1);
		Set("L6", 1);
		Set("Char", 2);
		Host.Open(0);
		Assert.True(Shown("QuestLayer"));
		Assert.False(Shown("MainLayer"));
		// Owning Norman sets Char_3 on open, and the saved choice of character 2 is reset to 0.
		Assert.Equal(1, Pref("Char_3"));
		Assert.Equal(0, Pref("Char"));
		Do("click MenuController.OnStart");
		// On start the first level's toggle is on, even though character 2 was chosen before the
		// open.
		Assert.True(Host.Find("Level0").GetComponent<Toggle>().isOn);
		Do("click MenuController.OnCreatedLevels");
		Assert.True(Shown("BuyLevelIcon5"));
		// Owning L6 hides only level 6's buy icon, so level 5 stays for sale.
		Assert.False(Shown("BuyLevelIcon6"));
		Do("click MenuController.ChageLevel");
		Assert.True(Host.Find("Joe").GetComponent<Toggle>().isOn);
		Assert.False(Shown("BuyIconNorman"));
		// Joe's toggle is on, and Char_4 hides Garry's buy icon.
		Assert.False(Shown("BuyIconGarry"));
	}

	[Theory]
	[InlineData(0, 0, "RateLayer")]
	[InlineData(0, 1, "MainLayer")]
	[InlineData(1, 0, "MainLayer")]
	public void AReturnFromALevelAsksForARatingUntilRatedUnlessAnAdPlayed(int rate, int showAd, string layer)
	{
		// With FL at 1, rows with Rate 0 and ShowAd 0 show the rate prompt. Setting either flag to
		// 1 skips it and goes to the main layer.
		Set("FL", 1);
		Set("Rate", rate);
		Set("ShowAd", showAd);
		Host.Open(0);
		Assert.True(Shown(layer));
		Assert.False(Shown("QuestLayer"));
		// The coins layer is shown only together with the main layer.
		Assert.Equal(layer == "MainLayer", Shown("CoinsLayer"));
		// Opening clears FL, so the next plain open does not count as a return from a level.
		Assert.Equal(0, Pref("FL"));
		Do("wait 0.9");
		Assert.False(Shown("Explosion"));
		Do("wait 2.2");
		// The Explosion appears between 0.9 and 3.1 seconds, and only on the main layer.
		Assert.Equal(layer == "MainLayer", Shown("Explosion"));
	}

	[Fact]
	public void RatingOrClosingThePromptEndsItForGood()
	{
		foreach (var button in new[] { "OnRateUs", "OnCloseRateUs" })
		{
			Set("FL", 1);
			Set("Rate", 0);
			Host.Open(0);
			Do("click MenuController." + button);
			Assert.False(Shown("RateLayer"));
			Assert.True(Shown("MainLayer"));
			Assert.True(Shown("CoinsLayer"));
			Set("FL", 1);
			Host.Open(0);
			// After either button, a later return with FL at 1 no longer shows the prompt.
			Assert.False(Shown("RateLayer"));
		}
	}

	[Fact]
	public void TheQuestLayerOpensAndCloses()
	{
		Host.Open(0);
		Do("click MenuController.CloseQuestLayer");
		Assert.True(Shown("MainLayer"));
		Assert.False(Shown("QuestLayer"));
		Do("click MenuController.OpenQuestLayer");
		Assert.True(Shown("QuestLayer"));
		Assert.False(Shown("MainLayer"));
		Do("click MenuController.CloseQuestLayer", "wait 3");
		// Closing the quest layer leads to the Explosion within 3 seconds, as on a return to the
		// main layer.
		Assert.True(Shown("Explosion"));
	}

	/// <summary>
	/// Tab buttons are told apart by width: the selected tab is 130 and the other is 120.
	/// </summary>
	static float Width(string name) => Host.Find(name).GetComponent<RectTransform>().sizeDelta.x;

	[Fact]
	public void TheButtonsLeadBetweenTheLayersAndTabs()
	{
		Host.Open(0);
		Do("click MenuController.CloseQuestLayer", "click MenuController.OnStart");
		Assert.True(Shown("ChangeLevelLayer"));
		Assert.False(Shown("MainLayer"));
		Do("click MenuController.OnCreatedLevels");
		Assert.True(Shown("CreatedLayer"));
		Assert.False(Shown("StandartLayer"));
		Assert.Equal(130, Width("CreatedButton"));
		Assert.Equal(120, Width("StandartButton"));
		Do("click MenuController.OnStandartLevels");
		Assert.True(Shown("StandartLayer"));
		Assert.Equal(130, Width("StandartButton"));
		Do("click MenuController.ChageLevel");
		Assert.True(Shown("ChangeCharacterLayer"));
		Assert.False(Shown("ChangeLevelLayer"));
		Do("click MenuController.OnBackToChangeLevel");
		Assert.True(Shown("ChangeLevelLayer"));
		Do("click MenuController.OnBackToMain");
		Assert.True(Shown("MainLayer"));
		Assert.False(Shown("ChangeLevelLayer"));
	}

	[Fact]
	public void ALevelFromFiveUpIsBoughtFor250Coins()
	{
		Set("Coins", 300);
		Host.Open(0);
		Do("click MenuController.OnStart", "click MenuController.OnChangeLevel 5", "click MenuController.CancelLevel");
		// The prompt offers level 5 for 250 coins when 300 are held.
		Assert.Equal("open this level\nfor 250 coins?", Text("BuyTextLevel"));
		Do("click MenuController.CancelBuyLevel");
		Assert.False(Shown("BuyLayerLevel"));
		Do("click MenuController.OnChangeLevel 5", "click MenuController.BuyLevel");
		// Buying takes 300 - 250 = 50, shows 50 and saves L5. It then moves on to choosing a
		// character.
		Assert.Equal(50, Pref("Coins"));
		Assert.Equal("50", Text("CoinText"));
		Assert.Equal(1, Pref("L5"));
		Assert.False(Shown("BuyLayerLevel"));
		Assert.True(Shown("ChangeCharacterLayer"));
		Do("click MenuController.OnBackToChangeLevel", "click MenuController.OnCreatedLevels");
		// The bought level's icon is gone from the created levels tab.
		Assert.False(Shown("BuyLevelIcon5"));
	}

	[Fact]
	public void NormanIsBoughtFor500CoinsAndTheFreeOnesAreChosenAtOnce()
	{
		Set("Coins", 600);
		Host.Open(0);
		Do("click MenuController.OnCharacterNorman", "click MenuController.CancelNorman");
		// The prompt offers Norman for 500 coins when 600 are held.
		Assert.Equal("buy this character\nfor 500 coins?", Text("BuyText"));
		Do("click MenuController.BuyNorman");
		// 600 - 500 = 100 coins remain, and Norman is saved as Char_3.
		Assert.Equal(100, Pref("Coins"));
		Assert.Equal(1, Pref("Char_3"));
		Assert.False(Shown("BuyLayer"));
		Do("click MenuController.OnCharacterNorman");
		// Once owned, Norman is chosen at once as character 3. MikeAlex, who needs no purchase, is
		// chosen as 1.
		Assert.Equal(3, Pref("Char"));
		Do("click MenuController.OnCharacterMikeAlex");
		Assert.Equal(1, Pref("Char"));
		Do("click MenuController.OnStart", "click MenuController.ChageLevel");
		Assert.False(Shown("BuyIconNorman"));
		Assert.True(Host.Find("MikeAlex").GetComponent<Toggle>().isOn);
	}

	[Fact]
	public void TooFewCoinsBuyNothingAndWhatIsOwnedIsChosenAtOnce()
	{
		Set("Coins", 200);
		Set("L6", 1);
		Host.Open(0);
		Do("click MenuController.OnChangeLevel 5");
		// With 200 coins the level prompt shows what is needed and hides its buy buttons.
		Assert.Equal("you need 250 coins\nfor this level!", Text("BuyTextLevel"));
		Assert.False(Shown("BuyButtonsLevel"));
		Do("click MenuController.CancelLevel", "click MenuController.OnCharacterGarry");
		Assert.False(Shown("BuyLayerLevel"));
		Assert.Equal("you need 500 coins\nfor this character!", Text("BuyText"));
		Do("click MenuController.CancelNorman");
		Assert.False(Shown("BuyLayer"));
		Do("click MenuController.OnChangeLevel 6");
		// A level that is already owned, here L6, leads straight to choosing a character.
		Assert.True(Shown("ChangeCharacterLayer"));
		Set("Char_4", 1);
		Do("click MenuController.OnCharacterGarry");
		// Char_4 is written after the open, and the click still reads it, choosing Garry as 4 with
		// coins unchanged.
		Assert.Equal(4, Pref("Char"));
		Assert.Equal(200, Pref("Coins"));
	}

	[Fact]
	public void StartingLoadsTheChosenLevelHalfASecondLater()
	{
		Set("L5", 1);
		Host.Open(0);
		Do("click MenuController.OnChangeLevel 5", "click MenuController.OnCharacterFrank", "click MenuController.OnStartGame", "wait 0.4");
		// The level loads between 0.4 and 0.6 seconds after Start.
		Assert.Equal("Menu", Scene);
		Do("wait 0.2");
		// Level 5 is played in scene Level2, and Frank is saved as character 2.
		Assert.Equal("Level2", Scene);
		Assert.Equal(5, Pref("LoadLevel"));
		Assert.Equal(2, Pref("Char"));
		Host.Open(0);
		Do("click MenuController.OnChangeLevel 3", "click MenuController.OnStartGame", "wait 0.6");
		// Level 3 is played in scene Level1.
		Assert.Equal("Level1", Scene);
		Assert.Equal(3, Pref("LoadLevel"));
		Host.Open(0);
		Do("click MenuController.OnExitGame");
		Assert.True(Application.quitting);
	}

	[Fact]
	public void TheSavedCoinsAreShown()
	{
		Set("Coins", 120);
		Host.Open(0);
		Assert.Equal("120", Text("CoinText"));
	}

	[Fact]
	public void AFreshSaveDrawsThreeQuestsThatLaterLoadsRestore()
	{
		Host.Open(0);
		// Each slot saves an index into QuestDatabase.Quests, and the shown description, price and
		// finish count come from that entry.
		var quests = Host.Find("QuestDatabase").GetComponent<QuestDatabase>().Quests;
		var shown = Enumerable.Range(0, 3).Select(i => Text("Quest" + i + "Text")).ToArray();
		for (int i = 0; i < 3; i++)
		{
			var quest = quests[Pref("Quest" + i)];
			Assert.Equal(quest.QuestDescription, shown[i]);
			Assert.Equal(quest.QuestDescription, PlayerPrefs.GetString("QuestDesc" + i));
			Assert.Equal(quest.finishCount, Pref("QuestFinish" + i));
			Assert.Equal(quest.price.ToString(), Text("Quest" + i + "Price"));
			Assert.Equal(quest.finishCount.ToString(), Text("Quest" + i + "Finish"));
		}
		Set("QuestCount1", 1);
		// Reopening shows the same three descriptions instead of drawing new ones, along with the
		// saved count of slot 1.
		Host.Open(0);
		Assert.Equal(shown, Enumerable.Range(0, 3).Select(i => Text("Quest" + i + "Text")));
		Assert.Equal("1", Text("Quest1Count"));
	}

	[Fact]
	public void FinishedQuestsArePaidAndReplacedAndCompleteQuestsAdvanceByTheirNumber()
	{
		Set("QuestNumber", 3);
		Set("Quest0", 0);
		Set("QuestCount0", 2);
		Set("Quest1", 36);
		Set("QuestCount1", 3);
		Set("Quest2", 27);
		Set("QuestCount2", 5);
		Host.Open(0);
		// 80 coins are paid, written as 20+30+30, and all three slot counts are then reset to 0.
		Assert.Equal(20 + 30 + 30, Pref("Coins"));
		Assert.Equal("80", Text("CoinText"));
		for (int i = 0; i < 3; i++)
			Assert.Equal("0", Text("Quest" + i + "Count"));
		// Slot 1 no longer holds quest 36 after the payout.
		Assert.NotEqual(36, Pref("Quest1"));
	}

	[Fact]
	public void TwoSlotsWithTheSameCompleteQuestsEachAdvanceTheirOwnCount()
	{
		Set("QuestNumber", 3);
		Set("Quest0", 36);
		Set("QuestCount0", 1);
		Set("Quest1", 36);
		Set("QuestCount1", 3);
		Set("Quest2", 27);
		Set("QuestCount2", 5);
		Host.Open(0);
		// Slot 2's quest 27 at count 5 pays 30 coins. Each slot holding 36 advances its own count
		// by one, 1 to 2 and 3 to 4.
		Assert.Equal("2", Text("Quest0Count"));
		Assert.Equal("4", Text("Quest1Count"));
		Assert.Equal(30, Pref("Coins"));
	}

	[Fact]
	public void AWatchedAdSwapsTheQuestOfItsSlot()
	{
		Host.Open(0);
		Set("QuestCount2", 3);
		// The constructor's Finished ad result resets slot 2's count and shows the newly saved
		// description.
		Do("click QuestDatabase.ShowRewardedAd 2");
		Assert.Equal(0, Pref("QuestCount2"));
		Assert.Equal(PlayerPrefs.GetString("QuestDesc2"), Text("Quest2Text"));
		Assert.Equal("0", Text("Quest2Count"));
	}

	[Theory]
	[InlineData(ShowResult.Skipped)]
	[InlineData(ShowResult.Failed)]
	public void ASkippedOrFailedAdChangesNothing(ShowResult result)
	{
		Host.Open(0);
		Set("QuestCount2", 3);
		var description = PlayerPrefs.GetString("QuestDesc2");
		// A Skipped or Failed result leaves both the count and the saved description of slot 2
		// unchanged.
		Advertisement.result = result;
		Do("click QuestDatabase.ShowRewardedAd 2");
		Assert.Equal(3, Pref("QuestCount2"));
		Assert.Equal(description, PlayerPrefs.GetString("QuestDesc2"));
	}
}
