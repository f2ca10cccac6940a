// Stand-in for UnityEngine.Transform (no Unity here): the hierarchy, local and world pose, and paths.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal void CopyFrom(Transform inOther)
		{
			localPosition = inOther.localPosition;
			localRotation = inOther.localRotation;
			localScale = inOther.localScale;
			mParent = inOther.mParent;
			if( mParent != null )
				mParent.mChildren[mParent.mChildren.IndexOf(inOther)] = this;
			mChildren = inOther.mChildren;
			foreach( Transform c in mChildren )
				c.mParent = this;
		}

		internal IEnumerable<Transform> Tree()
		{
			yield return this;
			foreach( Transform c in mChildren.ToList() )
				foreach( Transform t in c.Tree() )
					yield return t;
		}

		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while( t.mParent != null ) t = t.mParent; return t; } }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int inIndex) { return mChildren[inIndex]; }
		public IEnumerator GetEnumerator() { return mChildren.ToList().GetEnumerator(); }

		public void SetParent(Transform inParent) { SetParent(inParent, true); }

		public void SetParent(Transform inParent, bool inWorldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			if( mParent != null )
				mParent.mChildren.Remove(this);
			mParent = inParent;
			if( mParent != null )
				mParent.mChildren.Add(this);
			if( inWorldPositionStays )
			{
				position = p;
				rotation = r;
				Vector3 ps = mParent != null ? mParent.lossyScale : Vector3.one;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
			Engine.ParentChanged(this);
		}

		/// A relative path of child names; "/Name/..." starts from a scene root.
		public Transform Find(string inPath)
		{
			if( inPath.StartsWith("/") )
				return Engine.FindPath(inPath);
			Transform t = this;
			foreach( string n in inPath.Split('/') )
			{
				t = t.mChildren.FirstOrDefault(c => c.name == n);
				if( t == null )
					return null;
			}
			return t;
		}

		public Transform FindChild(string inPath) { return Find(inPath); }

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 inPoint)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, inPoint);
			return mParent == null ? p : mParent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 inPoint)
		{
			Vector3 p = mParent == null ? inPoint : mParent.InverseTransformPoint(inPoint);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public Vector3 TransformDirection(Vector3 inDir) { return rotation * inDir; }
		public Vector3 InverseTransformDirection(Vector3 inDir) { return Quaternion.Inverse(rotation) * inDir; }
		public Vector3 InverseTransformVector(Vector3 inV) { return InverseTransformPoint(inV) - InverseTransformPoint(Vector3.zero); }

		public void Translate(Vector3 inT, Space inSpace = Space.Self) { position += inSpace == Space.Self ? TransformDirection(inT) : inT; }
		public void Translate(float inX, float inY, float inZ, Space inSpace = Space.Self) { Translate(new Vector3(inX, inY, inZ), inSpace); }

		public void Rotate(Vector3 inEuler, Space inSpace = Space.Self)
		{
			if( inSpace == Space.Self )
				localRotation = localRotation * Quaternion.Euler(inEuler);
			else
				rotation = Quaternion.Euler(inEuler) * rotation;
		}

		public void Rotate(float inX, float inY, float inZ, Space inSpace = Space.Self) { Rotate(new Vector3(inX, inY, inZ), inSpace); }

		internal string Path() { return mParent == null ? name : mParent.Path() + "/" + name; }
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Here anchoredPosition3D just reads and writes localPosition, unlike Unity, where it is
		/// the pivot's position relative to the anchors and so depends on the anchors, pivot and
		/// parent rect.
		/// </summary>
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
	}
}
