// Stand-in for the Joystick Pack's FloatingJoystick: a touch pad whose direction follows the drag from where it was pressed.
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    // Screen distance from the press point that gives a full-length direction.
    public float handleRange = 100;

    Vector2 _centre;

    public Vector2 Direction { get; private set; }
    public float Horizontal => Direction.x;
    public float Vertical => Direction.y;

    public void OnPointerDown(PointerEventData eventData)
    {
        _centre = eventData.position;
        Direction = Vector2.zero;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 d = (eventData.position - _centre) / handleRange;
        float length = Mathf.Sqrt(d.x * d.x + d.y * d.y);
        Direction = length > 1 ? d / length : d;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Direction = Vector2.zero;
    }
}
