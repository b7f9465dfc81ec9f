// Stand-in for the device's share sheet, which is not rebuilt: sharing a file logs its path and
// keeps it as the last shared file.

using UnityEngine;

/// <summary>
/// The device's share sheet.
/// </summary>
public static class NativeShare
{
    public static string LastShared { get; private set; }

    public static void Share(string _path)
    {
        LastShared = _path;
        Debug.Log("Shared " + _path);
    }
}
