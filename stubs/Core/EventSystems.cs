// Stand-in for UnityEngine.EventSystems (no Unity here): the pointer data and handler interfaces; the host's
// pointer input goes to every handler on the pressed object, as Unity's EventSystem does.
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position { get; set; }
		public int pointerId { get; set; }
		public Camera pressEventCamera { get; set; }
	}

	public interface IEventSystemHandler {}
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData inData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData inData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData inData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData inData); }
}
