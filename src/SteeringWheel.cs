using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen wheel. Dragging around its centre turns it by the change in the pointer's angle,
/// up to maximumSteeringAngle either way; released, it turns back to centre.
/// </summary>
public class SteeringWheel : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public static SteeringWheel Instance { get; set; }
    public float maximumSteeringAngle = 200f;
    public float wheelReleasedSpeed = 350f;
    float wheelAngle;
    float wheelPrevAngle;
    bool wheelBeingHeld;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!wheelBeingHeld)
        {
            wheelAngle = Mathf.MoveTowards(wheelAngle, 0, wheelReleasedSpeed * Time.deltaTime);
        }
        GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -wheelAngle);
    }

    /// <summary>
    /// -1 to 1, positive when turned clockwise.
    /// </summary>
    public float GetClampedValue()
    {
        return wheelAngle / maximumSteeringAngle;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        wheelBeingHeld = true;
        wheelPrevAngle = PointerAngle(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        float angle = PointerAngle(eventData.position);
        // The pointer's angle grows counter-clockwise, so a clockwise drag gives a positive change.
        wheelAngle = Mathf.Clamp(wheelAngle + Mathf.DeltaAngle(angle, wheelPrevAngle), -maximumSteeringAngle, maximumSteeringAngle);
        wheelPrevAngle = angle;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        wheelBeingHeld = false;
    }

    float PointerAngle(Vector2 pointer)
    {
        Vector3 centre = transform.position;
        return Mathf.Atan2(pointer.y - centre.y, pointer.x - centre.x) * Mathf.Rad2Deg;
    }
}
