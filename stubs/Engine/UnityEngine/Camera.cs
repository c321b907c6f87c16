// Stand-in for UnityEngine's Camera: a perspective camera's projection maths (nothing is drawn).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Every Unity scene starts with a camera tagged "MainCamera"; one is made when the scene has none.
        public static Camera main
        {
            get
            {
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (cam.enabled && cam.gameObject.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                // Unity answers null in this case. Code that tests Camera.main for null never gets
                // null from this stub.
                GameObject go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                return go.AddComponent<Camera>();
            }
        }

        private float TanHalfFov { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = local.z * TanHalfFov;
            if (Math.Abs(h) < 1e-6f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(0.5f + local.x / (h * aspect) / 2f, 0.5f + local.y / h / 2f, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float vx = (position.x / Screen.width - 0.5f) * 2f;
            float vy = (position.y / Screen.height - 0.5f) * 2f;
            Vector3 dir = new Vector3(vx * TanHalfFov * aspect, vy * TanHalfFov, 1f);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }
}
