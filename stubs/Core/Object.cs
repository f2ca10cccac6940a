// Stand-in for UnityEngine.Object (no Unity here): names, ids, a destroyed object equals null,
// Instantiate (deep clone of a GameObject tree), Destroy, DontDestroyOnLoad and FindObject(s)OfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;
		int mId = ++sNextId;
		string mName = "";
		internal bool mDestroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		public int GetInstanceID() { return mId; }

		protected internal virtual Object CloneObject()
		{
			Object o = (Object)MemberwiseClone();
			o.mId = ++sNextId;
			return o;
		}

		/// <summary>
		/// The short type name is used here, as in "Cube (GameObject)", while Unity prints the full
		/// type name with its namespace.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return mId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if( an || bn )
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>
		/// A null original fails here with a NullReferenceException from CloneObject, while Unity
		/// throws an ArgumentException.
		/// </summary>
		public static Object Instantiate(Object inOriginal)
		{
			if( inOriginal is GameObject )
				return Engine.Clone((GameObject)inOriginal, null);
			Component c = inOriginal as Component;
			if( c != null )
			{
				GameObject go = Engine.Clone(c.gameObject, null);
				return go.GetComponents<Component>()[Array.IndexOf(c.gameObject.GetComponents<Component>(), c)];
			}
			Object o = inOriginal.CloneObject();
			o.name = inOriginal.name + "(Clone)";
			return o;
		}

		public static T Instantiate<T>(T inOriginal) where T : Object { return (T)Instantiate((Object)inOriginal); }

		public static void Destroy(Object inObject) { if( inObject ) Engine.Destroy(inObject, false); }
		public static void DestroyImmediate(Object inObject) { if( inObject ) Engine.Destroy(inObject, true); }

		public static void DontDestroyOnLoad(Object inObject)
		{
			GameObject go = inObject is Component ? ((Component)inObject).gameObject : inObject as GameObject;
			if( go != null )
				go.transform.root.gameObject.mKeepOnLoad = true;
		}

		public static Object FindObjectOfType(Type inType) { return Engine.Active(inType).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type inType)
		{
			List<Object> found = Engine.Active(inType).ToList();
			Array a = Array.CreateInstance(inType, found.Count);
			for( int i = 0; i < found.Count; i++ )
				a.SetValue(found[i], i);
			return (Object[])a;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
	}
}
