/*
 * Plays the level scenes through Play's helpers. Each test opens a level with chosen quest slots
 * and feeds the host timed commands such as touch, hit, drive, wait and click. It then checks what
 * is shown, the time scale, the active scene and the saved counts. Timings are checked on both
 * sides of a threshold, so an event that fires early or late fails. Slots that Level is not given
 * keep quest 36, so only the listed quest ids can move QuestCount0 to QuestCount2.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
	/// <summary>
	/// The named object must exist, because its Transform is read at once for position and rotation
	/// checks.
	/// </summary>
	static Transform Part(string name) => Host.Find(name).transform;
	/// <summary>
	/// Counts the cannonballs among Engine.objects by their clone name, from when they spawn until
	/// they are removed.
	/// </summary>
	static int Balls() => Engine.objects.Count(o => o.name == "Cannonball(Clone)");

	[Fact]
	public void PauseStopsTheTimeUntilResumed()
	{
		Level(1);
		Do("click CanvasController.OnPause", "wait 3");
		Assert.True(Shown("Blur"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(Host.Find("Canvas").GetComponent<Animator>().parameters["Pause"]);
		// Three paused seconds spawn no ball, yet two seconds after resuming spawn one, so the
		// cannon's timer stands still while the time scale is zero.
		Assert.Equal(0, Balls());
		Do("click CanvasController.OnPause", "wait 2");
		Assert.False(Shown("Blur"));
		Assert.Equal(1, Balls());
	}

	[Fact]
	public void TheQuestPopupClosesFourAndAHalfSecondsAfterItFirstAppears()
	{
		// Quest 27 goes in slot 0, and slots 1 and 2 keep 36.
		Level(1, 27);
		Do("touch Mine");
		Assert.True(Shown("QuestLayer"));
		// CurrText shows the slot's count after the touch, and FinishText shows the target of 5
		// that Level saves for every slot.
		Assert.Equal("1", Text("CurrText"));
		Assert.Equal("5", Text("FinishText"));
		// The popup appears at t=0. The second touch at t=2 does not restart its timer, so it is
		// still up at 4.4 and gone by 4.6.
		Do("wait 2", "touch Mine", "wait 2.4");
		Assert.Equal("2", Text("CurrText"));
		Do("wait 0.2");
		Assert.False(Shown("QuestLayer"));
		// A touch at t=5.0 reopens the popup, and 4.4 seconds later it is still shown.
		Do("wait 0.4", "touch Mine", "wait 4.4");
		Assert.True(Shown("QuestLayer"));
	}

	[Fact]
	public void TheEndLayerShowsTheResultTwoSecondsLaterWithNextBelowLevelFour()
	{
		Level(3);
		Do("touch Point", "wait 1.9");
		// At 1.9 seconds the result is still hidden, but the pause button and the RCC canvas are
		// already hidden.
		Assert.False(Shown("EndLayer"));
		Assert.False(Shown("PauseButton"));
		Assert.False(Host.Find("RCCCanvas").GetComponent<Canvas>().enabled);
		Do("wait 0.2");
		Assert.Equal("You win!", Text("WinText"));
		Assert.True(Shown("NextButton"));
		// Level 4 shows no Next button, unlike level 3.
		Level(4);
		Do("touch Point", "wait 2.1");
		Assert.False(Shown("NextButton"));
	}

	[Fact]
	public void MenuRestartAndNextLoadAfterTheLoadingScreen()
	{
		Level(1);
		Do("click CanvasController.OnMenu", "wait 1.9");
		// The loading layer is shown at 1.9 seconds, and the Menu scene is active by 2.1.
		Assert.True(Shown("LoadingLayer"));
		Do("wait 0.2");
		Assert.Equal("Menu", Scene);
		// A menu opened from a level skips the quest layer that a fresh open shows.
		Assert.False(Shown("QuestLayer"));
		Level(2);
		var canvas = Host.Find("Canvas");
		Do("click CanvasController.OnRestart", "wait 2.1");
		Assert.Equal("Level1", Scene);
		// The Canvas found before the restart is gone once the scene reloads.
		Assert.True(canvas == null);
		// Restart reloads scene Level1 for level 2 and keeps LoadLevel at 2.
		Assert.Equal(2, Pref("LoadLevel"));
		Level(4);
		Do("click CanvasController.NextLevel", "wait 2.1");
		Assert.Equal("Level2", Scene);
		// Next from level 4 saves index 5, which is played in scene Level2, as Play's Level
		// mapping also shows.
		Assert.Equal(5, Pref("LoadLevel"));
	}

	[Fact]
	public void LeavingTheComTriggerLosesAndTheLevelEndsOnce()
	{
		Level(1, 1);
		// Leaving COM before the Point loses, and the touch that follows does not turn the loss
		// into a win or count quest 1.
		Do("leave COM", "touch Point", "wait 2.1");
		Assert.Equal("You lose!", Text("WinText"));
		Assert.Equal(0, Pref("QuestCount0"));
	}

	[Fact]
	public void ReachingThePointWinsAndCountsTheLevel()
	{
		Level(1, 1, 24);
		// The win is fixed at the touch, so leaving COM afterwards changes nothing. Slots 0 and 1
		// count, and slot 2 keeps quest 36 and does not.
		Do("touch Point", "leave COM", "wait 2.1");
		Assert.Equal("You win!", Text("WinText"));
		Assert.Equal(1, Pref("QuestCount0"));
		Assert.Equal(1, Pref("QuestCount1"));
		Assert.Equal(0, Pref("QuestCount2"));
	}

	[Fact]
	public void AMineExplodesUnderTheManAndCounts()
	{
		Level(1, 28);
		Do("touch Mine");
		// The explosion spawns at z 20 and counts quest 28 in slot 0.
		Assert.Equal(20, Part("MineExplosion(Clone)").position.z);
		Assert.Equal(1, Pref("QuestCount0"));
	}

	[Fact]
	public void TouchingTheBarrelSetsItRolling()
	{
		Level(1);
		Do("wait 1");
		Assert.Equal(30, Part("Barrel").position.z);
		Do("touch Barrel", "wait 1");
		// The barrel stays at z 30 until it is touched, then moves 5 units in the next second.
		Assert.Equal(35, Part("Barrel").position.z, 0.01);
	}

	[Fact]
	public void TheCannonAimsAheadOrBehindInReverseAndFiresEveryTwoToFourSeconds()
	{
		Level(1);
		Do("drive 60 1", "wait 0.1");
		Assert.Equal(7.21, Part("Gun").eulerAngles.x, 0.01);
		Assert.Equal(198.43, Part("Gun").eulerAngles.y, 0.01);
		// Driving in reverse at the same speed gives a different aim, so the lead follows the
		// direction of motion.
		Do("drive 60 -1", "wait 0.1");
		Assert.Equal(4.49, Part("Gun").eulerAngles.x, 0.01);
		Assert.Equal(191.31, Part("Gun").eulerAngles.y, 0.01);
		// The first ball is in by 2.0 seconds. The count is still 1 at 3.9 seconds and reaches 2
		// by 6.1.
		Do("wait 1.8");
		Assert.Equal(1, Balls());
		Do("wait 1.9");
		Assert.Equal(1, Balls());
		Do("wait 2.2");
		Assert.Equal(2, Balls());
	}

	// At twenty frames a second each frame is a new sample of the distance.
	[Theory]
	[InlineData(50)]
	[InlineData(20)]
	public void ACannonballThatFliesPastCountsAnAvoidAndGoesAfterFiveSeconds(int frameRate)
	{
		Application.targetFrameRate = frameRate;
		// Slot 0 holds quest 33 and slot 1 holds quest 44, and both are counted by 4.6 seconds.
		Level(1, 33, 44);
		Do("wait 2");
		// The ball is taken at 2 seconds so the test can check that this same object is gone by
		// 7.0.
		var ball = Host.Find("Cannonball(Clone)");
		Do("wait 2.6");
		Assert.Equal(1, Pref("QuestCount0"));
		Assert.Equal(1, Pref("QuestCount1"));
		Do("wait 2.4");
		Assert.True(ball == null);
	}

	[Theory]
	[InlineData(50)]
	[InlineData(20)]
	public void ACannonballThatHitsTheBodyIsNoAvoid(int frameRate)
	{
		Application.targetFrameRate = frameRate;
		Level(1, 33);
		// A hit at 2.5 seconds leaves quest 33 uncounted at either frame rate.
		Do("wait 2.5", "hit Cannonball(Clone)", "wait 2.1");
		Assert.Equal(0, Pref("QuestCount0"));
	}

	[Fact]
	public void TheRopeHooksTheManWithHisJointOrANewOne()
	{
		Level(1, 30);
		var joint = Host.Find("Vehicle").GetComponent<FixedJoint>();
		var rope = Host.Find("Rope").GetComponent<Rigidbody>();
		Do("hit Rope");
		// The man's existing joint is reused, tied to the rope and made unbreakable.
		Assert.Same(rope, joint.connectedBody);
		Assert.Equal(Mathf.Infinity, joint.breakForce);
		Assert.Equal(50, Host.Find("BobRotator").GetComponent<BobRotator>().speed);
		Assert.True(Shown("BloodSplat(Clone)"));
		Assert.Equal(1, Pref("QuestCount0"));
		// Once the joint has broken, a second hit adds a new FixedJoint to the rope and counts the
		// quest a second time.
		Do("break", "hit Rope");
		var added = Host.Find("Vehicle").GetComponent<FixedJoint>();
		Assert.NotSame(joint, added);
		Assert.Same(rope, added.connectedBody);
		Assert.Equal(2, Pref("QuestCount0"));
	}

	[Fact]
	public void SpearsStickInWhatTheyHitAndTwoSpearsBreak()
	{
		Level(1);
		// With one name a hit strikes the man's Body, as the parent check shows. With two names
		// the second is the target.
		Do("hit Spear", "hit Spear2 Ground");
		var spear = Host.Find("Spear");
		Assert.Same(Part("Body"), spear.transform.parent);
		Assert.Null(spear.GetComponent<Rigidbody>());
		Assert.False(spear.GetComponent<TrailRenderer>().enabled);
		Assert.True(Shown("BloodSplat(Clone)"));
		Assert.Same(Part("Ground"), Part("Spear2").parent);
		// After 10.1 seconds the spear in the ground is removed, while the one in the body stays.
		Do("wait 10.1");
		Assert.False(Shown("Spear2"));
		Assert.True(Shown("Spear"));
		Level(1);
		// Two spears that hit each other are both removed.
		Do("hit Spear Spear2");
		Assert.False(Shown("Spear"));
		Assert.False(Shown("Spear2"));
	}

	[Fact]
	public void AfterFallingOffTheRestOfTheLevelIsWithoutAVehicle()
	{
		Level(1, 47);
		// After the break the man still wins at the Point and counts quest 47, with no joint left.
		Do("break", "touch Point");
		Assert.Equal(1, Pref("QuestCount0"));
		Assert.Null(Host.Find("Vehicle").GetComponent<FixedJoint>());
	}

	[Fact]
	public void TheMovingPartsTurnWithTheVehicleAndTime()
	{
		Level(1);
		float trailer = Part("Trailer").position.z;
		float bob = Part("BobRotator").eulerAngles.y;
		Do("drive 50 1", "wait 2");
		// The wheel turns 1000 degrees in two seconds, which reads as 1000 % 360 = 280. The pedal
		// ends on a whole turn.
		Assert.Equal(1000 % 360, Part("Wheel").eulerAngles.z, 0.1);
		Assert.Equal(0, Part("Pedal").eulerAngles.z, 0.1);
		// The front wheel has turned 100 degrees, past 90, and the chair's wheel with it.
		Assert.Equal(-0.17, Part("FrontWheel").forward.z, 0.01);
		Assert.Equal(-0.17, Part("ChairWheel").forward.z, 0.02);
		Assert.Equal(bob + 40, Part("BobRotator").eulerAngles.y, 0.1);
		// The bob turns 40 degrees and the trailer moves 4 units in the same two seconds.
		Assert.Equal(trailer + 4, Part("Trailer").position.z, 0.01);
	}

	[Theory]
	[InlineData(2, 1, 7, "", 1)]
	[InlineData(3, 1, 7, "", 0)]
	[InlineData(2, 1, 16, "", 1)]
	[InlineData(2, 2, 16, "", 0)]
	[InlineData(6, 4, 26, "", 1)]
	[InlineData(2, 0, 48, "", 0)]
	[InlineData(2, 0, 50, "touch Mine", 1)]
	[InlineData(2, 0, 50, "", 0)]
	[InlineData(2, 0, 36, "touch Mine", 0)]
	public void AWinCountsTheQuestsOfItsLevelCharacterAndWay(int level, int character, int quest, string before, int count)
	{
		// Each row pairs a level, character and quest with an optional command before the win.
		// Quest 7 counts in level 2 but not in level 3, and quest 50 counts only after a Mine
		// touch.
		Set("Char", character);
		Level(level, quest);
		// An empty command means the Point is touched straight away.
		if (before != "")
			Do(before);
		Do("touch Point");
		Assert.Equal(count, Pref("QuestCount0"));
	}

	[Fact]
	public void EachCharacterCountsOnceForALevelQuestUntilTheQuestIsReplaced()
	{
		Level(1, 40);
		Do("touch Point");
		// Host.Open(1) replays the scene with the saved prefs, so the second win by character 0
		// adds nothing. Character 1 then raises the count to 2.
		Host.Open(1);
		Do("touch Point");
		Set("Char", 1);
		Host.Open(1);
		Do("touch Point");
		Assert.Equal(2, Pref("QuestCount0"));
		// Once the count is zeroed, the same character counts again, going from 0 to 1.
		Set("QuestCount0", 0);
		Host.Open(1);
		Do("touch Point");
		Assert.Equal(1, Pref("QuestCount0"));
	}

	[Fact]
	public void ACountAtItsTargetStays()
	{
		Level(1, 27);
		Set("QuestCount0", 5);
		Do("touch Mine");
		// A count already at its target of 5 stays at 5 and opens no popup.
		Assert.Equal(5, Pref("QuestCount0"));
		Assert.False(Shown("QuestLayer"));
	}
}
