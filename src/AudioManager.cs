/// <summary>
/// Plays shared game sounds through NoSound.
/// </summary>
public class AudioManager
{
	static AudioManager sInstance;

	public static AudioManager GetInstance()
	{
		if(sInstance == null)
		{
			sInstance = new AudioManager();
		}
		return sInstance;
	}

	public void PlayExplosionSound()
	{
		if(NoSound.sInstance != null)
		{
			NoSound.sInstance.Play("Explosion");
		}
	}
}
