/*
 * Turns a drag threshold given in centimetres into the event system's pixel threshold, so a drag
 * starts after the same physical distance on any screen density.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTest : MonoBehaviour
{

    private const float inchToCm = 2.54f;

    [SerializeField]
    private EventSystem eventSystem;

    [SerializeField]
    private float dragThresholdCM = 0.5f;

    // Use this for initialization
    void Start()
    {
        if (eventSystem == null)
        {
            eventSystem = GetComponent<EventSystem>();
        }

        SetDragThreshold();
    }

    private void SetDragThreshold()
    {
        if (eventSystem != null)
        {
            // Example: 0.5 cm at 320 dpi gives 0.5 × 320 / 2.54 ≈ 62.99, cast down to 62 pixels.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }
}
