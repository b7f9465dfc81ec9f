/*
 * Each public method turns a game event into an event name and a list of values and hands them to
 * Send, which writes them as one space-separated Debug.Log line. Instance is set in Awake, so
 * callers can reach the tracker through it only once this object has woken. Arrays of costs are
 * handled in two ways: RemoveResources writes one line per entry, while the building and gladiator
 * actions fold all their costs into a single value built by Describe.
 */
using UnityEngine;

/// <summary>
/// The game's analytics events. The analytics service is not rebuilt: each event is written as
/// one "[analytics]" log line.
/// </summary>
public class EventTracker : MonoBehaviour
{
    public enum ProcessStatus
    {
        OPEN,
        START
    }

    /// <summary>
    /// Where resources came from or went to.
    /// </summary>
    public enum ResourcesEventsTypes
    {
        City,
        Gladiator,
        Build,
        Sell,
        Merchant,
        SkipBuild,
        SpeedUp
    }

    public static EventTracker Instance;

    void Awake()
    {
        Instance = this;
    }

    public void UIInteraction(string _action, string _target, string _category)
    {
        Send("UIInteraction", _action, _target, _category);
    }

    public void ItemActioned(string _action, string _itemName, string _itemType)
    {
        Send("ItemActioned", _action, _itemName, _itemType);
    }

    public void OpenMerchantWindow()
    {
        Send("OpenMerchantWindow");
    }

    public void OpenMerchantPreviewWindow(string _resource, int _quantity, string _chestKey)
    {
        Send("OpenMerchantPreviewWindow", _resource, _quantity, _chestKey);
    }

    public void AddResource(ResourceTypes _type, int _quantity, ResourcesEventsTypes _eventType, string _context)
    {
        Send("AddResource", _type, _quantity, _eventType, _context);
    }

    public void RemoveResource(ResourceTypes _type, int _quantity, ResourcesEventsTypes _eventType, string _context)
    {
        Send("RemoveResource", _type, _quantity, _eventType, _context);
    }

    public void RemoveResources(FENLAREXResourcesCollection[] _costs, ResourcesEventsTypes _eventType, string _context)
    {
        // Each cost becomes its own RemoveResource line, so an empty array logs nothing.
        for (int i = 0; i < _costs.Length; i++)
        {
            RemoveResource(_costs[i].type, _costs[i].quantity, _eventType, _context);
        }
    }

    /// <summary>
    /// A reward of resources or orbs was granted; _context says where it came from.
    /// </summary>
    public void RegisterResourceFromReward(RewardCollection _reward, string _context)
    {
        // The reward type is logged by its name rather than as the object itself.
        Send("ResourceFromReward", _reward.rewardType.name, _reward.quantity, _context);
    }

    public void AddOrbs(OrbCollection _orbs, ResourcesEventsTypes _eventType, string _context)
    {
        // The orb is logged under the key that OrbManager.GetKey builds from its colour and size.
        Send("AddOrbs", OrbManager.GetKey(_orbs.orbColor, _orbs.orbSize), _orbs.quantity, _eventType, _context);
    }

    public void RemoveResources(OrbCollection[] _orbs, ResourcesEventsTypes _eventType, string _context)
    {
        // This overload shares its name with the cost overload, but it writes each entry as a
        // RemoveOrbs event directly instead of going through RemoveResource.
        for (int i = 0; i < _orbs.Length; i++)
        {
            Send("RemoveOrbs", OrbManager.GetKey(_orbs[i].orbColor, _orbs[i].orbSize), _orbs[i].quantity, _eventType, _context);
        }
    }

    public void BuildingActionDDNA(BuildingData _building, string _action, ProcessStatus _status, float _time)
    {
        Send("BuildingActionDDNA", _building.id, _action, _status, _time);
    }

    public void BuildingActionDDNA(BuildingData _building, string _action, ProcessStatus _status, float _time, int _hardCoins, FENLAREXResourcesCollection[] _costs)
    {
        Send("BuildingActionDDNA", _building.id, _action, _status, _time, _hardCoins, Describe(_costs));
    }

    /// <summary>
    /// A gladiator's heal, training or level-up at a building, opened or started. The two objects
    /// are extra details no caller fills.
    /// </summary>
    public void GladiatorActionDDNA(FighterData _fighter, string _action, ProcessStatus _status, float _time, Building _building, int _hardCoins, object _detail, FENLAREXResourcesCollection[] _costs, object _extra = null)
    {
        // The building is logged by its name, and the costs are logged as one Describe text.
        Send("GladiatorActionDDNA", _fighter.id, _action, _status, _time, _building.name, _hardCoins, Describe(_costs));
    }

    private static string Describe(FENLAREXResourcesCollection[] _costs)
    {
        string text = string.Empty;
        for (int i = 0; i < _costs.Length; i++)
        {
            // Entries are written as type:quantity and separated by commas with no trailing comma,
            // so costs of A×10 and B×5 give "A:10,B:5". An empty array gives an empty string.
            text += (i > 0 ? "," : string.Empty) + _costs[i].type + ":" + _costs[i].quantity;
        }
        return text;
    }

    private void Send(string _eventName, params object[] _values)
    {
        // string.Join calls ToString on each value, so enums print as their member names and null
        // values print as empty text. An event with no values still ends with one trailing space.
        Debug.Log("[analytics] " + _eventName + " " + string.Join(" ", _values));
    }
}
