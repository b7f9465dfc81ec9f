using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tooltip button type, not a panel. It adds nothing to FENLAREXTooltipButton.
/// </summary>
public class SubscriptionTooltip : FENLAREXTooltipButton
{
}
