/*
 * Keeps GlobalVariables.disableGUI true while a pointer is pressed on this element or dragging
 * from it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollBarDisableRotOfModel : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IBeginDragHandler, IEndDragHandler
{
    public void OnBeginDrag(PointerEventData eventData)
    {
        GlobalVariables.disableGUI = true;

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        GlobalVariables.disableGUI = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        GlobalVariables.disableGUI = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // After a drag, OnEndDrag clears the flag, so releasing the pointer clears it only when no
        // drag took place.
        if (eventData.dragging == false)
        {
            GlobalVariables.disableGUI = false;
        }
    }
}
