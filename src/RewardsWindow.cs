using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a bundle of rewards (a chest just bought, a pending reward, a gift) with its message, and
/// claims them all on a tap when they all fit. Closed unclaimed, a bundle not yet pending is kept
/// in the pending rewards.
/// </summary>
public class RewardsWindow : FENLAREXWindow
{
    public Text message;
    /// <summary>
    /// Cloned for each reward, then hidden.
    /// </summary>
    public Text rewardTemplate;
    public RebornButton claimButton;

    private RewardsRegistry reward;
    private bool claimed;
    private List<GameObject> rows = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();
        claimButton.OnClickEvent += OnClaimClicked;
    }

    /// <summary>
    /// _chestModelPath is the chest the rewards came out of.
    /// </summary>
    public void Open(RewardsRegistry _reward, string _chestModelPath)
    {
        base.Open();
        reward = _reward;
        claimed = false;
        message.text = string.IsNullOrEmpty(_reward.msg) ? RebornLocalization.Get("REWARDS_TITLE") : RebornLocalization.Get(_reward.msg);
        rewardTemplate.gameObject.SetActive(true);
        foreach (RewardCollection collection in _reward.GetAllRewardsInOrder())
        {
            Text row = Instantiate(rewardTemplate);
            row.transform.SetParent(rewardTemplate.transform.parent, false);
            row.text = string.Format("x{0} {1}", collection.quantity, Path.GetFileName(collection.rewardType.GetResourcesPath()));
            rows.Add(row.gameObject);
        }
        rewardTemplate.gameObject.SetActive(false);
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        foreach (GameObject row in rows)
        {
            Destroy(row);
        }
        rows.Clear();
        if (!claimed && string.IsNullOrEmpty(reward.Id))
        {
            reward.StoreInPendingRewards();
        }
    }

    /// <summary>
    /// Shows the first reason a reward does not fit, or claims them all and closes.
    /// </summary>
    private void OnClaimClicked(GameObject _source)
    {
        string[] errors = reward.CheckApplyRewardErrors();
        if (errors != null)
        {
            ErrorMessageManager.Instance.ShowError(errors[0], true);
            return;
        }
        reward.TryToClaimAllRewards("Rewards_Window");
        claimed = true;
        GameFSM.gameData.RemovePendingReward(reward);
        Close(true);
    }
}
