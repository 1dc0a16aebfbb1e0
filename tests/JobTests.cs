/*
 * Checks the game's scripts end to end. Each test plays a command script through Program.Run with
 * the console captured. It then reads the printed key=value lines back with Values, or counts
 * exact lines with Count. Run resets the engine's static state, so consecutive Play calls in one
 * test are independent. Run also leaves the invariant culture on the thread, so float text
 * compares reliably.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The stand-in's state is static: one test at a time, each from a fresh start.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class JobTests {
	// Plays the commands (split at ';') through the example and returns what it printed.
	static string Play (string commands)
	{
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		// Each ';' becomes a line break, so every part is one command.
		Program.Run (new StringReader (commands.Replace (';', '\n')));
		return output.ToString ();
	}

	// Every value printed under the key, in order, joined by commas.
	static string Values (string output, string key)
	{
		// A key that was never printed gives an empty string, as in "5,,5" below; "active=True"
		// followed by "active=False" gives "True,False".
		return string.Join (",", Regex.Matches (output, "^" + key + "=(.*)$", RegexOptions.Multiline).Select (m => m.Groups [1].Value));
	}

	static int Count (string output, string line)
	{
		return output.Split ('\n').Count (l => l == line);
	}

	[Theory]
	[InlineData (2, 600)]
	[InlineData (3, 700)]
	[InlineData (20, 700)]
	public void LevelSetsClockAndBarIsFractionLeft (int level, float seconds)
	{
		// Six hundred frames of 0.1 s run; the bar value is then compared to three decimal places.
		string o = Play ("pref Level " + level + ";wait 60;show hud");
		Assert.Equal (seconds.ToString (), Values (o, "totalTime"));
		Assert.Equal ((seconds - 60.1f) / seconds, float.Parse (Values (o, "timeBarValue")), 3);
		o = Play ("pref Level 21;wait 0.1;prefs");
		Assert.Contains ("level Game Over", o);
		Assert.Equal ("TimeUp", Values (o, "GameOver"));
	}

	[Fact]
	public void EarningFollowsBandsOfTimeLeft ()
	{
		// The reports fall after 1, 61, 301 and 421 s of play.
		string o = Play ("wait 1;show hud;wait 60;show hud;wait 240;show hud;wait 120;show hud");
		Assert.Equal ("0,150,120,90", Values (o, "earning"));
	}

	[Theory]
	[InlineData ("wait 599.8", "wait 0.2", "TimeUp")]
	[InlineData ("crash 2;wait 1.8", "wait 0.2", "Crash")]
	public void GameOverZeroesEarningAndTime (string before, string after, string reason)
	{
		// Splitting at the load line separates the prefs printed before the Game Over scene from
		// those printed after it.
		string[] o = Play ("pref Earning 5;pref Time 5;" + before + ";prefs;" + after + ";prefs").Split ("level Game Over");
		Assert.Equal ("5,,5", Values (o [0], "Earning") + "," + Values (o [0], "GameOver") + "," + Values (o [0], "Time"));
		Assert.Equal ("0," + reason + ",0", Values (o [1], "Earning") + "," + Values (o [1], "GameOver") + "," + Values (o [1], "Time"));
	}

	[Fact]
	public void RaceButtonJumpsOnGroundAndNotWhilePaused ()
	{
		// The race button reads inactive while held and active again after the release.
		string o = Play ("pref groundhit 1;down race;show race;prefs;up;show race");
		Assert.Equal ("False,True", Values (o, "active"));
		Assert.Equal ("1,1", Values (o, "jump") + "," + Values (o, "jumphorse"));
		o = Play ("pref groundhit 0;down race;show race;prefs");
		Assert.Equal ("False,", Values (o, "active") + "," + Values (o, "jump"));
		// With the pause menu open, the press sets no jump value at all.
		o = Play ("pref groundhit 1;click pause;down race;show race;prefs");
		Assert.Equal ("True,", Values (o, "active") + "," + Values (o, "jump"));
	}

	[Fact]
	public void PauseStopsClockAndBlinkAndResumeUndoesIt ()
	{
		// The seven active values come from joystick, pausedialog, hud and hud, then from
		// joystick, pausedialog and hud after resuming. The clock holds still across the paused 3
		// s and drops by more than 0.5 s afterwards.
		string o = Play ("wait 0.1;pref lowbatterysound 1;click pause;prefs;show joystick;show pausedialog;show hud;wait 3;show hud;click resume-01;prefs;show joystick;show pausedialog;wait 0.5;show hud");
		Assert.Equal ("1,0", Values (o, "pausemenu"));
		Assert.Equal ("False,True,True,True,True,False,True", Values (o, "active"));
		float[] clock = Values (o, "mytime").Split (',').Select (float.Parse).ToArray ();
		Assert.Equal (clock [0], clock [1]);
		Assert.True (clock [2] < clock [1] - 0.5f);
		// The two clicks, pause and resume, sound once each, and the low-battery warning stays
		// silent while paused.
		Assert.Equal (2, Count (o, "sound click"));
		Assert.Equal (0, Count (o, "sound lowbattery"));
	}

	[Fact]
	public void MenuLoadsMainMenu ()
	{
		string o = Play ("click pause;click menu-01;prefs");
		Assert.Contains ("level Main Menu", o);
		Assert.Equal ("0", Values (o, "pausemenu"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void RestartShowsInterstitialAfterThreeSecondsAndReloads ()
	{
		// The text before "ad shown" holds the loading screen and the HUD while waiting. After it
		// come the reload messages and a rebuilt level whose loading object starts hidden.
		string[] o = Play ("wait 1;click pause;click restart-01;show loading;wait 2.8;show hud;wait 0.2;show loading;show hud").Split ("ad shown");
		Assert.Equal ("True,True", Values (o [0], "active"));
		Assert.StartsWith ("\nad loaded\nlevel Race\nad loaded\n", o [1]);
		Assert.Equal ("False,True", Values (o [1], "active"));
		Assert.Equal ("599.9", Values (o [1], "mytime"));
	}

	[Fact]
	public void SkipLevelAsksThenEndsGame ()
	{
		string o = Play ("click skipLevel;show skipdialog;show joystick;click Skipno;show skipdialog;show joystick;click skipLevel;click SKipyes;prefs");
		Assert.Equal ("True,False,False,True", Values (o, "active"));
		Assert.Equal ("skip", Values (o, "GameOver"));
		Assert.Contains ("level Game Over", o);
	}

	[Fact]
	public void CameraCyclesExceptWhilePausedAndResetsOnLoad ()
	{
		// The stored 3 reads 0 after the first frame. Four cam clicks give 1, 2, 3 and 0, and the
		// click while paused leaves 0. The five click sounds are the four cam clicks and the pause
		// click, so the paused cam click is silent.
		string o = Play ("pref cam 3;wait 0.1;prefs;click cam;prefs;click cam;prefs;click cam;prefs;click cam;prefs;click pause;click cam;prefs");
		Assert.Equal ("0,1,2,3,0,0", Values (o, "cam"));
		Assert.Equal (5, Count (o, "sound click"));
	}

	[Fact]
	public void CoinAndRefillPlayOnce ()
	{
		string o = Play ("wait 0.1;pref coincatchsound 1;pref refilsound 1;wait 0.5;prefs");
		Assert.Equal (2, Count (o, "sound coin") + Count (o, "sound refil"));
		Assert.Equal ("0,0", Values (o, "coincatchsound") + "," + Values (o, "refilsound"));
	}

	[Fact]
	public void LowBatteryBlinksAndWarnsAboutOnceASecond ()
	{
		string o = Play ("wait 0.1;pref lowbatterysound 1;wait 0.5;show batterylowIndicator;wait 0.5;show batterylowIndicator;wait 2");
		Assert.Equal ("True,False", Values (o, "active"));
		Assert.Equal (2, Count (o, "sound lowbattery"));
		o = Play ("wait 3;show batterylowIndicator");
		Assert.Equal ("False", Values (o, "active"));
		Assert.Equal (0, Count (o, "sound lowbattery"));
	}

	[Fact]
	public void AnimalIdlesWalksGallopsAndDiesOnce ()
	{
		// "9.9" and "10.0" contain '.', so they are stored as floats: 9.9 gives walk and 10.0
		// gives galop.
		string o = Play ("pref idleanim 1;wait 0.1;show animal;pref idleanim 0;pref runanim 1;pref animalspeed 9.9;wait 0.1;show animal;pref animalspeed 10.0;wait 0.1;show animal;pref deathanim 1;wait 0.1;show animal;wait 0.1;show animal;prefs");
		Assert.Equal ("idleLookAround,walk,galop,death,death", Values (o, "clip"));
		Assert.Equal ("1,1.3,1.3,1,1", Values (o, "speed"));
		Assert.Equal ("2", Values (o, "deathanim"));
	}

	[Fact]
	public void LabelShowsKillCount ()
	{
		string o = Play ("wait 0.1;show label;pref killedanimal 3;pref totalanimal 7;wait 0.1;show label");
		Assert.Equal ("0/0,3/7", Values (o, "text"));
	}

	[Theory]
	[InlineData ("screen 1280 720", "(106.666664, 50, 0)", "(2.1333334, 1, 1)")]
	[InlineData ("screen 800 480", "(100, 50, 0)", "(2, 1, 1)")]
	public void SpriteRescalesToScreen (string screen, string position, string scale)
	{
		string o = Play (screen + ";wait 0.1;show sprite");
		Assert.Equal (position + "," + scale, Values (o, "position") + "," + Values (o, "scale"));
	}
}
