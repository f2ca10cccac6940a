// Stand-in for UnityEngine.Plane (no Unity here): the points p with Dot(normal, p) + distance == 0.
using System;

namespace UnityEngine
{
    public struct Plane
    {
        Vector3 mNormal;
        float mDistance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            mNormal = Vector3.Normalize(inNormal);
            mDistance = -Vector3.Dot(mNormal, inPoint);
        }

        public Vector3 normal { get { return mNormal; } set { mNormal = value; } }
        public float distance { get { return mDistance; } set { mDistance = value; } }

        // Normal by the left-hand rule: clockwise a, b, c (seen from the front) face the normal.
        public void Set3Points(Vector3 a, Vector3 b, Vector3 c)
        {
            mNormal = Vector3.Normalize(Vector3.Cross(b - a, c - a));
            mDistance = -Vector3.Dot(mNormal, a);
        }


        // enter: distance along the ray to the plane (negative when the plane is behind; 0 when parallel).
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, mNormal);
            float ndot = -Vector3.Dot(ray.origin, mNormal) - mDistance;
            if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }
}
