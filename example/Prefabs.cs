using UnityEngine;
using UnityEngine.UI;
using UnityEngine.StandIn;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The prefabs and assets by Resources path: only what the scripts look up.
	/// </summary>
	public static class Prefabs
	{
		/// <summary>The child AudioSources of Game/Sounds, named as the scripts play them.</summary>
		static readonly string[] kSounds = { "Boost", "BoostPlayer", "Button", "Cooldown", "Countdown", "Damage", "Engine",
			"Explosion", "GateHit", "GateMiss", "Paint", "RankDown", "RankUp", "Rev", "Scrape", "Settle", "Splash", "Wind" };

		static readonly string[] kFx = { "Explosion", "Smoke", "Damage", "Water", "WaterRing", "Wind", "Boost" };

		public static void Register()
		{
			Host.AddPrefab("Game/Fx", () => Obj("Fx", typeof(Fx), typeof(FxPool)));
			Host.AddPrefab("Game/Sounds", Sounds);
			foreach( string fx in kFx )
				Host.AddPrefab("Fx/" + fx, () => Obj(fx, typeof(ParticleSystem)));

			Host.AddPrefab("Ski/Vehicle", SkiVehicle);
			Host.AddPrefab("Ski/Ski", SkiVisual);
			Host.AddPrefab("Ski/Vis", SkiModel);
			Host.AddPrefab("Ski/Wreck", Wreck);
			Host.AddPrefab("Ski/Paint", () => Obj("Paint", typeof(MeshFilter), typeof(MeshRenderer)));
			foreach( string colour in SkiMaterials.kBodyMatNames )
				Host.AddAsset("Ski/Materials/Body/" + colour, () => Mat(colour));

			Host.AddPrefab("Gate/Vehicle", GateVehicle);
			Host.AddPrefab("Gate/Gate", GateVisual);

			Host.AddPrefab("Player/Camera", PlayerCamera);
			Host.AddPrefab("Player/Hud", Hud);
		}

		static GameObject Sounds()
		{
			GameObject go = Obj("Sounds", typeof(NoSound));
			foreach( string sound in kSounds )
			{
				// A blank one-second clip, so a sound plays for its time; the engine, wind and scrape loop.
				AudioSource source = Obj(sound, go.T(), typeof(AudioSource)).Get<AudioSource>();
				source.clip = AudioClip.Create(sound, 44100, 1, 44100, false);
				source.loop = sound == "Engine" || sound == "Wind" || sound == "Scrape";
			}
			return go;
		}

		/// <summary>The body: a sphere on the Vehicle layer that VehiclePhysics drives (its own gravity, no Unity
		/// gravity); it loads its visual, Ski/Ski.</summary>
		static GameObject SkiVehicle()
		{
			GameObject go = Body("Vehicle", "Ski/Ski");
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.radius = 0.5f;
			sphere.center = new Vector3(0f, 0.5f, 0f);
			go.AddComponent<VehicleDamage>();
			go.AddComponent<VehicleDistance>();
			return go;
		}

		static GameObject GateVehicle()
		{
			GameObject go = Body("Vehicle", "Gate/Gate");
			go.AddComponent<VehicleAI>();
			go.AddComponent<GateAI>();
			return go;
		}

		static GameObject Body(string inName, string inVisual)
		{
			GameObject go = Obj(inName, typeof(Rigidbody), typeof(Vehicle), typeof(VehiclePhysics), typeof(VehicleBrake), typeof(VehicleVisLoader));
			go.layer = LayerMask.NameToLayer("Vehicle");
			go.Get<Rigidbody>().useGravity = false;
			go.Get<VehicleVisLoader>().inPrefabLocation = inVisual;
			return go;
		}

		/// <summary>The ski's visual: SkiVis first, so the loaded model (Ski/Vis) becomes its first child.</summary>
		static GameObject SkiVisual()
		{
			return Obj("Ski", typeof(Ski), typeof(SkiVis), typeof(SkiFollow), typeof(SkiAnimator), typeof(SkiExhaust),
				typeof(SkiFx), typeof(SkiWreck));
		}

		/// <summary>The model: Shadow, Ski (animated, painted) with Body/Rocket, and the Exhaust.</summary>
		static GameObject SkiModel()
		{
			GameObject go = Obj("Vis");
			Renderer(Obj("Shadow", go.T()), "Shadow");
			GameObject ski = Obj("Ski", go.T(), typeof(Animator));
			Renderer(ski, "Ski");
			GameObject body = Obj("Body", ski.T());
			Renderer(body, "Ski");
			Obj("Rocket", body.T());
			Renderer(Obj("Exhaust", go.T(), typeof(MeshFilter)), "Exhaust");
			return go;
		}

		/// <summary>The player's wreck: hidden until the crash, then flies (WreckPhysics) in the ski's paint.</summary>
		static GameObject Wreck()
		{
			GameObject go = Obj("Wreck", typeof(Rigidbody), typeof(Wreck), typeof(WreckMaterial), typeof(WreckPhysics));
			Renderer(Obj("Body", go.T()), "Ski");
			return go;
		}

		/// <summary>The gate: a hit trigger between the posts (±2.5) and a miss trigger on each side (3.5 to 33.5,
		/// past the track's banks, and up to their rim),
		/// so a ski's sphere (radius 0.5) touches one or the other; deep enough that no step jumps them.</summary>
		static GameObject GateVisual()
		{
			GameObject go = Obj("Gate", typeof(Gate), typeof(GateFollow), typeof(GateRocket));
			Vector3 size = new Vector3(5f, 8f, 4f), side = new Vector3(30f, 30f, 4f);
			TrackScene.Trigger(Obj("Hit", go.T(), typeof(BoxCollider), typeof(ItemTrigger)), size, new Vector3(0f, 2f, 0f), ItemTrigger.Type.kGateHit);
			TrackScene.Trigger(Obj("MissLeft", go.T(), typeof(BoxCollider), typeof(ItemTrigger)), side, new Vector3(-18.5f, 13f, 0f), ItemTrigger.Type.kGateMissLeft);
			TrackScene.Trigger(Obj("MissRight", go.T(), typeof(BoxCollider), typeof(ItemTrigger)), side, new Vector3(18.5f, 13f, 0f), ItemTrigger.Type.kGateMissRight);
			return go;
		}

		/// <summary>The chase camera; its first child is the camera that shakes.</summary>
		static GameObject PlayerCamera()
		{
			GameObject go = Obj("PlayerCamera", typeof(PlayerCamera), typeof(PlayerCameraFollow), typeof(PlayerCameraShake));
			GameObject cam = Obj("Camera", go.T(), typeof(Camera));
			cam.T().localPosition = new Vector3(0f, 3f, -8f);
			cam.T().localRotation = Quaternion.Euler(10f, 0f, 0f);
			return go;
		}

		/// <summary>The HUD: its orthographic camera and the canvas of texts, touch input and tutorial screens.
		/// PlayerHudInput before PlayerHudTutorial, which may start the race in its Awake.</summary>
		static GameObject Hud()
		{
			GameObject go = Obj("Hud", typeof(PlayerHud), typeof(PlayerHudInput), typeof(PlayerHudLaps), typeof(PlayerHudMessages),
				typeof(PlayerHudPlace), typeof(PlayerHudTutorial));
			Obj("Camera", go.T(), typeof(Camera)).Get<Camera>().orthographic = true;
			Transform canvas = Ui(go.T(), "Canvas").T();
			Transform input = Ui(canvas, "Input").T();
			Ui(input, "Target", typeof(Image));
			Btn(input, "Button");
			Txts(canvas, "Laps", "Messages", "Place");
			Btns(Ui(canvas, "TutorialControls").T(), "TouchButton", "TiltButton", "CloseButton");
			Btn(Ui(canvas, "TutorialGate").T(), "CloseButton");
			Btn(Ui(canvas, "TutorialRace").T(), "CloseButton");
			return go;
		}
	}
}
