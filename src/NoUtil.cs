/*
 * Holds stateless static helpers: geometry on points, lines and curves, simple physics terms,
 * color math, string formatting, mesh UV lookup, texture stamping and transform shaking. The
 * methods stand alone. The only calls between them are the two UV lookups building on the signed
 * triangle area and OrientToGround using RotateVector. Both shake helpers rely on NoMathFx.Bounce.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NoUtil
{
	#region static
    /// <summary>
    /// Equals 1/255, so GetColor maps 0..255 channels onto 0..1. For example, 255 gives 1 and 128
    /// gives about 0.502.
    /// </summary>
    const float kColor255Multiplier = 0.003921569f;

    /// <summary>
    /// Unloads assets that nothing references, then forces a full garbage collection; both are
    /// costly calls.
    /// </summary>
    public static void Cleanup()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
    
    /// <summary>
    /// Setting parent alone keeps the child's world pose, so the next two lines snap the child onto
    /// the parent, leaving zero local offset and no local rotation. Scale is untouched.
    /// </summary>
    public static void Parent(Transform inParent, Transform inChild)
    {
        inChild.parent = inParent;
        inChild.position = inParent.position;
        inChild.rotation = inParent.rotation;
    }
    
    /// <summary>
    /// Returns a signed area that is positive when p1, p2, p3 run counter-clockwise. For example,
    /// (1,0), (0,1), (0,0) gives 0.5, and reversing the order gives -0.5.
    /// </summary>
    public static float GetArea2DTriangle(Vector2 p1, Vector2 p2, Vector2 p3)
    {
        Vector2 v1 = p1 - p3;
        Vector2 v2 = p2 - p3;
        return (v1.x * v2.y - v1.y * v2.x) / 2.0f;
    }
    
    /// <summary>
    /// The offset is expressed in inTransform1's own axes, and the angle is read in its local XY
    /// plane. The result is in degrees from local +X, within -180..180, with local Z ignored.
    /// </summary>
    public static float GetAngleBetweenTwoPoints(Transform inTransform0, Transform inTransform1)
    {
        Vector3 tOffset = inTransform1.position - inTransform0.position;
        tOffset = inTransform1.InverseTransformDirection(tOffset);
        return Mathf.Atan2(tOffset.y, tOffset.x) * Mathf.Rad2Deg;
    }
    
    /// <summary>
    /// Quadratic Bezier with t clamped to 0..1. At t = 0.5 it gives 0.25·p0 + 0.5·p1 + 0.25·p2, so
    /// the middle point pulls the curve but is not reached.
    /// </summary>
    public static Vector3 GetBezierPoint(Vector3 inPos0, Vector3 inPos1, Vector3 inPos2, float inT)
    {
        inT = Mathf.Clamp01(inT);
        float tOneMinusT = 1f - inT;
        return tOneMinusT * tOneMinusT * inPos0 + 2f * tOneMinusT * inT * inPos1 + inT * inT * inPos2;
    }
    
    /// <summary>
    /// The curve runs from inPoint1 at t = 0 to inPoint2 at t = 1, with the outer points shaping
    /// the tangents; at t = 1 the coefficients reduce exactly to inPoint2. t is not clamped.
    /// </summary>
    public static Vector3 GetCatmullRomPoint(Vector3 inPoint0, Vector3 inPoint1, Vector3 inPoint2, Vector3 inPoint3, float inT)
    {
        return (-0.5f * inPoint0 + 1.5f * inPoint1 - 1.5f * inPoint2 + 0.5f * inPoint3) * (inT * inT * inT) + (1f * inPoint0 - 2.5f * inPoint1 + 2f * inPoint2 - 0.5f * inPoint3) * (inT * inT) + (-0.5f * inPoint0 + 0.5f * inPoint2) * inT + 1f * inPoint1;
    }
    
    /// <summary>
    /// Works on the segment, not the infinite line. For (0,0,0)-(10,0,0), point (4,3,0) projects to
    /// 4 and returns (4,0,0), while (-2,5,0) projects below 0 and returns the start.
    /// </summary>
    public static Vector3 GetClosestPointOnLine(Vector3 inLinePoint0, Vector3 inLinePoint1, Vector3 inPoint)
    {
        Vector3 tPointToLine = inPoint - inLinePoint0;
        Vector3 tLineDir = (inLinePoint1 - inLinePoint0).normalized;
        float tDistToLine = Vector3.Distance(inLinePoint0, inLinePoint1);
        float tProj = Vector3.Dot(tLineDir, tPointToLine);
        // A zero-length segment normalizes to a zero direction, so the projection is 0 and the
        // start point comes back.
        if (tProj <= 0f)
        {
            return inLinePoint0;
        }
        if (tProj >= tDistToLine)
        {
            return inLinePoint1;
        }
        return inLinePoint0 + tLineDir * tProj;
    }

    /// <summary>
    /// Treats both as infinite lines, each given by a point plus a direction, and s and t are
    /// measured in units of those direction vectors. d is zero when the directions are parallel or
    /// one is zero; then both outputs stay zero and false is returned.
    /// </summary>
    public static bool GetClosestPointsOnTwoLines(out Vector3 outClosestPointLine0, out Vector3 outClosestPointLine1, Vector3 inLinePoint0, Vector3 inLineVec0, Vector3 inLinePoint1, Vector3 inLineVec1)
    {
        outClosestPointLine0 = Vector3.zero;
        outClosestPointLine1 = Vector3.zero;
        float a = Vector3.Dot(inLineVec0, inLineVec0);
        float b = Vector3.Dot(inLineVec0, inLineVec1);
        float e = Vector3.Dot(inLineVec1, inLineVec1);
        float d = (a * e) - (b * b);
        if (d != 0f)
        {
            Vector3 r = inLinePoint0 - inLinePoint1;
            float c = Vector3.Dot(inLineVec0, r);
            float f = Vector3.Dot(inLineVec1, r);
            float s = ((b * f) - (c * e)) / d;
            float t = ((a * f) - (c * b)) / d;
            outClosestPointLine0 = inLinePoint0 + inLineVec0 * s;
            outClosestPointLine1 = inLinePoint1 + inLineVec1 * t;
            return true;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// Returns body 0's velocity after a one-dimensional impact, using inRes1 as restitution. With
    /// equal masses of 1, v0 = (2,0,0) and v1 = zero: restitution 1 gives (0,0,0), and restitution
    /// 0 gives the shared velocity (1,0,0).
    /// </summary>
    public static Vector3 GetCollisionVelocity(float inRes0, float inRes1, float inMass0, float inMass1, Vector3 inVel0, Vector3 inVel1)
    {
        return (inRes1 * inMass1 * (inVel1 - inVel0) + inMass0 * inVel0 + inMass1 * inVel1) / (inMass0 + inMass1);
    }
    
    public static Color GetColor(int inR, int inG, int inB, int inA)
    {
        return new Color(inR * kColor255Multiplier, inG * kColor255Multiplier, inB * kColor255Multiplier, inA * kColor255Multiplier);
    }
    
    /// <summary>
    /// Treats the array as evenly spaced stops over 0..1 and blends the two stops around inPercent;
    /// it needs at least two colors. With three colors each span is 0.5, so 0.75 picks colors 1 and
    /// 2 and blends them halfway.
    /// </summary>
    public static Color GetColor(Color[] inColors, float inPercent)
    {
        Color tCol0 = Color.white;
        Color tCol1 = Color.white;
        float tColorPercentLen = 1f / (inColors.Length - 1);
        float tColorPercent = 0f;
        float tMaxPercent = tColorPercentLen * (inColors.Length - 1);
        // Values above 1 are capped to the last color. Values below 0 fall in the first span,
        // where Color.Lerp clamps them to the first color.
        if (inPercent > tMaxPercent)
        {
            inPercent = tMaxPercent;
        }
        for (int j = 0; j < inColors.Length; j++)
        {
            if (inPercent <= (j + 1) * tColorPercentLen)
            {
                if (j == inColors.Length-1)
                {
                    tCol0 = inColors[j-1];
                    tCol1 = inColors[j];
                    tColorPercent = (inPercent - tColorPercentLen * j) / tColorPercentLen;
                    break;
                }
                else
                {
                    tCol0 = inColors[j];
                    tCol1 = inColors[j + 1];
                    tColorPercent = (inPercent - tColorPercentLen * j) / tColorPercentLen;
                    break;
                }
            }
        }
        return Color.Lerp(tCol0, tCol1, tColorPercent);
    }
    
    /// <summary>
    /// Walks from the right end toward index 1, inserting a comma before every third character
    /// counted. Inserting at i leaves lower indices unchanged, so the backward walk stays valid.
    /// For example, "1234567" gets commas at 4 and then 1, giving "1,234,567". Expects digits only.
    /// </summary>
    public static string GetCommaSeparatedValue(string inString)
    {
        int tSize = 0;
        for(int i = inString.Length-1; i >= 1; i--)
        {
            tSize ++;
            if(tSize%3 == 0)
            {
                inString = inString.Insert(i,",");
            }
        }
        return inString;
    }
    
    /// <summary>
    /// The drag equation 0.5·density·speed²·coefficient·area, multiplied by the fixed timestep so
    /// the result is the amount for one physics step. Mass is not divided out here.
    /// </summary>
    public static float GetDragAccel(float inSpeed, float inDragCoefficient, float inFluidDensity, float inArea)
    {
        return 0.5f * inFluidDensity * inSpeed * inSpeed * inDragCoefficient * inArea * Time.fixedDeltaTime;
    }
    
    public static string GetFloatString(float inFloat, int inDecimalPlaces)
    {
        // Truncates, not rounds. The cut falls after inDecimalPlaces digits past the point, so
        // 3.14159 with 2 gives "3.14"; with 0 the point goes too.
        string tString = inFloat.ToString();
        // A string with no point, or one already shorter than the cut, stays as it is. For
        // example, with "3.1" and 2 places the point is at 1, and 1 + 2 is not below the length 3.
        if(tString.Contains(".") && tString.IndexOf('.') + inDecimalPlaces < tString.Length)
        {
            tString = tString.Remove(tString.IndexOf('.') + inDecimalPlaces + (inDecimalPlaces > 0 ? 1 : 0));
        }
        return tString;
    }
    
    /// <summary>
    /// Layer 8 gives 256, a mask value selecting only that layer; GetMaskInverse flips it to select
    /// every other layer.
    /// </summary>
    public static int GetMask(int inLayer)
    {
        return 1 << inLayer;
    }
    
    public static int GetMaskInverse(int inMask)
    {
        return ~inMask;
    }
    
    /// <summary>
    /// Keeps the visible width of the ideal setup. An orthographic size is half the view height, so
    /// width is aspect·size·2. Ideal 16:9 at size 5 is 17.78 wide, so at 4:3 the size becomes 17.78
    /// / 1.333 / 2 = 6.67.
    /// </summary>
    public static float GetOrthoCamSizeForConstantWidth(float inIdealAspect, float inIdealSize, float inCurrentAspect)
    {
        float tIdealWidth = inIdealAspect* inIdealSize * 2f;
        return (tIdealWidth / inCurrentAspect) * 0.5f;
    }
    
    /// <summary>
    /// Only 1, 2 and 3 get their own suffixes; every other value, including 0 and negatives, takes
    /// "th".
    /// </summary>
    public static string GetPlaceString(int inPlace)
    {
        switch (inPlace)
        {
            case 1:
                return inPlace.ToString() + "st";
            case 2:
                return inPlace.ToString() + "nd";
            case 3:
                return inPlace.ToString() + "rd";
            default:
                return inPlace.ToString() + "th";
        }
    }
    
    /// <summary>
    /// Walks the polyline, subtracting each segment's length until the remaining distance falls
    /// inside one. For points (0,0,0), (3,0,0), (3,4,0) and distance 5, the first segment uses 3,
    /// and the remaining 2 lands halfway along the second, giving (3,2,0). A distance past the end
    /// returns the last point; fewer than two points return zero.
    /// </summary>
    public static Vector3 GetPointAlongLine(Vector3[] inLinePoints, float inDis)
    {
        Vector3 tPoint = Vector3.zero;
        float tDis;
        for (int i = 0; i < inLinePoints.Length - 1; i++)
        {
            tDis = Vector3.Distance(inLinePoints[i], inLinePoints[i + 1]);
            if (tDis > inDis)
            {
                tPoint = Vector3.Lerp(inLinePoints[i], inLinePoints[i + 1], inDis / tDis);
                break;
            }
            else
            {
                tPoint = inLinePoints[i + 1];
                inDis -= tDis;
            }
        }
        return tPoint;
    }
    
    /// <summary>
    /// Returns a random ordering of 0..inCount-1 with each index once. Every step draws from the
    /// shrinking pool, and Random.Range with integers excludes its upper bound, so the pick always
    /// lands inside the list.
    /// </summary>
    public static int[] GetRandomIndexes(int inCount)
    {
        int[] tArray = new int[inCount];
        List<int> tList = new List<int>();
        for (int i = 0; i < inCount; i++)
        {
            tList.Add(i);
        }
        
        int tIndex;
        for (int i = 0; i < inCount; i++)
        {
            tIndex = UnityEngine.Random.Range(0, tList.Count);
            tArray[i] = tList[tIndex];
            tList.RemoveAt(tIndex);
        }
        return tArray;
    }
    
    /// <summary>
    /// Elapsed time over duration is clamped to 0..1 before NoMathFx.Bounce shapes it, so once
    /// inTime has passed the offset holds at the value for 1.
    /// </summary>
    public static Vector3 GetShakeOffset(float inTime, float inTimeElapsed, Vector3 inDis)
    {
        return inDis * NoMathFx.Bounce(Mathf.Clamp(inTimeElapsed / inTime, 0f, 1f));
    }
    
    /// <summary>
    /// The sign of the cross product's component along inUp tells which side the target lies on.
    /// Facing +Z with +Y up, a target at +X gives 1 and one at -X gives -1; a target straight ahead
    /// or behind gives 0.
    /// </summary>
    public static int GetSide(Vector3 inForward, Vector3 inPos, Vector3 inTargetPos, Vector3 inUp)
    {
        Vector3 perp = Vector3.Cross(inForward, inTargetPos - inPos);
        float dir = Vector3.Dot(perp, inUp);
        if (dir > 0.0f)
        {
            return 1;
        }
        else if (dir < 0.0f)
        {
            return -1;
        }
        return 0;
    }
    
    /// <summary>
    /// Removes the velocity's part along the ground normal, which is assumed to be unit length;
    /// inBounce scales how much of that part comes back reversed. With the normal up and velocity
    /// (2,-3,0), bounce 0 gives (2,0,0) and bounce 1 gives (2,3,0).
    /// </summary>
    public static Vector3 GetGroundSlideVelocity(Vector3 inGroundNormal, Vector3 inVelocity, float inBounce = 0)
    {
        return inVelocity - (1f + inBounce) * (Vector3.Dot(inGroundNormal, inVelocity) * inGroundNormal);
    }
    
    /// <summary>
    /// The first cross gives a horizontal line in the ground, and the second turns it within the
    /// ground plane to point downhill. A ground up at or below the horizon returns straight down,
    /// and perfectly flat ground yields a zero vector because the crosses vanish.
    /// </summary>
    public static Vector3 GetGroundDownSlopeNormal(Vector3 inGroundUp)
    {
        if (inGroundUp.y <= 0)
        {
            return Vector3.down;
        }
        Vector3 tDir = Vector3.Cross(inGroundUp, Vector3.down);
        tDir = Vector3.Cross(tDir, inGroundUp);
        tDir = Vector3.Normalize(tDir);
        return tDir;
    }
    
    /// <summary>
    /// Finds the first triangle whose UV triangle contains (u,v) and maps the point to world space
    /// with the same barycentric weights. Each weight is a sub-triangle's signed area over the full
    /// one, so dividing by the signed total makes winding order irrelevant, and any negative weight
    /// means the point is outside. Zero-area UV triangles are skipped, and when no triangle
    /// contains the point the result is Vector3.zero.
    /// </summary>
    public static Vector3 GetUVWorldPos(Mesh inMesh,  Transform inMeshTransform, float inU, float inV)
    {
        //turn on read/write in inspector when reading mesh vertices
        
        inU = Mathf.Clamp(inU, 0.00001f, 0.99999f);
        inV = Mathf.Clamp(inV, 0.00001f, 0.99999f);
        int[] tTriangles = inMesh.triangles;
        Vector2[] tUvs = inMesh.uv;
        Vector3[] tVertices = inMesh.vertices;
        Vector2 tUV = new Vector2(inU, inV);
        Vector2 p1 = Vector2.zero;
        Vector2 p2 = Vector2.zero;
        Vector2 p3 = Vector2.zero;
        Vector3 tWorldPos = Vector3.zero;
        float tArea = 0;
        float tArea1 = 0;
        float tArea2 = 0;
        float tArea3 = 0;
        for (int i = 0; i < tTriangles.Length; i += 3)
        {
            p1 = tUvs[tTriangles[i]];
            p2 = tUvs[tTriangles[i + 1]];
            p3 = tUvs[tTriangles[i + 2]];
            tArea = GetArea2DTriangle(p1, p2, p3);
            if (tArea == 0f)
            {
                continue;
            }
            tArea1 = GetArea2DTriangle(p2, p3, tUV) / tArea;
            if (tArea1 < 0.0f)
            {
                continue;
            }
            tArea2 = GetArea2DTriangle(p3, p1, tUV) / tArea;
            if (tArea2 < 0.0f)
            {
                continue;
            }
            tArea3 = GetArea2DTriangle(p1, p2, tUV) / tArea;
            if (tArea3 < 0.0f)
            {
                continue;
            }
            tWorldPos = tArea1 * tVertices[tTriangles[i]] + tArea2 * tVertices[tTriangles[i + 1]] + tArea3 * tVertices[tTriangles[i + 2]];
            tWorldPos = inMeshTransform.TransformPoint(tWorldPos);
            return tWorldPos;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Takes a triangle number, not an index into the triangle array; multiplying by 3 turns
    /// triangle 2 into offset 6. No containment check is made, so a UV outside that triangle
    /// extrapolates beyond it through a negative weight.
    /// </summary>
    public static Vector3 GetUVWorldPos(Mesh inMesh,  Transform inMeshTransform, int inTriangleIndex, float inU, float inV)
    {
        inTriangleIndex *= 3;
        
        inU = Mathf.Clamp(inU, 0.00001f, 0.99999f);
        inV = Mathf.Clamp(inV, 0.00001f, 0.99999f);
        int[] tTriangles = inMesh.triangles;
        Vector2[] tUvs = inMesh.uv;
        Vector3[] tVertices = inMesh.vertices;
        Vector2 tUV = new Vector2(inU, inV);
        Vector2 p1 = Vector2.zero;
        Vector2 p2 = Vector2.zero;
        Vector2 p3 = Vector2.zero;
        Vector3 tWorldPos = Vector3.zero;
        float tArea = 0;
        float tArea1 = 0;
        float tArea2 = 0;
        float tArea3 = 0;
        p1 = tUvs[tTriangles[inTriangleIndex]];
        p2 = tUvs[tTriangles[inTriangleIndex + 1]];
        p3 = tUvs[tTriangles[inTriangleIndex + 2]];
        tArea = GetArea2DTriangle(p1, p2, p3);
        tArea1 = GetArea2DTriangle(p2, p3, tUV) / tArea;
        tArea2 = GetArea2DTriangle(p3, p1, tUV) / tArea;
        tArea3 = GetArea2DTriangle(p1, p2, tUV) / tArea;
        tWorldPos = tArea1 * tVertices[tTriangles[inTriangleIndex]] + tArea2 * tVertices[tTriangles[inTriangleIndex + 1]] + tArea3 * tVertices[tTriangles[inTriangleIndex + 2]];
        tWorldPos = inMeshTransform.TransformPoint(tWorldPos);
        return tWorldPos;
    }
    
    /// <summary>
    /// A sleep timeout of -1 is SleepTimeout.NeverSleep, which keeps the screen on. In the editor a
    /// target frame rate of -1 leaves the platform default; elsewhere the rate is capped to
    /// inFrameRate.
    /// </summary>
    public static void MobileDefaults(int inFrameRate = 30)
    {
        Screen.sleepTimeout = -1;
        if(Application.isEditor)
        {
            Application.targetFrameRate = -1;
        }
        else
        {
            Application.targetFrameRate = inFrameRate;
        }
    }
    
    /// <summary>
    /// Each Euler angle moves separately by LerpAngle, which takes the short way round and clamps
    /// speed·deltaTime to 1. Speed 5 at deltaTime 0.02 covers 10% of the remaining gap per call, so
    /// yaw 350 heading toward 10 steps to 352.
    /// </summary>
    public static Quaternion LerpRotationAxisSeparately(Quaternion inStartRot, Quaternion inGoalRotation, float inDeltaTime, float inPitchSpeed, float inYawSpeed, float inRollSpeed)
    {
        Vector3 tStartRot = inStartRot.eulerAngles;
        Vector3 tGoalRot = inGoalRotation.eulerAngles;
        tStartRot.x = Mathf.LerpAngle(tStartRot.x, tGoalRot.x, inPitchSpeed * inDeltaTime);
        tStartRot.y = Mathf.LerpAngle(tStartRot.y, tGoalRot.y, inYawSpeed * inDeltaTime);
        tStartRot.z = Mathf.LerpAngle(tStartRot.z, tGoalRot.z, inRollSpeed * inDeltaTime);
        return Quaternion.Euler(tStartRot);
    }

    /// <summary>
    /// If forward is parallel to ground up, the crosses below would be zero, so it is first tipped
    /// 10 degrees about inRight. The two crosses then project forward into the ground plane, and
    /// LookRotation aligns up with the ground.
    /// </summary>
    public static Quaternion OrientToGround(Vector3 inGroundUp, Vector3 inForward, Vector3 inRight)
    {
        if(inForward == inGroundUp)
        {
            inForward = RotateVector(10f, inForward, inRight);
        }
        else if(inForward == -inGroundUp)
        {
            inForward = RotateVector(-10f, inForward, inRight);
        }

        Vector3 tHorDir = Vector3.Cross(inGroundUp, inForward);
        inForward = Vector3.Cross(tHorDir, inGroundUp);
        return Quaternion.LookRotation(inForward, inGroundUp);
    }

    /// <summary>
    /// A zero angle returns the vector untouched and skips building a rotation.
    /// </summary>
    public static Vector3 RotateVector(float inAngleAmount, Vector3 inVector, Vector3 inAxisVector)
    {
        if(inAngleAmount == 0f)
        {
            return inVector;
        }
        return Quaternion.AngleAxis(inAngleAmount, inAxisVector) * inVector;
    }
        
    /// <summary>
    /// Adds the stamp onto the texture in place, scaling each color by its own alpha and summing
    /// alpha, so overlaps accumulate and channels can exceed 1. Both arrays are row-major.
    /// </summary>
    public static void StampTextureColors(ref Color[] inTextureColors, int inTextureWidth, int inTextureHeight, ref Color[] inStampColors, int inStampWidth, int inStampHeight, int inX, int inY)
    {
        int tTexIndex = 0;
        // The stamp's rows keep their full width however much of them is cropped.
        int tStampStride = inStampWidth;
        // Only overhang past the high x and y edges is cropped, so inX and inY must be at least 0.
        // For example, texture width 10 with a 4-wide stamp at x = 8 keeps 2 columns.
        if (inX + inStampWidth > inTextureWidth)
        {
            inStampWidth -= inX + inStampWidth - inTextureWidth;
        }
        if (inY + inStampHeight > inTextureHeight)
        {
            inStampHeight -= inY + inStampHeight - inTextureHeight;
        }
        Color tStampColor;
        for (int i = 0; i < inStampHeight; i++)
        {
            tTexIndex = (inY + i) * inTextureWidth + inX;
            for (int j = 0; j < inStampWidth; j++)
            {
                tStampColor = inStampColors[i * tStampStride + j];
                inTextureColors[tTexIndex].r += tStampColor.r * tStampColor.a;
                inTextureColors[tTexIndex].g += tStampColor.g * tStampColor.a;
                inTextureColors[tTexIndex].b += tStampColor.b * tStampColor.a;
                inTextureColors[tTexIndex].a += tStampColor.a;
                tTexIndex++;
            }
        }
    }
    
    /// <summary>
    /// inBasePos is passed by value, so each call offsets from the same base and repeated shakes do
    /// not drift. Axes given as zero keep the base value exactly.
    /// </summary>
    public static void Shake(float inX, float inY, float inZ, float inT, Transform inTransform, Vector3 inBasePos, bool inIsBaseLocal = true)
    {
        if(inX != 0f)
        {
            inBasePos.x += NoMathFx.Bounce(inT) * inX;
        }
        if(inY != 0f)
        {
            inBasePos.y += NoMathFx.Bounce(inT) * inY;
        }
        if(inZ != 0f)
        {
            inBasePos.z += NoMathFx.Bounce(inT) * inZ;
        }
        if(inIsBaseLocal)
        {
            inTransform.localPosition = inBasePos;
        }
        else
        {
            inTransform.position = inBasePos;
        }
    }
	#endregion
}
