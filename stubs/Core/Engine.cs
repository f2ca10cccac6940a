// Stand-in for the Unity player loop (no Unity here): scene objects, the lifecycle messages found by
// reflection, the frame (Start, FixedUpdate + physics, Update, coroutines, LateUpdate), Destroy, level loads
// and Instantiate's deep clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static int sBuildingAsset;
		internal static int sDefer;
		static List<GameObject> sPendingAwake = new List<GameObject>();
		static List<Object> sDestroyQueue = new List<Object>();
		internal static string sPendingLevel;
		internal static bool sQuit;
		internal static List<KeyValuePair<string, Action>> sScenes = new List<KeyValuePair<string, Action>>();
		static float sFixedTime;
		static Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<string, List<MethodInfo>> sHooks = new Dictionary<string, List<MethodInfo>>();
		const BindingFlags kAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static IEnumerable<GameObject> Objects() { return sObjects.Where(g => !g.mDestroyed).ToList(); }

		internal static IEnumerable<Object> Active(Type inType)
		{
			if( inType == typeof(GameObject) )
				return Objects().Where(g => g.activeInHierarchy).Cast<Object>();
			return Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents.ToList())
				.Where(c => inType.IsInstanceOfType(c) && !c.mDestroyed).Cast<Object>();
		}

		internal static IEnumerable<T> Active<T>() where T : Component { return Active(typeof(T)).Cast<T>(); }

		internal static Transform FindPath(string inPath)
		{
			string[] names = inPath.TrimStart('/').Split(new[] { '/' }, 2);
			foreach( GameObject g in Objects() )
				if( g.transform.parent == null && g.name == names[0] )
				{
					Transform t = names.Length == 1 ? g.transform : g.transform.Find(names[1]);
					if( t != null )
						return t;
				}
			return null;
		}

		internal static string SceneName(int inIndex) { return sScenes[inIndex].Key; }

		// --- messages ---

		static MethodInfo Method(Type inType, string inName)
		{
			var key = (inType, inName);
			MethodInfo m;
			if( sMethods.TryGetValue(key, out m) )
				return m;
			for( Type t = inType; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType )
				m = t.GetMethods(kAll).FirstOrDefault(x => x.Name == inName && x.GetParameters().Length <= 1);
			sMethods[key] = m;
			return m;
		}

		internal static object Call(Component inC, string inName, object inArg = null)
		{
			MethodInfo m = Method(inC.GetType(), inName);
			if( m == null || inC.mDestroyed )
				return null;
			try { return m.Invoke(inC, m.GetParameters().Length == 0 ? null : new[] { inArg }); }
			catch( TargetInvocationException e ) { Debug.LogException(e.InnerException); }
			return null;
		}

		internal static void Send(GameObject inGo, string inName, object inArg)
		{
			foreach( MonoBehaviour b in inGo.mComponents.OfType<MonoBehaviour>().ToList() )
				Call(b, inName, inArg);
		}

		// --- lifecycle ---

		internal static void Register(GameObject inGo)
		{
			inGo.mInScene = true;
			sObjects.Add(inGo);
		}

		internal static void Added(Component inC)
		{
			GameObject go = inC.gameObject;
			if( go.mIsAsset || !(inC is MonoBehaviour) )
				return;
			if( sDefer > 0 )
			{
				if( !sPendingAwake.Contains(go) )
					sPendingAwake.Add(go);
			}
			else if( go.activeInHierarchy )
				Awake((MonoBehaviour)inC);
		}

		static void Awake(MonoBehaviour inB)
		{
			if( inB.mAwoken || inB.mDestroyed )
				return;
			inB.mAwoken = true;
			Call(inB, "Awake");
			UpdateEnabled(inB);
		}

		internal static void UpdateEnabled(MonoBehaviour inB)
		{
			if( !inB.mAwoken || inB.mDestroyed )
				return;
			bool on = inB.enabled && inB.gameObject.activeInHierarchy;
			if( on == inB.mEnabledCalled )
				return;
			inB.mEnabledCalled = on;
			Call(inB, on ? "OnEnable" : "OnDisable");
		}

		internal static void ActiveChanged(GameObject inGo)
		{
			bool active = inGo.activeInHierarchy;
			foreach( MonoBehaviour b in inGo.mComponents.OfType<MonoBehaviour>().ToList() )
			{
				if( sDefer > 0 && !b.mAwoken )
				{
					if( !sPendingAwake.Contains(inGo) )
						sPendingAwake.Add(inGo);
					continue;
				}
				if( active && !b.mAwoken )
					Awake(b);
				else
					UpdateEnabled(b);
				if( !active )
					b.StopAllCoroutines();
			}
		}

		internal static void ParentChanged(Transform inT)
		{
			foreach( Transform t in inT.Tree() )
				if( t.gameObject.mInScene )
					ActiveChanged(t.gameObject);
		}

		internal static void BeginDefer() { sDefer++; }

		internal static void EndDefer()
		{
			if( --sDefer > 0 )
				return;
			List<GameObject> pending = sPendingAwake.ToList();
			sPendingAwake.Clear();
			foreach( GameObject g in pending )
				if( g.activeInHierarchy )
					foreach( MonoBehaviour b in g.mComponents.OfType<MonoBehaviour>().ToList() )
						Awake(b);
		}

		internal static void Destroy(Object inO, bool inNow)
		{
			if( !inNow )
			{
				sDestroyQueue.Add(inO);
				return;
			}
			if( inO.mDestroyed )
				return;
			GameObject go = inO as GameObject;
			Component c = inO as Component;
			if( go != null )
			{
				List<Transform> tree = go.transform.Tree().ToList();
				foreach( Transform t in tree )
					foreach( Component x in t.gameObject.mComponents.ToList() )
						Gone(x);
				if( go.transform.parent != null )
					go.transform.parent.mChildren.Remove(go.transform);
				foreach( Transform t in tree )
				{
					t.gameObject.mDestroyed = true;
					sObjects.Remove(t.gameObject);
				}
			}
			else if( c != null )
			{
				Gone(c);
				c.gameObject.mComponents.Remove(c);
			}
			else
				inO.mDestroyed = true;
		}

		static void Gone(Component inC)
		{
			MonoBehaviour b = inC as MonoBehaviour;
			if( b != null && b.mAwoken && !b.mDestroyed )
			{
				b.StopAllCoroutines();
				if( b.mEnabledCalled )
				{
					b.mEnabledCalled = false;
					Call(b, "OnDisable");
				}
				Call(b, "OnDestroy");
			}
			inC.mDestroyed = true;
		}

		// --- frame ---

		static void Each(string inName)
		{
			foreach( MonoBehaviour b in Active<MonoBehaviour>().ToList() )
				if( b.mAwoken && b.mStarted && b.enabled && !b.mDestroyed && b.gameObject.activeInHierarchy )
					Call(b, inName);
		}

		static void Starts()
		{
			foreach( MonoBehaviour b in Active<MonoBehaviour>().ToList() )
				if( b.mAwoken && !b.mStarted && b.enabled && !b.mDestroyed && b.gameObject.activeInHierarchy )
				{
					b.mStarted = true;
					IEnumerator routine = Call(b, "Start") as IEnumerator;
					if( routine != null )
						b.StartCoroutine(routine);
				}
		}

		internal static void Frame(float inDelta)
		{
			Time.frameCount++;
			Time.time += inDelta;
			Time.deltaTime = inDelta;
			Hooks("StandInFrame");
			Starts();
			sFixedTime += inDelta;
			// Every fixed step still owed is run in this one frame with no cap, while Unity limits
			// a frame's catch-up steps through Time.maximumDeltaTime.
			while( sFixedTime >= Time.fixedDeltaTime - 1e-5f )
			{
				sFixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = inDelta;
			Starts();
			Each("Update");
			foreach( MonoBehaviour b in Active<MonoBehaviour>().ToList() )
			{
				foreach( Coroutine c in b.mCoroutines.ToList() )
					if( b.gameObject.activeInHierarchy && !b.mDestroyed )
						c.Step();
				b.mCoroutines.RemoveAll(c => c.mDone);
			}
			Each("LateUpdate");
			Input.EndFrame();
			EndFrame();
		}

		static void EndFrame()
		{
			List<Object> due = sDestroyQueue.ToList();
			sDestroyQueue.Clear();
			foreach( Object o in due )
				Destroy(o, true);
			if( sPendingLevel != null )
			{
				string level = sPendingLevel;
				sPendingLevel = null;
				LoadScene(level);
			}
		}

		internal static void LoadScene(string inName)
		{
			int index = sScenes.FindIndex(s => s.Key == inName);
			if( index < 0 )
			{
				Debug.LogError("Scene '" + inName + "' couldn't be loaded: it is not in the build settings");
				return;
			}
			foreach( GameObject g in Objects().Where(g => g.transform.parent == null && !g.mKeepOnLoad).ToList() )
				Destroy(g, true);
			sDestroyQueue.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = inName;
			Console.Out.WriteLine("Scene: " + inName);
			BeginDefer();
			try { sScenes[index].Value(); }
			finally { EndDefer(); }
		}

		internal static void Hooks(string inName)
		{
			List<MethodInfo> hooks;
			if( !sHooks.TryGetValue(inName, out hooks) )
				sHooks[inName] = hooks = typeof(Engine).Assembly.GetTypes()
					.Select(t => t.GetMethod(inName, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null))
					.Where(m => m != null).ToList();
			foreach( MethodInfo m in hooks )
				m.Invoke(null, null);
		}

		internal static void DestroyAll()
		{
			foreach( GameObject g in Objects().Where(g => g.transform.parent == null).ToList() )
				Destroy(g, true);
		}

		internal static void Reset()
		{
			DestroyAll();
			sObjects.Clear();
			sPendingAwake.Clear();
			sDestroyQueue.Clear();
			sPendingLevel = null;
			sQuit = false;
			sScenes.Clear();
			sFixedTime = 0f;
			sDefer = 0;
			sBuildingAsset = 0;
		}

		// --- Instantiate ---

		internal static GameObject Clone(GameObject inOriginal, Transform inParent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Transform> tree = inOriginal.transform.Tree().ToList();
			BeginDefer();
			try
			{
				foreach( Transform t in tree )
				{
					GameObject src = t.gameObject;
					GameObject go = new GameObject(src.name, t is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
					go.layer = src.layer;
					go.tag = src.tag;
					go.mActiveSelf = src.mActiveSelf;
					map[src] = go;
					map[t] = go.transform;
					go.transform.localPosition = t.localPosition;
					go.transform.localRotation = t.localRotation;
					go.transform.localScale = t.localScale;
					if( t != inOriginal.transform )
						go.transform.SetParent((Transform)map[t.parent], false);
					foreach( Component c in src.mComponents )
						if( !(c is Transform) )
						{
							Component n = (Component)Activator.CreateInstance(c.GetType(), true);
							n.mGameObject = go;
							if( c is Behaviour )
								((Behaviour)n).mEnabled = ((Behaviour)c).mEnabled;
							go.mComponents.Add(n);
							map[c] = n;
						}
				}
				foreach( KeyValuePair<Object, Object> kv in map.ToList() )
					if( kv.Key is Component && !(kv.Key is Transform) )
						CopyFields(kv.Key, kv.Value, map);
				GameObject root = (GameObject)map[inOriginal];
				root.name = inOriginal.name + "(Clone)";
				if( inParent != null )
					root.transform.SetParent(inParent, false);
				foreach( Transform t in tree )
					foreach( Component c in ((GameObject)map[t.gameObject]).mComponents )
						Added(c);
				return root;
			}
			finally { EndDefer(); }
		}

		static bool IsEngineType(Type inT) { return inT.Assembly == typeof(Engine).Assembly; }

		/// Unity's serialization: a script's public and [SerializeField] fields; all state of the engine's own components.
		static void CopyFields(object inFrom, object inTo, Dictionary<Object, Object> inMap)
		{
			for( Type t = inFrom.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType )
				foreach( FieldInfo f in t.GetFields(kAll) )
				{
					// A readonly field that is public or [SerializeField] is still copied into the
					// clone here, while Unity's serializer skips readonly fields, so a Unity clone
					// keeps the value its initializer set.
					if( f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType) )
						continue;
					if( !IsEngineType(t) && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) )
						continue;
					f.SetValue(inTo, CopyValue(f.GetValue(inFrom), inMap));
				}
		}

		static object CopyValue(object inV, Dictionary<Object, Object> inMap)
		{
			// A null stays null in the clone here, while Unity's serializer gives a null field of
			// a [Serializable] class a new, default-built instance.
			if( inV == null )
				return null;
			Object o = inV as Object;
			if( o != null )
			{
				Object mapped;
				return inMap.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = inV.GetType();
			if( t.IsPrimitive || t.IsEnum || inV is string || t.IsValueType )
				return inV;
			Array a = inV as Array;
			if( a != null )
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for( int i = 0; i < a.Length; i++ )
					n.SetValue(CopyValue(a.GetValue(i), inMap), i);
				return n;
			}
			if( t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) )
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach( object x in (IList)inV )
					n.Add(CopyValue(x, inMap));
				return n;
			}
			// Dictionaries are copied into the clone here, while Unity's serializer skips
			// dictionary fields, so a Unity clone keeps only what its constructor and field
			// initializers set.
			IDictionary d = inV as IDictionary;
			if( d != null )
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				foreach( DictionaryEntry e in d )
					n[e.Key] = CopyValue(e.Value, inMap);
				return n;
			}
			if( t.IsSerializable && !IsEngineType(t) && !t.Assembly.GetName().Name.StartsWith("System") && t.Assembly != typeof(object).Assembly )
			{
				object n = Activator.CreateInstance(t, true);
				CopyFields(inV, n, inMap);
				return n;
			}
			return inV;
		}
	}
}
