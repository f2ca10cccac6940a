using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// A test that plays the example's game: its scenes and prefabs registered, driven by typed commands.
/// </summary>
public abstract class GameTest : HostTest
{
	protected GameTest()
	{
		ExampleGame.Register();
	}

	/// <summary>A new start of the player: the host reset and the game registered again.</summary>
	protected static void NewStart()
	{
		Host.Reset();
		ExampleGame.Register();
	}

	protected static void Play(params string[] inCommands)
	{
		foreach( string c in inCommands )
			ExampleGame.Command(c);
	}

	protected static string Scene { get { return Application.loadedLevelName; } }
	protected static string Text(string inPath) { return Host.Find(inPath).GetComponent<Text>().text; }
	protected static bool IsShown(string inPath) { return Host.Find(inPath) != null; }
	protected static int Logged(string inStart) { return Host.Log.Count(l => l.StartsWith(inStart)); }
}
