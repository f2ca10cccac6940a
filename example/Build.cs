using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Small helpers to write scenes and prefabs as code: objects, UI elements, placeholder materials.
	/// </summary>
	public static class Build
	{
		/// <summary>An object with these components (in this order), under inParent when given.</summary>
		public static GameObject Obj(string inName, Transform inParent, params Type[] inComponents)
		{
			GameObject go = new GameObject(inName, inComponents);
			if( inParent != null )
				go.transform.SetParent(inParent, false);
			return go;
		}

		public static GameObject Obj(string inName, params Type[] inComponents) { return Obj(inName, null, inComponents); }

		/// <summary>An object placed at a world position (and rotation).</summary>
		public static GameObject Place(string inName, Transform inParent, Vector3 inPos, Quaternion inRot, params Type[] inComponents)
		{
			GameObject go = Obj(inName, inParent, inComponents);
			go.transform.position = inPos;
			go.transform.rotation = inRot;
			return go;
		}

		/// <summary>A UI element: a RectTransform and these components.</summary>
		public static GameObject Ui(Transform inParent, string inName, params Type[] inComponents)
		{
			GameObject go = Obj(inName, inParent, typeof(RectTransform));
			foreach( Type t in inComponents )
				go.AddComponent(t);
			return go;
		}

		/// <summary>A button: Button and NoButtonEvents (what the scripts hook up), then these components.</summary>
		public static GameObject Btn(Transform inParent, string inName, params Type[] inComponents)
		{
			GameObject go = Ui(inParent, inName, typeof(Button), typeof(NoButtonEvents));
			foreach( Type t in inComponents )
				go.AddComponent(t);
			return go;
		}

		public static Text Txt(Transform inParent, string inName, string inText = "")
		{
			Text t = Ui(inParent, inName, typeof(Text)).GetComponent<Text>();
			t.text = inText;
			return t;
		}

		/// <summary>Several children (buttons or texts) under one parent.</summary>
		public static void Btns(Transform inParent, params string[] inNames) { foreach( string n in inNames ) Btn(inParent, n); }
		public static void Txts(Transform inParent, params string[] inNames) { foreach( string n in inNames ) Txt(inParent, n); }

		/// <summary>A blank placeholder material: no textures, only a name.</summary>
		public static Material Mat(string inName)
		{
			Material m = new Material(Shader.Find("Standard"));
			m.name = inName;
			return m;
		}

		/// <summary>A renderer with a placeholder material (scripts read its material).</summary>
		public static MeshRenderer Renderer(GameObject inGo, string inMaterial)
		{
			MeshRenderer r = inGo.GetComponent<MeshRenderer>() ?? inGo.AddComponent<MeshRenderer>();
			r.sharedMaterial = Mat(inMaterial);
			return r;
		}

		public static T Get<T>(this GameObject inGo) where T : Component { return inGo.GetComponent<T>(); }
		public static Transform T(this GameObject inGo) { return inGo.transform; }
	}
}
