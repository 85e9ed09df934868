/*
 * Drives an on-screen fire stick from UI pointer events. Pressing or dragging moves the knob
 * toward the pointer, and the knob is kept within movementRange of the base. The same events
 * publish the pointer's heading as direction and angle. Releasing recenters the knob and clears
 * isDown. These three values are static, so other code reads them without a reference. With
 * several instances, they hold whatever the last instance to handle an event wrote.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class FireJoystick : MonoBehaviour,IPointerUpHandler,IDragHandler,IPointerDownHandler
{

        public int movementRange;
        public RectTransform buttonBack, buttonKnob;
        public static Vector2 direction;
        public static float angle;
        public static bool isDown;

        void Start()
        {
                isDown = false;
        }

        /// <summary>
        /// Restores the released state without a pointer event. It does the same as OnPointerUp.
        /// </summary>
        public void Reset()
        {
                buttonKnob.position = buttonBack.position;
                isDown = false;
        }

        void MyUpdate (PointerEventData data)
        {
                Vector2 pos = data.position;
                Vector2 back = buttonBack.position;
                Vector2 diff = pos - back;
                // A pointer exactly on the base centre has no heading. In that case the knob,
                // direction and angle keep their previous values.
                if (diff.sqrMagnitude > 0) {
                        if (diff.magnitude > movementRange) {
                                // Only the knob position is clamped. Direction comes from the
                                // unclamped offset, which has the same heading.
                                pos = back + diff.normalized * movementRange; 
                        }
                        buttonKnob.position = pos;
                        direction = diff.normalized;
                        // Degrees in the range -180 to 180, measured from the positive x axis.
                        // Pointing straight up gives 90, and pointing left gives 180.
                        angle = Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg;
                }
        }

        #region IDragHandler implementation

        public void OnDrag (PointerEventData eventData)
        {
                MyUpdate (eventData);
        }

        #endregion

        #region IPointerDownHandler implementation

        public void OnPointerDown (PointerEventData eventData)
        {
                MyUpdate (eventData);
                // Set after MyUpdate, so a reader that sees isDown true also sees the new
                // direction and angle from this press.
                isDown = true;
        }

        #endregion

        #region IPointerUpHandler implementation

        public void OnPointerUp (PointerEventData eventData)
        {
                buttonKnob.position = buttonBack.position;
                isDown = false;
        }

        #endregion
}
