/*
 * Base for UI windows that keeps a static stack of the full-screen windows shown. Opening one
 * hides the previous top, and closing the top pops it and reopens the one beneath. Pop-up windows
 * and windows with a parent stay off the stack, and a child closes when its parent raises OnClose.
 * Stack work happens in OnEnable and OnDisable, so Open and Close act by activating and
 * deactivating the GameObject. The hidden flag tells OnDisable whether a deactivation is a hide or
 * a real close.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public abstract class FENLAREXWindow : MonoBehaviour {
	public static event Action OnWindowsOpen;
	public static event Action OnWindowsClose;
	public delegate void OnCloseHandler();
	public event OnCloseHandler OnClose;

	public GameObject background;
	public RebornButton closeButton;
	public bool IsOpened { get; protected set; }
	[HideInInspector]
	public FENLAREXWindow parentWindow;
	public bool IsClosing { get; protected set; }
	public bool popUpWindow;

	protected bool closeIfBackgroundIsClicked = true;

	protected GameObject instancedBackground;
	private static Stack<FENLAREXWindow> openedWindowsStack = null;
	protected bool hidden = false;
	public static bool closingAll = false;

	/// <summary>
	/// The background is added as the last child, and moving the first child to the end
	/// childCount-1 times brings it to the front so it is drawn behind the rest. For example, A B C
	/// BG becomes B C BG A, then C BG A B, then BG A B C.
	/// </summary>
	protected virtual void Awake(){
		gameObject.SetActive(false);


		if(background != null)
		{
			instancedBackground = Instantiate(background);
			instancedBackground.GetComponent<RebornButton>().OnClickEvent += HandleBackgroundClicked;

			instancedBackground.transform.SetParent(this.transform, false);
			instancedBackground.transform.position += Vector3.forward * 1100;

			for (int i = 0; i < this.transform.childCount-1; i++) {
				Transform firstChild = this.transform.GetChild(0);
				firstChild.SetParent(null,false);
				firstChild.SetParent(this.transform,false);
			}
		}
	}

	/// <summary>
	/// For a non-pop-up window whose background has a RenderTextureBackground, the texture of the
	/// window now on top of the stack goes to WindowOpened. In that case the window is activated
	/// only if it is not mid-close.
	/// </summary>
	public virtual void Open () {
		if(openedWindowsStack == null)
		{
			openedWindowsStack = new Stack<FENLAREXWindow>();
		}

		if(instancedBackground != null && !popUpWindow)
		{
 			RenderTextureBackground rtb = instancedBackground.GetComponent<RenderTextureBackground>();
			if(rtb != null)
			{
				Texture oldTexture = null;
				if(openedWindowsStack.Count > 0)
				{
					FENLAREXWindow lastWindow = openedWindowsStack.Peek();
					if(lastWindow.instancedBackground != null)
					{
						RenderTextureBackground rtbLast = lastWindow.instancedBackground.GetComponent<RenderTextureBackground>();
						if(rtbLast != null)
						{
							oldTexture = rtbLast.imageRT.texture;
						}
					}
				}
				if(OnWindowsOpen != null)
					OnWindowsOpen();
				
				if(!IsClosing) {
						gameObject.SetActive(true);
				}

				rtb.WindowOpened(oldTexture);
			}
			else
			{
				if(OnWindowsOpen != null)
					OnWindowsOpen();
				gameObject.SetActive(true);
			}
		}
		else
		{
			if(OnWindowsOpen != null)
				OnWindowsOpen();

			gameObject.SetActive(true);
		}
	}

	protected virtual void OpenFromStack()
	{
		Open();
	}

	/// <summary>
	/// hidden is cleared first so the OnDisable run by deactivation pops this window off the stack.
	/// OnWindowsClose and then OnClose fire before deactivation, which closes child windows.
	/// </summary>
	public virtual void Close(bool _withAnimation = true) {
		hidden = false;
		IsClosing = true;
		if(OnWindowsClose != null)
			OnWindowsClose();

		if(OnClose != null)
		OnClose();

		if( _withAnimation )
		{
			CloseTweenFinished();
		}
		else
		{
			CloseTweenFinished();	
		}
	}

	/// <summary>
	/// Peeks at the stack once per window counted at the start, while closingAll stops each pop
	/// from reopening the window beneath.
	/// </summary>
	public static void CloseAll(FENLAREXWindow _exceptThisOne = null) 
	{
		bool firstTime = true;
		closingAll = true;

		int size = (openedWindowsStack == null) ?  0 : openedWindowsStack.Count ;

		for(int i = 0; i < size ; i++) {

			FENLAREXWindow topWindow = openedWindowsStack.Peek();

			if( topWindow == null )
			{
				Fabric.Crashlytics.Crashlytics.RecordCustomException( "NUll FENLAREXWindow CloseAll() window = null" , "This is protectet but should not happen", "no stack trace. Custom");
			}

			if( topWindow != null && topWindow == _exceptThisOne ) {
				// The kept window goes to the bottom of the stack, so the hidden ones it covered
				// close next, each through the branch that pops it.
				openedWindowsStack = new Stack<FENLAREXWindow>(new FENLAREXWindow[] { topWindow }.Concat(openedWindowsStack.Skip(1).Reverse()));
				firstTime = false;
				continue;
			}

			if( topWindow == null || topWindow == _exceptThisOne || topWindow.IsClosing ) {
				continue;
			}

			// The first window closed is the shown top one. The rest were hidden and are already
			// inactive, so deactivating them runs no OnDisable; IsOpened is set back and OnDisable
			// called directly so each still leaves the stack.
			if(firstTime) {
				firstTime = false;
				topWindow.Close(true);
			} else {
				topWindow.Close(false);
				topWindow.IsOpened = true;
				topWindow.OnDisable();
			}
		}
		closingAll = false;

		// A kept window that was covered is shown again.
		if( _exceptThisOne != null && _exceptThisOne.hidden ) {
			_exceptThisOne.OpenFromStack();
		}
	}

	/// <summary>
	/// Deactivates without leaving the stack, because hidden makes OnDisable skip the pop.
	/// </summary>
	private void Hide()
	{
		hidden = true;
		CloseTweenFinished();
	}

	private void CloseTweenFinished()
	{
		gameObject.SetActive(false);
		IsClosing = false;
	}

	/// <summary>
	/// IsOpened guards against subscribing twice.
	/// </summary>
	protected virtual void OnEnable()
	{
		if(!IsOpened)
		{
			IsOpened = true;
			if(parentWindow != null)
			{
				parentWindow.OnClose += HandleParentOnClose;
			}

			if(closeButton != null)
			{
				closeButton.OnClickEvent += CloseHandler;
			}

			// A window reopened from the stack still has hidden set, so it is not pushed a second
			// time. The camera is switched off when a window opens over an empty stack.
			if(!hidden && parentWindow == null)
			{
				// handling camera
				if(openedWindowsStack.Count == 0) {
					CameraBehaviour cameraBehaviour = CameraBehaviour.Instance;
					if(cameraBehaviour != null) {
						cameraBehaviour.ToggleCamera(false);
					}
				}
				if( !popUpWindow ) {
					if(openedWindowsStack.Count > 0) {
						openedWindowsStack.Peek().Hide();
					}

					openedWindowsStack.Push(this);
				}
			}
		}
	}

	private void HandleBackgroundClicked(GameObject _source) {
		if (closeIfBackgroundIsClicked) {
			CloseAll ();
		}
	}

	private void CloseHandler(GameObject _source){
		Close(true);
	}

	protected virtual void OnDisable()
	{
		if(IsOpened)
		{
			IsOpened = false;

			if(parentWindow != null)
			{
				parentWindow.OnClose -= HandleParentOnClose;
			}

			if(closeButton != null)
			{
				closeButton.OnClickEvent -= CloseHandler;
			}

			if(!hidden && parentWindow == null)
			{
				if (openedWindowsStack == null) {
					Fabric.Crashlytics.Crashlytics.RecordCustomException( "NUll FENLAREXWindow OnDisable() openedWindowsStack = null" , "This is protectet but should not happen", "no stack trace. Custom");
					return;
				}

				// handling camera
				if(openedWindowsStack.Count == (popUpWindow ? 0 : 1)) {
					CameraBehaviour cameraBehaviour = CameraBehaviour.Instance;
					if(cameraBehaviour != null) {
						cameraBehaviour.ToggleCamera(true);
					}
				}
				if( !popUpWindow ) {
					FENLAREXWindow peekWindow = openedWindowsStack.Pop();

					if( peekWindow == null ) {
						Fabric.Crashlytics.Crashlytics.RecordCustomException( "NUll FENLAREXWindow OnDisable() . peekWindow = null " , "This is protectet but should not happen", "no stack trace. Custom");
						return;
					}

					// When the stack empties, the popped window's background render texture is
					// disabled; otherwise the new top reopens unless CloseAll is running.
					if(openedWindowsStack.Count > 0) {
						if(!closingAll) {
							openedWindowsStack.Peek().OpenFromStack();
						}
					} else {
						if(peekWindow.instancedBackground != null)
						{
							RenderTextureBackground rtb = peekWindow.instancedBackground.GetComponent<RenderTextureBackground>();
							if(rtb != null)
							{
								rtb.DisableRenderTexture();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts stacked windows only; pop-ups and child windows are never pushed.
	/// </summary>
	public static int GetOpenedWindows() {
		int amountOfOpenedWindows = 0;
		if (openedWindowsStack == null) {
			amountOfOpenedWindows = 0;
		} else {
			amountOfOpenedWindows = openedWindowsStack.Count;
		}
		return amountOfOpenedWindows;
	}

	public static FENLAREXWindow GetCurrentOpenedWindow() {
		FENLAREXWindow res = null;
		if (openedWindowsStack != null && openedWindowsStack.Count > 0)	{
			res = openedWindowsStack.Peek();
		}
		return res;
	}

	private void HandleParentOnClose()
	{
		Close(false);
	}

	public void ToggleCloseIfBackgroundClicked(bool _toggle) {
		closeIfBackgroundIsClicked = _toggle;
	}

	/// <summary>
	/// Empties the stack without closing or deactivating any window.
	/// </summary>
	public static void Reset()
	{
		if(openedWindowsStack != null)
		{
			openedWindowsStack.Clear();
		}
		closingAll = false;
	}
}
