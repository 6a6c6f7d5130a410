using UnityEngine;
using UnityEngine.EventSystems;

public class CNTouchpad : CNAbstractController
{
    // if this is true then, always send normalized controller move event
    [HideInInspector]
    [SerializeField]    
    private bool _isAlwaysNormalized = true;
    public bool IsAlwaysNormalized
    {
        get
        {
            return _isAlwaysNormalized;
        }

        set
        {
            _isAlwaysNormalized = value;
        }
    }

    // this stores the previous position of the captured touch
    public Vector3 PreviousPosition{ get; set; }

    // this gets called every frame
    protected virtual void Update()
    {
        if (TweakIfNeeded())
        {
            return;
        }

        Touch iTouch;
        if (!IsTouchCaptured(out iTouch))
        {
            return;
        }

        // Records the captured touch in world space so the next TweakControl delta is measured
        // from this point.
        PreviousPosition = ParentCamera.ScreenToWorldPoint(iTouch.position);
    }

    // this changes controller move values, depending on the touch position
    protected override void TweakControl(Vector2 touchPosition)
    {
        Vector3 iWorldPosition = ParentCamera.ScreenToWorldPoint(touchPosition);
        Vector3 iFinalDelta = (iWorldPosition - PreviousPosition);
        if (IsAlwaysNormalized)
        {
            // Keeps only the direction; Unity's Normalize turns a near-zero delta into zero.
            iFinalDelta.Normalize();
        }

        CurrentAxisValues = iFinalDelta;
        OnControllerMoved(iFinalDelta);
        // Stored so each move reports the step since the previous one, not the whole drag.
        PreviousPosition = iWorldPosition;
    }

    // hands each move, and the zero when the finger lifts, on to the stick axes that Controler reads
    protected override void OnControllerMoved(Vector2 input)
    {
        PlayerPrefs.SetFloat("xaxis", input.x);
        PlayerPrefs.SetFloat("yaxis", input.y);
        base.OnControllerMoved(input);
    }
}
