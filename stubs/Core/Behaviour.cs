// Stand-in for UnityEngine.Behaviour (no Unity here): a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if( mEnabled == value )
					return;
				mEnabled = value;
				if( this is MonoBehaviour )
					Engine.UpdateEnabled((MonoBehaviour)this);
			}
		}

		public bool isActiveAndEnabled { get { return mEnabled && gameObject.activeInHierarchy; } }
	}
}
