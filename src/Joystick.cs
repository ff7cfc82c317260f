using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen stick: while a pointer drags it, the direction is the pointer's offset from its
/// centre over its radius (half its width), at most 1 long. It ignores the pointer while disabled.
/// </summary>
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

	private bool dragging;
	private Vector2 direction;

	public Vector2 GetCurrentDirection() {
		return IsDragging() ? direction : Vector2.zero;
	}

	public bool IsDragging() {
		return dragging && enabled;
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (!enabled) {
			return;
		}
		dragging = true;
		OnDrag(eventData);
	}

	public void OnDrag(PointerEventData eventData) {
		if (!dragging || !enabled) {
			return;
		}
		float radius = GetComponent<RectTransform>().sizeDelta.x * 0.5f;
		direction = (eventData.position - (Vector2)transform.position) / radius;
		if (direction.magnitude > 1f) {
			direction = direction.normalized;
		}
	}

	public void OnPointerUp(PointerEventData eventData) {
		dragging = false;
		direction = Vector2.zero;
	}
}
