/*
 * Tests for a gear lever, a seat belt, an on-off switch, a click mask over transparent pixels, an
 * EventSystem checker and a forced reset. Each test builds its GameObjects by hand and sets the
 * script's fields directly. It then drives the script through DragObj pointer handlers, button
 * events or Player.Frame and checks positions, switch states, sprite names or logged text. The two
 * drag tests keep their root inactive until every field is set, and most tests end by destroying
 * what they built.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Object = UnityEngine.Object;

public class ControlTests
{
    /// <summary>
    /// The cast assumes a new GameObject's transform is a RectTransform and would throw
    /// InvalidCastException otherwise.
    /// </summary>
    private static RectTransform Child(GameObject parent, string name, float y = 0)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        RectTransform rect = (RectTransform)child.transform;
        rect.anchoredPosition = new Vector2(0, y);
        return rect;
    }

    /// <summary>
    /// Sends a single drag at screen height y, with no pointer-down first, then lets ten frames
    /// pass before the caller checks.
    /// </summary>
    private static void Drag(RectTransform handle, float y)
    {
        handle.GetComponent<DragObj>().OnDrag(new PointerEventData(null) { position = new Vector2(0, y) });
        Game.Frames(10);
    }

    private static void Release(RectTransform handle)
    {
        handle.GetComponent<DragObj>().OnPointerUp(new PointerEventData(null));
        Game.Frames(10);
    }

    private static HAState Switch(GameObject go)
    {
        go.AddComponent<Image>();
        HAState state = go.AddComponent<HAState>();
        state.stateStringOn = "common_9";
        state.stateStringOff = "common_10";
        return state;
    }

    [Fact]
    public void GearLeverSnapsToTheNearestGear()
    {
        GameObject lever = new GameObject("AT");
        // Kept inactive until AT and both borders are set, so nothing on the lever is enabled
        // while its fields are still empty.
        lever.SetActive(false);
        HAState[] states = new[] { "P", "R", "N", "D" }.Select(g => Switch(Child(lever, g).gameObject)).ToArray();
        AT at = lever.AddComponent<AT>();
        at.gear = Child(lever, "gear");
        at.gear.gameObject.AddComponent<DragObj>();
        at.upBorder = new Vector2(0, 300);
        at.downBorder = new Vector2(0, 0);
        lever.SetActive(true);
        Player.Frame();
        Assert.Equal(300, at.gear.anchoredPosition.y);
        Assert.Equal(new[] { true, false, false, false }, states.Select(s => s.isOn));

        Drag(at.gear, 120);
        Assert.Equal(120, at.gear.anchoredPosition.y);
        // The test expects four stops spread evenly from upBorder 300 to downBorder 0, one per
        // gear: P at 300, R at 200, N at 100 and D at 0. A release at 120 is nearest 100, so N is
        // lit.
        Release(at.gear);
        Assert.Equal(100, at.gear.anchoredPosition.y);
        Assert.Equal(AT.Gear.N, at.GetGear());
        Assert.Equal(new[] { false, false, true, false }, states.Select(s => s.isOn));

        // A drag below downBorder is expected to settle at 0, gear D, once released.
        Drag(at.gear, -50);
        Release(at.gear);
        Assert.Equal(AT.Gear.D, at.GetGear());
        Assert.Equal(0, at.gear.anchoredPosition.y);
        Object.DestroyImmediate(lever);
    }

    [Fact]
    public void SeatBeltBucklesAtTheTailEndAndSpringsBackShortOfIt()
    {
        Game.Launch();
        GameObject root = new GameObject("LifeBelt");
        root.SetActive(false);
        LifeBelt lifeBelt = root.AddComponent<LifeBelt>();
        lifeBelt.tail = Child(root, "tail");
        // The tail's height of 200 sets how far the head must go: a drag to -120 falls short and
        // springs back on release, while one to -250 stops at -200 and buckles.
        lifeBelt.tail.sizeDelta = new Vector2(20, 200);
        lifeBelt.belt = Child(root, "belt");
        lifeBelt.head = Child(root, "head");
        lifeBelt.head.gameObject.AddComponent<DragObj>();
        root.SetActive(true);

        Drag(lifeBelt.head, -120);
        Assert.Equal(-120, lifeBelt.head.anchoredPosition.y);
        Assert.Equal(120, lifeBelt.belt.sizeDelta.y);
        Release(lifeBelt.head);
        Assert.Equal(0, lifeBelt.head.anchoredPosition.y);
        Assert.Equal(0, lifeBelt.belt.sizeDelta.y);

        Assert.Contains("belt complete", Game.Logs(() => Drag(lifeBelt.head, -250)));
        Assert.Equal(-200, lifeBelt.head.anchoredPosition.y);
        Release(lifeBelt.head);
        // Once buckled, the release leaves head and belt at full length instead of springing back.
        Assert.Equal(-200, lifeBelt.head.anchoredPosition.y);
        Assert.Equal(200, lifeBelt.belt.sizeDelta.y);
        Object.DestroyImmediate(root);
    }

    [Fact]
    public void SwitchFlipsAndShowsThatStatesSprite()
    {
        GameObject go = new GameObject("switch");
        go.AddComponent<Button>();
        HAState state = Switch(go);
        go.GetComponent<Button>().onClick.Invoke();
        Assert.True(state.isOn);
        Assert.Equal("common_9", go.GetComponent<Image>().sprite.name);
        go.GetComponent<Button>().onClick.Invoke();
        Assert.False(state.isOn);
        Assert.Equal("common_10", go.GetComponent<Image>().sprite.name);
        Object.DestroyImmediate(go);
    }

    [Fact]
    public void ClickMaskPassesClicksOverTransparentPixels()
    {
        // The blank texture leaves pixel 0 with zero alpha and pixel 1 is set opaque, so a point
        // left of the image's centre is expected to pass through and one right of it to be taken.
        Texture2D texture = new Texture2D(2, 1);
        texture.SetPixel(1, 0, new Color(1, 1, 1, 1));
        GameObject go = new GameObject("mask");
        Image image = go.AddComponent<Image>();
        image.sprite = Sprite.Create(texture, new Rect(0, 0, 2, 1), new Vector2(0.5f, 0.5f));
        image.rectTransform.sizeDelta = new Vector2(100, 100);
        AlphaButtonClickMask mask = go.AddComponent<AlphaButtonClickMask>();
        // Player.Frame sends Start to the new mask, which has not started yet, before it is
        // queried.
        Player.Frame();
        Assert.False(mask.IsRaycastLocationValid(new Vector2(-25, 0), null));
        Assert.True(mask.IsRaycastLocationValid(new Vector2(25, 0), null));

        GameObject blank = new GameObject("blank");
        blank.AddComponent<Image>().sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        blank.AddComponent<AlphaButtonClickMask>();
        Assert.Contains("This script need an Image with a readbale Texture2D to work.", Game.Logs(Player.Frame));
        Object.DestroyImmediate(go);
        Object.DestroyImmediate(blank);
    }

    [Fact]
    public void EventSystemCheckerAddsAnEventSystemOnlyWhenNoneIsThere()
    {
        // No frame runs, so the EventSystem must already exist once AddComponent returns; the
        // second checker must find it and add none.
        new GameObject("checker").AddComponent<EventSystemChecker>();
        EventSystem eventSystem = Object.FindObjectOfType<EventSystem>();
        Assert.True(eventSystem.GetComponent<StandaloneInputModule>().forceModuleActive);
        new GameObject("checker").AddComponent<EventSystemChecker>();
        Assert.Single(Object.FindObjectsOfType<EventSystem>());
        Object.DestroyImmediate(eventSystem.gameObject);
    }

    [Fact]
    public void ForcedResetReloadsTheFirstScene()
    {
        Game.Launch();
        GameObject sceneObject = new GameObject("thing");
        new GameObject("reset").AddComponent<ForcedReset>();
        Player.Frame();
        Assert.True(sceneObject);
        CrossPlatformInputManager.SetButtonDown("ResetObject");
        // The stubs' SceneManager.LoadScene destroys each root object not kept by
        // DontDestroyOnLoad, so after a reload sceneObject tests false; Script125.Inst and a
        // PanelMenu must still be found.
        Player.Frame();
        Assert.False(sceneObject);
        Assert.True(Script125.Inst);
        Assert.NotNull(Object.FindObjectOfType<PanelMenu>());
    }
}
