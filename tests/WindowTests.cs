/*
 * Exercises FENLAREXWindow's static window stack, tabbed windows, RebornButton events and the city
 * camera. Windows are built under one canvas the way the host builds them: created inactive, given
 * the shared background and a close button, then activated. The constructor resets the static
 * stack and registers the background under a resource path, so each test starts with no open
 * windows. Taps go through EventSystem.Click by path under the canvas, followed by one frame. The
 * tests then check which objects are active, what the stack reports, and whether arrow keys still
 * move the camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The window stack, tabs, buttons and the city camera, on a small UI built in
/// code the way the host builds it: objects inactive, wired, then activated.
/// </summary>
public class WindowTests : GameTest
{
    /// <summary>
    /// Adds nothing, so the tests see only the base window behaviour.
    /// </summary>
    public class PlainWindow : FENLAREXWindow
    {
    }

    private readonly GameObject canvas;
    private readonly GameObject background;

    public WindowTests()
    {
        // The window stack is static and would otherwise carry open windows over from the previous
        // test.
        FENLAREXWindow.Reset();
        Scene.CreateSoundManager();
        canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        background = new GameObject("Background");
        background.AddComponent<RebornButton>();
        // Windows create their background from this registered object; the clone is found later as
        // "Background(Clone)" under the open window.
        Resources.Register("UI/WindowBackground", background);
    }

    private T BuildWindow<T>(string _name) where T : FENLAREXWindow
    {
        GameObject go = UIBuilder.UI(_name, canvas);
        // The object is made inactive before AddComponent, so the component's activation callbacks
        // run only after background and closeButton are set.
        go.SetActive(false);
        T window = go.AddComponent<T>();
        window.background = background;
        window.closeButton = UIBuilder.Button("CloseButton", go);
        return window;
    }

    private static void Tap(string _path)
    {
        // Click reports whether the tap hit something; the message names the path, so a failed
        // lookup is easy to spot.
        Assert.True(EventSystem.Click(GameObject.Find("Canvas/" + _path)), "tap " + _path);
        // One frame lets the tap's effects settle before the next assertion.
        Engine.Frame(0.1f);
    }

    [Fact]
    public void OpeningAWindowHidesTheOneBelowAndClosingShowsItAgain()
    {
        PlainWindow first = BuildWindow<PlainWindow>("First");
        PlainWindow second = BuildWindow<PlainWindow>("Second");
        first.gameObject.SetActive(true);
        second.gameObject.SetActive(true);
        // Activating a built window does not show it; it stays hidden until Open is called.
        Assert.False(first.gameObject.activeSelf);

        first.Open();
        second.Open();
        // Opening the second window hides the one beneath and makes the second the top of the
        // stack.
        Assert.False(first.gameObject.activeSelf);
        Assert.Same(second, FENLAREXWindow.GetCurrentOpenedWindow());

        // Closing by tap pops the stack and shows the window below again.
        Tap("Second/CloseButton");
        Assert.True(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);
        Assert.Same(first, FENLAREXWindow.GetCurrentOpenedWindow());
    }

    [Fact]
    public void ABackgroundTapClosesEveryWindow()
    {
        PlainWindow first = BuildWindow<PlainWindow>("First");
        PlainWindow second = BuildWindow<PlainWindow>("Second");
        first.gameObject.SetActive(true);
        second.gameObject.SetActive(true);
        first.Open();
        second.Open();

        // The background clone sits under the top window; tapping it closes both windows and
        // empties the stack.
        Tap("Second/Background(Clone)");
        Assert.False(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);
        Assert.Equal(0, FENLAREXWindow.GetOpenedWindows());
    }

    [Fact]
    public void CloseAllSparesTheWindowItIsGivenAndShowsItAgain()
    {
        PlainWindow first = BuildWindow<PlainWindow>("First");
        PlainWindow second = BuildWindow<PlainWindow>("Second");
        PlainWindow third = BuildWindow<PlainWindow>("Third");
        foreach (PlainWindow window in new PlainWindow[] { first, second, third })
        {
            window.gameObject.SetActive(true);
            window.Open();
        }

        // CloseAll closes every window except the one passed in, which stays visible as the only
        // entry.
        FENLAREXWindow.CloseAll(third);
        Assert.False(first.gameObject.activeSelf);
        Assert.True(third.gameObject.activeSelf);
        Assert.Equal(1, FENLAREXWindow.GetOpenedWindows());

        // Opening first above third and closing all again must leave third both visible and
        // current.
        first.Open();
        FENLAREXWindow.CloseAll(third);
        Assert.False(first.gameObject.activeSelf);
        Assert.True(third.gameObject.activeSelf);
        Assert.Same(third, FENLAREXWindow.GetCurrentOpenedWindow());
        Assert.Equal(1, FENLAREXWindow.GetOpenedWindows());
    }

    [Fact]
    public void TabsSwitchTheContainedWindow()
    {
        FENLAREXTabWindow window = BuildWindow<FENLAREXTabWindow>("Tabs");
        window.colorForSelectedButtons = Color.yellow;
        // Two tab buttons and two page slots; each page is registered as a resource at UI/Page0
        // and UI/Page1.
        window.buttons = new RebornButton[] { UIBuilder.Button("Tab0", window.gameObject), UIBuilder.Button("Tab1", window.gameObject) };
        window.windows = new FENLAREXContainedWindow[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject page = new GameObject("Page" + i);
            // Pages are inactive templates; the window shows clones of them under itself.
            page.SetActive(false);
            UIBuilder.UI("Text", page).AddComponent<Text>().text = "page " + i;
            window.windows[i] = page.AddComponent<FENLAREXContainedWindow>();
            Resources.Register("UI/Page" + i, page);
        }
        window.gameObject.SetActive(true);

        window.Open();
        Assert.True(GameObject.Find("Canvas/Tabs/Page0(Clone)") != null);
        // The selected tab's button is not interactable.
        Assert.False(window.buttons[0].interactable);

        Tap("Tabs/Tab1");
        // Switching tabs destroys the previous page clone rather than hiding it, then creates the
        // new page's clone.
        Assert.Null(GameObject.Find("Canvas/Tabs/Page0(Clone)"));
        Assert.True(GameObject.Find("Canvas/Tabs/Page1(Clone)") != null);
        // The newly selected button takes colorForSelectedButtons, and the old one becomes
        // interactable again.
        Assert.Equal(Color.yellow, window.buttons[1].GetComponent<Image>().color);
        Assert.True(window.buttons[0].interactable);

        Tap("Tabs/CloseButton");
        Assert.False(window.windows[1].gameObject.activeSelf);
    }

    [Fact]
    public void AButtonTapRaisesItsEventWithASoundUnlessNotInteractable()
    {
        RebornButton button = UIBuilder.Button("Button", canvas);
        List<GameObject> clicks = new List<GameObject>();
        List<bool> presses = new List<bool>();
        button.OnClickEvent += clicks.Add;
        // The press event fires with true on pointer down and false on pointer up, in that order.
        button.OnPointerPressEvent += (_source, _pressed) => presses.Add(_pressed);
        List<string> sounds = new List<string>();
        System.Action<AudioSource> played = (_source) => sounds.Add(_source.clip.name);
        // Played is a static hook; it is removed before the assertions so later tests do not log
        // into this list.
        AudioSource.Played += played;

        Tap("Button");
        Assert.Equal(new List<GameObject> { button.gameObject }, clicks);
        Assert.Equal(new List<bool> { true, false }, presses);
        Assert.Equal(new List<string> { "ButtonClick" }, sounds);

        button.interactable = false;
        // A non-interactable button must raise no click and play no sound.
        EventSystem.Click(button.gameObject);
        AudioSource.Played -= played;
        Assert.Single(clicks);
        Assert.Single(sounds);
    }

    [Fact]
    public void TheCityCameraPansWithKeysOnlyWhileNoWindowIsOpen()
    {
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.transform.rotation = Quaternion.Euler(50f, 0f, 0f);
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<RTSCamera>();
        cameraObject.AddComponent<DynamicRectCameraBounds>();
        CameraBehaviour behaviour = cameraObject.AddComponent<CameraBehaviour>();
        // The camera starts above and behind the origin, tilted down by 50 degrees.
        behaviour.Initialize(new Vector3(0f, 30f, -25f));
        PlainWindow window = BuildWindow<PlainWindow>("Window");
        window.gameObject.SetActive(true);

        Input.PressKey(KeyCode.RightArrow);
        Engine.Frame(0.1f);
        float x = cameraObject.transform.position.x;
        // The right arrow moves the camera toward positive x.
        Assert.True(x > 0f);

        window.Open();
        Input.PressKey(KeyCode.RightArrow);
        Engine.Frame(0.1f);
        // With a window open, the same key leaves the camera where it was.
        Assert.Equal(x, cameraObject.transform.position.x);

        Tap("Window/CloseButton");
        Input.PressKey(KeyCode.RightArrow);
        Engine.Frame(0.1f);
        // Closing the window by tap gives key control back to the camera.
        Assert.True(cameraObject.transform.position.x > x);

        // A pop-up over the bare city holds the camera too, and gives it back as it closes.
        PlainWindow popUp = BuildWindow<PlainWindow>("PopUp");
        popUp.popUpWindow = true;
        popUp.gameObject.SetActive(true);
        popUp.Open();
        x = cameraObject.transform.position.x;
        Input.PressKey(KeyCode.RightArrow);
        Engine.Frame(0.1f);
        Assert.Equal(x, cameraObject.transform.position.x);
        Tap("PopUp/CloseButton");
        Input.PressKey(KeyCode.RightArrow);
        Engine.Frame(0.1f);
        Assert.True(cameraObject.transform.position.x > x);
    }
}
