// Stand-in for UnityEngine.GameObject (no Unity here): components, activation and the lifecycle calls that
// Unity makes on AddComponent and SetActive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mIsAsset;
		internal bool mKeepOnLoad;
		internal bool mInScene;
		Transform mTransform;

		public GameObject() : this("New Game Object") {}

		public GameObject(string inName, params Type[] inComponents)
		{
			name = inName;
			mIsAsset = Engine.sBuildingAsset > 0;
			mTransform = Array.IndexOf(inComponents, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(mTransform);
			if( !mIsAsset )
				Engine.Register(this);
			foreach( Type t in inComponents )
				if( t != typeof(RectTransform) && t != typeof(Transform) )
					AddComponent(t);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept as the layer here, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws for a tag that is not defined
		/// in its tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if( mIsAsset || !mInScene || mDestroyed )
					return false;
				for( Transform t = mTransform; t != null; t = t.parent )
					if( !t.gameObject.mActiveSelf )
						return false;
				return true;
			}
		}

		public void SetActive(bool inValue)
		{
			if( inValue == mActiveSelf )
				return;
			List<GameObject> tree = mTransform.Tree().Select(t => t.gameObject).ToList();
			Dictionary<GameObject, bool> was = tree.ToDictionary(g => g, g => g.activeInHierarchy);
			mActiveSelf = inValue;
			foreach( GameObject g in tree )
				if( was[g] != g.activeInHierarchy )
					Engine.ActiveChanged(g);
		}

		void Attach(Component inC)
		{
			inC.mGameObject = this;
			mComponents.Add(inC);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type inType)
		{
			foreach( RequireComponent r in inType.GetCustomAttributes(typeof(RequireComponent), true) )
				foreach( Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 } )
					if( t != null && GetComponent(t) == null )
						AddComponent(t);
			if( inType == typeof(RectTransform) )
				return mTransform as RectTransform ?? ToRect();
			Component c = (Component)Activator.CreateInstance(inType, true);
			Attach(c);
			Engine.Added(c);
			return c;
		}

		RectTransform ToRect()
		{
			RectTransform r = new RectTransform();
			r.CopyFrom(mTransform);
			mComponents[mComponents.IndexOf(mTransform)] = r;
			r.mGameObject = this;
			mTransform = r;
			return r;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type inType) { return mComponents.FirstOrDefault(c => inType.IsInstanceOfType(c) && !c.mDestroyed); }
		public Component GetComponent(string inType) { return mComponents.FirstOrDefault(c => c.GetType().Name == inType && !c.mDestroyed); }
		public T[] GetComponents<T>() { return mComponents.Where(c => c is T && !c.mDestroyed).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool inIncludeInactive = false)
		{
			return mTransform.Tree().Where(t => inIncludeInactive || t.gameObject.activeInHierarchy || t.gameObject.mIsAsset)
				.SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
		}

		public static GameObject Find(string inName)
		{
			if( inName.Contains("/") )
			{
				Transform t = Engine.FindPath(inName);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Engine.Objects().FirstOrDefault(g => g.name == inName && g.activeInHierarchy);
		}
	}
}
