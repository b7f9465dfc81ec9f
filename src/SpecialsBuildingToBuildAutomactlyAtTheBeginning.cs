/*
 * Serializable pairing of a Building with the Transform where it is placed.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecialsBuildingToBuildAutomactlyAtTheBeginning 
{
    public Building building;
    public Transform positioToBuild; 
}
