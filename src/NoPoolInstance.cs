using UnityEngine;

/// <summary>
/// Marks an object as a NoPool instance.
/// </summary>
public class NoPoolInstance : MonoBehaviour
{
	/// <summary>
	/// True while the instance waits in its pool.
	/// </summary>
	public bool mIsFree;

	/// <summary>
	/// Hides the object and frees it for the next request.
	/// </summary>
	public void ReturnToPool()
	{
		gameObject.SetActive(false);
		mIsFree = true;
	}
}
