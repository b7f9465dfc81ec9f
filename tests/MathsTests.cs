/*
 * Checks BravoMaths and BravoExtensionMethods on plain inputs, and runs one engine frame to see
 * that Billboard copies the main camera's rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// U6: maths and extension helpers, and billboards that face the camera.
/// </summary>
public class MathsTests : GameTest
{
    [Fact]
    public void MathsHelpersComputeAnglesAndExtremes()
    {
        Assert.Equal(90f, BravoMaths.GetSignedAngle(Vector3.forward, Vector3.right), 3);
        // The sign follows the turn: forward to right is +90, right to forward −90.
        Assert.Equal(-90f, BravoMaths.GetSignedAngle(Vector3.right, Vector3.forward), 3);
        // Mod keeps results within 0 to 4, so −3 gives 2, where C#'s % would give −3.
        Assert.Equal(2, BravoMaths.Mod(-3, 5));
        // The n largest or smallest values are compared after sorting, so the order they come back
        // in does not matter.
        Assert.Equal(new[] { 9f, 7f }, Sorted(BravoMaths.GetNMaxValues(new[] { 1f, 9f, 3f, 7f }, 2), true));
        Assert.Equal(new[] { 1f, 3f }, Sorted(BravoMaths.GetNMinValues(new[] { 1f, 9f, 3f, 7f }, 2), false));
        // Asking for zero values gives null, not an empty array.
        Assert.Null(BravoMaths.GetNMaxValues(new[] { 1f }, 0));
        Vector3 p = BravoMaths.RotatePointAroundAxis(Vector3.zero, Vector3.up, 90f, Vector3.forward);
        // Turning the point (0,0,1) by 90 degrees around the up axis through the origin takes it
        // to x = 1.
        Assert.Equal(1f, p.x, 3);
    }

    private static float[] Sorted(float[] _values, bool _descending)
    {
        // Sorts a clone, so the array returned by the helper is left unchanged.
        float[] copy = (float[])_values.Clone();
        System.Array.Sort(copy);
        if (_descending)
        {
            System.Array.Reverse(copy);
        }
        return copy;
    }

    [Fact]
    public void ExtensionsFormatTimeAndMoveLayersRecursively()
    {
        Assert.Equal("01:05", 65f.FormatFloatToTime(BravoExtensionMethods.TIME_FORMAT.ToSeconds));
        // 75.05 seconds is 1 minute 15 seconds, and the last two digits, 05, come from the .05
        // fraction.
        Assert.Equal("01:15:05", 75.05f.FormatFloatToTime(BravoExtensionMethods.TIME_FORMAT.ToMilliseconds));
        GameObject root = new GameObject("Root");
        GameObject child = new GameObject("Child");
        child.transform.SetParent(root.transform);
        child.SetActive(false);

        // The layer reaches the inactive child too.
        root.transform.MoveToLayer(5);

        Assert.Equal(5, child.layer);
        Image image = root.AddComponent<Image>();
        // Alpha changes only the color's alpha channel.
        image.Alpha(0.5f);
        Assert.Equal(0.5f, image.color.a);
    }

    [Fact]
    public void BillboardsFaceTheCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        // The MainCamera tag lets Camera.main find this camera, which the billboards turn to face.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.rotation = Quaternion.Euler(30f, 45f, 0f);
        Billboard label = new GameObject("Label").AddComponent<Billboard>();
        Billboard vertical = new GameObject("Vertical").AddComponent<Billboard>();
        vertical.isVerticalBillboard = true;

        Engine.Frame(0.1f);

        Assert.Equal(45f, label.transform.eulerAngles.y, 2);
        Assert.Equal(30f, label.transform.eulerAngles.x, 2);
        // A plain billboard copies the camera's pitch of 30 and yaw of 45; a vertical one keeps
        // the yaw but leaves its pitch at 0.
        Assert.Equal(0f, vertical.transform.eulerAngles.x, 2);
        Assert.Equal(45f, vertical.transform.eulerAngles.y, 2);
    }
}
