/*
 * Applies mobile defaults, waits one second, then loads the Hub scene.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour
{
    IEnumerator Start()
    {
        NoUtil.MobileDefaults( 30 );
        yield return new WaitForSeconds( 1 );
        Application.LoadLevel( "Hub" );
    }
}
