// The stand-in's own host entry (not Unity's): what the Unity player and editor do around the scripts.
// Register scenes in build order and prefabs/assets by Resources path, load a scene, run frames, feed
// input and pointer events, run the editor pass, and reset everything between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		public static readonly List<string> Log = new List<string>();
		static List<KeyValuePair<FieldInfo, object>> sStatics;
		static GameObject sPressed;
		static PointerEventData sPointer;

		public static bool QuitRequested { get { return Engine.sQuit; } }
		public static string PrefsFile { get { return PlayerPrefs.sFile; } set { PlayerPrefs.Load(value); } }

		/// Clears every object, scene, prefab, setting and input, and the scripts' static fields, as a new player start.
		public static void Reset()
		{
			Engine.Reset();
			Engine.Hooks("StandInReset");
			ResetScriptStatics();
			sPressed = null;
			Log.Clear();
		}

		static void ResetScriptStatics()
		{
			if( sStatics == null )
			{
				sStatics = new List<KeyValuePair<FieldInfo, object>>();
				Assembly scripts;
				try { scripts = Assembly.Load("Assembly-CSharp"); }
				catch( Exception ) { return; }
				foreach( Type t in scripts.GetTypes().Where(t => !t.ContainsGenericParameters) )
				{
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach( FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) )
						if( !f.IsLiteral && !f.IsInitOnly )
							sStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
				}
				return;
			}
			foreach( KeyValuePair<FieldInfo, object> kv in sStatics )
			{
				object v = kv.Value;
				if( v is IList && !(v is Array) || v is IDictionary )
					v = Activator.CreateInstance(v.GetType(), v);
				kv.Key.SetValue(null, v);
			}
		}

		/// What the player does when it quits: destroys every object, running their OnDisable and OnDestroy, then
		/// writes PlayerPrefs.
		public static void Quit()
		{
			Engine.DestroyAll();
			PlayerPrefs.Save();
		}

		public static void SetLayer(int inIndex, string inName) { LayerMask.SetLayerName(inIndex, inName); }
		public static void AddScene(string inName, Action inBuild) { Engine.sScenes.Add(new KeyValuePair<string, Action>(inName, inBuild)); }
		public static void AddPrefab(string inPath, Func<GameObject> inBuild) { Resources.sMakers[inPath] = inBuild; }
		public static void AddAsset(string inPath, Func<Object> inMake) { Resources.sMakers[inPath] = inMake; }
		public static void LoadScene(string inName) { Engine.LoadScene(inName); }

		public static float FrameTime { get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30f; } }

		public static void Frame() { Engine.Frame(FrameTime); }

		/// Runs frames for that much game time, or until the game quits.
		public static void Run(float inSeconds)
		{
			for( float t = 0f; t < inSeconds - 1e-4f && !QuitRequested; t += FrameTime )
				Frame();
		}

		// --- input ---

		public static void KeyDown(KeyCode inKey) { Input.sDown.Add(inKey); }
		public static void KeyUp(KeyCode inKey) { Input.sUp.Add(inKey); }
		public static void SetAxis(string inName, float inValue) { Input.sAxes[inName] = inValue; }
		public static void SetAcceleration(Vector3 inValue) { Input.acceleration = inValue; }

		static void Send<T>(GameObject inGo, Action<T> inCall)
		{
			foreach( T h in inGo.GetComponents<T>().ToList() )
				if( !(h is Behaviour) || ((Behaviour)(object)h).isActiveAndEnabled )
					inCall(h);
		}

		public static void PointerDown(GameObject inGo, Vector2 inPosition)
		{
			sPressed = inGo;
			sPointer = new PointerEventData { position = inPosition, pointerId = 0, pressEventCamera = Camera.main };
			Send<IPointerDownHandler>(inGo, h => h.OnPointerDown(sPointer));
		}

		public static void Drag(GameObject inGo, Vector2 inDelta)
		{
			if( sPointer == null )
				sPointer = new PointerEventData { pressEventCamera = Camera.main };
			sPointer.position += inDelta;
			Send<IDragHandler>(inGo, h => h.OnDrag(sPointer));
		}

		public static void PointerUp(GameObject inGo, Vector2 inPosition)
		{
			GameObject pressed = sPressed ?? inGo;
			PointerEventData data = sPointer ?? new PointerEventData();
			data.position = inPosition;
			Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
			if( pressed == inGo )
				Send<IPointerClickHandler>(inGo, h => h.OnPointerClick(data));
			sPressed = null;
			sPointer = null;
		}

		public static void Click(GameObject inGo)
		{
			PointerDown(inGo, Vector2.zero);
			PointerUp(inGo, Vector2.zero);
		}

		// --- editor ---

		static void InEditor(Action inRun)
		{
			Application.isEditor = true;
			Application.isPlaying = false;
			try { inRun(); }
			finally
			{
				Application.isEditor = false;
				Application.isPlaying = true;
			}
		}

		/// What the editor runs on an open scene: OnValidate on every script, then OnDrawGizmos on the enabled ones.
		public static void EditorPass()
		{
			InEditor(() =>
			{
				List<MonoBehaviour> all = Engine.Active<MonoBehaviour>().ToList();
				foreach( MonoBehaviour b in all )
					Engine.Call(b, "OnValidate");
				foreach( MonoBehaviour b in all.Where(b => b.enabled) )
					Engine.Call(b, "OnDrawGizmos");
			});
		}

		/// Runs a component's [ContextMenu] item; false when it has none of that name.
		public static bool ContextMenu(Component inC, string inItem)
		{
			for( Type t = inC.GetType(); t != null; t = t.BaseType )
				foreach( MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) )
					if( m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == inItem) )
					{
						InEditor(() =>
						{
							try { m.Invoke(inC, null); }
							catch( TargetInvocationException e ) { Debug.LogException(e.InnerException); }
						});
						return true;
					}
			return false;
		}

		/// The active (or, as the editor's hierarchy, any) scene object whose hierarchy path ends with that path.
		public static GameObject Find(string inPathEnd, bool inInactive = false)
		{
			return Engine.Objects().FirstOrDefault(g => (inInactive || g.activeInHierarchy) &&
				(g.transform.Path() == inPathEnd.TrimStart('/') || g.transform.Path().EndsWith("/" + inPathEnd)));
		}

		public static string PathOf(GameObject inGo) { return inGo.transform.Path(); }
		public static IEnumerable<GameObject> Objects() { return Engine.Objects().Where(g => g.activeInHierarchy); }
	}
}
