using UnityEngine;

/// <summary>
/// Moves the wreck, beside Wreck on the wreck prefab: hidden until the crash, it then takes the ski
/// visual's pose and flies on with the crash velocity.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class WreckPhysics : MonoBehaviour
{
	bool mIsWrecked;
	Rigidbody mRigidbody;

	void Awake()
	{
		mRigidbody = GetComponent<Rigidbody>();
		mRigidbody.isKinematic = true;

		Wreck wreck = GetComponent<Wreck>();
		wreck.HandleWreck += OnWreck;
		wreck.HandlePosRequest += OnPosRequest;
	}

	/// <summary>
	/// Hidden in Start, after every component of the wreck has woken.
	/// </summary>
	void Start()
	{
		if(!mIsWrecked)
		{
			gameObject.SetActive(false);
		}
	}

	void OnPosRequest(ref Vector3 inPos)
	{
		inPos = transform.position;
	}

	void OnWreck(Transform inSkiVisTransform, Vector3 inVelocity)
	{
		mIsWrecked = true;
		transform.position = inSkiVisTransform.position;
		transform.rotation = inSkiVisTransform.rotation;
		gameObject.SetActive(true);

		mRigidbody.isKinematic = false;
		mRigidbody.velocity = inVelocity;
	}
}
