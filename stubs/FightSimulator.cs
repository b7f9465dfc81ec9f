// Stand-in for the fight itself (the combat scene's fighter AI, hits and animations), which is not
// rebuilt. It plays a round on plain numbers by this rule:
// - a side's strength is the sum of its fighters' power x health (health from 0 to 1);
// - the stronger side wins the round; a tie goes to the second side;
// - every fighter loses 0.5 x enemy strength / (both strengths) of its health (never below 0);
// - the health a side takes off the other is shared out as damage dealt, in proportion to each
//   fighter's power x health at the start of the round;
// - each fighter earns XP = 100 x its damage dealt, rounded.

/// <summary>
/// The fight, on plain numbers.
/// </summary>
public static class FightSimulator
{
    /// <summary>
    /// One fighter: power and health go in; health, damage dealt and XP come out.
    /// </summary>
    public class Fighter
    {
        public string id;
        public float power;
        public float health;
        public float damageDealt;
        public int xp;
    }

    /// <summary>
    /// Plays one round between the two sides and returns whether the first side won.
    /// </summary>
    public static bool PlayRound(Fighter[] _first, Fighter[] _second)
    {
        float first = Strength(_first);
        float second = Strength(_second);
        float total = first + second;
        float firstLoss = total > 0f ? 0.5f * second / total : 0f;
        float secondLoss = total > 0f ? 0.5f * first / total : 0f;
        Share(_first, first, Hit(_second, secondLoss, false));
        Share(_second, second, Hit(_first, firstLoss, false));
        Hit(_first, firstLoss, true);
        Hit(_second, secondLoss, true);
        return first > second;
    }

    private static float Strength(Fighter[] _side)
    {
        float strength = 0f;
        foreach (Fighter fighter in _side)
        {
            strength += fighter.power * fighter.health;
        }
        return strength;
    }

    /// <summary>
    /// The health that _loss takes off the side in all; with _apply it is taken off.
    /// </summary>
    private static float Hit(Fighter[] _side, float _loss, bool _apply)
    {
        float taken = 0f;
        foreach (Fighter fighter in _side)
        {
            float loss = fighter.health < _loss ? fighter.health : _loss;
            taken += loss;
            if (_apply)
            {
                fighter.health -= loss;
            }
        }
        return taken;
    }

    /// <summary>
    /// Shares _dealt out by power x health at the start of the round.
    /// </summary>
    private static void Share(Fighter[] _side, float _strength, float _dealt)
    {
        foreach (Fighter fighter in _side)
        {
            fighter.damageDealt = _strength > 0f ? _dealt * fighter.power * fighter.health / _strength : 0f;
            fighter.xp = (int)System.Math.Round(fighter.damageDealt * 100f);
        }
    }
}
