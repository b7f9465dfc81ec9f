using UnityEngine;

/// <summary>
/// Common maths functions
/// </summary>
public class BravoMaths : MonoBehaviour
{
    /// <summary>
    /// Gets the fov x rad.
    /// </summary>
    /// <returns>The fov x rad.</returns>
    /// <param name="_aspectRatio">Aspect ratio.</param>
    /// <param name="_fovY">Fov y.</param>
    public static float GetFovXRad(float _aspectRatio, float _fovY)
    {
        // Input is in degrees and the output is in radians. Aspect 16/9 with fovY 60 gives tan 30°
        // × 1.778 = 1.026, atan of that is 0.798, and the result is about 1.597 rad (91.5°).
        return 2 * Mathf.Atan(_aspectRatio * Mathf.Tan(_fovY / 2 * Mathf.Deg2Rad));
    }

    /// <summary>
    /// Returns the angle between the two vectors using their projection over the given plane
    /// </summary>
    /// <param name="_up">The plane's up vector</param>
    /// <param name="_v1">First vector</param>
    /// <param name="_v2">Second Vector</param>
    public static float GetSignedAngle(Vector3 _up, Vector3 _v1, Vector3 _v2)
    {
        // The sign still comes only from the world Y axis, not from _up.
        return GetSignedAngle(VectorProjectionOverPlane(_v1, _up), VectorProjectionOverPlane(_v2, _up));
    }

    /// <summary>
    /// Returns the angle between the two vectors, negative when their cross product points downwards in Y
    /// </summary>
    /// <param name="_v1">First vector</param>
    /// <param name="_v2">Second Vector</param>
    public static float GetSignedAngle(Vector3 _v1, Vector3 _v2)
    {
        var _angle = Vector3.Angle(_v1, _v2);

        var cross = Vector3.Cross(_v1, _v2);
        // Magnitude is 0..180 degrees. Only the Y component of the cross product decides the sign.
        if (cross.y < 0)
        {
            _angle = -_angle;
        }

        return _angle;
    }
    /// <summary>
    /// Returns the projection of a vector over an specific plane given by its normal vector. The returned vector lies on the plane
    /// </summary>
    /// <param name="_v">The vector to be projected</param>
    /// <param name="_n">The normal vector of the plane over which we are going to project</param>
    public static Vector3 VectorProjectionOverPlane(Vector3 _v, Vector3 _n)
    {
        // _n must be unit length, or the component removed along it is scaled wrong.
        return (_v - _n * Vector3.Dot(_v, _n));
    }


    /// <summary>
    /// Returns the point rotated the given degrees around the axis that goes through the center
    /// </summary>
    /// <param name="_center">The center of the rotation</param>
    /// <param name="_axis">The rotation axis</param>
    /// <param name="_degrees">The angle in degrees</param>
    /// <param name="_point">The point to rotate</param>
    public static Vector3 RotatePointAroundAxis(Vector3 _center, Vector3 _axis, float _degrees, Vector3 _point)
    {
        return _center + Quaternion.AngleAxis(_degrees, _axis) * (_point - _center);
    }

    /// <summary>
    /// Returns the integer module of a by b (we avoid negatives)
    /// </summary>
    public static int Mod(int a, int b)
    {
        var mod = a % b;
        // Mod(-1, 5) is -1 % 5 = -1, which becomes 4. For positive b the result lies in [0, b). b
        // = 0 throws DivideByZeroException.
        return (mod < 0) ? (b + mod) : mod;
    }

    /// <summary>
    /// On a tie, l2 is returned.
    /// </summary>
    public static long Max(long l1, long l2)
    {
        if (l1 > l2)
        {
            return l1;
        }

        return l2;
    }

    public static long Min(long l1, long l2)
    {
        if (l1 < l2)
        {
            return l1;
        }

        return l2;
    }


    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // Returns -180..180 degrees around n. n should be unit length and perpendicular to both
        // vectors for the true angle.
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Returns null for N = 0 and the input array itself when N exceeds its length. The result is
    /// unordered, and on ties the earlier entries are kept. For [3,9,1,7] with N 2, positions go
    /// from [0,1] to [3,1], giving [7,9]. Cost is values × N.
    /// </summary>
    public static float[] GetNMaxValues(float[] _values, int _valuesToReturn)
    {
        if (_valuesToReturn == 0)
            return null;
        if (_valuesToReturn > _values.Length)
            return _values;

        int[] positions = new int[_valuesToReturn];

        //Initialized the first N
        for (int i = 0; i < _valuesToReturn; i++)
        {
            positions[i] = i;
        }

        for (int i = _valuesToReturn; i < _values.Length; i++)
        {
            int minPos = 0;
            for (int j = 0; j < _valuesToReturn; j++)
            {
                if (_values[positions[j]] < _values[positions[minPos]])
                {
                    minPos = j;
                }
            }
            if (_values[i] > _values[positions[minPos]])
            {
                positions[minPos] = i;
            }
        }

        float[] valuesNMax = new float[_valuesToReturn];
        for (int i = 0; i < _valuesToReturn; i++)
        {
            valuesNMax[i] = _values[positions[i]];
        }

        return valuesNMax;
    }

    /// <summary>
    /// Mirror of GetNMaxValues: the largest kept value is replaced whenever a strictly smaller one
    /// appears. The same null, same-array and unordered rules apply.
    /// </summary>
    public static float[] GetNMinValues(float[] _values, int _valuesToReturn)
    {
        if (_valuesToReturn == 0)
            return null;
        if (_valuesToReturn > _values.Length)
            return _values;

        int[] positions = new int[_valuesToReturn];

        //Initialized the first N
        for (int i = 0; i < _valuesToReturn; i++)
        {
            positions[i] = i;
        }

        for (int i = _valuesToReturn; i < _values.Length; i++)
        {
            int maxPos = 0;
            for (int j = 0; j < _valuesToReturn; j++)
            {
                if (_values[positions[j]] > _values[positions[maxPos]])
                {
                    maxPos = j;
                }
            }
            if (_values[i] < _values[positions[maxPos]])
            {
                positions[maxPos] = i;
            }
        }

        float[] valuesNMin = new float[_valuesToReturn];
        for (int i = 0; i < _valuesToReturn; i++)
        {
            valuesNMin[i] = _values[positions[i]];
        }

        return valuesNMin;
    }
}
