/*
 * Shows exactly one of two objects, toggleOn or toggleOff, and flips between them on each click.
 */
using UnityEngine;

public class CombatToggle : MonoBehaviour
{
	public GameObject toggleOn;

	public GameObject toggleOff;

	private bool isOn;

	/// <summary>
	/// isOn starts false, so this shows the off state unless ToggleOn ran before Start.
	/// </summary>
	private void Start()
	{
		if (isOn)
		{
			ToggleOn();
		}
		else
		{
			ToggleOff();
		}
	}

	public void OnClickToggle(GameObject _source)
	{
		if (isOn)
		{
			ToggleOff();
		}
		else
		{
			ToggleOn();
		}
	}

	public void ToggleOn()
	{
		isOn = true;
		toggleOn.SetActive(value: true);
		toggleOff.SetActive(value: false);
	}

	public void ToggleOff()
	{
		isOn = false;
		toggleOff.SetActive(value: true);
		toggleOn.SetActive(value: false);
	}
}
