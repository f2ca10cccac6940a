// Stand-in for UnityEngine.UI.Selectable (no Unity here): the base of UI controls; it keeps whether the control is interactable.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        bool mInteractable = true;

        public bool interactable
        {
            get { return mInteractable; }
            set { mInteractable = value; }
        }
    }
}
