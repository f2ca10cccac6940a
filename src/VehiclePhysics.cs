/*
 * Simulates the vehicle each physics step. It casts rays down and along the path moved since the
 * last step to find ice and ground. On ground, it orients and snaps the body to the surface
 * reported by the hit NoMeshSmoothCollider, or to the raw hit. It then reshapes velocity, applies
 * sideways traction, drag, thrust and gravity, or stops the vehicle when braking. In the air, it
 * applies thrust along the velocity, plus drag and gravity. Inputs arrive through Vehicle events
 * (thrust, turn, brake, mass, area, setup). State is answered through Vehicle requests, and
 * grounded changes, ice hits, vehicle hits and item triggers are broadcast back through Vehicle.
 */
using System;
using UnityEngine;

public class VehiclePhysics : MonoBehaviour 
{
	/// <summary>
	/// Filled by FixedUpdate from the ground ray hit. mTrack is looked up on the root of the hit
	/// smooth collider.
	/// </summary>
	public class GroundInfo
	{
		public bool							mIsGrounded;

		public int 							mLayerMask;
		public int							mTriangle;

		public NoMeshSmoothCollider			mCollider;
		public Track						mTrack;

		public Vector2 						mUV;
		public Vector3 						mNormal;
		public Vector3 						mHitPoint;
		public Vector3						mTangent;
	}

	/// <summary>
	/// Maps speed to turn angle and traction by clamping the speed into a range and interpolating
	/// linearly across it.
	/// </summary>
	public class Setup
	{
		private float mTractionMin;
		private float mTractionMax;
		private float mTractionSpeedMin;
		private float mTractionSpeedMax;
		private float mTurnAngleMin;
		private float mTurnAngleMax;
		private float mTurnAngleSpeedMin;
		private float mTurnAngleSpeedMax;

		public Setup()
		{
			mTractionMin		= 0.25f;
			mTractionMax		= 0.95f;
			mTractionSpeedMin	= 150f;
			mTractionSpeedMax	= 375f;
			
			// Turn angle falls as speed rises: 300 at or below speed 150, down to 150 at or above
			// 375.
			mTurnAngleMin		= 300f;
			mTurnAngleMax		= 150f;
			mTurnAngleSpeedMin	= 150f;
			mTurnAngleSpeedMax	= 375f;
		}
		
		/// <summary>
		/// Example: speed 262.5 gives t = 112.5 / 225 = 0.5, so the turn angle is 225. A speed of
		/// 50 clamps to 150 and gives 300.
		/// </summary>
		public float GetTurnAngle( float inSpeed )
		{
			inSpeed = Mathf.Clamp( inSpeed, mTurnAngleSpeedMin, mTurnAngleSpeedMax );
			
			return Mathf.Lerp(	mTurnAngleMin, mTurnAngleMax, 
								( inSpeed - mTurnAngleSpeedMin ) / (mTurnAngleSpeedMax - mTurnAngleSpeedMin) );	
		}
		
		/// <summary>
		/// Traction rises from 0.25 at speed 150 to 0.95 at 375: speed 262.5 gives 0.6.
		/// </summary>
		public float GetTraction( float inSpeed )
		{
			inSpeed = Mathf.Clamp( inSpeed, mTractionSpeedMin, mTractionSpeedMax );
			
			return Mathf.Lerp(	mTractionMin, mTractionMax, 
								( inSpeed - mTractionSpeedMin ) / (mTractionSpeedMax - mTractionSpeedMin) );	
		}
	}

	private const float kAccel = 1f;
	private const float kAirDensity = 1.2f;
	private const float kGroundDensity = 20f;
	private const float kDragCoefficient = 0.47f;
	/// <summary>
	/// Applied straight down in world space as an acceleration, whatever the surface tilt.
	/// </summary>
	private const float kGravity = 40f;

	private bool mIsBrake;

	private float mArea = 0.7853982f;
	private float mMaxTurnAngle;
	private float mSpeed;
	private float mThrust;
	private float mTurnInput;

	
	private GroundInfo mGroundInfo;

	private int mIceLayer;
	private int mIceMask;

	private NoMeshSmoothCollider.SurfaceInfoRequest mSmoothColInfo;

	private Vehicle mVehicle;

	private Rigidbody mRigidbody;
	private Setup mSetup;
	private Transform mTransform;

	private Vector3 mLastFixedPos;
		
	private void Awake()
	{
		mIceLayer = LayerMask.NameToLayer( "Ice" );
		// A single-bit mask of the Ice layer, for raycasts.
		mIceMask = 1 << mIceLayer;

		mVehicle = GetComponent<Vehicle>();
		mRigidbody = GetComponent<Rigidbody>();
		mTransform = GetComponent<Transform>();
		mGroundInfo = new GroundInfo();
		mGroundInfo.mLayerMask = NoUtil.GetMask( LayerMask.NameToLayer("Ground"));


		mSmoothColInfo = new NoMeshSmoothCollider.SurfaceInfoRequest();
		mSetup = new Setup();

		mVehicle.HandleSetMass += OnSetMass;
		mVehicle.HandleSetArea += OnSetArea;
		mVehicle.HandleGroundInfoRequest += OnGroundInfoRequest;
		mVehicle.HandleTurn += OnTurn;
		mVehicle.HandleSetThrust += OnSetThrust;
		mVehicle.HandleMaxTurnAngleRequest += OnMaxTurnAngleRequest;
		mVehicle.HandleSpeedRequest += OnSpeedRequest;
		mVehicle.HandleSetup += OnSetup;
		mVehicle.HandleSetBrake += OnSetBrake;
		mVehicle.HandleIsGroundedRequest += OnIsGroundedRequest;
		mVehicle.HandleVelocityRequest += OnVelocityRequest;
	}
	
	private void FixedUpdate() 
	{
		bool hit = false;

		// The distance and direction since the last step let the rays sweep the path just
		// travelled, so a fast vehicle cannot pass through thin ice or ground between steps.
		float distMoved = Vector3.Distance( mTransform.position, mLastFixedPos );
		
		float drag = 0f;
		
		mSpeed = mRigidbody.velocity.magnitude;
		
		RaycastHit rayHit;
		// The ray starts 2 units above the vehicle along its up and is cast 2.5 units, so it
		// reaches 0.5 below the pivot.
		Ray ray = new Ray( mTransform.position + mTransform.up * 2f, -mTransform.up );

		Vector3 dirMoved = Vector3.Normalize( mTransform.position - mLastFixedPos );

		//Ice
		if( Physics.Raycast( ray, out rayHit, 2.5f, mIceMask ) )
		{
			mVehicle.FireHitIce( mRigidbody.velocity );
		}
		else
		{
			// A forward sweep from the previous position to the current one.
			ray.origin = mLastFixedPos;
			ray.direction = dirMoved;
			if( Physics.Raycast( ray, out rayHit, distMoved, mIceMask ) )
			{
				mVehicle.FireHitIce( mRigidbody.velocity );
			}
			else
			{
				// This origin equals the current position, and the backward sweep catches faces
				// that point along the direction of travel, which a forward ray does not hit.
				ray.origin = mLastFixedPos + dirMoved * distMoved;
				ray.direction = -dirMoved;
				if( Physics.Raycast( ray, out rayHit, distMoved, mIceMask ) )
				{
					mVehicle.FireHitIce( mRigidbody.velocity );
				}
			}
		}

		//Ground
		ray.origin = mTransform.position + mTransform.up * 2f;
		ray.direction = -mTransform.up;

		// Ground uses the downward ray, then only a forward sweep.
		if( Physics.Raycast( ray, out rayHit, 2.5f, mGroundInfo.mLayerMask ) )
		{
			hit = true;
		}
		else
		{
			ray.origin = mLastFixedPos;
			ray.direction = dirMoved;
			if( Physics.Raycast( ray, out rayHit, distMoved, mGroundInfo.mLayerMask ) )
			{
				hit = true;
			}
		}

		if( hit == true )
		{
			// textureCoord is only filled for MeshCollider hits and is zero otherwise, which also
			// affects VehicleDistance.
			mGroundInfo.mTriangle = rayHit.triangleIndex;
			mGroundInfo.mNormal = rayHit.normal;
			mGroundInfo.mHitPoint = rayHit.point;
			mGroundInfo.mUV = rayHit.textureCoord;

			Vector3 groundVelocity;
			// On the landing step, mSmoothColInfo.mOutUp has not yet been refreshed below, so the
			// slide velocity uses the up of the last surface touched. This vector only sets the
			// drag direction.
			if( mGroundInfo.mIsGrounded == false )
			{
				groundVelocity = NoUtil.GetGroundSlideVelocity(mSmoothColInfo.mOutUp,mRigidbody.velocity,0f);
				mVehicle.FireIsGrounded( true );
				mGroundInfo.mIsGrounded = true;
			}
			else
			{
				groundVelocity = mRigidbody.velocity;
			}

			Vector3 groundVelocityNrm = groundVelocity.normalized;

			// This is read from the hit transform itself, while the Track is read from its root.
			NoMeshSmoothCollider smoothCol = rayHit.transform.GetComponent<NoMeshSmoothCollider>();

			// The Track lookup runs only when the collider changes, not on every step.
			if( mGroundInfo.mCollider != smoothCol )
			{
				mGroundInfo.mCollider = smoothCol;

				if( smoothCol != null )
				{
					mGroundInfo.mTrack = smoothCol.transform.root.GetComponent<Track>();
				}
				else
				{
					mGroundInfo.mTrack = null;
				}
			}

			if( mGroundInfo.mCollider != null )
			{
				mSmoothColInfo.mInUV = rayHit.textureCoord;
				mGroundInfo.mCollider.GetSurfaceInfo( ref mSmoothColInfo );
			}

			// Falls back to the raw hit when there is no smooth collider or it found no info: it
			// keeps the current forward and right and takes the hit normal as up.
			if( mGroundInfo.mCollider == null || mSmoothColInfo.mIsInfoFound == false )
			{
				mSmoothColInfo.mIsInfoFound = true;
				mSmoothColInfo.mOutPos = mGroundInfo.mHitPoint;
				mSmoothColInfo.mOutForward = mTransform.forward;
				mSmoothColInfo.mOutRight = mTransform.right;
				mSmoothColInfo.mOutUp = mGroundInfo.mNormal;
			}

			Vector3 destForward = mSmoothColInfo.mOutForward;

			// Stored as well as used, because OnMaxTurnAngleRequest reports it.
			mMaxTurnAngle = mSetup.GetTurnAngle(mSpeed);

			if( mTurnInput != 0f )
			{
				// Rotates the surface forward about the surface up by input × angle × step time:
				// input 1 at speed 150 with a 0.02 s step turns 300 × 0.02 = 6.
				destForward = ( NoUtil.RotateVector( mTurnInput * mMaxTurnAngle * Time.fixedDeltaTime, destForward, mSmoothColInfo.mOutUp ) ); 
			}

			mRigidbody.MoveRotation( NoUtil.OrientToGround( mSmoothColInfo.mOutUp, destForward, mTransform.right ) );
			
			// The surface point's local height times the surface up moves the body onto the
			// surface. A point 0.3 below in local space moves it 0.3 against up.
			Vector3 upAmt = mSmoothColInfo.mOutUp * (mTransform.InverseTransformPoint(mSmoothColInfo.mOutPos)).y;
			
			mRigidbody.MovePosition( mTransform.position + upAmt );

			if( mIsBrake )
			{
				// A VelocityChange of minus the velocity zeroes it every step, and no thrust or
				// gravity is added while braking.
				mRigidbody.AddForce( Vector3.zero - mRigidbody.velocity, ForceMode.VelocityChange );
			}
			else
			{
				// Replaces the velocity with what GetGroundSlideVelocity returns for the surface
				// up, applied as the difference so the mass is ignored.
				mRigidbody.AddForce( NoUtil.GetGroundSlideVelocity( 	mSmoothColInfo.mOutUp, 
																		mRigidbody.velocity, 0f ) 
																		- mRigidbody.velocity, ForceMode.VelocityChange );

				//slide
				Vector3 localVelocity = mTransform.InverseTransformVector( mRigidbody.velocity );

				// Removes the traction fraction of sideways speed: traction 0.6 with 10 sideways
				// leaves 4.
				mRigidbody.AddForce( mTransform.right * ( - localVelocity.x * mSetup.GetTraction(mSpeed) ), 
	                ForceMode.VelocityChange );
				
				//drag
				drag = NoUtil.GetDragAccel( mSpeed, kDragCoefficient, kGroundDensity, mArea * .1f )
					+ NoUtil.GetDragAccel( mSpeed, kDragCoefficient, kAirDensity, mArea * .9f );

				mRigidbody.AddForce( -groundVelocityNrm * drag, ForceMode.Acceleration );
				// Thrust uses ForceMode.Force, so a heavier mass set through HandleSetMass
				// accelerates less. Drag and gravity are accelerations and ignore mass.
				mRigidbody.AddForce( mTransform.forward * mThrust, ForceMode.Force );
	
				mRigidbody.AddForce( new Vector3( 0f, -kGravity, 0f ), ForceMode.Acceleration );
			}
		}
		else
		{
			// Airborne thrust pushes along the current velocity, not the facing. At zero velocity
			// the normalized vector is zero, so there is no thrust.
			Vector3 groundVelocityNrm = mRigidbody.velocity.normalized;

			if( mGroundInfo.mIsGrounded == true )
			{
				mVehicle.FireIsGrounded( false );
				mGroundInfo.mIsGrounded = false;
			}

			mRigidbody.AddForce( groundVelocityNrm * mThrust, ForceMode.Force );
			
			drag = NoUtil.GetDragAccel( mSpeed, kDragCoefficient, kGroundDensity, mArea * .1f )
					+ NoUtil.GetDragAccel( mSpeed, kDragCoefficient, kAirDensity, mArea * .9f );
			
			mRigidbody.AddForce( -groundVelocityNrm * drag, ForceMode.Acceleration );

			mRigidbody.AddForce( new Vector3( 0f, -kGravity, 0f ), ForceMode.Acceleration );
		}

		// Kept for the next step's path sweep.
		mLastFixedPos = mTransform.position;
	}

	private void LateUpdate() 
	{
		// Broadcast after the frame's movement so listeners follow the final pose.
		mVehicle.FireTransformUpdated( mTransform.position, mTransform.rotation );
	}

	private void OnDrawGizmos()
	{
		if( mGroundInfo == null )
		{
			return;
		}

		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere( transform.position, 0.1f );
		Gizmos.DrawWireSphere( mGroundInfo.mHitPoint, 0.2f );
	}

	private void OnGroundInfoRequest( ref GroundInfo inInfo )
	{
		// Hands out the live instance, so a caller that changes it changes physics state.
		inInfo = mGroundInfo;
	}

	private void OnIsGroundedRequest( ref bool inT )
	{
		inT = mGroundInfo.mIsGrounded;
	}

	private void OnMaxTurnAngleRequest( ref float inMaxTurnAngle )
	{
		inMaxTurnAngle = mMaxTurnAngle;
	}

	private void OnSetArea( float inArea )
	{
		mArea = inArea;
	}

	private void OnSetBrake( bool inT )
	{
		mIsBrake = inT;
	}

	private void OnSetMass( float inMass )
	{
		mRigidbody.mass = inMass;
	}

	private void OnSetThrust( float inThrust )
	{
		mThrust = inThrust;
	}

	private void OnSetup( Setup inT )
	{
		mSetup = inT;
	}

	private void OnSpeedRequest( ref float inT )
	{
		inT = mSpeed;
	}

	private void OnTurn( float inInput )
	{
		// Clamped so the turn per step never exceeds the max turn angle times the step time.
		mTurnInput = Mathf.Clamp( inInput, -1f, 1f );
	}

	private void OnCollisionEnter( Collision inCol )
	{
		// A collision with ice also fires HitIce, possibly in the same step as a raycast
		// detection.
		if( inCol.gameObject.layer == mIceLayer )
		{
			Debug.Log("Hit Col");
			mVehicle.FireHitIce( mRigidbody.velocity );
		}

		// Any collider under a root with a Vehicle counts as a vehicle hit, reported with the
		// magnitude of the relative velocity.
		Vehicle vehicle = inCol.collider.transform.root.GetComponent<Vehicle>();

		if( vehicle != null )
		{
			mVehicle.FireHitVehicle( inCol.relativeVelocity.magnitude );
		}
	}

	private void OnTriggerEnter( Collider inCol )
	{
		// Only triggers with an ItemTrigger on the same collider object are reported.
		ItemTrigger itemTrigger = inCol.GetComponent<ItemTrigger>();

		if( itemTrigger != null )
		{
			mVehicle.FireEnterItemTrigger( itemTrigger );
		}
	}

	private void OnTriggerExit( Collider inCol )
	{
		ItemTrigger itemTrigger = inCol.GetComponent<ItemTrigger>();
		
		if( itemTrigger != null )
		{
			mVehicle.FireExitItemTrigger( itemTrigger );
		}
	}

	private void OnVelocityRequest( ref Vector3 inT )
	{
		inT = mRigidbody.velocity;
	}
}
