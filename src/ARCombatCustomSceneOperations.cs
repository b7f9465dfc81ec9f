/// <summary>
/// AR combat: the match is played on a surface in front of the player.
/// </summary>
public class ARCombatCustomSceneOperations : ARCustomSceneOperations
{
    /// <summary>
    /// The fight starts: the arena stays where it stands.
    /// </summary>
    public void StartCombat()
    {
        ArFsm.arController.ToggleTouch(false);
    }

    /// <summary>
    /// Leaving the AR scene leaves the match.
    /// </summary>
    public override void Exit()
    {
        CombatManager.Instance.ExitMatch();
    }
}
