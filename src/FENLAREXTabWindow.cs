/*
 * Hosts instances of contained windows, one per button, and keeps one open at a time with its
 * button tinted and disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXTabWindow : FENLAREXWindow {

	public FENLAREXContainedWindow[] windows;
	public RebornButton[] buttons;
	public Color colorForSelectedButtons;
	private FENLAREXContainedWindow activeWindow;
	private RebornButton activeButton;

	protected override void Awake(){
		base.Awake();

		// Each prefab entry is replaced by an inactive instance linked to this window through
		// SetparentWindow.
		for(int i = 0; i < windows.Length; i ++)
		{
			windows[i] = Instantiate(windows[i]);
			windows[i].SetparentWindow(this);
			windows[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].OnClickEvent += ButtonClickedHandler;
			buttons [i].GetComponent<Image> ().color = Color.white;
		}
	}

	public override void Open()
	{
		base.Open();
		ButtonClickedHandler (GetButton(0).gameObject);
	}

	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
		activeWindow.Close(_withAnimation);
	}

	/// <summary>
	/// Closes the current window without animation and restores the previous button, then opens the
	/// window with the clicked button's index.
	/// </summary>
	public void ButtonClickedHandler(GameObject _gameObject)
	{
		int index = GetButtonIndex(_gameObject);
		FENLAREXContainedWindow window = GetWindow(index);

		if(activeWindow != null)
		{
			activeWindow.Close(false);
		}

		if (activeButton != null) {
			activeButton.GetComponent<Image> ().color = Color.white;
			activeButton.interactable = true;
		}

		activeWindow = window;
		activeButton = GetButton (index);
		activeWindow.Open();

		activeButton.GetComponent<Image> ().color = colorForSelectedButtons;
		activeButton.interactable = false;
	}

	/// <summary>
	/// Position of the clicked button in buttons; an object matching none of them gives
	/// buttons.Length.
	/// </summary>
	public int GetButtonIndex(GameObject _gameObject)
	{
		int res = 0;
		RebornButton button = _gameObject.GetComponent<RebornButton>();

		foreach(RebornButton b in buttons)
		{
			if(b == button)
			{
				break;
			}
			res ++;
		}

		return res;
	}
	public RebornButton GetButton(int _index)
	{
		return buttons[_index];
	}

	public FENLAREXContainedWindow GetWindow(int _index)
	{
		return windows[_index];
	}
}
