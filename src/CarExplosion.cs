using UnityEngine;

public class CarExplosion : MonoBehaviour
{
    public void PlayExplosion()
    {
        // Activate first, since particles on an inactive object will not play.
        this.gameObject.SetActive(true);

        var explotion = transform.GetChild(0).GetComponent<ParticleSystem>();
        if(explotion != null)
        {
            explotion.Play();
        }
   
        AudioManager.GetInstance().PlayExplotionSound();
    }

}
