using System;
using System.Collections.Generic;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that costs several resources and some time: it shows its label, the time and one line
/// per cost ("Gold 300"), red when the player has less. A tap reports whether every cost is there.
/// </summary>
public class FENLAREXMultiResourceButton : MonoBehaviour
{
    public RebornButton button;
    public Text label;
    public Text timeText;
    /// <summary>
    /// Cloned for each cost, then hidden.
    /// </summary>
    public Text costTemplate;
    public Color noMoneyColor = Color.red;

    public FENLAREXResourcesCollection[] Costs { get; private set; }
    public List<Task<TaskTypes>> ActiveTasks { get; private set; }

    private Action<bool> onClick;
    private bool enoughResources;
    private List<Text> costLines = new List<Text>();

    void Awake()
    {
        button.OnClickEvent += HandleOnClick;
    }

    public void Initialize(FENLAREXResourcesCollection[] _costs, float _seconds, Action<bool> _onClick, string _labelKey, List<Task<TaskTypes>> _activeTasks)
    {
        Costs = _costs;
        ActiveTasks = _activeTasks;
        onClick = _onClick;
        label.text = RebornLocalization.Get(_labelKey);
        timeText.text = Task<TaskTypes>.GetFormatedDate(_seconds);
        enoughResources = true;
        // A button shown again drops the cost lines of its last showing.
        foreach (Text line in costLines)
        {
            Destroy(line.gameObject);
        }
        costLines.Clear();
        costTemplate.gameObject.SetActive(true);
        foreach (FENLAREXResourcesCollection cost in _costs)
        {
            bool enough = FENLAREXResourcesManager.Instance.GetResource(cost.type) >= cost.quantity;
            Text costText = Instantiate(costTemplate);
            costText.transform.SetParent(costTemplate.transform.parent, false);
            costText.text = RebornLocalization.Get("_" + cost.type) + " " + cost.quantity;
            costText.color = enough ? costTemplate.color : noMoneyColor;
            costLines.Add(costText);
            enoughResources &= enough;
        }
        costTemplate.gameObject.SetActive(false);
    }

    /// <summary>
    /// The button of an action that costs nothing.
    /// </summary>
    public void InitializeAsFree(Action<bool> _onClick, string _labelKey)
    {
        Initialize(new FENLAREXResourcesCollection[0], 0f, _onClick, _labelKey, null);
    }

    private void HandleOnClick(GameObject _source)
    {
        onClick(enoughResources);
    }
}
