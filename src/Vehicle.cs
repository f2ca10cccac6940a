/*
 * Vehicle works as an event hub for one vehicle. Components subscribe to its events, and others
 * call its Fire methods to broadcast notifications or its Request methods to ask for a value. A
 * Request passes the caller's variable by ref, and subscribers overwrite it. With no subscriber,
 * the caller gets back the value it passed in. Subscribers only see calls made after they
 * subscribe, so components here subscribe in Awake, or at race start when events should be ignored
 * before then.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour 
{
	/// <summary>
	/// These overloads share one name by argument count, so OnAction covers handlers with zero to
	/// three arguments.
	/// </summary>
	public delegate void OnAction();
	public delegate void OnAction<T>(T inT);
	public delegate void OnAction<T,U>(T inT, U inU);
	public delegate void OnAction<T,U,V>(T inT, U inU, V inV);
	/// <summary>
	/// The ref parameter lets a handler write its answer into the caller's variable. With several
	/// handlers, each runs in turn on the same variable and the last write is what the caller sees.
	/// </summary>
	public delegate void OnRequest<T>( ref T inT );

	/// <summary>
	/// Notification events return nothing, and every subscriber is called in subscription order.
	/// </summary>
	public event OnAction HandleDamage;
	public event OnAction HandleRocketBoost;
	public event OnAction<bool> HandleIsGrounded;
	public event OnAction<bool> HandleSetBrake;
	public event OnAction<float> HandleHitVehicle;
	public event OnAction<float> HandleSetArea;
	public event OnAction<float> HandleSetMass;
	public event OnAction<float> HandleSetThrust;
	public event OnAction<float> HandleTurn;
	public event OnAction<ItemTrigger> HandleEnterItemTrigger;
	public event OnAction<ItemTrigger> HandleExitItemTrigger;
	public event OnAction<VehiclePhysics.Setup> HandleSetup;
	public event OnAction<Vector3, Quaternion> HandleTransformUpdated;
	public event OnAction<Vector3> HandleDeath;
	public event OnAction<Vector3> HandleHitIce;

	/// <summary>
	/// Query events: a handler answers by assigning the ref argument.
	/// </summary>
	public event OnRequest<bool> HandleIsGroundedRequest;
	public event OnRequest<bool> HandleIsDeadRequest;
	public event OnRequest<float> HandleDistanceRequest;
	public event OnRequest<float> HandleMaxTurnAngleRequest;
	public event OnRequest<float> HandleSpeedRequest;
	public event OnRequest<Vector3> HandleVelocityRequest;
	public event OnRequest<VehiclePhysics.GroundInfo> HandleGroundInfoRequest;

	public void FireDamage()
	{
		// An event with no subscribers is null, and invoking it would throw
		// NullReferenceException, so each Fire and Request method checks first.
		if( HandleDamage != null )
		{
			HandleDamage();
		}
	}

	public void FireDeath( Vector3 inVel )
	{
		if( HandleDeath != null )
		{
			HandleDeath( inVel );
		}
	}

	public void FireHitIce( Vector3 inVel )
	{
		if( HandleHitIce != null )
		{
			HandleHitIce( inVel );
		}
	}

	public void FireEnterItemTrigger( ItemTrigger inItemTrigger )
	{
		if( HandleEnterItemTrigger != null )
		{
			HandleEnterItemTrigger( inItemTrigger );
		}
	}

	public void FireExitItemTrigger( ItemTrigger inItemTrigger )
	{
		if( HandleExitItemTrigger != null )
		{
			HandleExitItemTrigger( inItemTrigger );
		}
	}

	public void FireHitVehicle( float inSpeed )
	{
		if( HandleHitVehicle != null )
		{
			HandleHitVehicle( inSpeed );
		}
	}

	public void FireIsGrounded( bool inIsGrounded )
	{
		if( HandleIsGrounded != null )
		{
			HandleIsGrounded( inIsGrounded );
		}
	}

	public void FireRocketBoost()
	{
		if( HandleRocketBoost != null )
		{
			HandleRocketBoost();
		}
	}

	public void FireSetBrake( bool inIsBrake )
	{
		if( HandleSetBrake != null )
		{
			HandleSetBrake( inIsBrake );
		}
	}

	public void FireSetMass( float inMass )
	{
		if( HandleSetMass != null )
		{
			HandleSetMass( inMass );
		}
	}

	public void FireSetArea( float inArea )
	{
		if( HandleSetArea != null )
		{
			HandleSetArea( inArea );
		}
	}

	public void FireSetThrust( float inThrust )
	{
		if( HandleSetThrust != null )
		{
			HandleSetThrust( inThrust );
		}
	}

	public void FireSetup( VehiclePhysics.Setup inSetup )
	{
		if( HandleSetup != null )
		{
			HandleSetup( inSetup );
		}
	}

	public void FireTransformUpdated( Vector3 inPos, Quaternion inRotation )
	{
		if( HandleTransformUpdated != null )
		{
			HandleTransformUpdated( inPos, inRotation );
		}
	}

	public void FireTurn( float inTurn )
	{
		if( HandleTurn != null )
		{
			HandleTurn( inTurn );
		}
	}

	/// <summary>
	/// The caller should initialise the ref value, because it is left untouched when nobody
	/// answers.
	/// </summary>
	public void RequestDistance( ref float inDistance )
	{
		if( HandleDistanceRequest != null )
		{
			HandleDistanceRequest( ref inDistance );
		}
	}

	/// <summary>
	/// GroundInfo is a class, so the handler can replace the caller's reference outright.
	/// VehiclePhysics assigns its own instance, so afterwards the caller shares that live object.
	/// </summary>
	public void RequestGroundInfo( ref VehiclePhysics.GroundInfo inInfo )
	{
		if( HandleGroundInfoRequest != null )
		{
			HandleGroundInfoRequest( ref inInfo );
		}
	}

	/// <summary>
	/// Without a VehicleDamage-style handler, the caller's starting value stands as the answer.
	/// </summary>
	public void RequestIsDead( ref bool inIsDead )
	{
		if( HandleIsDeadRequest != null )
		{
			HandleIsDeadRequest( ref inIsDead );
		}
	}

	public void RequestIsGrounded( ref bool inIsGrounded )
	{
		if( HandleIsGroundedRequest != null )
		{
			HandleIsGroundedRequest( ref inIsGrounded );
		}
	}

	public void RequestMaxTurnAngle( ref float inMaxTurnAngle )
	{
		if( HandleMaxTurnAngleRequest != null )
		{
			HandleMaxTurnAngleRequest( ref inMaxTurnAngle );
		}
	}

	public void RequestSpeed( ref float inSpeed )
	{
		if( HandleSpeedRequest != null )
		{
			HandleSpeedRequest( ref inSpeed );
		}
	}

	/// <summary>
	/// VehicleDamage seeds this with Vector3.zero, so a missing handler reports a stationary
	/// vehicle.
	/// </summary>
	public void RequestVelocity( ref Vector3 inVel )
	{
		if( HandleVelocityRequest != null )
		{
			HandleVelocityRequest( ref inVel );
		}
	}
}
