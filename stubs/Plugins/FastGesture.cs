// Stands in for the FastGesture plug-in: gesture events and the recognizers that raise them.
using UnityEngine;

namespace FastGesture
{
    public enum ContinuousGesturePhase
    {
        None,
        Started,
        Updated,
        Ended,
    }

    public abstract class Gesture
    {
        public Vector2 Position { get; set; }
    }

    public abstract class ContinuousGesture : Gesture
    {
        public ContinuousGesturePhase Phase { get; set; }
    }

    public class DragGesture : ContinuousGesture
    {
        public Vector2 DeltaMove { get; set; }
    }

    public class PinchGesture : ContinuousGesture
    {
        /// <summary>Change of the distance between the two fingers, in pixels.</summary>
        public float Delta { get; set; }
    }

    public class TwistGesture : ContinuousGesture
    {
        /// <summary>Change of the angle between the two fingers, in degrees (counter-clockwise).</summary>
        public float DeltaRotation { get; set; }
    }

    public class TapGesture : Gesture
    {
    }

    public class LongPressGesture : Gesture
    {
    }

    /// <summary>
    /// Reads the host's touches (or the pressed mouse) and sends its gesture with SendMessage
    /// (EventMessageName) to EventMessageTarget, or to its own object when that is not set.
    /// </summary>
    public abstract class GestureRecognizer : MonoBehaviour
    {
        public GameObject EventMessageTarget;
        public string EventMessageName;
        public float MoveTolerance = 5f;

        protected static Vector2[] Fingers()
        {
            Vector2[] touches = Input.GetTouchPositions();
            if (touches.Length == 0 && Input.GetMouseButton(0))
            {
                return new Vector2[] { Input.mousePosition };
            }
            return touches;
        }

        protected static Vector2 Center(Vector2[] fingers)
        {
            Vector2 sum = Vector2.zero;
            foreach (Vector2 finger in fingers)
            {
                sum += finger;
            }
            return sum / fingers.Length;
        }

        protected void Raise(Gesture gesture)
        {
            (EventMessageTarget != null ? EventMessageTarget : gameObject).SendMessage(EventMessageName, gesture);
        }
    }

    /// <summary>
    /// A gesture of RequiredFingerCount fingers that starts once its measure has changed by
    /// MoveTolerance, sends Started then Updated for each change, and Ended when the fingers lift.
    /// </summary>
    public abstract class ContinuousGestureRecognizer : GestureRecognizer
    {
        public int RequiredFingerCount = 1;
        private bool tracking;
        private bool active;
        private Vector2 last;
        private Vector2 lastCenter;

        protected abstract Vector2 Measure(Vector2[] fingers);

        protected abstract ContinuousGesture Create(Vector2 change);

        protected virtual Vector2 Change(Vector2 from, Vector2 to)
        {
            return to - from;
        }

        private void Update()
        {
            Vector2[] fingers = Fingers();
            if (fingers.Length != RequiredFingerCount)
            {
                if (active)
                {
                    Send(ContinuousGesturePhase.Ended, lastCenter, Vector2.zero);
                }
                tracking = active = false;
                return;
            }
            Vector2 value = Measure(fingers);
            Vector2 center = Center(fingers);
            Vector2 change = Change(last, value);
            if (!tracking || (!active && change.magnitude < MoveTolerance))
            {
                if (!tracking)
                {
                    tracking = true;
                    last = value;
                    lastCenter = center;
                }
                return;
            }
            if (!active)
            {
                active = true;
                Send(ContinuousGesturePhase.Started, lastCenter, Vector2.zero);
            }
            if (change.magnitude > 0f)
            {
                Send(ContinuousGesturePhase.Updated, center, change);
                last = value;
                lastCenter = center;
            }
        }

        private void Send(ContinuousGesturePhase phase, Vector2 position, Vector2 change)
        {
            ContinuousGesture gesture = Create(change);
            gesture.Phase = phase;
            gesture.Position = position;
            Raise(gesture);
        }
    }

    /// <summary>Drag of the fingers' centre: FG_OnDrag with one finger, FG_OnDoubleDrag with two.</summary>
    public class DragRecognizer : ContinuousGestureRecognizer
    {
        public DragRecognizer()
        {
            EventMessageName = "FG_OnDrag";
        }

        protected override Vector2 Measure(Vector2[] fingers)
        {
            return Center(fingers);
        }

        protected override ContinuousGesture Create(Vector2 change)
        {
            return new DragGesture { DeltaMove = change };
        }
    }

    /// <summary>Two fingers moving apart or together.</summary>
    public class PinchRecognizer : ContinuousGestureRecognizer
    {
        public PinchRecognizer()
        {
            RequiredFingerCount = 2;
            EventMessageName = "FG_OnPinch";
        }

        protected override Vector2 Measure(Vector2[] fingers)
        {
            return new Vector2((fingers[1] - fingers[0]).magnitude, 0f);
        }

        protected override ContinuousGesture Create(Vector2 change)
        {
            return new PinchGesture { Delta = change.x };
        }
    }

    /// <summary>Two fingers turning around each other.</summary>
    public class TwistRecognizer : ContinuousGestureRecognizer
    {
        public TwistRecognizer()
        {
            RequiredFingerCount = 2;
            EventMessageName = "FG_OnTwist";
        }

        protected override Vector2 Measure(Vector2[] fingers)
        {
            Vector2 d = fingers[1] - fingers[0];
            return new Vector2((float)(System.Math.Atan2(d.y, d.x) * 180.0 / System.Math.PI), 0f);
        }

        protected override Vector2 Change(Vector2 from, Vector2 to)
        {
            return new Vector2(((to.x - from.x) % 360f + 540f) % 360f - 180f, 0f);
        }

        protected override ContinuousGesture Create(Vector2 change)
        {
            return new TwistGesture { DeltaRotation = change.x };
        }
    }

    /// <summary>One finger held still for Duration seconds.</summary>
    public class LongPressRecognizer : GestureRecognizer
    {
        public float Duration = 1f;
        private bool tracking;
        private bool done;
        private Vector2 start;
        private float held;

        public LongPressRecognizer()
        {
            EventMessageName = "FG_OnLongPress";
        }

        private void Update()
        {
            Vector2[] fingers = Fingers();
            if (fingers.Length != 1)
            {
                tracking = false;
                return;
            }
            if (!tracking)
            {
                tracking = true;
                done = false;
                start = fingers[0];
                held = 0f;
                return;
            }
            held += Time.deltaTime;
            done |= (fingers[0] - start).magnitude > MoveTolerance;
            if (!done && held >= Duration)
            {
                done = true;
                Raise(new LongPressGesture { Position = start });
            }
        }
    }

    /// <summary>RequiredTaps short taps in one place, each within MaxDelay seconds of the last.</summary>
    public class TapRecognizer : GestureRecognizer
    {
        public int RequiredTaps = 2;
        public float MaxDelay = 0.3f;
        private bool pressed;
        private bool moved;
        private int taps;
        private float sinceTap;
        private Vector2 start;

        public TapRecognizer()
        {
            EventMessageName = "FG_OnDoubleTap";
        }

        private void Update()
        {
            Vector2[] fingers = Fingers();
            sinceTap += Time.deltaTime;
            if (fingers.Length == 1 && !pressed)
            {
                if (taps > 0 && (sinceTap > MaxDelay || (fingers[0] - start).magnitude > MoveTolerance))
                {
                    taps = 0;
                }
                pressed = true;
                moved = false;
                start = fingers[0];
            }
            else if (fingers.Length == 1)
            {
                moved |= (fingers[0] - start).magnitude > MoveTolerance;
            }
            else if (pressed)
            {
                pressed = false;
                taps = moved || fingers.Length > 1 ? 0 : taps + 1;
                sinceTap = 0f;
                if (taps == RequiredTaps)
                {
                    taps = 0;
                    Raise(new TapGesture { Position = start });
                }
            }
        }
    }
}
