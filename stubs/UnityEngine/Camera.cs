// Part of the Unity engine stand-in: the perspective Camera (looks down +Z, left-handed).
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// This stub fixes the near plane, while Unity's Camera has a settable nearClipPlane that
        /// is 0.3 by default.
        /// </summary>
        private const float NearClip = 0.3f;
        private float? fixedAspect;

        public float fieldOfView { get; set; } = 60f;
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// The first enabled camera on an active object named MainCamera (or "Main Camera"), else
        /// the first enabled camera.
        /// </summary>
        public static Camera main
        {
            // This stub matches the object's name and falls back to any enabled camera, while
            // Unity matches the MainCamera tag and gives null when no enabled camera has it.
            get
            {
                Camera first = null;
                foreach (GameObject go in Player.live)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled && go.activeInHierarchy)
                    {
                        if (go.name == "MainCamera" || go.name == "Main Camera")
                        {
                            return cam;
                        }
                        first = first ?? cam;
                    }
                }
                return first;
            }
        }

        public float aspect
        {
            get { return fixedAspect ?? rect.width * Screen.width / (rect.height * Screen.height); }
            set { fixedAspect = value; }
        }

        /// <summary>
        /// This stub draws nothing, while Unity's Camera.Render renders the camera's view, into
        /// targetTexture when one is set.
        /// </summary>
        public void Render()
        {
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * position.z;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfHeight * aspect, (position.y * 2f - 1f) * halfHeight, position.z);
            return transform.position + Quaternion.Rotate(transform.rotation, local);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Rotate(Quaternion.Inverse(transform.rotation), position - transform.position);
            float halfHeight = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * local.z;
            return new Vector3((local.x / (halfHeight * aspect) + 1f) * 0.5f, (local.y / halfHeight + 1f) * 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewport(position));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = ScreenToViewport(position);
            viewport.z = NearClip;
            Vector3 origin = ViewportToWorldPoint(viewport);
            return new Ray(origin, origin - transform.position);
        }

        private Vector3 ScreenToViewport(Vector3 p)
        {
            return new Vector3((p.x - rect.x * Screen.width) / (rect.width * Screen.width),
                (p.y - rect.y * Screen.height) / (rect.height * Screen.height), p.z);
        }
    }
}
