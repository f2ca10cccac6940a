/*
 * Lets the player choose the ski body paint in the hub by swiping a row of paint swatches. Awake
 * builds the row, one swatch per body material, set kOffset apart. Swipes slide the row, and
 * releasing snaps it to the nearest swatch. SetBodyGroupPos applies that choice to racer 0 and to
 * every MeshRenderer under /Ski, then randomizes the other racers. The first and last choices are
 * kept, so destroying the hub sends an analytics event only when the paint changed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;

public class HubSkiVis : MonoBehaviour
{	
	const float kOffset = 2.5f;
	const float kSpeed = 1f;
	
	string mBodyMatNameStart;
	string mBodyMatNameEnd;

	Transform mBodyGroupTrans;

	NoInputSwipe mSwipe;

	List<MeshRenderer> mMeshRenderers;

	void Awake()
	{
		mMeshRenderers = new List<MeshRenderer>();
		// Walks the whole /Ski hierarchy so every mesh, at any depth, gets the chosen body
		// material.
		FindRenderers(transform.Find("/Ski"));

		GameObject go;

		NoButtonSwipe nButton = transform.FindChild("Canvas/BodyButton").GetComponent<NoButtonSwipe>();
		nButton.HandleSwipe += OnBodySwipe;

		NoButtonEvents nEvents = transform.FindChild("Canvas/BodyButton").GetComponent<NoButtonEvents>();
		nEvents.HandlePointerUp += OnBodyUp;

		go = new GameObject("BodyGroup");
		mBodyGroupTrans = go.transform;
		mBodyGroupTrans.position = new Vector3(0f, -3.5f, 9f);
		
		Object paintPrefab = Resources.Load("Ski/Paint");
		
		for(int i = 0; i < SkiMaterials.kBodyMatNames.Length; ++i)
		{
			go  = Instantiate(paintPrefab) as GameObject;
			go.GetComponent<Renderer>().material = SkiMaterials.GetBodyMat(i);
			go.transform.parent = mBodyGroupTrans;
			go.transform.position = mBodyGroupTrans.position;
			// Swatch i sits i * kOffset to the right of the group origin; for example, the third
			// swatch (i = 2) is at +5.
			go.transform.Translate(i * kOffset, 0f, 0f);
		}

		Hub hub = GetComponent<Hub>();
		hub.HandleOptions += OnOptions;
	}

	void Start()
	{
		SetBodyGroupPos(SkiMaterials.GetRacerBodyMatIndex(0), true);
	}

	void FindRenderers(Transform inTransform)
	{
		MeshRenderer renderer = inTransform.GetComponent<MeshRenderer>();

		if(renderer != null)
			mMeshRenderers.Add(renderer);

		for(int i = 0; i < inTransform.childCount; ++i)
			FindRenderers(inTransform.GetChild(i));
	}

	/// <summary>
	/// Movement is the swipe's x times inU times kSpeed; a swipe with zero x leaves the row where
	/// it is.
	/// </summary>
	void OnBodySwipe(Vector2 inT, float inU)
	{
		if(inT.x > 0f)
			mBodyGroupTrans.Translate(inU * inT.x * kSpeed, 0f, 0f);
		else if(inT.x < 0f)
			mBodyGroupTrans.Translate(inU * inT.x * kSpeed, 0f, 0f);
	}

	void OnBodyUp(PointerEventData inT)
	{
		Vector3 pos = mBodyGroupTrans.position;
		// Group x is -index * kOffset; e.g. x = -6.5: (int)(-2.6) = -2, remainder -1.5 < -1.25, so
		// index -3, i.e. swatch 3.
		int index = (int) (pos.x / kOffset);

		if(pos.x % kOffset < -kOffset / 2f)
			index--;

		// Clamping between -(count - 1) and 0 keeps the index on a real swatch even after the row
		// is swiped past either end; Abs then turns it into the swatch index.
		index = Mathf.Abs(Mathf.Clamp(index, -(SkiMaterials.kBodyMatNames.Length - 1), 0));
		SetBodyGroupPos(index);
	}

	void OnDestroy()
	{
		if(mBodyMatNameStart != mBodyMatNameEnd)
		{
			Dictionary<string, object> paintParams = new Dictionary<string, object>();
			paintParams.Add("Color", mBodyMatNameEnd);
			
			Analytics.CustomEvent("PaintChanged", paintParams);
		}
	}

	void OnOptions(bool inT)
	{
		// The swatch row is hidden while options are open and shown again when Hub fires false.
		mBodyGroupTrans.gameObject.SetActive(!inT);
	}
	
	void SetBodyGroupPos(int inIndex, bool inIsStart = false)
	{
		NoSound.sInstance.Play("Paint");

		Vector3 pos = mBodyGroupTrans.position;
		// Placing the group at -inIndex * kOffset brings that swatch back to the group's starting
		// x of 0; for example, index 2 gives -5.
		pos.x = inIndex * -kOffset;
		mBodyGroupTrans.position = pos;
		SkiMaterials.SetRacerBodyMat(0, SkiMaterials.kBodyMatNames[inIndex]);

		// Only the call from Start records the starting name, so later picks change
		// mBodyMatNameEnd alone.
		if(inIsStart)
		{
			mBodyMatNameStart = mBodyMatNameEnd = SkiMaterials.kBodyMatNames[inIndex];
			GetComponent<Hub>().FirePaintSet(mBodyMatNameStart);
		}
		else
		{
			mBodyMatNameEnd = SkiMaterials.kBodyMatNames[inIndex];
			GetComponent<Hub>().FirePaintSet(mBodyMatNameEnd);
		}

		for(int i = 0; i < mMeshRenderers.Count; ++i)
		{
			mMeshRenderers[i].material = SkiMaterials.GetBodyMat(inIndex);
		}

		SkiMaterials.SetRandomRacerMats();
	}
}
