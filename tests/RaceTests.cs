/*
 * Plays whole races that start from Splash and go through the Hub and PreRace, steering with the
 * Horizontal axis, touch drags or tilt. Results, the leaderboard and the season summary are
 * checked through HUD texts, Vehicle and Game events, the host log and saved prefs. StartRace sets
 * the saved progress and clicks through the menus, Until polls a condition in 0.1 s steps, and
 * Steer is a feedback controller that holds the ski a given distance inside the track's centre
 * line. Time is counted with Time.time, so durations are measured in game time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Example;
using Object = UnityEngine.Object;

/// <summary>
/// Races run from the game's start (Splash, Hub, PreRace) on the example's placeholder track, then
/// Results, the leaderboard and the season summary.
/// </summary>
public class RaceTests : GameTest
{
	/// <summary>From Splash through the Hub's and PreRace's Next to the race; a race index given means both
	/// tutorials are seen and that race is next, as the game saves them.</summary>
	static void StartRace(int inRace = -1)
	{
		// Both tutorial flags and RaceIndex are set before Splash loads, so the menus pick them up
		// as if earlier play had saved them.
		if( inRace >= 0 )
		{
			RaceSchedule.isTutorialGateShown = true;
			RaceSchedule.isTutorialRaceShown = true;
			NoMathEncryption.SetInt("RaceIndex", inRace);
		}
		Host.LoadScene("Splash");
		// The 1.1 s wait passes the splash's one second. Then Next is clicked in the Hub and in
		// PreRace, with 0.3 s for each scene change.
		Play("wait 1.1", "click Canvas/NextButton", "wait 0.3", "click Canvas/NextButton", "wait 0.3");
	}

	/// <summary>
	/// The Player is looked up anew on each read, so after a reload this gives the current ski; it
	/// throws if there is no Player.
	/// </summary>
	static Vehicle Ski { get { return Object.FindObjectOfType<Player>().GetComponent<Vehicle>(); } }
	static float Speed(Vehicle inV) { return inV.GetComponent<Rigidbody>().velocity.magnitude; }

	/// <summary>How far inside the track's centre line.</summary>
	static float Inward(Component inC) { Vector3 p = inC.transform.position; return TrackScene.kRadius - new Vector2(p.x, p.z).magnitude; }

	/// <summary>Waits in steps of 0.1 s until the condition holds, at most inSeconds.</summary>
	static bool Until(Func<bool> inCondition, float inSeconds = 30f)
	{
		// At most inSeconds / 0.1 waits, for example 40 for 4 s. The last check is returned, so
		// the caller can assert on it.
		for( float t = 0f; t < inSeconds && !inCondition(); t += 0.1f )
			Play("wait 0.1");
		return inCondition();
	}

	static void UntilGo() { Assert.True(Until(() => Text("Canvas/Messages") == "Go!!!", 4f)); }

	/// <summary>Steers by the Horizontal axis, as a player would, toward inGoal units inside the centre line.</summary>
	static void Steer(float inGoal, Func<bool> inUntil, float inSeconds = 30f)
	{
		// The loop also stops once the Player is gone, after a crash or a death.
		for( float t = 0f; t < inSeconds && !inUntil() && Object.FindObjectOfType<Player>() != null; t += 0.1f )
		{
			Vehicle ski = Ski;
			Vector3 p = ski.transform.position, v = ski.GetComponent<Rigidbody>().velocity;
			// This is the velocity's component along the horizontal direction away from the
			// centre: positive when drifting out.
			float outward = (p.x * v.x + p.z * v.z) / new Vector2(p.x, p.z).magnitude;
			// The base of 0.45 keeps turning along the oval; each unit short of the goal adds
			// 0.15, and each unit of outward speed adds 0.05. For example, with goal 10, inward 0
			// and no drift the axis is 1.95, which is clamped to 1.
			float axis = Mathf.Clamp(0.45f + 0.15f * (inGoal - Inward(ski)) + 0.05f * outward, -1f, 1f);
			// InvariantCulture keeps the decimal point, so the command parses the same in any
			// locale.
			Play("axis Horizontal " + axis.ToString(CultureInfo.InvariantCulture), "wait 0.1");
		}
	}

	[Fact]
	public void DrivingSpeedsUpFollowsTheTrackTurnsTheVisualAndDiesThreeSecondsOffTheTrack()
	{
		StartRace(1);
		Vehicle ski = Ski;
		// The ski's visual is the SkiFollow nearest to the ski.
		Transform vis = Object.FindObjectsOfType<SkiFollow>().OrderBy(s => (s.transform.position - ski.transform.position).sqrMagnitude).First().transform;
		float left = 0f, dead = 0f;
		// Records when the ski leaves the ground (0 while grounded) and when it dies.
		ski.HandleIsGrounded += g => left = g ? 0f : Time.time;
		ski.HandleDeath += v => dead = Time.time;
		// At the countdown's "1" the ski is still at rest; one second after Go it must exceed 150.
		Assert.True(Until(() => Text("Canvas/Messages") == "1", 4f));
		Assert.Equal(0f, Speed(ski));
		UntilGo();
		Play("wait 1");
		Assert.True(Speed(ski) > 150f);
		Assert.InRange(Inward(ski), -20f, 20f);
		// The visual sits on the ski, and the camera is within 10 units of it.
		Assert.True((vis.position - ski.transform.position).magnitude < 0.01f);
		Assert.True((Object.FindObjectOfType<PlayerCamera>().transform.position - ski.transform.position).magnitude < 10f);
		// The rocket's exhaust, its particles and the wind sound are all running while the ski
		// drives.
		Transform rocket = vis.Find("Vis/Ski/Body/Rocket");
		Assert.True(rocket.Find("Exhaust").gameObject.activeSelf);
		Assert.True(rocket.GetComponentInChildren<ParticleSystem>().particleCount > 0);
		Assert.True(NoSound.sInstance.GetAudioSource("Wind").isPlaying);

		// Full left steers out and leans the visual left; the ski flies over the outer rim.
		Play("axis Horizontal -1", "wait 0.5");
		// Full left leans the visual: the Animator's normalized time is below 0.1, and the
		// visual's forward points against the ski's right.
		Assert.True(vis.Find("Vis/Ski").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 0.1f);
		Assert.True(Vector3.Dot(vis.forward, ski.transform.right) < -0.2f);
		// Death comes 3 s after leaving the ground, to one decimal, and the place then reads "--".
		Assert.True(Until(() => dead > 0f, 10f));
		Assert.Equal("--", Text("Canvas/Place"));
		Assert.Equal(3f, dead - left, 1);
	}

	[Fact]
	public void OverTheRimTheIceOfInfinityOrTheDeathTriggerOfOvalUpKillsTheSkiBeforeTheAirDoes()
	{
		// Races 3 and 5 each start from a new launch. Flying off, the ski must die 0.5 to 2 s
		// after leaving the ground, which is sooner than the 3 s of the test above.
		foreach( int race in new[] { 3, 5 } )
		{
			NewStart();
			StartRace(race);
			Vehicle ski = Ski;
			float left = 0f, dead = 0f;
			ski.HandleIsGrounded += g => left = g ? 0f : Time.time;
			ski.HandleDeath += v => dead = Time.time;
			UntilGo();
			Play("axis Horizontal -1");
			Assert.True(Until(() => dead > 0f, 10f));
			Assert.InRange(dead - left, 0.5f, 2f);
		}
	}

	[Fact]
	public void OnAndroidTheTouchTargetSteersUntilReleasedOrTheTiltWhenChosen()
	{
		// The Android platform selects touch steering.
		Application.platform = RuntimePlatform.Android;
		StartRace(1);
		float turn = 0f;
		Ski.HandleTurn += t => turn = t;
		UntilGo();
		// Dragging 30 units right shows the target and turns right; releasing it sets turn back to
		// 0 and hides the target.
		Play("down Input/Button", "drag Input/Button 30 0", "wait 0.1");
		Assert.True(IsShown("Input/Target"));
		Assert.True(turn > 0.2f);
		Play("up Input/Button", "wait 0.1");
		Assert.Equal(0f, turn);
		Assert.False(IsShown("Input/Target"));

		// With IsTouch saved as false, the next race (StartRace with no index) steers by tilt: a
		// tilt of -0.1 must turn beyond -0.3, and no target appears.
		NoStats.Instance().GetBoolStat("IsTouch").SetStat(false, true);
		StartRace();
		Ski.HandleTurn += t => turn = t;
		UntilGo();
		Play("tilt -0.1", "wait 0.5");
		Assert.False(IsShown("Input/Target"));
		Assert.True(turn < -0.3f);
	}

	[Fact]
	public void RacersFollowTheTrackPassTrafficBesideThemAndBoostAtTheFinish()
	{
		StartRace(1);
		Vehicle[] racers = Object.FindObjectsOfType<RacerAI>().Select(r => r.GetComponent<Vehicle>()).ToArray();
		List<string> states = new List<string>();
		int boosts = 0;
		foreach( Vehicle racer in racers )
		{
			// Records every AI state change by type name and counts the boosts of all nine racers.
			racer.GetComponent<VehicleAI>().HandleChangeState += t => states.Add(t.Name);
			racer.HandleRocketBoost += () => boosts++;
		}
		UntilGo();
		Play("wait 0.1");
		// Right after Go, each of the nine racers enters a Traffic state and boosts once; eight
		// seconds later each has boosted a second time.
		Assert.Equal(9, states.Count(s => s.StartsWith("RacerAIStateTraffic")));
		Assert.Equal(9, boosts);
		Play("wait 8");
		Assert.Equal(18, boosts);
		Assert.Contains("RacerAIStateRecover", states);
		// A Race state comes after the first Traffic state, and a Recover state occurs.
		Assert.True(states.LastIndexOf("RacerAIStateRace") > states.FindIndex(s => s.StartsWith("RacerAIStateTraffic")));
		foreach( Vehicle racer in racers )
		{
			float distance = 0f;
			racer.RequestDistance(ref distance);
			// Each racer is still active, has gone more than kLength, and stays within 19 units of
			// the centre line.
			Assert.True(racer.gameObject.activeSelf && distance > TrackScene.kLength);
			Assert.InRange(Inward(racer), -19f, 19f);
		}
	}

	[Fact]
	public void LapRaceCountsLapsShowsPlaceAndMessagesAndOpensResultsThreeSecondsAfterTheFinish()
	{
		StartRace(1);
		// Records each distinct text of the laps, messages and place labels until Results loads,
		// or until 60 s of game time.
		List<string>[] hud = { new List<string>(), new List<string>(), new List<string>() };
		string[] paths = { "Canvas/Laps", "Canvas/Messages", "Canvas/Place" };
		float finished = 0f;
		Game.sInstance.HandleLapsCompleted += () => finished = Time.time;
		while( Scene != "Results" && Time.time < 60f )
		{
			for( int i = 0; i < 3; i++ )
				if( Text(paths[i]) != "" && !hud[i].Contains(Text(paths[i])) )
					hud[i].Add(Text(paths[i]));
			Play("wait 0.1");
		}
		// Results opens 3 s after HandleLapsCompleted, to one decimal.
		Assert.Equal(3f, Time.time - finished, 1);
		Assert.Equal(new[] { "Lap 1 / 5", "Lap 2 / 5", "Lap 3 / 5", "Lap 4 / 5", "Lap 5 / 5" }, hud[0]);
		Assert.Equal(new[] { "3", "2", "1", "Go!!!", "Final Lap", "Finished" }, hud[1]);
		Assert.All(hud[2], p => Assert.Matches("^([1-9]|10)(st|nd|rd|th)$", p));
		int[] places = GameRace.sRaceResult.mRacerPlaces;
		// The ten racers' places form a permutation of 1 to 10, and the Results place text uses
		// the player's entry, places[0].
		Assert.Equal(Enumerable.Range(1, 10), places.OrderBy(p => p));
		Play("wait 0.3");
		Assert.Equal(NoUtil.GetPlaceString(places[0]), Text("Results/PlaceText"));
	}

	[Fact]
	public void GateChaseCountsGatesPassedThroughAndEndsAtAMissInDarkRed()
	{
		// Race 0 is the gate chase. One second after Go, every gate moves at least 20 but at least
		// 20 slower than the player.
		StartRace(0);
		Vehicle[] gates = Object.FindObjectsOfType<GateAI>().Select(g => g.GetComponent<Vehicle>()).ToArray();
		UntilGo();
		Play("wait 1");
		Assert.All(gates, g => Assert.InRange(Speed(g), 20f, Speed(Ski) - 20f));
		// Steering along the centre line passes the gates: the laps label counts them, the message
		// reads "Hit", and the place label shows the count.
		Steer(0f, () => Text("Canvas/Laps") == "Gate 2 / 10");
		Assert.Equal("Hit", Text("Canvas/Messages"));
		Assert.Equal("2", Text("Canvas/Place"));
		// Steering 10 units inside misses the next gate. The laps label turns sGateMissColor and
		// keeps its count, and Results follows 3.1 s later with 2 gates and 2 points.
		Steer(10f, () => Text("Canvas/Messages") == "Miss", 5f);
		Assert.Equal(PlayerHud.sGateMissColor, Host.Find("Canvas/Laps").GetComponent<Text>().color);
		Assert.Equal("Gate 2 / 10", Text("Canvas/Laps"));
		Play("wait 3.1");
		Assert.Equal("Results", Scene);
		Assert.Equal("2 Gates", Text("Results/PlaceText"));
		Assert.Equal("+2 Points", Text("Results/PointText"));
	}

	[Fact]
	public void TouchingAGatePostCrashesTheWreckFliesOnSplashesAndTheCameraTurnsToIt()
	{
		StartRace(0);
		Vehicle ski = Ski;
		Vector3 crash = Vector3.zero;
		ski.HandleDeath += v => crash = v;
		Transform camera = Object.FindObjectOfType<PlayerCamera>().transform;
		UntilGo();
		// At 2.3 units inside, the ski meets a gate post; HandleDeath passes the crash vector.
		Steer(2.3f, () => crash != Vector3.zero);
		float crashed = Time.time;
		Assert.False(ski.gameObject.activeSelf);
		Transform wreck = Object.FindObjectOfType<WreckPhysics>().transform;
		Vector3 velocity = wreck.GetComponent<Rigidbody>().velocity;
		// The wreck's horizontal velocity equals the crash vector's, and the camera's child is no
		// longer at (0, 3, -8).
		Assert.Equal(new Vector2(crash.x, crash.z), new Vector2(velocity.x, velocity.z));
		Assert.NotEqual(new Vector3(0f, 3f, -8f), camera.GetChild(0).localPosition);
		// The wreck falls below -15 within 3 s. Then a splash, an explosion and the splash sound
		// play, and the camera points within 5° of the wreck.
		Assert.True(Until(() => wreck.position.y < -15f, 3f));
		Play("wait 0.1");
		Assert.True(Host.Find("Water(Clone)").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(Host.Find("Explosion(Clone)").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(NoSound.sInstance.GetAudioSource("Splash").isPlaying);
		Assert.True(Vector3.Angle(camera.forward, wreck.position - camera.position) < 5f);
		Until(() => Scene == "Results", 3f);
		// Results opens 3 s after the crash, to one decimal.
		Assert.Equal(3f, Time.time - crashed, 1);
	}

	/// <summary>A new player's gate tutorial up to the countdown's end.</summary>
	static void StartGateTutorial()
	{
		// Closes the controls help, then the gate help, and waits for Go.
		Play("click TutorialControls/CloseButton", "wait 0.3", "click TutorialGate/CloseButton", "wait 0.3");
		UntilGo();
	}

	[Fact]
	public void LeavingARaceSendsExactlyOneEventOfItsKind()
	{
		// Steering 10 inside misses the first gate, which ends the tutorial with exactly one
		// analytics line.
		StartRace();
		StartGateTutorial();
		Steer(10f, () => Scene == "Results");
		Assert.Equal(new[] { "Analytics: GateTutorialEnded {Gates=0, GateCount=10, IsCrash=False, IsTouch=True, IsReRace=False, ReRaceCount=0}" },
			Host.Log.Where(l => l.StartsWith("Analytics")));
		// From Results to PreRace and into the race tutorial; Return reloads it before the
		// countdown. Leaving must still log a single RaceTutorialEnded.
		Play("click Race/NextButton", "wait 0.3", "click Canvas/NextButton", "wait 0.5", "key Return", "wait 0.1");
		Assert.Equal("Analytics: RaceTutorialEnded {Place=2, Laps=0, LapCount=5, IsCrash=False, IsTouch=True, IsReRace=False, ReRaceCount=0}",
			Assert.Single(Host.Log, l => l.StartsWith("Analytics: Race")));
	}

	[Fact]
	public void ResultsReRaceIsFreeInTheTutorialElseAsksAlternatingAdsAndEveryEighthAsksAnInterstitial()
	{
		// AdCount is preset to 6 in the saved prefs before the first race starts.
		NoMathEncryption.SetInt("AdCount", 6);
		StartRace();
		StartGateTutorial();
		Steer(10f, () => Scene == "Results");
		// Re-racing the gate tutorial costs no ad: it reloads Oval with the controls help shown
		// again.
		Play("wait 0.3", "click Race/ReRaceButton", "wait 0.3");
		Assert.Equal("Oval", Scene);
		Assert.True(IsShown("Canvas/TutorialControls"));
		StartGateTutorial();
		Steer(10f, () => Scene == "Results");
		// The second tutorial finish asks for no rewarded ad but logs one interstitial.
		Assert.Equal(0, Logged("ResultsAds: Show Chartboost") + Logged("ResultsAds: Show Unity"));
		Assert.Equal(1, Logged("ResultsAds: Show Interstitial"));
		Play("wait 0.3", "click Race/NextButton", "wait 0.3");
		Assert.Equal("PreRace", Scene);
		Assert.True(RaceSchedule.isTutorialGateShown);

		RaceSchedule.isTutorialRaceShown = true;
		Play("click Canvas/NextButton", "wait 0.3");
		UntilGo();
		Steer(10f, () => Scene == "Results");
		// Re-racing a non-tutorial race asks the first ad provider; no ad comes, so the bar reads
		// "error, try again".
		Play("wait 0.3", "click Race/ReRaceButton", "wait 0.3");
		Assert.Equal(1, Logged("ResultsAds: Show Chartboost"));
		Assert.Equal("error, try again", Text("ReRaceBar/Text"));
		Play("wait 3");
		// After 3 s NextButton is clickable again, and the next re-race asks the other provider,
		// with the same error, staying on Results.
		Assert.True(Host.Find("Race/NextButton").GetComponent<Button>().interactable);
		Play("click Race/ReRaceButton", "wait 0.3");
		Assert.Equal(1, Logged("ResultsAds: Show Unity"));
		Assert.Equal("error, try again", Text("ReRaceBar/Text"));
		Assert.Equal("Results", Scene);
	}

	[Fact]
	public void TenGatesEndTheChaseAndTheLeaderboardSavesPointsShowsTenCardsReportsTheScoreAndGoesToTheNextRace()
	{
		// Passing all ten gates ends the chase with 10 gates and 10 points.
		StartRace(0);
		UntilGo();
		Steer(0f, () => Scene == "Results");
		Assert.Equal("10 Gates", Text("Results/PlaceText"));
		Assert.Equal("+10 Points", Text("Results/PointText"));
		Play("wait 0.3", "click Race/NextButton", "wait 0.5");
		// The player's 10 points are saved, and each other racer has 0 to 10.
		Assert.Equal(10, PlayerPrefs.GetInt("Racer0Points"));
		Assert.All(Enumerable.Range(1, 9), i => Assert.InRange(PlayerPrefs.GetInt("Racer" + i + "Points", -1), 0, 10));
		// The ten place cards are sorted top to bottom by their y position.
		List<Transform> cards = Host.Objects().Where(g => g.name == "PlaceCard(Clone)").Select(g => g.transform).OrderByDescending(c => c.position.y).ToList();
		Assert.Equal(10, cards.Count);
		// The cards' names are every ski name except the one for the player's paint, plus "-
		// Player -".
		Assert.Equal(SkiMaterials.kSkiNames.Where((n, i) => i != SkiMaterials.GetRacerBodyMatIndex(0)).Append("- Player -").OrderBy(n => n),
			cards.Select(c => c.Find("Id").GetComponent<Text>().text).OrderBy(n => n));
		// The first character of each place text is dropped before parsing; the places must ascend
		// from top to bottom, and the card colours are all different.
		List<int> places = cards.Select(c => int.Parse(c.Find("Place").GetComponent<Text>().text.Substring(1))).ToList();
		Assert.Equal(places.OrderBy(p => p), places);
		Assert.Equal(10, cards.Select(c => c.GetComponent<Image>().color).Distinct().Count());
		// The score reported for the leaderboard is 10, and Next goes on to race 2.
		Assert.Equal(10, NoGameCenter.sInstance.mReportedScores[0].Value);
		Play("click Leaderboard/NextButton", "wait 0.3");
		Assert.Equal("PreRace", Scene);
		Assert.Equal("Race 2 of 24", Text("Canvas/RaceCount"));
	}

	[Fact]
	public void AfterRace24TheSeasonSummaryShowsPlacePointsAndBestThenStartsANewSeason()
	{
		// With 119 points saved, race 23 is the last of the 24. Steering full left ends it
		// quickly, with one more point for 120.
		NoStats.Instance().GetIntStat("Racer0Points").SetStat(119, true);
		StartRace(23);
		UntilGo();
		Play("axis Horizontal -1");
		Assert.True(Until(() => Scene == "Results", 15f));
		// After the leaderboard, the season summary shows on the Results scene: 1st place, 120
		// points, which is also the best, and one SeasonEnded event for season 1.
		Play("wait 0.3", "click Race/NextButton", "wait 0.5", "click Leaderboard/NextButton", "wait 0.3");
		Assert.Equal("Results", Scene);
		Assert.Equal("1st Place", Text("Season/Info/Place"));
		Assert.Equal("120 Points", Text("Season/Info/Points"));
		Assert.Equal("1st Place 120 Points", Text("Season/Info/Best"));
		Assert.Equal(1, Logged("Analytics: SeasonEnded {Place=1, Points=120, Season=1, ReRaceCount=0}"));
		// The season's end sets the player's points to 0 and the Season stat to 1.
		Assert.Equal(0, NoStats.Instance().GetIntStat("Racer0Points").value);
		Assert.Equal(1, NoStats.Instance().GetIntStat("Season").value);
		Play("click Season/NextButton", "wait 0.3");
		// Next returns to the Hub with the schedule at race 0 and every racer's saved points at 0.
		Assert.Equal("Hub", Scene);
		Assert.Equal(0, RaceSchedule.currentRace);
		Assert.All(Enumerable.Range(0, 10), i => Assert.Equal(0, PlayerPrefs.GetInt("Racer" + i + "Points")));
	}
}
