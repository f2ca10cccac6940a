// Stand-in for UnityEngine.Gizmos (no Unity here): nothing is drawn; each call is recorded in StandInCalls so an editor pass can be observed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        /// <summary>One recorded draw call (the stand-in's own): kind is "DrawLine", "DrawSphere" or "DrawWireSphere";
        /// from is the line start or sphere centre, to the line end, radius the sphere's.</summary>
        public struct StandInCall
        {
            public string kind;
            public Color color;
            public Vector3 from;
            public Vector3 to;
            public float radius;

            public override string ToString()
            {
                return kind == "DrawLine" ? kind + " " + from + " " + to : kind + " " + from + " " + radius;
            }
        }

        /// <summary>Every draw call since the last reset (the stand-in's own).</summary>
        public static readonly List<StandInCall> StandInCalls = new List<StandInCall>();

        static Color sColor = Color.white;

        public static Color color
        {
            get { return sColor; }
            set { sColor = value; }
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Record("DrawLine", from, to, 0f);
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
            Record("DrawSphere", center, center, radius);
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Record("DrawWireSphere", center, center, radius);
        }

        static void Record(string kind, Vector3 from, Vector3 to, float radius)
        {
            StandInCall call = new StandInCall();
            call.kind = kind;
            call.color = sColor;
            call.from = from;
            call.to = to;
            call.radius = radius;
            StandInCalls.Add(call);
        }

        internal static void StandInReset()
        {
            StandInCalls.Clear();
            sColor = Color.white;
        }
    }
}
