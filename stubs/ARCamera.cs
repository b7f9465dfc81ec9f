// Stand-in for the AR camera (the device's AR session: camera feed, tracking and plane detection),
// which is not rebuilt. There is no camera: a started session tracks at once and finds a plane
// PLANE_SECONDS of game time after it started.

using UnityEngine;

/// <summary>
/// The device's AR session.
/// </summary>
public static class ARCamera
{
    public const float PLANE_SECONDS = 1f;

    private static float startTime = -1f;

    static ARCamera()
    {
        Engine.Resetting += StopSession;
    }

    public static void StartSession()
    {
        startTime = Time.time;
    }

    public static void StopSession()
    {
        startTime = -1f;
    }

    public static bool IsTracking
    {
        get { return startTime >= 0f; }
    }

    public static bool PlaneFound
    {
        get { return IsTracking && Time.time - startTime >= PLANE_SECONDS; }
    }
}
