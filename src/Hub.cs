/*
 * Event hub for the hub scene: components subscribe to HandleOptions and HandlePaintSet, and
 * FireOptions and FirePaintSet raise them, doing nothing when no handler is attached.
 */
using UnityEngine;

public class Hub : MonoBehaviour 
{
  	public delegate void OnAction();
	/// <summary>
	/// Uses the generic OnAction&lt;T&gt; declared below, not the parameterless OnAction; the two
	/// delegates share a name and differ by type-parameter count.
	/// </summary>
	public event OnAction<bool> HandleOptions;

	public delegate void OnAction<T>(T inT);
	public event OnAction<string> HandlePaintSet;

	public void FireOptions(bool inIsOn)
	{
		if( HandleOptions != null )
			HandleOptions( inIsOn );
	}

	public void FirePaintSet(string inName)
	{
		if( HandlePaintSet != null )
			HandlePaintSet( inName );
	}
}
