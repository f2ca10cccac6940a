using UnityEngine;

/// <summary>
/// Swipe input. Only declared here: swipes reach the scripts through NoButtonSwipe.
/// </summary>
public class NoInputSwipe : MonoBehaviour
{
}
