// Stand-in for the Unity attributes that the scripts carry (no Unity here): serialization marks, inspector
// hints, RequireComponent (honoured by AddComponent) and ContextMenu (run by Host.ContextMenu).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float inMin, float inMax) {} }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type inType) { m_Type0 = inType; }
		public RequireComponent(Type inType, Type inType1) { m_Type0 = inType; m_Type1 = inType1; }
		public RequireComponent(Type inType, Type inType1, Type inType2) { m_Type0 = inType; m_Type1 = inType1; m_Type2 = inType2; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;
		public ContextMenu(string inItem) { menuItem = inItem; }
	}
}

namespace UnityEngine.Serialization
{
	// Imported by two scripts, nothing of it used: the namespace alone.
	internal static class NamespaceMarker {}
}

namespace Gamelogic.Extensions
{
	// Imported by four scripts, nothing of it used: the namespace alone.
	internal static class NamespaceMarker {}
}
