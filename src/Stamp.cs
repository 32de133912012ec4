/*
 * Base for a placeable sticker that FastGesture drag, pinch and twist events move, scale and
 * rotate. Gestures never move the visible StampTransform directly. They set TargetTransform,
 * optional snapping adjusts that target, and LateUpdate eases StampTransform toward it. Depth is
 * kept both as widget depth, through the subclass, and as z position. Subclasses supply the
 * widget-specific parts: copying from a template, depth, trash tint, and the scaled width and
 * height that edge snapping needs.
 */
using UnityEngine;
using FastGesture;

public abstract class Stamp : MonoBehaviour
{
	/// <summary>
	/// Each depth step moves the stamp this far along z, so depth 3 gives z = -3000.
	/// </summary>
	public const float DepthZDistance = -1000;
	const float SnapDistance = 30;
	const float SnapAngle = 3;
	const float SnapScale = 0.05f;
	/// <summary>
	/// At zero, any nonzero pinch movement since the gesture started allows scaling.
	/// </summary>
	const float CummulatedDeltaForScale = 0;

	public bool CanBeDeleted = true;
	public bool Snap;
	public float RotationSpeed = 1f;
	public float ScaleSpeed = 1f;
	public float DragLerpSpeed = 100f;
	public float ScaleLerpSpeed = 1f;
	public float RotationLerpSpeed = 1f;
	public float MinScale = 0.5f;
	public float MaxScale = 2f;
	
	/// <summary>
	/// Offset from the finger's UI-space point to the stamp at drag start. It lets the stamp keep
	/// its grip point instead of jumping under the finger.
	/// </summary>
	Vector3 posDiff = Vector3.zero;
	// The gesture's own scale and rotation, kept apart from the snapped target so that small
	// steps add up and can leave a snap.
	Vector3 pinchScale;
	Quaternion twistRotation;

	/// <summary>
	/// Lerp speed for position in LateUpdate. It is set to DragLerpSpeed in Start and on every drag
	/// event.
	/// </summary>
	float translationLerpSpeed = 0;
	public Transform StampTransform;
	/// <summary>
	/// Gestures and snapping write to TargetTransform, and StampTransform eases toward it in
	/// LateUpdate.
	/// </summary>
	public Transform TargetTransform;
	
	public UITweener TrashTweener;
	public AutoDisable AutoDisable;
	public UISprite ColliderVisualSprite;

	/// <summary>
	/// Cached in Start. The border snaps read it, so snapping needs Start to have run first.
	/// </summary>
	Transform localTransform;
	
	#region Methods

	void Start()
	{
		// Copying the target first stops the stamp from easing in from its prefab pose on the
		// first frame.
		StampTransform.position = TargetTransform.position;
		StampTransform.localScale = TargetTransform.localScale;
		StampTransform.localRotation = TargetTransform.localRotation;
		localTransform = transform;
		translationLerpSpeed = DragLerpSpeed;
	}
	
	public void SetDepth(int depth)
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.z = depth * DepthZDistance;
		transform.localPosition = localPosition;
		
		// The selection outline sits one depth above the stamp's widget.
		ColliderVisualSprite.depth = depth + 1;
		
		OnSetDepth(depth);
	}

	// Methods
	private bool borderVerticalSnap(bool checkUp, bool isRotated)
	{
		bool snapped = false;
		float objScale = (isRotated ? getWidth() : getHeight());
		// For a 16:9 screen this is TargetWidth × 9 / 16.
		float screenHeight = Constants.TargetWidth / (NGUITools.screenSize.x / NGUITools.screenSize.y);
		float borderPos = (checkUp ? screenHeight / -2f : screenHeight / 2f) - localTransform.localPosition.y;
		float objectBorder = TargetTransform.localPosition.y + ((objScale / 2) * (checkUp ? -1 : 1));
		float checkMin = borderPos - 15;
		float checkMax = borderPos + 15; 
		if( objectBorder >= checkMin && 
			objectBorder <= checkMax )
		{
			Vector3 snapVec = TargetTransform.localPosition;
			snapVec.y = borderPos + ((objScale / 2) * (checkUp ? 1 : -1));
			TargetTransform.localPosition = snapVec;
			
			snapped = true;
		}
		
		return snapped;
	}
	private bool borderHorizontalSnap(bool checkLeft, bool isRotated)
	{
		bool snapped = false;
		float objScale = (isRotated ? getHeight() : getWidth());
		// Works like the vertical snap but on x, with the borders at ±640 instead of a computed
		// half-width.
		float borderPos = (checkLeft ? -640f : 640f) - localTransform.localPosition.x;
		float objectBorder = TargetTransform.localPosition.x + ((objScale / 2) * (checkLeft ? -1 : 1));
		float checkMin = borderPos - 15;
		float checkMax = borderPos + 15; 
		if( objectBorder >= checkMin && 
			objectBorder <= checkMax )
		{
			Vector3 snapVec = TargetTransform.localPosition;		
			snapVec.x = borderPos + ((objScale / 2) * (checkLeft ? 1 : -1));
			TargetTransform.localPosition = snapVec;
			
			snapped = true;
		}
		
		return snapped;
	}

	/// <summary>
	/// Snaps the target in this order: to the centre, to scale one, to the nearest right angle,
	/// and, only if the angle snapped, to screen edges. Each step may move the target, so later
	/// checks see the results of earlier ones.
	/// </summary>
	protected virtual void checkSnap()
	{
		// Check position of sticker
		Vector3 tarPos = (Vector3.zero - new Vector3(TargetTransform.localPosition.x + localTransform.localPosition.x, TargetTransform.localPosition.y + localTransform.localPosition.y, 0));

		// snap on center
		if( tarPos.sqrMagnitude <= 900f)
		{
			// Within 30 units of the centre (squared distance 900), the target's offset cancels
			// this object's own offset so that together they sit on the origin. z is kept.
			TargetTransform.localPosition = new Vector3(transform.localPosition.x * -1, transform.localPosition.y * -1, TargetTransform.localPosition.z);
		}
		// Check Scale
		if ((TargetTransform.localScale - Vector3.one).sqrMagnitude <= SnapScale * SnapScale )
		{
			// Scale snaps to one when it is within 0.05 of (1, 1, 1), measured as vector length.
			TargetTransform.localScale = Vector3.one;
		}
		
		bool snappedRotate = false;
		bool isRotated = false;
		// Check Rotate
		if (Vector3.Angle(TargetTransform.up, Vector3.up) < SnapAngle)
		{
			// Within 3 degrees of a right angle the target snaps to it. 90 and 270 degrees mark
			// the object as turned sideways, so the edge snaps swap width and height.
			TargetTransform.rotation = Quaternion.Euler(0, 0, 0);
			snappedRotate = true;
		}
		else if (Vector3.Angle(TargetTransform.up, Vector3.right) < SnapAngle)
		{
			TargetTransform.rotation = Quaternion.Euler(0, 0, 270);
			snappedRotate = true;
			isRotated = true;
		}
		else if (Vector3.Angle(TargetTransform.up, Vector3.down) < SnapAngle)
		{
			TargetTransform.rotation = Quaternion.Euler(0, 0, 180);
			snappedRotate = true;
		}
		else if (Vector3.Angle(TargetTransform.up, Vector3.left) < SnapAngle)
		{
			TargetTransform.rotation = Quaternion.Euler(0, 0, 90);
			snappedRotate = true;
			isRotated = true;
		}
		
		if( snappedRotate )
		{
			borderHorizontalSnap(true, isRotated);
			borderHorizontalSnap(false, isRotated);
			borderVerticalSnap(true, isRotated);
			borderVerticalSnap(false, isRotated);
		}
	}
	
	// This method will translate the sticker relative to the normalized screen space at the distance of the camera
	// For example, a camera at 0, 1280, -500 with a fieldOfView of 90 (although orthographic) would create a screen of 0, 0 - 720, 1280 (follows aspect ratio of 1280x720).
	// If the camera moves, the screen space will grow or shrink relative to the camera fieldOfView (think of your peripheral vision).  This will ensure that the stickers
	// stay in screen space regardless of where the main camera is located.
	public void OnDrag(DragGesture gesture)
	{
		translationLerpSpeed = DragLerpSpeed;
		if (gesture.Phase == ContinuousGesturePhase.Started)
		{
			// The UI-space point is taken at the camera's distance, which is the negated camera z.
			posDiff = StampTransform.position - Util.ScreenToUISpace(gesture.Position, Camera.main.transform.position.z * -1);

		}
		
		if (gesture.Phase == ContinuousGesturePhase.Updated)
		{
			// Only Updated events move the target; Started just records the offset.
			TargetTransform.position = Util.ScreenToUISpace(gesture.Position, Camera.main.transform.position.z * -1) + posDiff;
		}
		
		// Snapping runs on every drag event, whatever its phase.
		if( Snap )
		{
			checkSnap();
		}
	}
	
	public virtual void OnPinch(PinchGesture gesture)
	{		
		if (gesture.Phase == ContinuousGesturePhase.Started)
		{
			// A new pinch restarts the movement total and takes the current target scale as its
			// base.
			cummulatedDeltaPos = 0;
			pinchScale = TargetTransform.localScale;
		}
		
		cummulatedDeltaPos += Mathf.Abs(gesture.Delta);
		
		
		if (gesture.Phase == ContinuousGesturePhase.Updated && cummulatedDeltaPos > CummulatedDeltaForScale)
		{	
			// Scale the sticker relative to its local space axes, not world space axes.
			Vector3 trgScale = pinchScale + (Vector3.one * ScaleSpeed * gesture.Delta);
			// Each update adds ScaleSpeed × Delta to every axis, then clamps. With ScaleSpeed 1, a
			// base of 1.9 and Delta 0.3 give 2.2, which is clamped to MaxScale 2.
			trgScale.x = Mathf.Clamp(trgScale.x, MinScale, MaxScale);
			trgScale.y = Mathf.Clamp(trgScale.y, MinScale, MaxScale);
			trgScale.z = Mathf.Clamp(trgScale.z, MinScale, MaxScale);
			
			pinchScale = trgScale;
			TargetTransform.localScale = trgScale;
		}
		
		if( Snap )
		{
			checkSnap();
		}
	}
	
	public void OnTwist(TwistGesture gesture)
	{
		// Twisting clears the pinch movement total.
		cummulatedDeltaPos = 0;
		if (gesture.Phase == ContinuousGesturePhase.Started)
		{
			twistRotation = TargetTransform.rotation;
		}

		// Rotate the transform around its local z axis.
		TargetTransform.rotation = twistRotation;
		TargetTransform.Rotate(StampTransform.forward, gesture.DeltaRotation * RotationSpeed);
		twistRotation = TargetTransform.rotation;
		
		if( Snap )
		{
			checkSnap();
		}
	}
	
	/// <summary>
	/// Each frame, StampTransform moves toward the target by the fraction Time.deltaTime × speed,
	/// and Lerp clamps that fraction to 1. At 60 fps the default drag speed of 100 gives 1.67, so
	/// position reaches the target at once. Scale and rotation at speed 1 close about 1/60 of the
	/// remaining gap per frame.
	/// </summary>
	protected virtual void LateUpdate()
	{
		Vector3 currentPosition = Vector3.Lerp(StampTransform.position, TargetTransform.position, Time.deltaTime * translationLerpSpeed);
		Vector3 currentScale = Vector3.Lerp(StampTransform.localScale, TargetTransform.localScale, Time.deltaTime * ScaleLerpSpeed);
		Quaternion currentRotation = Quaternion.Lerp(StampTransform.localRotation, TargetTransform.localRotation, Time.deltaTime * RotationLerpSpeed);
		
		StampTransform.position = currentPosition;
		StampTransform.localScale = currentScale;
		StampTransform.localRotation = currentRotation;
	}

	float cummulatedDeltaPos;

	/// <summary>
	/// Shows or hides the selection outline. When shown, the outline takes the depth
	/// StudioStampManager reports as next, with its z set from that depth the same way SetDepth
	/// does it.
	/// </summary>
	public void SetSelected(bool isSelected)
	{
		if (ColliderVisualSprite != null)
		{
			ColliderVisualSprite.enabled = isSelected;
			
			if (isSelected)
			{
				ColliderVisualSprite.depth = StudioStampManager.GetInstance.PeekNextDepth();
				
				Vector3 pos = Vector3.zero;
				pos.z = ColliderVisualSprite.depth * DepthZDistance;
				ColliderVisualSprite.transform.localPosition = pos;
			}
		}
	}
	#endregion

	/// <summary>
	/// getWidth and getHeight return scaled sizes that the edge snaps use.
	/// </summary>
	public abstract void CopyStamp(StampTemplate templateStamp);
	public abstract void SetSpriteWidth(int width);
	public abstract void OnSetDepth(int depth);
	
	public abstract void SetTrashVisual(bool isTrashMode);
	protected abstract float getWidth();
	protected abstract float getHeight();
}
