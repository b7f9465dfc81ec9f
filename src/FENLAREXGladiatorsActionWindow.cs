using System;
using System.Collections.Generic;
using Reborn.TaskManaging;

/// <summary>
/// A building's window that lists the gladiators, one row each, for the building's action (heal,
/// train) or the roster. The rows follow the tasks while it is open; they are rebuilt each time it
/// opens, also when it shows again from under another window.
/// </summary>
public abstract class FENLAREXGladiatorsActionWindow : FENLAREXWindow
{
    public enum SORTING
    {
        HEALTH,
        POWER
    }

    /// <summary>
    /// The template of the rows that pad the list up to minSlots.
    /// </summary>
    public FENLAREXEmptySlot emptyInfo;
    public int minSlots;

    protected Building myBuilding;
    protected List<FENLAREXSlotUI> gladiatorListInfo = new List<FENLAREXSlotUI>();

    private CityFighter highlightFighter;
    private string fromWhere;

    /// <summary>
    /// Opens the window of _building; _highlighFighter is the one the player came for, and
    /// _fromWhere what opened it.
    /// </summary>
    public virtual void Open(Building _building, CityFighter _highlighFighter, string _fromWhere)
    {
        myBuilding = _building;
        highlightFighter = _highlighFighter;
        fromWhere = _fromWhere;
        Open();
    }

    protected override void OpenFromStack()
    {
        Open(myBuilding, highlightFighter, fromWhere);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleOnTaskChanged;
        TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskChanged;
        TaskManager<TaskTypes>.Instance.OnTaskCancel += HandleOnTaskChanged;
    }

    /// <summary>
    /// The rows are destroyed, so the next Open builds them afresh.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleOnTaskChanged;
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskChanged;
            TaskManager<TaskTypes>.Instance.OnTaskCancel -= HandleOnTaskChanged;
        }
        foreach (FENLAREXSlotUI row in gladiatorListInfo)
        {
            Destroy(row.gameObject);
        }
        gladiatorListInfo.Clear();
    }

    private void HandleOnTaskChanged(Task<TaskTypes> _task)
    {
        TaskStatusChanged();
    }

    /// <summary>
    /// A task started or ended: every gladiator row shows its new state.
    /// </summary>
    public virtual void TaskStatusChanged()
    {
        foreach (FENLAREXSlotUI row in gladiatorListInfo)
        {
            FENLAREXGladiatorActionInfo info = row as FENLAREXGladiatorActionInfo;
            if (info != null)
            {
                info.UpdateStatus();
            }
        }
    }

    /// <summary>
    /// The city's gladiators: HEALTH puts the most wounded first, POWER the strongest first.
    /// </summary>
    protected CityFighter[] GetSortedGladiators(SORTING _sorting)
    {
        CityFighter[] fighters = CityManager.Instance.GetAllFighters().ToArray();
        FighterData.FighterDataPowerComparer byPower = new FighterData.FighterDataPowerComparer();
        Array.Sort(fighters, delegate (CityFighter a, CityFighter b)
        {
            return _sorting == SORTING.HEALTH ? a.GetHealthProgress().CompareTo(b.GetHealthProgress()) : byPower.Compare(a.Data, b.Data);
        });
        return fighters;
    }
}
