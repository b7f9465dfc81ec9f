using Reborn.TaskManaging;

/// <summary>
/// The game's task property asset, base of the building and gladiator task properties.
/// </summary>
public class FENLAREXTaskProperty : TaskProperty
{
}
