/*
 * Tags a trigger with the Type that player scripts check, such as finish, gate hit or gate miss.
 */
using UnityEngine;

public class ItemTrigger : MonoBehaviour
{
	public enum Type
	{
		kNone,
		kDeath,
		kFinish,
		kGateHit,
		kGateMissRight,	
		kOcean,
		kGateMissLeft
	}

	public Type mType;
}
