using UnityEngine;

/// <summary>
/// The special offers, shown in turn; the game data keeps which one is on and until when.
/// </summary>
public class ShopOffersManager : MonoBehaviour
{
    public static ShopOffersManager Instance;

    public ShopOffer[] offers;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GameFSM.gameData.CheckOffers(TimeManager.Instance.GetServerTime());
    }

    /// <summary>
    /// Rolls an offer's chest now, at the gladiators' loot level, so that a purchase gives what
    /// the offer shows.
    /// </summary>
    public RewardsRegistry CreateReward(ChestReward.ChestRewardInfo _chestReward, string _chestModelPath)
    {
        return new ChestRewardGenerator().GenerateReward(_chestReward, GameFSM.gameData.GetFightersTweakedMetalevel(), _chestModelPath, false);
    }
}
