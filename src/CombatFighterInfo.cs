using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter's portrait in a match, a picture taken of the fighter. While it exists it is listed by
/// its fighter's id.
/// </summary>
public class CombatFighterInfo : MonoBehaviour
{
    private const string PORTRAIT_RENDER_CONFIG = "COMBAT_PORTRAIT";

    public static Dictionary<string, CombatFighterInfo> CombatFighterInfos = new Dictionary<string, CombatFighterInfo>();

    public Thumbnail fighterThumbnail;

    private string fighterId;

    void Start()
    {
        CombatFighter fighter = GetComponentInParent<CombatFighter>();
        fighterId = fighter.Data.id;
        CombatFighterInfos[fighterId] = this;
        fighterThumbnail.TakeSnapshot(fighterId, fighter.gameObject, PORTRAIT_RENDER_CONFIG, true, Vector2.zero, true);
    }

    void OnDestroy()
    {
        CombatFighterInfos.Remove(fighterId);
    }
}
