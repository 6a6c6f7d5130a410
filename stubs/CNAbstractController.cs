// Stand-in for the touch-controls asset's base controller, written from CNTouchpad's calls: it
// captures a touch that begins on the control, hands that finger's later positions to
// TweakControl, and lets go, reporting zero, when the finger lifts.
using System;
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
	/// <summary>The control's touch area around its position, in world units.</summary>
	public Vector2 TouchZoneSize = new Vector2(4, 4);
	public Vector2 CurrentAxisValues { get; protected set; }
	public event Action<Vector2, CNAbstractController> ControllerMovedEvent;
	int capturedFinger = -1;

	/// <summary>The camera this control sits under.</summary>
	public Camera ParentCamera => transform.parent.GetComponent<Camera>();

	protected abstract void TweakControl(Vector2 touchPosition);

	protected virtual void OnControllerMoved(Vector2 input) => ControllerMovedEvent?.Invoke(input, this);

	/// <summary>Follows the captured finger: true while one is captured.</summary>
	protected bool TweakIfNeeded()
	{
		if (capturedFinger < 0)
			return false;
		int index = Array.FindIndex(Input.touches, t => t.fingerId == capturedFinger);
		if (index < 0 || Input.touches[index].phase == TouchPhase.Ended || Input.touches[index].phase == TouchPhase.Canceled)
		{
			capturedFinger = -1;
			CurrentAxisValues = Vector2.zero;
			OnControllerMoved(Vector2.zero);
		}
		else if (Input.touches[index].phase == TouchPhase.Moved)
		{
			TweakControl(Input.touches[index].position);
		}
		return true;
	}

	/// <summary>Captures a touch that begins inside the control's area.</summary>
	protected bool IsTouchCaptured(out Touch capturedTouch)
	{
		foreach (var touch in Input.touches)
		{
			Vector3 offset = ParentCamera.ScreenToWorldPoint(touch.position) - transform.position;
			if (touch.phase == TouchPhase.Began && Math.Abs(offset.x) <= TouchZoneSize.x / 2 && Math.Abs(offset.y) <= TouchZoneSize.y / 2)
			{
				capturedFinger = touch.fingerId;
				capturedTouch = touch;
				return true;
			}
		}
		capturedTouch = default;
		return false;
	}
}
