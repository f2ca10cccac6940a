/*
 * Converts pointer drags into swipe events, each giving a 2D direction and a world-space distance
 * for one step of the drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(NoButtonEvents))]
public class NoButtonSwipe : MonoBehaviour 
{
    public delegate void OnAction<T,U>(T inT, U inU);
    
    Vector3 mLastPos = new Vector3();

    void Awake()
    {
        NoButtonEvents tButtonEvents = GetComponent<NoButtonEvents>();
        tButtonEvents.HandlePointerDown += OnPointerDown;    
        tButtonEvents.HandlePointerDrag += OnPointerDrag;    
    }

    void OnPointerDown(PointerEventData inT)
    {
        mLastPos = inT.pressEventCamera.ScreenToWorldPoint(inT.position);
    }

    void OnPointerDrag(PointerEventData inT)
    {
        Vector3 tCurPos = inT.pressEventCamera.ScreenToWorldPoint(inT.position);
        Vector2 tDirection = (Vector2)Vector3.Normalize(tCurPos - mLastPos);
        float tMag = (tCurPos - mLastPos).magnitude;
        if(HandleSwipe != null)
        {
            HandleSwipe(tDirection, tMag);
        }
        // Storing the current point makes each event report only the motion since the previous
        // drag event. A step with no motion gives a zero direction and zero length.
        mLastPos = tCurPos;
    }

    public event OnAction<Vector2, float> HandleSwipe;
}
