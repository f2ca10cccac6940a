/*
 * Calls NoUtil.Cleanup when this component's Awake runs.
 */
using UnityEngine;

public class PreRace : MonoBehaviour
{
    private void Awake()
    {
        NoUtil.Cleanup();
    }
}
