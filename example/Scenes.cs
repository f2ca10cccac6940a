/*
 * Builds the menu scenes from code: each public method creates its scene's root object holding the
 * scene's scripts, with a canvas of named buttons and texts under it. Two shared helpers fill in
 * the rest: Services adds the ad and game-centre wrappers to Splash and Results, and UiCamera adds
 * an orthographic main camera to Hub, PreRace and Results.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The menu scenes as code: only the objects, components and field values their scripts look up.
	/// </summary>
	public static class Scenes
	{
		public static void Splash()
		{
			Obj("Splash", typeof(Splash));
			Services();
		}

		/// <summary>The session's ad and game-centre wrappers (they keep the first one over loads).</summary>
		static void Services()
		{
			Obj("Chartboost", typeof(NoAdsChartboost));
			Obj("GameCenter", typeof(NoGameCenter));
		}

		/// <summary>The UI camera that presses and swipes are seen through.</summary>
		static void UiCamera()
		{
			// Ten units back on -z and looking along +z, so the canvases at the origin and the hub
			// ski at z 9 lie in front of it.
			GameObject go = Place("Camera", null, new Vector3(0f, 0f, -10f), Quaternion.identity, typeof(Camera));
			// The MainCamera tag is what makes Camera.main return this camera.
			go.tag = "MainCamera";
			go.Get<Camera>().orthographic = true;
		}

		public static void Hub()
		{
			GameObject hub = Obj("Hub", typeof(Hub), typeof(HubButtons), typeof(HubOptions), typeof(HubAnimate),
				typeof(HubAnalytics), typeof(HubSkiVis), typeof(GameSounds));
			Transform canvas = Ui(hub.T(), "Canvas").T();
			Btns(canvas, "NextButton", "OptionsButton", "ShareButton", "LeaderboardButton");
			// Btn adds extra components after Button and NoButtonEvents, so this button also
			// swipes.
			Btn(canvas, "BodyButton", typeof(NoButtonSwipe));
			Btn(canvas, "MoreGamesButton", typeof(NoButtonMoreGames));

			Transform options = Ui(canvas, "Options").T();
			Btn(options, "CloseButton");
			// Tilt and Touch get identical children, told apart only by the name of their parent.
			foreach( string mode in new[] { "Tilt", "Touch" } )
			{
				Transform t = Ui(options, mode).T();
				Btns(t, "OnButton", "UpButton", "DownButton");
				Txt(t, "Value");
			}

			// The hub ski that the paint picker repaints.
			GameObject ski = Place("Ski", null, new Vector3(0f, -1f, 9f), Quaternion.identity);
			// The hub ski carries its placeholder "Ski" material on a Body child.
			Renderer(Obj("Body", ski.T()), "Ski");
			UiCamera();
		}

		public static void PreRace()
		{
			GameObject pre = Obj("PreRace", typeof(PreRace), typeof(PreRaceButtons), typeof(PreRaceInfo), typeof(GameSounds));
			Transform canvas = Ui(pre.T(), "Canvas").T();
			Btns(canvas, "HubButton", "NextButton");
			Txts(canvas, "RaceCount", "RaceType", "LapCount", "TrackName");

			// The track previews; PreRaceInfo shows the one of the race.
			Transform tracks = Obj("Tracks", pre.T()).T();
			// One inactive preview for each track, with the same names and order as the track
			// scenes.
			foreach( string name in TrackScene.kNames )
				Obj(name, tracks).SetActive(false);
			UiCamera();
		}

		public static void Results()
		{
			GameObject res = Obj("Results", typeof(Results), typeof(ResultsButtons), typeof(ResultsInteraction),
				typeof(ResultsRace), typeof(ResultsLeaderboard), typeof(ResultsSeason), typeof(GameSounds));
			Transform canvas = Ui(res.T(), "Canvas").T();
			Btns(canvas, "LeaderboardButton", "ShareButton", "InteractionButton");
			Btn(canvas, "MoreGamesButton", typeof(NoButtonMoreGames));

			Transform race = Ui(canvas, "Race").T();
			Txts(Ui(race, "Results").T(), "PlaceText", "PointText");
			// These two bars are the only texts in the scene given starting words; the others
			// start empty.
			Txt(Ui(race, "ReRaceBar").T(), "Text", "watch a video to rerace");
			Txt(Ui(race, "NextBar").T(), "Text", "next");
			// NextButton holds two sprite images as children.
			Transform next = Btn(race, "NextButton").T();
			Ui(next, "Sprite", typeof(Image));
			Ui(next, "SpriteReRace", typeof(Image));
			Btn(race, "ReRaceButton");

			Transform board = Ui(canvas, "Leaderboard").T();
			Btn(board, "NextButton");
			Txts(Ui(board, "PlaceCard", typeof(Image)).T(), "Points", "Place", "Id");

			Transform season = Ui(canvas, "Season").T();
			Btns(season, "NextButton", "HubButton");
			Txts(Ui(season, "Info").T(), "Place", "Points", "Best");

			// The explosion particles are a root object, outside the canvas.
			Obj("ResultsExplosion", typeof(ParticleSystem));
			Services();
			UiCamera();
		}
	}
}
