/*
 * Drives the menu scenes (Splash, Hub with its options and paint row, PreRace) and the first
 * moments of a race through typed commands, then checks the scene name, UI texts, button states,
 * saved stats and the host log. Each test starts from a reset host with the game registered, loads
 * a scene directly and then alternates Play and asserts. The "wait" commands advance game time so
 * that slide-ins and delayed scene loads finish before anything is read. Some tests point
 * Host.PrefsFile at a temp file and reset the host to check what was really saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Example;

public class MenuTests : GameTest
{
	/// <summary>
	/// Host.Find gives null for an object that is not shown, so X and Interactable are only used on
	/// paths the test expects to exist.
	/// </summary>
	static float X(string inPath) { return Host.Find(inPath).GetComponent<RectTransform>().anchoredPosition3D.x; }
	static bool Interactable(string inPath) { return Host.Find(inPath).GetComponent<Button>().interactable; }

	[Fact]
	public void SplashOpensTheHubAfterASecond()
	{
		// The two waits bracket the splash's one second: at 0.9 s the scene is still Splash, and
		// at 1.1 s it is the Hub.
		Host.LoadScene("Splash");
		Play("wait 0.9");
		Assert.Equal("Splash", Scene);
		Play("wait 0.2");
		Assert.Equal("Hub", Scene);
	}

	[Fact]
	public void HubButtonsSlideInAndNextOpensPreRace()
	{
		Host.LoadScene("Hub");
		// At 0.1 s the buttons are still sliding: Share and Options come in from the left
		// (negative x), Next from the right (positive x).
		Play("wait 0.1");
		Assert.True(X("Canvas/ShareButton") < 0f && X("Canvas/OptionsButton") < 0f && X("Canvas/NextButton") > 0f);
		// By 0.6 s in all, the slide-in has ended with each button at x = 0.
		Play("wait 0.5");
		Assert.Equal(0f, X("Canvas/ShareButton"));
		Assert.Equal(0f, X("Canvas/NextButton"));
		Play("click Canvas/NextButton", "wait 0.3");
		Assert.Equal("PreRace", Scene);
	}

	[Fact]
	public void OptionsChooseSteeringAndSensitivityAndSaveOnClose()
	{
		// Prefs go to a temp file before the Hub loads, so the options read from it and save to
		// it, and the file can be read back after a reset.
		string prefs = Path.GetTempFileName();
		Host.PrefsFile = prefs;
		Host.LoadScene("Hub");
		// The 0.6 s wait lets the buttons arrive before Options is clicked. The open panel is at
		// full scale and hides NextButton, and touch sensitivity starts at "0.5".
		Play("wait 0.6", "click Canvas/OptionsButton", "wait 0.3");
		Assert.Equal(Vector3.one, Host.Find("Canvas/Options").transform.localScale);
		Assert.False(IsShown("Canvas/NextButton"));
		Assert.Equal("0.5", Text("Options/Touch/Value"));

		// The chosen control's OnButton turns non-interactable, while the other one becomes
		// clickable.
		Play("click Options/Tilt/OnButton", "wait 0.3");
		Assert.False(Interactable("Options/Tilt/OnButton"));
		Assert.True(Interactable("Options/Touch/OnButton"));

		// Raising touch sensitivity also selects touch: 0.5 goes to 0.6, and Touch's OnButton is
		// disabled.
		Play("click Options/Touch/UpButton", "wait 0.3");
		Assert.Equal("0.6", Text("Options/Touch/Value"));
		Assert.False(Interactable("Options/Touch/OnButton"));
		// Seven Down clicks bring tilt to "0.0", and changing tilt selects tilt, just as changing
		// touch did above.
		for( int i = 0; i < 7; i++ )
			Play("click Options/Tilt/DownButton", "wait 0.3");
		Assert.Equal("0.0", Text("Options/Tilt/Value"));
		Assert.False(Interactable("Options/Tilt/OnButton"));

		Play("click Options/CloseButton", "wait 0.3");
		Assert.False(IsShown("Canvas/Options"));
		Assert.True(IsShown("Canvas/NextButton"));
		// Reset drops everything held in memory; the same file is set again, so the stats can only
		// come from what Close saved: touch 0.6, and IsTouch false because tilt was chosen last.
		Host.Reset();
		Host.PrefsFile = prefs;
		Assert.Equal(0.6f, NoStats.Instance().GetFloatStat("Touch").value);
		Assert.False(NoStats.Instance().GetBoolStat("IsTouch").value);
		File.Delete(prefs);
	}

	[Fact]
	public void EscapeClosesTheOptionsElseQuits()
	{
		Host.LoadScene("Hub");
		// While the options are open, the first Escape only closes them; the second, on the bare
		// Hub, asks to quit.
		Play("wait 0.6", "click Canvas/OptionsButton", "wait 0.3", "key Escape");
		Assert.False(IsShown("Canvas/Options"));
		Assert.False(Host.QuitRequested);
		Play("key Escape");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void PaintSwipeSnapsSavesAndRepaintsAndIsKeptAcrossAQuit()
	{
		string prefs = Path.GetTempFileName();
		try
		{
			Host.PrefsFile = prefs;
			Host.LoadScene("Hub");
			// Released right of the first swatch, the row snaps back to it.
			Play("wait 0.6", "down Canvas/BodyButton", "drag Canvas/BodyButton 50 0", "drag Canvas/BodyButton 50 0", "up Canvas/BodyButton", "wait 0.3");
			// Paint swatches sit 2.5 units apart along x, so swatch n is at x = -2.5n, for example
			// paint 2 at -5. Here a 100-unit drag to the right snaps back to swatch 0.
			Assert.Equal(0f, GameObject.Find("BodyGroup").transform.position.x, 3);
			// A total drag of 140 units to the left leaves the row on some other swatch, which
			// becomes racer 0's paint.
			Play("down Canvas/BodyButton", "drag Canvas/BodyButton -70 0", "drag Canvas/BodyButton -70 0", "up Canvas/BodyButton", "wait 0.3");
			int paint = SkiMaterials.GetRacerBodyMatIndex(0);
			Assert.NotEqual(0, paint);
			Assert.Equal(paint * -2.5f, GameObject.Find("BodyGroup").transform.position.x, 3);
			// The ten racers' body paints form a permutation of 0 to 9, so no two racers share a
			// paint.
			Assert.Equal(Enumerable.Range(0, 10), Enumerable.Range(0, 10).Select(SkiMaterials.GetRacerBodyMatIndex).OrderBy(i => i));
			// The suffix that a renderer's own copy of a material gets is stripped before the
			// names are compared.
			Assert.Equal(SkiMaterials.GetBodyMat(paint).name, GameObject.Find("/Ski/Body").GetComponent<MeshRenderer>().sharedMaterial.name.Replace(" (Instance)", ""));

			// The Hub left, the player quits; the next start shows that paint.
			ExampleGame.Run(new StringReader("click Canvas/NextButton\nwait 0.3\nquit"));
			// NewStart acts as a new launch. The prefs file has to be set again after it, because
			// the reset clears it.
			NewStart();
			Host.PrefsFile = prefs;
			Host.LoadScene("Hub");
			Play("wait 0.6");
			Assert.Equal(paint * -2.5f, GameObject.Find("BodyGroup").transform.position.x, 3);
		}
		finally { File.Delete(prefs); }
	}

	[Fact]
	public void HubAnalyticsReportOnlyWhatChanged()
	{
		// Going to PreRace and back with Escape, with nothing changed, must log neither event.
		Host.LoadScene("Hub");
		Play("wait 0.6", "click Canvas/NextButton", "wait 0.3", "key Escape", "wait 0.6");
		Assert.Equal(0, Logged("Analytics: OptionsSet") + Logged("Analytics: PaintChanged"));

		// One swipe 140 units left and one 140 units right bring the paint back to where it
		// started.
		Play("down Canvas/BodyButton", "drag Canvas/BodyButton -140 0", "up Canvas/BodyButton", "wait 0.3");
		Play("down Canvas/BodyButton", "drag Canvas/BodyButton 140 0", "up Canvas/BodyButton", "wait 0.3");
		Play("click Canvas/NextButton", "wait 0.3", "key Escape", "wait 0.6");
		// Leaving now logs one OptionsSet but no PaintChanged, because the paint ended unchanged.
		Assert.Equal(1, Logged("Analytics: OptionsSet"));
		Assert.Equal(0, Logged("Analytics: PaintChanged"));

		// A real change logs PaintChanged, with Color set to kBodyMatNames of the new paint.
		Play("down Canvas/BodyButton", "drag Canvas/BodyButton -140 0", "up Canvas/BodyButton", "wait 0.3", "click Canvas/NextButton", "wait 0.3");
		Assert.Equal(1, Logged("Analytics: PaintChanged {Color=" + SkiMaterials.kBodyMatNames[SkiMaterials.GetRacerBodyMatIndex(0)] + "}"));
	}

	[Fact]
	public void MoreGamesOpensTheStore()
	{
		Host.LoadScene("Hub");
		Play("wait 0.6", "click Canvas/MoreGamesButton", "wait 0.3");
		// Only the prefix of the store search URL is counted, so the rest of the query is not
		// checked.
		Assert.Equal(1, Logged("OpenURL: market://search?q=pub:"));
	}

	[Fact]
	public void PreRaceShowsTheTutorialsThenTheScheduledRace()
	{
		// A new player is first given the gate tutorial: the labels read Tutorial, Gate Chase and
		// 10 Gates, on the Oval track.
		Host.LoadScene("PreRace");
		Play("wait 0.1");
		Assert.Equal(new[] { "Tutorial", "Gate Chase", "10 Gates", "Oval" }, new[] { "RaceCount", "RaceType", "LapCount", "TrackName" }.Select(n => Text("Canvas/" + n)));
		Assert.True(IsShown("Tracks/Oval"));

		// Once the gate tutorial is seen, the race tutorial comes next, with 5 laps.
		RaceSchedule.isTutorialGateShown = true;
		Host.LoadScene("PreRace");
		Play("wait 0.1");
		Assert.Equal(new[] { "Tutorial", "Racing", "5 Laps" }, new[] { "RaceCount", "RaceType", "LapCount" }.Select(n => Text("Canvas/" + n)));

		// Once both tutorials are seen, the season schedule starts at race 1 of 24, and Next loads
		// the scene named after the scheduled track.
		RaceSchedule.isTutorialRaceShown = true;
		Host.LoadScene("PreRace");
		Play("wait 0.1");
		Assert.Equal("Race 1 of 24", Text("Canvas/RaceCount"));
		Play("click Canvas/NextButton", "wait 0.3");
		Assert.Equal(RaceSchedule.trackName, Scene);

		// Coming back after starting race 1 shows race 2 and that race's track. Escape then
		// returns to the Hub.
		Host.LoadScene("PreRace");
		Play("wait 0.1");
		Assert.Equal("Race 2 of 24", Text("Canvas/RaceCount"));
		Assert.Equal(RaceSchedule.trackPresentationName, Text("Canvas/TrackName"));
		Assert.True(IsShown("Tracks/" + RaceSchedule.trackName));
		Play("key Escape", "wait 0.1");
		Assert.Equal("Hub", Scene);
	}

	[Fact]
	public void GateTutorialRaceShowsItsHelpThenCountsDown()
	{
		// A new player's Next opens the gate tutorial: nine gates and one player in the Oval
		// scene.
		Host.LoadScene("PreRace");
		Play("wait 0.1", "click Canvas/NextButton", "wait 0.3");
		Assert.Equal("Oval", Scene);
		Assert.Equal(9, Object.FindObjectsOfType<Gate>().Length);
		Assert.Single(Object.FindObjectsOfType<Player>());
		// Picking tilt in the tutorial's controls panel and closing it saves IsTouch as false.
		Play("click TutorialControls/TiltButton", "wait 0.3");
		Assert.False(Interactable("TutorialControls/TiltButton"));
		Play("click TutorialControls/CloseButton", "wait 0.3");
		Assert.False(NoStats.Instance().GetBoolStat("IsTouch").value);
		Assert.True(IsShown("Canvas/TutorialGate"));
		int boosts = 0;
		// Counts the player's rocket boosts from here on.
		Object.FindObjectOfType<Player>().GetComponent<Vehicle>().HandleRocketBoost += () => boosts++;
		Play("click TutorialGate/CloseButton", "wait 0.3");
		string messages = "";
		// Samples the HUD message every 0.25 s for 3 s and appends each non-empty text once,
		// skipping a text that repeats the last one recorded.
		for( int i = 0; i < 12; i++ )
		{
			Play("wait 0.25");
			string m = Text("Hud(Clone)/Canvas/Messages");
			if( !messages.EndsWith(m + ",") && m != "" )
				messages += m + ",";
		}
		// The countdown must read 3, 2, 1, Go!!!, with exactly one boost by the player in that
		// time.
		Assert.StartsWith("3,2,1,Go!!!,", messages);
		Assert.Equal(1, boosts);
	}

	[Fact]
	public void ScheduledRaceSpawnsNineRacersBySkill()
	{
		// Both tutorials are marked seen and the saved RaceIndex is 1, so Next starts that
		// scheduled race.
		RaceSchedule.isTutorialGateShown = true;
		RaceSchedule.isTutorialRaceShown = true;
		NoMathEncryption.SetInt("RaceIndex", 1);
		Host.LoadScene("PreRace");
		Play("wait 0.1", "click Canvas/NextButton", "wait 0.5");
		RacerAI[] racers = Object.FindObjectsOfType<RacerAI>();
		// mEndDisGoal is private, so it is read by reflection from each racer's RacerAISkill.
		float[] goals = racers.Select(r => (float)typeof(RacerAISkill).GetField("mEndDisGoal", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(r.GetComponent<RacerAISkill>())).ToArray();
		// Nine racers whose sorted goals are two at -20, three at -10, one at -1 and three at 0.
		Assert.Equal(new[] { -20f, -20f, -10f, -10f, -10f, -1f, 0f, 0f, 0f }, goals.OrderBy(g => g));
	}

	[Fact]
	public void RaceTutorialHasOneFollowerAtTheTutorialSpawns()
	{
		// With only the gate tutorial seen, the race tutorial runs: its help panel is shown, there
		// is a single AI racer, and its z matches mTutorialTrans1 to zero decimals.
		RaceSchedule.isTutorialGateShown = true;
		Host.LoadScene("PreRace");
		Play("wait 0.1", "click Canvas/NextButton", "wait 0.3");
		Assert.True(IsShown("Canvas/TutorialRace"));
		RacerAI follower = Assert.Single(Object.FindObjectsOfType<RacerAI>());
		SpawnRacers spawn = Object.FindObjectOfType<SpawnRacers>();
		Assert.Equal(spawn.mTutorialTrans1.position.z, follower.transform.position.z, 0);
	}

	[Fact]
	public void BeforeTheCountdownReturnReloadsTheRaceAndEscapeQuits()
	{
		// Loading Oval directly and pressing Return before the countdown reloads the race. The old
		// Vehicle then compares equal to null, as a destroyed UnityEngine.Object does, and a new
		// Player exists.
		Host.LoadScene("Oval");
		Play("wait 0.3");
		Vehicle first = Object.FindObjectOfType<Player>().GetComponent<Vehicle>();
		Play("key Return", "wait 0.3");
		Assert.Equal("Oval", Scene);
		Assert.True(first == null);
		Assert.NotNull(Object.FindObjectOfType<Player>());
		Play("key Escape");
		Assert.True(Host.QuitRequested);
	}
}
