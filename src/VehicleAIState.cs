/*
 * Base for AI states: Awake caches the vehicle's AI parts, creates fresh path and radar result
 * objects, subscribes to VehicleAI.HandleChangeState and disables the component. A state stays
 * disabled until a change names its own concrete type, which enables it while every other state
 * subscribed the same way disables itself, so only one state's Unity update callbacks run.
 */
using UnityEngine;

public class VehicleAIState : MonoBehaviour {

	protected VehicleAI mVehicleAI;
	protected VehicleAIRadar mRadar;
	protected VehicleAIRadar.PlayerTargets mRadarTargets;
	protected VehicleAIPath mPath;
	protected VehicleAIPath.Info mPathInfo;
	protected VehicleAISteering mSteering;
	protected VehicleAIConfig mConfig;
	protected Transform mTransform;

	protected VehicleAIPath.Position mCurrentPathPos;
	protected VehicleAIPath.Position mGoalPathPos;
	private System.Type mType;

	protected virtual void Awake() {
		// GetType yields the subclass's type, which OnChangeState compares; subclasses overriding
		// Awake need base.Awake() for these fields.
		mType = GetType();
		mTransform = transform;

		mVehicleAI = GetComponent<VehicleAI>();
		mVehicleAI.HandleChangeState += OnChangeState;

		mConfig = GetComponent<VehicleAIConfig>();
		mRadar = GetComponent<VehicleAIRadar>();
		mRadarTargets = new VehicleAIRadar.PlayerTargets();
		mPath = GetComponent<VehicleAIPath>();
		mPathInfo = new VehicleAIPath.Info();
		mSteering = GetComponent<VehicleAISteering>();

		mCurrentPathPos = new VehicleAIPath.Position();
		mGoalPathPos = new VehicleAIPath.Position();

		enabled = false;
	}

	private void OnChangeState(System.Type inT) {
		if (inT == mType) {
			enabled = true;

			if (mVehicleAI.mIsDebug) {
				NoDebug.Log(inT, mType, "On");
			}
		} else {
			enabled = false;
		}
	}
}
