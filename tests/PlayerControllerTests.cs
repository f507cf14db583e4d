/*
 * xUnit tests that drive PlayerController through Program's text commands and check its fields,
 * the HUD widgets, PlayerPrefs and the printed sound, ad and analytics lines. The constructor runs
 * before each test: it clears the prefs, captures console output and rebuilds the scene. Tests
 * that need saved prefs set them and call Start again so Awake and Start read them. Count tallies
 * text printed since that test's constructor.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene, the player prefs and the console are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerControllerTests
{
	PlayerController pc;
	GameManager gm;
	StringWriter output = new StringWriter();

	public PlayerControllerTests()
	{
		// Also deletes the prefs file, so values saved by one test, such as LevelCurrent after a
		// win, do not reach the next.
		PlayerPrefs.DeleteAll();
		Console.SetOut(output);
		Start();
	}

	void Start()
	{
		pc = Program.Build();
		gm = pc.GetComponent<GameManager>();
	}

	static void Run(params string[] commands)
	{
		foreach (string command in commands) Program.Execute(command);
	}

	int Count(string text)
	{
		// Pieces minus one is the number of matches: "a-b-a" split on "a" gives three pieces, so
		// 2.
		return output.ToString().Split(text).Length - 1;
	}

	[Fact]
	public void LevelStartsAtTheStartPointWithFullStatsAndTheMissionText()
	{
		PlayerPrefs.SetInt("Skill_3_lvl", 2);
		PlayerPrefs.SetInt("LevelCurrent", 3);
		Start();
		Assert.Equal(new Vector3(0, 750, 0), pc.player.transform.position);
		Assert.Equal(new[] { 100, 100, 100 }, new[] { pc.healthCurrent, pc.energyCurrent, pc.foodCurrent });
		Assert.Equal(10 + 20 + 2, pc.dustMax);
		Assert.Equal(pc.dustMax, pc.dustCurrent);
		Assert.Equal("Kill 2  stags", pc.TEXTMISS.text);
	}

	[Fact]
	public void GroundMovementRunsWalksBacksTurnsAndEarnsXP()
	{
		// 60 frames are 1.2 s of full forward stick.
		Run("joy 0 1", "wait 60");
		float z = pc.player.transform.position.z;
		Assert.True(z > 15, "ran " + z);
		Assert.True(pc.anim.IsPlaying("Run"));
		Assert.Equal(5, gm.playerInfo.XP);
		Run("joy 0 0.5", "wait 10");
		Assert.True(pc.anim.IsPlaying("Walk"));
		Assert.True(pc.player.transform.position.z > z);
		z = pc.player.transform.position.z;
		Run("joy 0 -1", "wait 10");
		Assert.True(pc.player.transform.position.z < z);
		Run("joy 1 0", "wait 10");
		// 40 degrees after 10 frames is 4 degrees of yaw per frame at full right stick, checked to
		// three decimals.
		Assert.Equal(40, pc.player.transform.rotation.eulerAngles.y, 3);
	}

	[Fact]
	public void EnergyComesBackOnlyWhileTheJoystickIsIdle()
	{
		pc.energyCurrent = 50;
		Run("joy 0 1", "wait 60");
		// 60 moving frames cost one point; the 40 idle frames that follow give back ten.
		Assert.Equal(49, pc.energyCurrent);
		Run("joy 0 0", "wait 40");
		Assert.Equal(59, pc.energyCurrent);
		Assert.True(pc.anim.IsPlaying("IdleA"));
	}

	[Fact]
	public void FlightClimbsOnDustThenSinksAndLandsBelow757()
	{
		Run("fly", "joy 0 1", "wait 200");
		Assert.True(pc.anim.IsPlaying("Fly"));
		Assert.True(pc.player.transform.position.y > 760);
		Assert.False(pc.btnGround.activeSelf);
		// 5 dust spent over 200 frames of flight, which is 4 s.
		Assert.Equal(15, pc.dustCurrent);
		Run("ground");
		Assert.True(pc.Dust.activeSelf);
		Run("joy 0 -1", "wait 1");
		// 5 times -0.17 is -0.85 m/s of vertical velocity.
		Assert.Equal(pc.runSpeed * -0.17f, pc.player.GetComponent<Rigidbody>().velocity.y, 3);
		Run("joy 0 0", "wait 1000");
		Assert.True(pc.isGround);
		Assert.True(pc.player.transform.position.y < 757);
		Assert.Equal(0, pc.dustCurrent);
		Assert.False(pc.btnFly.activeSelf);
	}

	[Fact]
	public void SprintDoublesSpeedForFiveSeconds()
	{
		Run("run");
		Assert.Equal(90, pc.energyCurrent);
		// 245 frames is 4.9 s, still doubled; 10 more make 5.1 s, back to 1, bracketing five
		// seconds.
		Run("wait 245");
		Assert.Equal(2f, pc.speedFocus);
		Run("wait 10");
		Assert.Equal(1f, pc.speedFocus);
	}

	[Fact]
	public void HealNeeds80EnergyAndStopsAtHealthMax()
	{
		pc.healthCurrent = 30;
		pc.energyCurrent = 79;
		Run("heal");
		Assert.Equal(30, pc.healthCurrent);
		pc.energyCurrent = 100;
		// Heal adds 50 health for 80 energy: 30 to 80, and 100 to 20.
		Run("heal");
		Assert.Equal(80, pc.healthCurrent);
		Assert.Equal(20, pc.energyCurrent);
		pc.energyCurrent = 100;
		// 80 plus 50 would be 130, capped at healthMax 100.
		Run("heal");
		Assert.Equal(100, pc.healthCurrent);
	}

	[Fact]
	public void TheThreeAttacksHurtTheAnimalInTheirTrigger()
	{
		Run("animal wolf", "behind wolf");
		BotController front = pc.PTC.colobj.GetComponent<BotController>(), back = pc.PTCBack.colobj.GetComponent<BotController>();
		// One attack takes the front wolf from 20 to 10 and energy from 100 to 95.
		Run("attack", "wait 1");
		Assert.True(pc.anim.IsPlaying("Buck"));
		Assert.Equal(10, front.healthCurrent);
		Assert.Equal(95, pc.energyCurrent);
		Run("swipe", "wait 41");
		Assert.Equal(10, front.healthCurrent);
		int energy = pc.energyCurrent;
		// Together the two moves cost 70 energy and take 20 from each wolf: back 20 to 0, front 10
		// to -10.
		Run("back", "swipe", "wait 1");
		Assert.True(pc.anim.IsPlaying("Fly"));
		Assert.Equal(0, back.healthCurrent);
		Assert.Equal(-10, front.healthCurrent);
		Assert.Equal(energy - 25 - 45, pc.energyCurrent);
		// One more frame lets each BotController see its health at or below 0, count the wolf and
		// destroy itself.
		Run("wait 1");
		Assert.Equal(2, pc.currentWofs);
		// The destroyed wolf is still referenced, so only Object's == reports it as null;
		// Assert.Null would see a live reference.
		Assert.True(pc.PTC.colobj == null);
	}

	[Fact]
	public void KillMissionIsWonThroughTheAttacks()
	{
		PlayerPrefs.SetInt("LevelCurrent", 2);
		Start();
		// Two attacks take the bear from 20 to 0; the last two frames let the kill be counted and
		// the win registered.
		Run("animal bear", "attack", "wait 41", "attack", "wait 2");
		Assert.Equal(1, pc.currentBear);
		Assert.Equal(GameState.Win, gm.gameState);
		// Win raised LevelCurrent from 2 to 3 and saved it, so the rebuild below shows the level 3
		// mission.
		Assert.Equal(3, PlayerPrefs.GetInt("LevelCurrent"));
		// Find skips inactive objects, so null means GameMenu was hidden or destroyed.
		Assert.Null(GameObject.Find("GameMenu"));
		Assert.Equal(1, Count("sound: soundWin"));
		Start();
		Assert.Equal("Kill 2  stags", pc.TEXTMISS.text);
	}

	[Fact]
	public void FoodIsEatenAndCountedWaterIsNot()
	{
		Run("water", "wait 1");
		Assert.True(pc.btnFood.activeSelf);
		Run("eat", "wait 1", "wait 10");
		Assert.Equal(0, pc.currentEat);
		pc.foodCurrent = 50;
		Run("food", "wait 1", "eat", "wait 1");
		Assert.Equal(1, pc.currentEat);
		// Eating takes food from 50 to 60, and XP reaches 20.
		Assert.Equal(60, pc.foodCurrent);
		Assert.Equal(20, gm.playerInfo.XP);
		Assert.Null(pc.PTC.colobj);
		Assert.True(pc.anim.IsPlaying("GrazeA"));
		Run("wait 1");
		Assert.False(pc.btnFood.activeSelf);
		Assert.Equal("Eat 1/5 times", pc.TEXTINFO.text);
	}

	[Fact]
	public void JumpPushesTowardTheJumpPoint()
	{
		Run("jump", "wait 1");
		// The jump point sits (0, 2, 1) from the unrotated player at the origin; times jumpSpeed 3
		// that gives (0, 6, 3).
		Assert.Equal(new Vector3(0, 6, 3), pc.player.GetComponent<Rigidbody>().velocity);
		Assert.True(pc.anim.IsPlaying("Run"));
	}

	[Fact]
	public void LevelUpPastTheThresholdGivesASkillPointAndEveryThirdAChild()
	{
		gm.playerInfo.XP = 500;
		Run("wait 1");
		Assert.Equal(1, gm.playerInfo.PLEVEL);
		gm.playerInfo.XP = 501;
		// 500 XP leaves the level as it is and 501 raises it, so the threshold is more than 500,
		// and XP restarts at 0.
		Run("wait 1");
		Assert.Equal(2, gm.playerInfo.PLEVEL);
		Assert.Equal(0, gm.playerInfo.XP);
		Assert.Equal(1, PlayerPrefs.GetInt("AvailableSkillPoints"));
		Assert.Equal("2", pc.counterLEVEL.text);
		Assert.Equal(1, Count("ad: interstitial shown"));
		Assert.Equal(1, Count("analytics: Player reached level 2"));
		Assert.Equal(0, gm.playerInfo.childAmount);
		// Reaching level 3 gives the first child.
		gm.playerInfo.XP = 751;
		Run("wait 1");
		Assert.Equal(1, gm.playerInfo.childAmount);
	}

	[Fact]
	public void StarvingCostsHealthAndFlashesTheFoodIconAndTheRedFade()
	{
		pc.foodCurrent = 1;
		// 201 frames, about 4 s, empty food from 1 to 0 and take health from 100 to 99.
		Run("wait 201");
		Assert.Equal(0, pc.foodCurrent);
		Assert.Equal(99, pc.healthCurrent);
		Assert.Equal(3, pc.inFd.sas);
		Assert.True(GameObject.Find("FadeRed").GetComponent<UnityEngine.UI.Image>().color.a > 0.9f);
		// At fadeSpeed 1 the red fade needs 50 frames, so after 100 its alpha is 0.
		Run("wait 100");
		Assert.Equal(0, pc.inFd.sas);
		Assert.Equal(0, GameObject.Find("FadeRed").GetComponent<UnityEngine.UI.Image>().color.a);
	}

	[Fact]
	public void HudShowsTheBarsAndFlashesOnceWhenHealthDropsToAQuarter()
	{
		pc.healthCurrent = 50;
		// 150 energy is expected to be cut to energyMax 100, and 50 of 100 health fills half the
		// bar.
		pc.energyCurrent = 150;
		Run("wait 1");
		Assert.Equal(0.5f, pc.barHealth.fillAmount);
		Assert.Equal(100, pc.energyCurrent);
		Assert.Equal("1", pc.counterLEVEL.text);
		pc.healthCurrent = 26;
		Run("wait 1");
		Assert.Equal(0, pc.inHp.sas);
		pc.healthCurrent = 25;
		// The flash starts at 25 but not at 26, one quarter of healthMax 100, counted inclusively.
		Run("wait 1");
		Assert.Equal(3, pc.inHp.sas);
		Run("wait 80");
		Assert.Equal(0, pc.inHp.sas);
	}

	[Fact]
	public void DeathInSurvivalLosesOnce()
	{
		PlayerPrefs.SetInt("GameMode", 1);
		Start();
		Assert.Equal("SURVIVE", pc.TEXTMISS.text);
		gm.playerInfo.XP = 123;
		pc.healthCurrent = 0;
		Run("wait 10");
		Assert.Equal(GameState.Lose, gm.gameState);
		Assert.Equal(1, Count("sound: soundDie"));
		Assert.Equal(1, Count("analytics: User Lose"));
		Start();
		// Lose saved XP 123, so the rebuilt scene loads it.
		Assert.Equal(123, gm.playerInfo.XP);
	}

	[Fact]
	public void DeathInAMissionRefillsTheStatsThenLoses()
	{
		pc.foodCurrent = 1;
		pc.healthCurrent = 1;
		Run("wait 210");
		// After 210 frames the mission death leaves health, energy and food at 25 each, with no
		// death sound and one ad.
		Assert.Equal(new[] { 25, 25, 25 }, new[] { pc.healthCurrent, pc.energyCurrent, pc.foodCurrent });
		Assert.Equal(GameState.Lose, gm.gameState);
		Assert.Equal(0, Count("sound: soundDie"));
		Assert.Equal(1, Count("ad: interstitial shown"));
	}
}
