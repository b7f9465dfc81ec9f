using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's orbs, which sculptor statues cost and give back. The counts live in the game data,
/// so the save keeps them.
/// </summary>
public class OrbManager : MonoBehaviour
{
    public enum OrbColor
    {
        RED,
        GREEN,
        BLUE,
        YELLOW
    }

    /// <summary>
    /// Consecutive values, from the smallest to BIG, the largest.
    /// </summary>
    public enum OrbSize
    {
        SMALL,
        MEDIUM,
        BIG
    }

    private static readonly string ORBS_ICONS_PATH = "Orbs Icons";

    public static OrbManager Instance;

    public OrbsDefinition orbsDefinition;
    public AudioClip orbSound;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The key of an orb kind, as rewards store it: "RED_SMALL".
    /// </summary>
    public static string GetKey(OrbColor _color, OrbSize _size)
    {
        return _color + "_" + _size;
    }

    /// <summary>
    /// Adds orbs of the kind a key names (see GetKey).
    /// </summary>
    public void Add(string _key, int _quantity, Transform _source)
    {
        string[] parts = _key.Split('_');
        OrbColor color = (OrbColor)Enum.Parse(typeof(OrbColor), parts[0]);
        OrbSize size = (OrbSize)Enum.Parse(typeof(OrbSize), parts[1]);
        Add(new OrbCollection(color, size, _quantity));
    }

    public void Add(OrbCollection _orbs)
    {
        OrbCollection stored = GetStored(_orbs.orbColor, _orbs.orbSize);
        if (stored == null)
        {
            stored = new OrbCollection(_orbs.orbColor, _orbs.orbSize, 0);
            GameFSM.gameData.orbs.Add(stored);
        }
        stored.quantity += _orbs.quantity;
    }

    public int GetOrbs(OrbColor _color, OrbSize _size)
    {
        OrbCollection stored = GetStored(_color, _size);
        return stored == null ? 0 : stored.quantity;
    }

    public bool HasEnoughOrbs(OrbCollection _orbs)
    {
        return GetOrbs(_orbs.orbColor, _orbs.orbSize) >= _orbs.quantity;
    }

    /// <summary>
    /// Takes the orbs. Callers check HasEnoughOrbs first; a count never goes below 0.
    /// </summary>
    public void Substract(OrbCollection[] _orbs)
    {
        for (int i = 0; i < _orbs.Length; i++)
        {
            OrbCollection stored = GetStored(_orbs[i].orbColor, _orbs[i].orbSize);
            if (stored != null)
            {
                stored.quantity = Mathf.Max(0, stored.quantity - _orbs[i].quantity);
            }
        }
    }

    public Color GetColor(OrbColor _color)
    {
        return orbsDefinition.colors[(int)_color];
    }

    /// <summary>
    /// The orb's icon from the "Orbs Icons" resources folder, e.g. "Orbs Icons/RED_SMALL".
    /// </summary>
    public Sprite GetSprite(OrbColor _color, OrbSize _size)
    {
        return Resources.Load<Sprite>(ORBS_ICONS_PATH + "/" + GetKey(_color, _size));
    }

    private OrbCollection GetStored(OrbColor _color, OrbSize _size)
    {
        List<OrbCollection> orbs = GameFSM.gameData.orbs;
        for (int i = 0; i < orbs.Count; i++)
        {
            if (orbs[i].orbColor == _color && orbs[i].orbSize == _size)
                return orbs[i];
        }
        return null;
    }
}
