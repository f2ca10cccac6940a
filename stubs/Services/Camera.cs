// Stand-in for UnityEngine.Camera (no Unity here): nothing is rendered; it keeps its projection and maps screen points to the world.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        bool mOrthographic;
        float mOrthographicSize = 5f;
        float mFieldOfView = 60f;
        float mAspect = -1f;

        /// <summary>The first enabled camera tagged "MainCamera" on an active scene object, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach(Camera camera in Engine.Active<Camera>())
                {
                    if(camera.enabled && camera.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public bool orthographic
        {
            get { return mOrthographic; }
            set { mOrthographic = value; }
        }

        /// <summary>Half the view's height in world units (orthographic).</summary>
        public float orthographicSize
        {
            get { return mOrthographicSize; }
            set { mOrthographicSize = value; }
        }

        /// <summary>Vertical field of view in degrees (perspective).</summary>
        public float fieldOfView
        {
            get { return mFieldOfView; }
            set { mFieldOfView = value; }
        }

        /// <summary>Width over height: the screen's (Screen.width / Screen.height) unless set.</summary>
        public float aspect
        {
            get { return mAspect > 0f ? mAspect : (float)Screen.width / Screen.height; }
            set { mAspect = value; }
        }

        /// <summary>Screen pixels (x, y; z = distance in front of the camera) to a world point. The view spans
        /// the whole screen; its half height is orthographicSize, or z * tan(fieldOfView / 2) for a perspective camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfWidth = Screen.width * 0.5f;
            float halfHeight = Screen.height * 0.5f;
            float viewHalfHeight = mOrthographic
                ? mOrthographicSize
                : position.z * (float)System.Math.Tan(mFieldOfView * 0.5 * System.Math.PI / 180.0);

            float x = (position.x - halfWidth) / halfWidth * viewHalfHeight * aspect;
            float y = (position.y - halfHeight) / halfHeight * viewHalfHeight;

            Transform t = transform;
            return t.position + t.right * x + t.up * y + t.forward * position.z;
        }
    }
}
