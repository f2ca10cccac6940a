using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The host's part: the project's layers, the scenes in build order and the prefabs, and the typed
	/// commands that stand for the player's input.
	/// </summary>
	public static class ExampleGame
	{
		/// <summary>The project's user layers.</summary>
		public static readonly string[] kLayers = { "Ground", "Ice", "Vehicle", "Sensor" };

		static Vector2 sPointer;

		/// <summary>Layers, scenes in build order and prefabs; call after Host.Reset().</summary>
		public static void Register()
		{
			for( int i = 0; i < kLayers.Length; i++ )
				Host.SetLayer(8 + i, kLayers[i]);
			Host.AddScene("Splash", Scenes.Splash);
			Host.AddScene("Hub", Scenes.Hub);
			Host.AddScene("PreRace", Scenes.PreRace);
			foreach( string track in TrackScene.kNames )
				Host.AddScene(track, () => TrackScene.Build(track));
			Host.AddScene("Results", Scenes.Results);
			Host.AddScene("Tools", Tools.Scene);
			Prefabs.Register();
		}

		/// <summary>One command a line until their end, `quit` or the game quits; then the player quits (objects
		/// destroyed, PlayerPrefs written).</summary>
		public static void Run(TextReader inCommands)
		{
			string line;
			while( (line = inCommands.ReadLine()) != null )
				if( !Command(line) )
					break;
			Host.Quit();
		}

		/// <summary>Runs one command line; false once the game should stop (quit, or the game quit).</summary>
		public static bool Command(string inLine)
		{
			string[] a = inLine.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if( a.Length == 0 || a[0].StartsWith("#") )
				return !Host.QuitRequested;
			try
			{
				switch( a[0] + "/" + a.Length )
				{
					case "wait/2": Host.Run(Num(a[1])); break;
					case "click/2": Host.Click(Find(a[1])); break;
					case "down/2": sPointer = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f); Host.PointerDown(Find(a[1]), sPointer); break;
					case "drag/4":
						Vector2 delta = new Vector2(Num(a[2]), Num(a[3]));
						sPointer += delta;
						Host.Drag(Find(a[1]), delta);
						break;
					case "up/2": Host.PointerUp(Find(a[1]), sPointer); break;
					case "key/2":
						KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
						Host.KeyDown(key);
						Host.Frame();
						Host.KeyUp(key);
						Host.Frame();
						break;
					case "axis/3": Host.SetAxis(a[1], Num(a[2])); break;
					case "tilt/2": Host.SetAcceleration(new Vector3(Num(a[1]), 0f, -1f)); break;
					case "show/1": Show(); break;
					case "gizmos/1": Host.EditorPass(); break;
					case "load/2": Host.LoadScene(a[1]); break;
					case "data/4": Tools.Data(a[1], a[2], a[3]); break;
					case "lan/2": Tools.Lan(a[1]); break;
					case "quit/1": return false;
					default:
						if( a[0] == "menu" && a.Length >= 4 )
						{
							Menu(a[1], a[2], string.Join(" ", a, 3, a.Length - 3));
							break;
						}
						Error("unknown command: " + inLine.Trim());
						break;
				}
			}
			catch( Exception e )
			{
				Error(a[0] + ": " + (e is ArgumentException || e is FormatException || e is OverflowException ? e.Message : e.ToString()));
			}
			return !Host.QuitRequested;
		}

		static float Num(string inText) { return float.Parse(inText, CultureInfo.InvariantCulture); }

		static void Error(string inText) { Console.Out.WriteLine("Error: " + inText); }

		static GameObject Find(string inPath, bool inInactive = false)
		{
			GameObject go = Host.Find(inPath, inInactive);
			if( go == null )
				throw new ArgumentException("no " + (inInactive ? "" : "active ") + "object at " + inPath);
			return go;
		}

		/// <summary>As the editor's inspector: the object may be inactive.</summary>
		static void Menu(string inPath, string inComponent, string inItem)
		{
			Component c = Find(inPath, true).GetComponent(inComponent);
			if( c == null )
				throw new ArgumentException("no " + inComponent + " on " + inPath);
			if( Host.ContextMenu(c, inItem) )
				return;
			// Else a button of the author's inspectors (not in the project): a public method without parameters.
			MethodInfo m = c.GetType().GetMethod(inItem, Type.EmptyTypes);
			if( m == null )
				throw new ArgumentException("no menu item " + inItem + " on " + inComponent);
			m.Invoke(c, null);
		}

		/// <summary>The scene, every active Text and every Button's interactable.</summary>
		static void Show()
		{
			Console.Out.WriteLine("Show " + Application.loadedLevelName);
			foreach( GameObject go in Host.Objects() )
			{
				Text text = go.GetComponent<Text>();
				if( text != null && text.enabled )
					Console.Out.WriteLine("  " + Host.PathOf(go) + ": " + text.text);
				Button button = go.GetComponent<Button>();
				if( button != null )
					Console.Out.WriteLine("  " + Host.PathOf(go) + (button.interactable ? " [button]" : " [button, not interactable]"));
			}
		}
	}
}
