/*
 * Tabbed grid window in which each button selects a category, while subclasses fill and clear the
 * grid through LoadGrid and CleanGrid. Selecting a tab clears the grid and loads that category. It
 * also tints the chosen button, makes it non-interactive and restores the previous one. With no
 * buttons, the category index goes straight to LoadGrid.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public abstract class FENLAREXGridWindow : FENLAREXWindow
{
    public RebornButton[] buttons;
    public Color colorForSelectedButtons;
    public Transform gridTransform;

    private RebornButton activeButton;
    /// <summary>
    /// Remembered so that ReloadGrid reloads the current tab.
    /// </summary>
    private int lastButtonIndex = 0;

    protected override void Awake()
    {
        base.Awake();
        if (buttons.Length > 0)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].OnClickEvent += ButtonClickedHandler;
                buttons[i].GetComponent<Image>().color = Color.white;
            }
        }
    }

    public override void Open()
    {
        base.Open();

        if (buttons.Length > 0)
        {
            // This overload always starts on the first tab.
            ButtonClickedHandler(GetButton(0).gameObject);
        }
        else
        {
            LoadGrid(0);
        }
    }

    /// <summary>
    /// When buttons exist, _category must be a valid index into buttons.
    /// </summary>
    public virtual void Open(int _category)
    {
        base.Open();
        if (buttons.Length > 0)
        {
            ButtonClickedHandler(GetButton(_category).gameObject);
        }
        else
        {
            LoadGrid(_category);
        }
    }

    /// <summary>
    /// The grid is cleared after the base close, and the next Open loads it again.
    /// </summary>
    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        CleanGrid();
    }

    public void ButtonClickedHandler(GameObject _gameObject)
    {
        // The clicked button is found by reference among buttons.
        lastButtonIndex = GetButtonIndex(_gameObject);

        if (activeButton != null)
        {
            activeButton.GetComponent<Image>().color = Color.white;
            activeButton.interactable = true;
        }
        activeButton = GetButton(lastButtonIndex);
        CleanGrid();

        LoadGrid(lastButtonIndex);
        activeButton.GetComponent<Image>().color = colorForSelectedButtons;
        // The selected tab is made non-interactive, so clicking it again cannot reload the grid.
        activeButton.interactable = false;
    }

    public int GetButtonIndex(GameObject _gameObject)
    {
        int index = 0;
        var button = _gameObject.GetComponent<RebornButton>();
        foreach (RebornButton b in buttons)
        {
            if (b == button)
            {
                break;
            }
            else
            {
                index++;
            }
        }
        return index;
    }

    public RebornButton GetButton(int _index)
    {
        return buttons[_index];
    }

    public abstract void LoadGrid(int _category);
    public abstract void CleanGrid();

    public void ReloadGrid()
    {
        this.CleanGrid();
        this.LoadGrid(lastButtonIndex);
    }
}
