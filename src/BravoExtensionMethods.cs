/*
 * Position, velocity and color are struct values that their properties return as copies, so each
 * setter here rebuilds the whole Vector3 or Color with one component replaced and assigns it back.
 * The file also formats a number of seconds as a clock string, clamps each Euler angle of a
 * rotation to a symmetric limit around zero, and moves a whole hierarchy to one layer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Extension methods that simplify simple operations like changing a single axis of a vector
/// </summary>
public static class BravoExtensionMethods
{

   public static void SetPositionX(this Transform _source, float _newX) {
		
		// The y and z kept here are world coordinates, and moving the transform also carries its
		// children.
		_source.position = new Vector3(_newX, _source.position.y, _source.position.z);
	}

	public static void SetPositionY(this Transform _source, float _newY) {
		
		_source.position = new Vector3(_source.position.x, _newY, _source.position.z);
	}

	public static void SetPositionZ(this Transform _source, float _newZ) {
		
		_source.position = new Vector3(_source.position.x, _source.position.y, _newZ);
	}


	public static void SetLocalPositionX(this Transform _source, float _newX) {
		
		_source.localPosition = new Vector3(_newX, _source.localPosition.y, _source.localPosition.z);
	}

	public static void SetLocalPositionY(this Transform _source, float _newY) {
		
		_source.localPosition = new Vector3(_source.localPosition.x, _newY, _source.localPosition.z);
	}

	public static void SetLocalPositionZ(this Transform _source, float _newZ) {
		
		_source.localPosition = new Vector3(_source.localPosition.x, _source.localPosition.y, _newZ);
	}


    public static void SetVelocityX(this Rigidbody _source, float _newX)
    {

        _source.velocity = new Vector3(_newX, _source.velocity.y, _source.velocity.z);
    }

	public static void SetVelocityY(this Rigidbody _source, float _newY) {
		
		_source.velocity = new Vector3(_source.velocity.x, _newY, _source.velocity.z);
	}

	public static void SetVelocityZ(this Rigidbody _source, float _newZ) {
		
		_source.velocity = new Vector3(_source.velocity.x, _source.velocity.y, _newZ);
	}
		

	public static void SetAlpha(this Material _material, float _alpha)
	{
		_material.color = new Color (_material.color.r, _material.color.g, _material.color.b, _alpha);
	}


    public enum TIME_FORMAT
    {
        ToMilliseconds,
        ToSeconds
    }

    public static string FormatFloatToTime(this float _time, TIME_FORMAT _timeFormat)
    {
        string formattedTime = string.Empty;
        // Returns a marker string rather than passing this value to TimeSpan.FromSeconds, which
        // throws an OverflowException for values that large.
        if (_time == float.MaxValue)
        {
            return "[ERROR] Format Owerflow";
        }

        // Minutes is only the 0 to 59 component, so hours are dropped; for example, 3725 s gives
        // Minutes 2 and Seconds 5.
        TimeSpan t = TimeSpan.FromSeconds(_time);

        switch (_timeFormat)
        {
            case TIME_FORMAT.ToMilliseconds:

                // Milliseconds print three digits and the cut keeps the first two, the hundredths,
                // e.g. 75.123 s gives "01:15:123", then "01:15:12", and 75.05 s gives "01:15:05".
                formattedTime = string.Format("{0:D2}:{1:D2}:{2:D3}",
                                     t.Minutes,
                                     t.Seconds,
                                     t.Milliseconds);
                //Eliminar caracteres sobrantes
                formattedTime = formattedTime.Substring(0, 8);
                break;

            case TIME_FORMAT.ToSeconds:

                // Seconds are truncated, not rounded: 75.9 s gives "01:15".
                formattedTime = string.Format("{0:D2}:{1:D2}",
                                     t.Minutes,
                                     t.Seconds);
                break;
        }

        return formattedTime;
    }


    public static Quaternion ClampAxisRotation(this Quaternion _source, Vector3 _clampVector) 
    {
        // eulerAngles reports each angle in the range 0 to 360, so a rotation of -60 degrees reads
        // as 300.
        Vector3 currentEuler = _source.eulerAngles;

        float x = 0f;
        // Below 180 counts as a positive rotation, and only the upper bound has effect; with a
        // limit of 30, an angle of 45 becomes 30, while 300 takes the else branch and becomes 330,
        // which is -30.
        if (currentEuler.x < 180)
        {
            x = Mathf.Clamp(currentEuler.x, _clampVector.x - 360, _clampVector.x);
        }
        else
        {
            x = Mathf.Clamp(currentEuler.x, 360 - _clampVector.x, 360f);
        }

        float y = 0f;
        // The Y and Z axes follow the same rule, each with its own limit from _clampVector.
        if (currentEuler.y < 180)
        {
            y = Mathf.Clamp(currentEuler.y, _clampVector.y - 360, _clampVector.y);
        }
        else
        {
            y = Mathf.Clamp(currentEuler.y, 360 - _clampVector.y, 360f);
        }

        float z = 0f;
        if (currentEuler.z < 180)
        {
            z = Mathf.Clamp(currentEuler.z, _clampVector.z - 360, _clampVector.z);
        }
        else
        {
            z = Mathf.Clamp(currentEuler.z, 360 - _clampVector.z, 360f);
        }

        return Quaternion.Euler(x, y, z);
    }

    public static MaskableGraphic Alpha(this MaskableGraphic _source, float _newAlpha)
    {
        _source.color = new Color(_source.color.r,_source.color.g, _source.color.b, _newAlpha);
        // Returning the graphic lets the calls be chained.
        return _source;
    }

    /*Move To Layer Method*/
    public static void MoveToLayer(this Transform root, int layer)
    {
        // The true argument includes inactive children, and the root's own Transform is in the
        // result, so the root changes layer as well.
        foreach (Transform child in root.GetComponentsInChildren<Transform>(true))
        { 
            child.gameObject.layer = layer;
        }
    }
}
