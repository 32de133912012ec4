/*
 * Moves, rotates and scales a loaded model from gesture and accelerometer input. Gesture handlers
 * never move ModelHolder directly; they write the wanted pose into TargetTransform. Each frame,
 * Update clamps that target to the camera's visible plane and then eases ModelHolder toward it. In
 * accelerometer mode the holder's up axis follows gravity, and twist or double-drag input adds to
 * a stored yaw angle instead of rotating the target. When the loader raises OnModelLoaded, the
 * animation index resets, the input mode is reapplied and the holder starts at zero scale, so the
 * model grows into view.
 */
using UnityEngine;
using FastGesture;

/// <summary>
/// Rotate and Move Camera 3D Model base on Gesture.
/// </summary>
public class Camera3DModelController : MonoBehaviour
{

    private MultiModelManager.InputModes InputMode;
    /// <summary>
    /// Yaw in degrees, summed from twist and double-drag input in accelerometer mode. Update
    /// reapplies it every frame after aligning the holder's up axis with gravity.
    /// </summary>
    private float targetRotationY = 0;
    private int CurrentAnimIndex;

    public Camera3DModelLoader modelLoader;

    [HideInInspector]
    public int ModelIndex;

    public float AccelerometerLerpSpeed = 2.0f;

    public Transform ModelHolder;
    public Transform TargetTransform;

    public float MinScale = 0.25f;
    public float MaxScale = 2.0f;
    public float ScaleSpeed = 1.0f;
    public float RotationSpeed = 1.0f;
    /// <summary>
    /// Multiplied by Time.deltaTime to give the Lerp factor. At 60 fps, 1000 gives about 16.7,
    /// which Lerp clamps to 1, so a dragged model follows with no easing.
    /// </summary>
    public float DragLerpSpeed = 1000.0f;
    public float DoubleTapLerpSpeed = 8.0f;
    public float ScaleLerpSpeed = 8.0f;
    /// <summary>
    /// At 60 fps, 8 gives a factor of about 0.13, so the holder closes roughly 13% of the remaining
    /// gap each frame.
    /// </summary>
    public float LerpSpeed = 8.0f;

    public GameObject ColliderVisual;

    /// <summary>
    /// once the pinch greater then 0 mean user touch the model.
    /// if user swipe pass the model then lift up, pinch = 0
    /// </summary>
    private float CummulatedDeltaForScale = 0.0f;

    #region Model Limit Pos
    private Vector3 MaxPos = Vector3.zero;

    private Vector3 MinPos = Vector3.zero;

    /// <summary>
    /// Calculate the position limits from the main camera while the app is running.
    /// </summary>
    /// <returns></returns>
    private void computeLimitPos()
    {
        // Height of the view frustum at the z = 0 plane. It is positive only when the main camera
        // sits at negative z, whose negation is its distance to that plane. For example, a camera
        // at z = -10 with a 60° field of view gives 2 × 10 × tan 30° ≈ 11.5.
        float PlaneHeight = 2.0f * UnityEngine.Camera.main.transform.position.z * -1f * Mathf.Tan(UnityEngine.Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Half width is aspect times half height. At 16:9 and a height of 11.5, x is limited to
        // about ±10.2. Only x and y get limits; z stays at zero.
        MaxPos.x = UnityEngine.Camera.main.aspect * PlaneHeight / 2f;//half width
        MinPos.x = UnityEngine.Camera.main.aspect * PlaneHeight / 2f * -1f;
        MaxPos.y = PlaneHeight / 2f;//half height
        MinPos.y = PlaneHeight / 2f * -1f;
    }

    /// <summary>
    /// Limit calculation is based on 設計書「03_フォトブース画面」57/1445
    /// </summary>
    /// <returns></returns>
    private Vector3 clampTargetPos()
    {
        // Without a model, the target is left as it is and no offset is reported.
        if (!HasModel)
        {
            return Vector3.zero;
        }

        Vector3 curTargetPosOri = TargetTransform.position;

        //clamp and limit the position
        float ColliderHalf = modelLoader.LoadedModelInfos.BoxCollider.size.y * 0.9f * ModelHolder.transform.lossyScale.y;
        curTargetPosOri.x = Mathf.Clamp(curTargetPosOri.x, MinPos.x, MaxPos.x);
        // The lower bound is extended by 90% of the collider's world height, so the model can be
        // pulled down until it is mostly below the bottom edge. For example, a collider height of
        // 2 at world scale 0.5 lets the target go 0.9 below MinPos.y.
        curTargetPosOri.y = Mathf.Clamp(curTargetPosOri.y, MinPos.y - ColliderHalf, MaxPos.y);
        // Forces z to 0, which keeps the model on the plane the limits were computed for.
        curTargetPosOri.z = Mathf.Clamp(curTargetPosOri.z, 0, 0);

        // The shift the clamp applied. Update adds it to posDiff, so the drag offset absorbs the
        // correction. When the finger turns back after overshooting an edge, the model follows at
        // once instead of waiting for the finger to retrace the overshoot.
        Vector3 curDifferentPos = curTargetPosOri - TargetTransform.position;

        //then apply the limit position
        TargetTransform.position = curTargetPosOri;

        return curDifferentPos;
    }
    #endregion

    public bool IsColliderVisible
    {
        get;
        private set;
    }

    /// <summary>
    /// Update and the clamp do nothing until the loader holds an instance.
    /// </summary>
    public bool HasModel
    {
        get { return modelLoader.LoadedModel != null; }
    }

    /// <summary>
    /// Placeholder until a loaded model's AnimationCount replaces it. It is the wrap-around bound
    /// for the animation index.
    /// </summary>
    private int AnimCount = 3;

    private void Awake()
    {
        IsColliderVisible = false;
        // Starts the target at the holder's position, so the first Update doesn't ease the model
        // somewhere else.
        TargetTransform.position = ModelHolder.position;
        modelLoader.OnModelLoaded += OnModelLoaded;

        // The limits are computed once, from the camera's pose and aspect at Awake.
        computeLimitPos();
    }

    private void OnDisable()
    {
        CurrentAnimIndex = 0;
        ModelIndex =0;
        targetRotationY = 0;
        lastUp = Vector3.zero;

        // The target returns to half scale with no rotation; the holder eases to that pose once
        // Update runs again.
        TargetTransform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        TargetTransform.rotation = Quaternion.identity;
    }

    private void OnModelLoaded(ModelInfos modelInfos)
    {
        CurrentAnimIndex = 0;
        AnimCount = modelInfos.AnimationCount;
        // Reapplying the current mode resets the rotation and switches the new model's shadow on
        // or off to match.
        SetInputMode(InputMode);

        // With the holder at zero scale, Update grows it toward the target scale over the next
        // frames.
        ModelHolder.localScale = Vector3.zero;

        setColliderSize();
    }

    private void setColliderSize()
    {
        if (ColliderVisual != null && modelLoader.LoadedModelInfos != null)
        {
            ColliderVisual.transform.localPosition = modelLoader.LoadedModelInfos.BoxCollider.center;
            ColliderVisual.transform.localScale = modelLoader.LoadedModelInfos.BoxCollider.size;

            // Applies the stored visibility to the newly sized visual.
            SetColliderVisible(IsColliderVisible);
        }
    }

    public void SetColliderVisible(bool isVisible)
    {
        IsColliderVisible = isVisible;

        // The flag is stored even when no model is loaded; setColliderSize reapplies it after the
        // next load.
        if (modelLoader.LoadedModelInfos != null)
        {
            ColliderVisual.SetActive(isVisible);
        }
    }

    public void SetInputMode(MultiModelManager.InputModes newInputMode)
    {
        InputMode = newInputMode;

        // Make sure to reset the rotation to identity when switching mode.
        TargetTransform.rotation = Quaternion.identity;
        // Update's accelerometer smoothing starts from lastUp, so seeding it with the reset up
        // vector prevents a jump from an old gravity direction.
        lastUp = TargetTransform.up;

        // Enable shadow only if in Accelerometer Mode.
        if (modelLoader.LoadedModelInfos != null && modelLoader.LoadedModelInfos.ShadowObj != null)
        {
            modelLoader.LoadedModelInfos.ShadowObj.SetActive(InputMode == MultiModelManager.InputModes.Accelerometer);
        }
    }

    public void OnPinch(PinchGesture gesture)
    {
        // trigger when mouse down
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            CummulatedDeltaForScale = 0;
        }

        // Scaling runs on Updated frames only while this absolute sum is positive. OnTwist sets it
        // to zero, so a zero-delta pinch frame right after a twist does not scale.
        CummulatedDeltaForScale += Mathf.Abs(gesture.Delta);

        // trigger when hold mouse button and move
        if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if (CummulatedDeltaForScale > 0)
            {
                // The same delta is added to all three axes. For example, scale 0.5 with
                // ScaleSpeed 1 and delta 0.1 becomes 0.6, and each axis is then clamped to
                // MinScale..MaxScale.
                Vector3 requestedScale = TargetTransform.localScale + (Vector3.one * ScaleSpeed * gesture.Delta);
                requestedScale.x = Mathf.Clamp(requestedScale.x, MinScale, MaxScale);
                requestedScale.y = Mathf.Clamp(requestedScale.y, MinScale, MaxScale);
                requestedScale.z = Mathf.Clamp(requestedScale.z, MinScale, MaxScale);

                TargetTransform.localScale = requestedScale;
            }
        }
    }

    public void OnTwist(TwistGesture gesture)
    {
        CummulatedDeltaForScale = 0;

        // Accelerometer input mode.
        if (InputMode == MultiModelManager.InputModes.Accelerometer)
        {
            targetRotationY += gesture.DeltaRotation * RotationSpeed;
        }
        // Gesture input mode.
        else
        {
            // Rotates the target by the twist angle around the holder's up vector; Update eases
            // the holder toward it.
            TargetTransform.Rotate(ModelHolder.up, gesture.DeltaRotation * RotationSpeed);
        }
    }

    public void OnDoubleDrag(DragGesture gesture)
    {
        // The drag length sets the rotation amount and the sign of its horizontal part sets the
        // direction. A move of (-3, 4) gives -5, so vertical motion also rotates the model.
        float rotDelta = gesture.DeltaMove.magnitude;
        if (gesture.DeltaMove.x < 0)
        {
            rotDelta = rotDelta * -1.0f;
        }

        // Accelerometer input mode.
        if (InputMode == MultiModelManager.InputModes.Accelerometer)
        {
            targetRotationY += rotDelta * RotationSpeed;
        }
        // Gesture input mode.
        else
        {
            TargetTransform.Rotate(ModelHolder.up, rotDelta * RotationSpeed);
        }
    }

    Vector3 posDiff = Vector3.zero;

    public void OnDrag(DragGesture gesture)
    {
        // This near-instant speed makes the model stick to the finger, while double-tap sets a
        // slower speed so the model glides.
        translationLerpSpeed = DragLerpSpeed;

        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            // At the start of a drag, stores the offset between the model and the finger's point
            // on the z = 0 plane, so the model keeps that offset instead of snapping under the
            // finger.
            posDiff = ModelHolder.position - Util.ScreenToWorldSpace(gesture.Position, -1.0f * UnityEngine.Camera.main.transform.position.z);
        }

        if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            TargetTransform.position = Util.ScreenToWorldSpace(gesture.Position, -1.0f * UnityEngine.Camera.main.transform.position.z) + posDiff;
        }
    }

    public void OnDoubleTap(TapGesture gesture)
    {
        translationLerpSpeed = DoubleTapLerpSpeed;
        // Sends the target to the tap point on the z = 0 plane; the clamp in Update keeps it
        // within the limits.
        TargetTransform.position = Util.MouseToWorldSpace(-1.0f * UnityEngine.Camera.main.transform.position.z);
    }

    private float translationLerpSpeed = 1.0f;

    private Vector3 lastUp = Vector3.zero;

    private void updateAnimationIndex(int newAnimIndex)
    {
        CurrentAnimIndex = newAnimIndex;
        // The Animator's "State" integer selects the animation. Effects are stopped so those from
        // the previous state don't linger.
        modelLoader.LoadedModelInfos.Animator.SetInteger("State", CurrentAnimIndex);
        modelLoader.LoadedModelInfos.Animator.gameObject.GetComponent<AnimationFXEvent>().StopAllFXs();

    }

    public void OnClick_NextAnim()
    {
        if (modelLoader.LoadedModelInfos != null)
        {
            CurrentAnimIndex++;
            // Wraps forward: with AnimCount 3, index 2 goes to 0.
            if (CurrentAnimIndex >= AnimCount)
            {
                CurrentAnimIndex = 0;
            }

            updateAnimationIndex(CurrentAnimIndex);
        }
    }

    public void OnClick_PrevAnim()
    {
        if (modelLoader.LoadedModelInfos != null)
        {
            CurrentAnimIndex--;
            // Wraps backward: index 0 goes to AnimCount - 1, which is 2 for three animations.
            if (CurrentAnimIndex < 0)
            {
                CurrentAnimIndex = AnimCount - 1;
            }

            updateAnimationIndex(CurrentAnimIndex);
        }
    }


    private void Update()
    {
        if (!HasModel)
        {
            return;
        }

        Vector3 curDifferentPos = clampTargetPos();
        // Feeds the clamp correction into the drag offset that OnDrag uses.
        posDiff += curDifferentPos;

        // Accelerometer input mode.
        if (InputMode == MultiModelManager.InputModes.Accelerometer)
        {
            // Apply the gravity direction from the accelerometer input.
            Vector3 targetUp = Vector3.Lerp(lastUp, Input.acceleration.normalized * -1.0f, Time.deltaTime * AccelerometerLerpSpeed);
            // Stores the smoothed vector before the z changes, so the next frame eases from the
            // unmodified value; the negation and clamp affect only the vector given to the holder.
            lastUp = targetUp;
            targetUp.z *= -1.0f;
            // Clamp so the model never points the way it's facing.
            targetUp.z = Mathf.Min(0.0f, targetUp.z);
            ModelHolder.up = targetUp;

            // Setting the up axis discards any yaw, so the stored angle is applied again every
            // frame. Copying the result into the target keeps both in step for a later mode
            // switch.
            ModelHolder.rotation *= Quaternion.Euler(Vector3.up * targetRotationY);
            TargetTransform.rotation = ModelHolder.rotation;
        }
        // Gesture Input Mode
        else
        {
            // In gesture mode the holder eases toward the target rotation set by twist and
            // double-drag.
            Quaternion targetRot = Quaternion.Lerp(ModelHolder.rotation, TargetTransform.rotation, Time.deltaTime * LerpSpeed);
            ModelHolder.rotation = targetRot;
        }

        // Translation
        Vector3 targetPos = Vector3.Lerp(ModelHolder.position, TargetTransform.position, Time.deltaTime * translationLerpSpeed);
        // Position and scale ease separately; drag and double-tap set the position rate, and
        // ScaleLerpSpeed sets the scale rate.
        Vector3 targetScale = Vector3.Lerp(ModelHolder.localScale, TargetTransform.localScale, Time.deltaTime * ScaleLerpSpeed);
        ModelHolder.position = targetPos;
        ModelHolder.localScale = targetScale;
    }
}
