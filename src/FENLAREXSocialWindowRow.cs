/*
 * Opens the configured url when the row's button is clicked, subscribing in Start and
 * unsubscribing in OnDestroy.
 */
using UnityEngine;

public class FENLAREXSocialWindowRow : MonoBehaviour
{
	public RebornButton button;
	public string url;

	public void Start()
	{
		button.OnClickEvent += OnCliCkVisitButton;
	}

	public void OnDestroy()
	{
		button.OnClickEvent -= OnCliCkVisitButton;
	}

	public void OnCliCkVisitButton(GameObject _source)
	{
		Application.OpenURL(url);
	}
}
