/*
 * Plays the particle and sound effects of one ski, taking particle systems from the Fx pool by
 * name. The player's ski also gets water, wind and damage effects, and its engine, wind and scrape
 * sounds follow it. On death, another ski explodes once and hands its explosion back to the pool
 * later. The player's ski instead subscribes to its vehicle's transform updates, so smoke, damage
 * and explosion track the falling wreck, with one splash below the ocean line.
 */
using UnityEngine;
using System.Collections;

public class SkiFx : MonoBehaviour {
	
	const int kBoostParticleCount = 10;
	const float kExplosionTime = 1.0f;
	const float kDamageTime = 0.1f;

	AudioSource mEngineAudioSource;
	AudioSource mScrapeAudioSource;

	bool mIsDamageEmit = false;
	bool mIsExplosionEmit = false;
	bool mIsPlayer = false;
	bool mIsWaterEmit = false;

	float mT = 0;
	float mOceanHeight = 0;
	
	int mBoostCount = 1;

	ParticleSystem.Particle[] mBoostParticles;

	// explosion
	ParticleSystem mBoostPS;
	ParticleSystem mDamagePS;
	ParticleSystem mExplosionPS;
	ParticleSystem mSmokePS;
	ParticleSystem mWaterPS;
	ParticleSystem mWaterRingPS;
	ParticleSystem mWindLeftPS;
	ParticleSystem mWindRightPS;

	Transform mScrapeSoundTransform;
	Transform mWindSoundTransform;

	Vehicle mVehicle;
	
	Vector3 mLastPos;

	void Awake () {

		// Fixed buffer for LateUpdate. One boost emits exactly this many particles.
		mBoostParticles = new ParticleSystem.Particle[kBoostParticleCount];

		Ski ski = GetComponent<Ski>();
		ski.HandleVisLoaded += OnVisLoaded;

		VehicleVis vehicleVis = GetComponent<VehicleVis>();
		vehicleVis.HandleSetVehicle += OnSetVehicle;

	}

	void Start () {

		Game.sInstance.HandleRaceStart += OnRaceStart;
		Game.sInstance.HandleLapsCompleted += OnLapsCompleted;
	
		// Each ski clones the shared Engine source and parents the copy, so every ski has its own
		// engine sound.
		GameObject engine = Instantiate(NoSound.sInstance.GetAudioSource("Engine").gameObject);
		NoUtil.Parent(transform, engine.transform);
		mEngineAudioSource = engine.GetComponent<AudioSource>();

	}

	ParticleSystem GetParticleSystem (string inName) {

		GameObject go = null;

		// Fills go by reference with a pooled object and activates it before taking its
		// ParticleSystem.
		Fx.sInstance.RequestGameObject(ref go, inName);
		go.SetActive(true);

		return go.GetComponent<ParticleSystem>();
	
	}

	void OnDeath (Vector3 inVel) {
		
		mExplosionPS = GetParticleSystem("Explosion");
		transform.GetChild(0).gameObject.SetActive(false);
		
		if (mIsPlayer) {
			
			mT = 0;
			
			mSmokePS = GetParticleSystem("Smoke");
			mSmokePS.Simulate(0.001f);
			mSmokePS.Play();
			
			mDamagePS = GetParticleSystem("Damage");
			
			NoSound.sInstance.Play("Damage", Random.Range(0.25f, 0.65f));
			NoSound.sInstance.Stop("Wind");
			NoSound.sInstance.Stop("Scrape");
			mEngineAudioSource.Stop();
			
			mVehicle.HandleTransformUpdated += OnVehicleTransformUpdated;
			mLastPos = transform.position;
			
		} else {
			
			NoSound.sInstance.Play("Explosion", transform.position);
			
			// Placed one frame ahead along the death velocity and pre-simulated by kDamageTime,
			// then returned to the pool after 1.5 seconds.
			mExplosionPS.transform.position = transform.position + inVel * Time.deltaTime;
			mExplosionPS.Simulate(kDamageTime);
			mExplosionPS.Play();
			
			StartCoroutine(ReturnExplosion());
		}
		
	}

	void OnHitVehicle(float inSpeed) {
		
		// The value passed to Play grows with impact speed; speed 10 gives 0.45. Lerp clamps, so
		// speeds of 20 and above give 0.65.
		NoSound.sInstance.Play("Damage", Mathf.Lerp(0.25f, 0.65f, inSpeed / 20.0f));
	}

	void OnLapsCompleted () {
		
		mEngineAudioSource.Stop();
		
	}

	void OnRaceStart () {
		
		if (mWindLeftPS != null) {
			
			mWindLeftPS.Play();
			mWindRightPS.Play();
			
		}
		
		mEngineAudioSource.PlayDelayed(Random.Range(0.01f, 0.5f));
		
		if (mIsPlayer) {
			
			mWindSoundTransform = NoSound.sInstance.GetAudioSource("Wind").transform;
			NoUtil.Parent(transform, mWindSoundTransform);
			NoSound.sInstance.Play("Wind", 1.5f);
			
			mScrapeAudioSource = NoSound.sInstance.GetAudioSource("Scrape");
			mScrapeSoundTransform = mScrapeAudioSource.transform;
			NoUtil.Parent(transform, mScrapeSoundTransform);
			NoSound.sInstance.Play("Scrape");
		}
		
	}

	void OnRocketBoost () {
		
		mBoostPS.Emit(kBoostParticleCount);
		
		if (mIsPlayer) {
			
			NoSound.sInstance.Play("BoostPlayer", transform.position);
			mBoostCount ++;
			// mBoostCount starts at 1, so the first boost plays Wind with 2.0 and the second with
			// 2.25.
			NoSound.sInstance.Play("Wind", 1.5f + mBoostCount * 0.25f);
			
		} else {
			
			NoSound.sInstance.Play("Boost", transform.position);
			
		}
		
	}

	void OnSetVehicle (Vehicle inVehicle) {
		
		if (inVehicle.GetComponent<Player>() != null) {
			mIsPlayer = true;
		}
		
		mVehicle = inVehicle;
		mVehicle.HandleDeath += OnDeath;
		mVehicle.HandleRocketBoost += OnRocketBoost;
		
		if (mIsPlayer) {

			mWaterPS = GetParticleSystem("Water");
			mWaterRingPS = GetParticleSystem("WaterRing");

			mOceanHeight = transform.Find("/Ocean").position.y - 5;
			mWindLeftPS = GetParticleSystem("Wind");
			mWindRightPS = GetParticleSystem("Wind");

			NoUtil.Parent(transform, mWindLeftPS.transform);
			NoUtil.Parent(transform, mWindRightPS.transform);
			// The two wind systems sit 15 units left and right, 10 up and 20 ahead, in the ski's
			// own space.
			mWindLeftPS.transform.Translate(-15, 10, 20);
			mWindRightPS.transform.Translate(15, 10, 20);
			
			mVehicle.HandleTurn += OnTurn;
			mVehicle.HandleHitVehicle += OnHitVehicle;
			Game.sInstance.HandleStartCountdown += OnStartCountdown;
			
			NoSound.sInstance.Play("Settle", transform.position);
			
			NoUtil.Parent(transform, NoSound.sInstance.GetAudioSource("Damage").transform);
			
		}
		
	}

	void OnStartCountdown () {
		
		NoSound.sInstance.Play("Rev", transform.position);
		
	}
	
	/*
     * -1 turn, move which away
     * 1 turn, move it towards
     */
	void OnTurn (float inT) {

		// The wind and scrape sources exist only after a player's race start, so turns before then
		// are ignored.
		if(mWindSoundTransform == null) return;
		
		// Both sources shift opposite to the turn, with x = -inT; inT 1 gives x -1.
		Vector3 pos = new Vector3(-inT * 1, 1, 0);
		mWindSoundTransform.localPosition = pos;
		
		// Scrape volume rises smoothly from 0.05 when straight to 0.15 at full turn.
		mScrapeAudioSource.volume = NoMathFx.Hermite(0.05f, 0.15f, Mathf.Abs(inT));
		mScrapeSoundTransform.localPosition = pos;
		
	}
	
	void OnVehicleTransformUpdated (Vector3 inPos, Quaternion inRot) {
		
		// Effects sit one unit above the vehicle along its own up axis.
		inPos += inRot * Vector3.up;
		
		mDamagePS.transform.position = inPos;
		mDamagePS.transform.rotation = inRot;
		
		mExplosionPS.transform.position = inPos;
		mExplosionPS.transform.rotation = inRot;
		
		mSmokePS.transform.position = inPos;
		mSmokePS.transform.rotation = inRot;

		// Only the first frame below the ocean line (5 units under the Ocean object) splashes. The
		// spray points halfway between straight up and back toward the previous position.
		if (mWaterPS != null && !mIsWaterEmit && inPos.y < mOceanHeight) {

			mIsWaterEmit = true;

			Vector3 pos = inPos;
			pos.y = mOceanHeight;

			mWaterPS.transform.position = pos;
			mWaterPS.transform.forward = Vector3.Slerp(Vector3.up, Vector3.Normalize(mLastPos - inPos), 0.5f);
			mWaterPS.Play();

			mWaterRingPS.transform.position = pos;
			mWaterRingPS.transform.Translate(0, 1, 0);
			mWaterRingPS.Play();

			NoSound.sInstance.Play("Splash", inPos);
			
			mSmokePS.Stop();

		}

		mLastPos = inPos;
		
		mT += Time.deltaTime;
		if (!mIsExplosionEmit) {
			
			// Explodes once, either after one second or as soon as the wreck is below the ocean
			// line.
			if (mT > kExplosionTime || inPos.y < mOceanHeight) {
				
				mExplosionPS.Simulate(0.0001f);
				mExplosionPS.Play();
				
				NoSound.sInstance.Play("Explosion", inPos);
				mIsExplosionEmit = true;
				
			}
			
		}
		
		// Damage particles start once, 0.1 seconds after death.
		if (!mIsDamageEmit && mT > kDamageTime) {

			mDamagePS.Simulate(0.001f);
			mDamagePS.Play();
			mIsDamageEmit = true;

		}
	}

	void OnVisLoaded () {

		mBoostPS = GetParticleSystem("Boost");
		NoUtil.Parent(transform.FindChild("Vis/Ski/Body/Rocket"), mBoostPS.transform);
		mBoostPS.transform.Translate(0, 0, 0.85f);
		
	}

	IEnumerator ReturnExplosion () {
		
		yield return new WaitForSeconds(kExplosionTime * 1.5f);
		
		mExplosionPS.GetComponent<NoPoolInstance>().ReturnToPool();
		mExplosionPS = null;
	
	}

	void LateUpdate () {

		if (mBoostPS.particleCount == 0) return;
		
		// Pins every live boost particle to the emitter's current position after movement.
		// GetParticles fills at most the 10-slot buffer.
		int count = mBoostPS.GetParticles(mBoostParticles);
		for (int i = 0; i < count; ++i) {
			
			mBoostParticles[i].position = mBoostPS.transform.position;
			
		}
		
		mBoostPS.SetParticles(mBoostParticles, count);

	}
}
