/*
 * Starts the player: registers the game's layers, scenes and prefabs, applies the command-line
 * options, loads Splash, then runs commands from standard input until they end or the game quits.
 * It returns 2 on bad usage and 0 otherwise.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.StandIn;

namespace Example
{
	/// <summary>
	/// The player: options, the game's registration, the Splash scene, then the commands on standard input.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] inArgs)
		{
			ExampleGame.Register();
			// Options come in name and value pairs. An unknown name returns 2 at once. A trailing
			// name with no value never enters the loop and is caught by the odd-length check
			// below; for example, "--seed" alone has length 1, so the usage message is printed.
			for( int i = 0; i + 1 < inArgs.Length; i += 2 )
				switch( inArgs[i] )
				{
					case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), inArgs[i + 1], true); break;
					case "--prefs": Host.PrefsFile = inArgs[i + 1]; break;
					case "--seed": UnityEngine.Random.InitState(int.Parse(inArgs[i + 1], CultureInfo.InvariantCulture)); break;
					default:
						Console.Error.WriteLine("usage: Example [--platform NAME] [--prefs FILE] [--seed N] < commands");
						return 2;
				}
			if( inArgs.Length % 2 != 0 )
			{
				Console.Error.WriteLine("usage: Example [--platform NAME] [--prefs FILE] [--seed N] < commands");
				return 2;
			}

			Host.LoadScene("Splash");
			ExampleGame.Run(Console.In);
			return 0;
		}
	}
}
