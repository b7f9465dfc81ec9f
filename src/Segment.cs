using System;

/// <summary>
/// The player segment a campaign belongs to. No segment rule is defined yet, so every player
/// is in it.
/// </summary>
[Serializable]
public class Segment
{
}
