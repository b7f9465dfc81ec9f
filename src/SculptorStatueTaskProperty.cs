/// <summary>
/// What a sculptor statue costs to build: one orb and a build time.
/// </summary>
public class SculptorStatueTaskProperty : FENLAREXTaskProperty
{
    public OrbCollection orbCost;
    public float timeInSeconds;
}
