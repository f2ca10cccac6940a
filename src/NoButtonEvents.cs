/*
 * Turns the UI event system's pointer down, up, drag and click callbacks into C# events that other
 * components on the object subscribe to. A click notifies HandlePointerClick at once. When
 * HandlePointerClickDelay has subscribers, the click also starts a coroutine that calls it after
 * mClickDelay seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class NoButtonEvents : MonoBehaviour, 
    IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    /// <summary>
    /// Delay in seconds, measured by WaitForSeconds in scaled game time, so a time scale of 0 holds
    /// the delayed click back indefinitely.
    /// </summary>
    public float mClickDelay = 0.2f;
    IEnumerator<WaitForSeconds> DelayPointerClick(PointerEventData inData)
    {
        yield return new WaitForSeconds(mClickDelay);
        HandlePointerClickDelay(inData);    
    }
    #region IDragHandler implementation

    public void OnDrag(PointerEventData inData)
    {
        if(HandlePointerDrag != null)
        {
            HandlePointerDrag(inData);
        }
    }

    #endregion

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData inData)
    {
        if(HandlePointerClick != null)
        {
            HandlePointerClick(inData);
        }
        // Each click starts its own coroutine, so two quick clicks produce two delayed calls.
        if(HandlePointerClickDelay != null)
        {
            StartCoroutine(DelayPointerClick(inData));
        }
    }
    #endregion

    #region IPointerDownHandler implementation

    public void OnPointerDown(PointerEventData inData)
    {
        if(HandlePointerDown != null)
        {
            HandlePointerDown(inData);
        }
    }

    #endregion

    #region IPointerUpHandler implementation

    public void OnPointerUp(PointerEventData inData)
    {
        if(HandlePointerUp != null)
        {
            HandlePointerUp(inData);
        }
    }

    #endregion
    public delegate void OnAction<T>(T inT);

    public event OnAction<PointerEventData> HandlePointerDown;
    public event OnAction<PointerEventData> HandlePointerDrag;
    public event OnAction<PointerEventData> HandlePointerUp;
    public event OnAction<PointerEventData> HandlePointerClick;
    public event OnAction<PointerEventData> HandlePointerClickDelay;
}
