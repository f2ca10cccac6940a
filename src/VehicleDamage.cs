/*
 * Decides when a vehicle dies and reports damage. Death comes from touching a death item trigger,
 * hitting ice, or staying airborne for kAirDeathTime seconds. Air time is counted in Update, so
 * the component is enabled only while airborne, and grounded-change events toggle it. The
 * grounding, trigger, ice and vehicle-hit handlers are attached only at race start, so nothing
 * before the race can kill or damage. Death fires once and deactivates the object, and the dead
 * flag answers Vehicle's dead query.
 */
using UnityEngine;
using System.Collections;

public class VehicleDamage : MonoBehaviour 
{
	/// <summary>
	/// Seconds of continuous air time that kill the vehicle.
	/// </summary>
	private const float kAirDeathTime	= 3f;
	private const float kMinDrag		= 0.1f;
	private const float kMaxDrag		= 2f;
	private const float kDragSpeed		= 0f;
	private const float kDragTime		= 0.05f;
	private const float kDamageMultiplier= 0.1f;
	/// <summary>
	/// A relative collision speed above this fires damage: 12 fires it, while exactly 10 does not.
	/// </summary>
	private const float kDamageSpeed	= 10f;

	private bool mIsDead;
	private bool mIsGrounded;
	private bool mIsPlayer;

	private float mVehicleArmor = 1f;
	private float mAirTime;

	private Rigidbody mRigidbody;
	private Vehicle mVehicle;
	private WaitForSeconds mDamageWait;

	private void Awake()
	{
		mVehicle = GetComponent<Vehicle>();
		mRigidbody = GetComponent<Rigidbody>();

		mDamageWait = new WaitForSeconds( kDragTime );

		mVehicle.HandleIsDeadRequest += OnIsDeadRequest;
	}

	private void Start()
	{
		if( GetComponent<Player>() != null )
		{
			mIsPlayer = true;
		}
		
		Game.sInstance.HandleRaceStart += OnRaceStart;
		// Disabled until the first leave-ground event, so no air time accumulates beforehand.
		enabled = false;
	}

	private void Death( Vector3 inVel )
	{
		// Several causes can arrive in one step, such as a collision and a raycast on ice, so this
		// guard keeps HandleDeath to a single firing.
		if( mIsDead )
		{
			return;
		}

		mIsDead = true;

		GetComponent<Vehicle>().FireDeath( inVel );
		// Deactivating the object also stops this Update and the vehicle's physics.
		gameObject.SetActive( false );
	}

	/// <summary>
	/// Sets a random drag between 0.1 and 2 for one 0.05-second wait, then sets drag to kDragSpeed.
	/// </summary>
	private IEnumerator Drag()
	{
		mRigidbody.drag = Random.Range( kMinDrag, kMaxDrag );
		yield return mDamageWait;
		mRigidbody.drag = kDragSpeed;
	}

	private void OnEnterItemTrigger( ItemTrigger inT )
	{
		if( inT.mType == ItemTrigger.Type.kDeath )
		{
			Vector3 vel = Vector3.zero;
			GetComponent<Vehicle>().RequestVelocity( ref vel );
			Death( vel );
		}
	}

	private void OnHitIce( Vector3 inVel )
	{
		Death( inVel );
	}

	private void OnHitVehicle( float inT )
	{
		if( inT > kDamageSpeed )
		{
			mVehicle.FireDamage();
		}
	}

	private void OnIsDeadRequest( ref bool inT )
	{
		inT = mIsDead;
	}

	private void OnIsGrounded( bool inT )
	{
		mIsGrounded = inT;

		if( mIsGrounded )
		{
			// mAirTime was counted only while enabled, so this plays the damage sound for the
			// player on landing after more than a quarter second in the air.
			if( mIsPlayer && mAirTime > 0.25f )
			{
				NoSound.sInstance.Play("Damage",0.75f);
			}
			enabled = false;
		}
		else
		{
			enabled = true;
		}
		
		// Reset on every grounded change so each airborne spell is timed from zero.
		mAirTime = 0f;
	}

	private void OnRaceStart()
	{
		Vehicle vehicle = GetComponent<Vehicle>();
		vehicle.HandleIsGrounded 		+= OnIsGrounded;
		vehicle.HandleEnterItemTrigger 	+= OnEnterItemTrigger;
		vehicle.HandleHitIce 			+= OnHitIce;
		vehicle.HandleHitVehicle		+= OnHitVehicle;
	}

	private void Update()
	{
		mAirTime += Time.deltaTime;

		// At 50 frames per second, about 150 airborne frames reach the 3-second limit.
		if( mAirTime >= kAirDeathTime )
		{	
			Vector3 vel = Vector3.zero;
			GetComponent<Vehicle>().RequestVelocity( ref vel );
			Death( vel );
		}
	}
}
