/*
 * On-screen movement stick. Pointer down and drag move the knob toward the pointer, at most
 * movementRange units from the base, and write the unit direction and its angle in degrees to
 * static fields shared by every instance. Pointer up and Reset recentre the knob and zero
 * direction, but angle keeps its last value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MoveJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public int movementRange;
    public RectTransform buttonBack;
    public RectTransform buttonKnob;
    public static Vector2 direction;
    public static float angle;

    public void Reset()
    {
        buttonKnob.position = buttonBack.position;
        direction = Vector2.zero;
    }

    void MyUpdate(PointerEventData data)
    {
        Vector2 position = data.position;
        Vector2 back = buttonBack.position;
        Vector2 delta = position - back;
        // A zero delta is skipped, so direction is never set from normalizing a zero vector.
        if (delta.sqrMagnitude > 0)
        {
            if (delta.magnitude > movementRange)
            {
                position = back + delta.normalized * movementRange;
            }
            buttonKnob.position = position;
            direction = delta.normalized;
            // Atan2 gives an angle from -180 to 180, with 0 pointing right; for example, direction
            // (0,1) gives 90.
            angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        MyUpdate(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        MyUpdate(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        buttonKnob.position = buttonBack.position;
        direction = Vector2.zero;
    }
}
