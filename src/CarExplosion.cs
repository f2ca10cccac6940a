/*
 * Reveals the explosion object, then plays its particle effect and the shared explosion sound.
 */
using UnityEngine;

public class CarExplosion : MonoBehaviour
{
    public void PlayExplosion()
    {
        gameObject.SetActive(true);

        // Requires at least one child; a child without a ParticleSystem is skipped.
        var explosion = transform.GetChild(0).GetComponent<ParticleSystem>();
        if(explosion != null)
        {
            explosion.Play();
        }
   
        AudioManager.GetInstance().PlayExplosionSound();
    }

}
