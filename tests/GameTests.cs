/*
 * Drives the game headlessly through a Scene that runs text commands (clicks, frames, touches,
 * sliders, dialog answers) and checks object visibility, label text, saved PlayerPrefs and console
 * output. Each test gets a fresh temporary data folder, and Reopen resets the shared statics and
 * builds a new Scene on that folder, so values saved before it act like a save from an earlier
 * launch. Console output is captured so sounds, links and scene loads can be asserted as text. A
 * fixed random seed makes rider spawning repeatable, so frame counts lead to the same positions
 * every run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance per test, so every test starts with its own empty data folder.
	/// </summary>
	readonly string folder = Directory.CreateTempSubdirectory().FullName;
	readonly StringWriter output = new StringWriter();
	Scene scene;

	public GameTests()
	{
		// Sound, music, link and scene-load messages go to the console, and tests search this
		// writer for them.
		Console.SetOut(output);
		// Fixed seed so that the riders present after a given number of frames are the same on
		// every run.
		UnityEngine.Random.InitState(1);
		Reopen();
	}

	/// <summary>Opens the game again on the same data folder, as after a restart.</summary>
	void Reopen()
	{
		// A new process starts these statics over; the tests share one.
		GameObject.all.Clear();
		MonoBehaviour.routines.Clear();
		Time.timeScale = 1;
		MobileNativeRateUs.shown = null;
		Application.quit = false;
		geometric.is_damage = false;
		main_control.count = main_control.count_wall = 0;
		R.music_vol = R.sound_vol = 1;
		// The folder is kept, so PlayerPrefs set before this call are what the new Scene loads on
		// open.
		scene = new Scene(folder);
	}

	void Run(params string[] commands) => Array.ForEach(commands, scene.Run);

	bool On(string name) => scene.objects[name].activeInHierarchy;

	string Text(string label) => scene.objects[label].GetComponent<UILabel>().text;

	/// <summary>
	/// Riders are direct children of the wheel, told apart only by their object name.
	/// </summary>
	GameObject[] Riders(string name) => scene.objects["wheel"].transform.children.Select(t => t.gameObject).Where(g => g.name == name).ToArray();

	// What the player does

	[Fact]
	public void OpeningLoadsTheSavedGameAndHidesTheScores()
	{
		PlayerPrefs.SetString("language", "French");
		PlayerPrefs.SetInt("ninja_coins", 7);
		PlayerPrefs.SetInt("sessioncount", 3);
		// Reopen is needed for the values set above to be read as a saved game.
		Reopen();
		Assert.Equal(("French", 7), (R.language, R.coin));
		Assert.Equal(("3", "/10"), (Text("session"), Text("maxsession")));
		Assert.False(On("currentscore") || On("bestscore"));
	}

	[Fact]
	public void UsedUpSessionsShowTheDialogOnOpenAndOnPlay()
	{
		PlayerPrefs.SetInt("sessioncount", 10);
		Reopen();
		Assert.Equal("No More Sessions", MobileNativeRateUs.shown.title);
		Run("yes");
		Assert.Null(MobileNativeRateUs.shown);
		Run("click menu OnPlay");
		// After the open-time dialog is dismissed, pressing play with sessions still used up shows
		// the purchase dialog instead of starting the wheel.
		Assert.Equal(("$1.99 for Unlimited Session", "No, Wait 12 minutes", "Yes"), (MobileNativeRateUs.shown.yes, MobileNativeRateUs.shown.no, MobileNativeRateUs.shown.later));
		Assert.True(On("menu") && !On("wheel"));
	}

	[Fact]
	public void PlayTurnsTheWheelWithRidersAndCountsRounds()
	{
		Run("click menu OnPlay");
		Assert.True(On("man") && On("wheel") && On("clouds") && On("hud") && !On("menu"));
		Assert.Single(MonoBehaviour.routines, r => r.owner is main_control);
		Run("frames 400");
		Assert.Contains(Riders("ball").Concat(Riders("shape")), g => g.transform.position.y > 0);
		Assert.NotEmpty(Riders("coin"));
		// About 400 frames of play is enough for the round counter to reach 2.
		Assert.Equal("2", Text("round"));
	}

	[Fact]
	public void TouchingACoinAddsOneSavedAtOnce()
	{
		Run("click menu OnPlay", "frames 400", "touch coin");
		Assert.Equal(1, PlayerPrefs.GetInt("ninja_coins"));
		Assert.Equal("1", Text("coins"));
	}

	[Fact]
	public void AHitEndsTheRunSpendsASessionAndShowsTheScores()
	{
		Run("click menu OnPlay", "frames 500");
		var ball = Riders("ball")[0];
		Run("touch ball");
		Assert.False(ball.GetComponent<CircleCollider2D>().enabled);
		Assert.Contains("sound hit at volume 1", output.ToString());
		Assert.True(On("menu") && !On("man") && !On("wheel") && !On("hud"));
		// With 500 frames and a fixed seed the run scores 2; the hit spends one session and,
		// starting from no best, stores 2 as the best.
		Assert.Equal((1, 2), (PlayerPrefs.GetInt("sessioncount"), PlayerPrefs.GetInt("score")));
		Assert.Equal(("1", "2", "2"), (Text("session"), Text("currentscore"), Text("bestscore")));
	}

	[Fact]
	public void PauseFreezesTheRunUntilResumedOrQuit()
	{
		Run("click menu OnPlay", "frames 100", "click hud OnPasueBtn");
		// Captures a rider so a paused run can be checked for movement along x.
		var rider = scene.objects["wheel"].transform.GetChild(0);
		var at = rider.position;
		Run("frames 100");
		Assert.True(On("pause") && Time.timeScale == 0 && rider.position.x == at.x);
		Run("escape");
		Assert.True(!On("pause") && Time.timeScale == 1);
		// The first escape resumes, the second pauses again, so quitting is tested from a paused
		// state and must restore the time scale.
		Run("escape", "click hud OnQuitBtn");
		Assert.True(Time.timeScale == 1 && On("menu") && !On("wheel"));
	}

	[Fact]
	public void BuySpendsFiveCoinsASession()
	{
		PlayerPrefs.SetInt("ninja_coins", 23);
		Reopen();
		Run("click menu OnSetting");
		Assert.True(On("buy") && !On("menu"));
		Assert.Equal(("23", "10", "4"), (Text("yourcoin"), Text("currentsession"), Text("sessionInput")));
		Run("click buy OnBuy");
		// 23 coins and an offer of 4 sessions at 5 coins each: 20 are spent, leaving 3, and the
		// maximum goes from 10 to 14.
		Assert.Equal((14, 3), (PlayerPrefs.GetInt("maxsession"), PlayerPrefs.GetInt("ninja_coins")));
		Run("escape");
		Assert.True(On("menu") && !On("buy"));
	}

	[Fact]
	public void SettingsAreSavedAppliedAndLoaded()
	{
		Run("click menu OnMusic", "slide music 0.5", "slide sound 0.2", "pick French");
		Assert.Equal((0.5f, 0.2f, "French"), (PlayerPrefs.GetFloat("music_vol"), PlayerPrefs.GetFloat("sound_vol"), PlayerPrefs.GetString("language")));
		Assert.Equal((0.5f, "French", "French"), (scene.objects["ThirdManager"].GetComponent<AudioSource>().volume, Localization.language, Text("lang_label")));
		Run("click settings OnSettings", "click settings OnClose");
		Assert.Contains("load scene setting", output.ToString());
		Assert.False(On("settings") || On("shopback"));
		// Saved volumes are loaded as the game opens again.
		var start = Process.Start(new ProcessStartInfo("dotnet", $"\"{typeof(Scene).Assembly.Location}\" \"{folder}\"") { RedirectStandardInput = true, RedirectStandardOutput = true });
		start.StandardInput.Write("click menu OnMusic\nshow\n");
		// Closing input ends the command stream so the child process exits and ReadToEnd returns.
		start.StandardInput.Close();
		var shown = start.StandardOutput.ReadToEnd();
		Assert.Contains("music \"0.5\"", shown);
		Assert.Contains("sound \"0.2\"", shown);
		Assert.Contains("music playing at volume 0.5", shown);
	}

	[Fact]
	public void DialogAnswersBuyPlayAnAdOrWait()
	{
		PlayerPrefs.SetInt("sessioncount", 10);
		Reopen();
		Run("yes");
		Assert.Equal(10, PlayerPrefs.GetInt("maxsession", 10));
		Run("click menu OnPlay");
		MobileNativeRateUs.shown.Answer(MNDialogResult.REMIND);
		var music = scene.objects["ThirdManager"].GetComponent<AudioSource>();
		Assert.False(music.isPlaying || On("menu"));
		Run("frames 1");
		// The remind answer holds music and menu back for one frame, then resets the used sessions
		// to 0.
		Assert.True(music.isPlaying && On("menu"));
		Assert.Equal("0", Text("session"));
		PlayerPrefs.SetInt("sessioncount", 10);
		// Answering no to the used-up dialog starts the wait.
		Run("click menu OnPlay", "no");
		Assert.True(On("wait"));
	}

	[Fact]
	public void MenuExtrasRateShareLeaderboardShopAndEscape()
	{
		Run("click menu OnRate", "click menu OnShare", "click menu OnGameCenter");
		Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.wheelgame", output.ToString());
		Assert.Contains("leaderboard shown", output.ToString());
		// Sharing must leave exactly one jpg in the data folder, checked by the JPEG
		// start-of-image marker.
		var jpeg = File.ReadAllBytes(Directory.GetFiles(folder, "*.jpg").Single());
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg[..2]);
		Run("click menu OnMusic", "escape");
		// Escape with settings open only closes them; it must not quit the game.
		Assert.False(On("settings") || Application.quit);
		Run("click menu OnShop");
		Assert.True(On("shop") && !On("menu"));
		Reopen();
		// Escape on a freshly opened menu quits.
		Run("escape");
		Assert.True(Application.quit);
	}

	[Fact]
	public void CityBackgroundScrollsAndStartsOver()
	{
		Run("click menu OnPlay", "frames 299");
		// After 299 frames the clouds sit at -6 to two decimals; 310 frames later they are back
		// past -3.5, so they restarted rather than drifting on.
		Assert.Equal(-6f, scene.objects["clouds"].transform.position.x, 2);
		Run("frames 310");
		Assert.True(scene.objects["clouds"].transform.position.x > -3.5f);
	}

	[Fact]
	public void StartButtonClickTogglesGameStart()
	{
		bool before = main_control.game_start;
		Run("click menu");
		Assert.NotEqual(before, main_control.game_start);
		Run("click menu");
		Assert.Equal(before, main_control.game_start);
	}

	// Rules the game rests on

	[Fact]
	public void SessionCountIsClampedToMaxSession()
	{
		PlayerPrefs.SetInt("sessioncount", 12);
		// A stored count of 12 above the maximum of 10 is shown as 10.
		Reopen();
		Assert.Equal("10", Text("session"));
		PlayerPrefs.SetInt("sessioncount", 9);
		// Cleared so the later not-null check proves the hit itself showed the dialog.
		MobileNativeRateUs.shown = null;
		Run("click menu OnPlay", "frames 500");
		// Raised mid-run so the count spent on the hit is over the maximum and must be stored
		// clamped to 10.
		PlayerPrefs.SetInt("sessioncount", 12);
		Run("touch ball");
		Assert.Equal(10, PlayerPrefs.GetInt("sessioncount"));
		Assert.NotNull(MobileNativeRateUs.shown);
	}

	[Fact]
	public void BestScoreIsKeptWhenARunScoresLess()
	{
		PlayerPrefs.SetInt("score", 5);
		// The run scores 1, below the saved 5, so the best stays 5.
		Run("click menu OnPlay", "frames 200", "touch ball");
		Assert.Equal(5, PlayerPrefs.GetInt("score"));
		Assert.Equal(("1", "5"), (Text("currentscore"), Text("bestscore")));
	}

	[Fact]
	public void HitSoundFollowsTheSettings()
	{
		Run("click menu OnMusic", "slide sound 0.2", "click settings OnClose", "click menu OnPlay", "frames 400", "touch shape");
		Assert.Contains("sound hit at volume 0.2", output.ToString());
		PlayerPrefs.SetInt("soundeffect", 0);
		Run("click menu OnPlay", "frames 400", "touch ball");
		// Only the first run, before sound effects were switched off, writes a hit sound; both
		// runs still spend a session.
		Assert.Equal(1, output.ToString().Split("sound hit").Length - 1);
		Assert.Equal(2, PlayerPrefs.GetInt("sessioncount"));
	}

	[Fact]
	public void RidersLeavePastTheLeftEdge()
	{
		Run("click menu OnPlay", "frames 2000");
		// Balls and shapes never go past -2.1 on x, coins past -3.2, even after 2000 frames.
		Assert.All(Riders("ball").Concat(Riders("shape")), g => Assert.True(g.transform.position.x >= -2.1f));
		Assert.All(Riders("coin"), g => Assert.True(g.transform.position.x >= -3.2f));
	}

	[Fact]
	public void BuyTakesOnlyWhatCoinsCoverAndNothingForAnEmptyOffer()
	{
		PlayerPrefs.SetInt("ninja_coins", 23);
		Reopen();
		Run("click menu OnSetting");
		R.coin = 12;
		// With 12 coins only 2 of the offered sessions are covered: 10 coins spent, 2 left,
		// maximum 12.
		Run("click buy OnBuy");
		Assert.Equal((12, 2), (PlayerPrefs.GetInt("maxsession"), PlayerPrefs.GetInt("ninja_coins")));
		R.coin = 10;
		// Typing an empty offer makes the buy change neither the maximum nor the coins.
		Run("type sessionInput", "click buy OnBuy");
		Assert.Equal((12, 10), (PlayerPrefs.GetInt("maxsession"), R.coin));
	}

	[Fact]
	public void PaidStoreMakesSessionsUnlimited()
	{
		PlayerPrefs.SetInt("sessioncount", 10);
		Reopen();
		Store.paid = true;
		// Reopen does not reset this static, so finally restores it even if the run throws.
		try
		{
			Run("yes");
		}
		finally
		{
			Store.paid = false;
		}
		Assert.Equal(int.MaxValue, PlayerPrefs.GetInt("maxsession"));
	}

	[Fact]
	public void WaitCarriesOnAfterItsDialogWasHidden()
	{
		PlayerPrefs.SetInt("sessioncount", 10);
		Reopen();
		// The wait is hidden after 599 frames and later started again; the count must still be 10
		// after 42400 more frames and drop to 0 only 300 frames later.
		Run("no", "frames 599");
		scene.objects["wait"].SetActive(false);
		Run("frames 1000", "click menu OnPlay", "no", "frames 42400");
		Assert.True(On("wait") && PlayerPrefs.GetInt("sessioncount") == 10);
		Run("frames 300");
		Assert.False(On("wait"));
		Assert.Equal(0, PlayerPrefs.GetInt("sessioncount"));
	}
}
