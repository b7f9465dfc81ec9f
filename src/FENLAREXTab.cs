/*
 * Tab graphic that shows its on or off object and leaves its button clickable only while the tab
 * is off.
 */
using UnityEngine;

public class FENLAREXTab : MonoBehaviour {
	[SerializeField]
	private GameObject onTab;
	[SerializeField]
	private GameObject offTab;
	public RebornButton btn;

	public bool toggle {
		get {
			return onTab.activeInHierarchy;
		}
		set {
			btn.Button.interactable = !value;
			onTab.SetActive(value);
			offTab.SetActive(!value);
		}
	}

}
