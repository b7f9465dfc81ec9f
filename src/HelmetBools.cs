/*
 * Exposes two inspector flags, hideBeard and hideHair, for other code to read.
 */
using UnityEngine;

public class HelmetBools : MonoBehaviour
{
    public bool hideBeard;
    public bool hideHair;
}
