/*
 * An empty abstract MonoBehaviour that the event-day components derive from.
 */
using UnityEngine;

public abstract class EventDayBase : MonoBehaviour
{
}
