/*
 * Checks ButtonManagerBasic from outside as a user would. One test covers its text, its click and
 * hover events with their sounds, and the ripple it spawns on a press, which grows, fades and is
 * destroyed. The other covers custom content, a non-interactable button and ripples turned off.
 * Pointer events go through helpers that skip a disabled button, and Host.Frames advances 0.25 s a
 * frame.
 */
using System.Collections.Generic;
using Michsky.UI.ModernUIPack;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ButtonTests
{
    // As Unity's event system does, pointer events reach an enabled button only.
    static void Enter(ButtonManagerBasic button) { if (button.enabled) button.OnPointerEnter(new PointerEventData()); }
    static void Down(ButtonManagerBasic button) { if (button.enabled) button.OnPointerDown(new PointerEventData()); }

    [Fact]
    public void ClickHoverAndPressWithARippleThatGrowsFadesAndGoes()
    {
        var button = new GameObject("Button").AddComponent<ButtonManagerBasic>();
        button.normalText = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        button.rippleParent = new GameObject("Ripples");
        button.rippleParent.transform.SetParent(button.transform);
        new GameObject("Label").transform.SetParent(button.transform);
        button.soundSource = button.gameObject.AddComponent<AudioSource>();
        button.enableButtonSounds = true;
        button.hoverSound = Host.Clip("Hover", 1);
        button.clickSound = Host.Clip("Click", 1);
        button.buttonText = "Play";
        Host.Frames(1);
        var events = new List<string>();
        // The listener records how many one-shots have played when the click event fires; "click
        // 0" shows the event runs before the click sound.
        button.clickEvent.AddListener(() => events.Add("click " + button.soundSource.oneShots.Count));
        button.hoverEvent.AddListener(() => events.Add("hover"));
        Assert.Equal("Play", button.normalText.text);

        button.buttonVar.onClick.Invoke();
        Assert.Equal(new[] { "click 0" }, events);
        Assert.Equal(button.clickSound, Assert.Single(button.soundSource.oneShots));

        Down(button);
        // A press before any pointer enter creates no ripple.
        Assert.Equal(0, button.rippleParent.transform.childCount);
        Enter(button);
        Enter(button);
        Assert.Equal(new[] { "click 0", "hover", "hover" }, events);
        // Each enter fires the hover event and plays the hover sound, the third one-shot after the
        // click.
        Assert.Equal(button.hoverSound, button.soundSource.oneShots[2]);

        Input.mousePosition = new Vector3(5, 6, 0);
        Down(button);
        var ripple = button.rippleParent.transform.GetChild(0);
        // The ripple parent is moved ahead of the label added earlier.
        Assert.Equal(0, button.rippleParent.transform.GetSiblingIndex());
        // The ripple is placed at the mouse position set just above.
        Assert.Equal(5f, ripple.position.x);
        Host.Frames(8);
        // After eight frames (2 s) the ripple has doubled in size and is half faded; eight more
        // frames destroy it.
        Assert.Equal(2f, ripple.localScale.x);
        Assert.Equal(0.5f, ripple.GetComponent<UnityEngine.UI.Image>().color.a);
        Host.Frames(8);
        Assert.Equal(0, button.rippleParent.transform.childCount);
        // Unity's equality reports a destroyed object as null.
        Assert.True(ripple == null);
    }

    [Fact]
    public void ButtonKeepsCustomTextSkipsHoverSoundWhenNotInteractableAndDropsTheRippleParentWithRipplesOff()
    {
        var button = new GameObject("Button").AddComponent<ButtonManagerBasic>();
        button.normalText = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        button.normalText.text = "Custom";
        button.useCustomContent = true;
        button.rippleParent = new GameObject("Ripples");
        button.useRipple = false;
        button.enableButtonSounds = true;
        button.soundSource = button.gameObject.AddComponent<AudioSource>();
        Host.Frames(1);

        Assert.Equal("Custom", button.normalText.text);
        // With useRipple off, the ripple parent is destroyed during setup.
        Assert.True(button.rippleParent == null);
        int hovers = 0;
        button.hoverEvent.AddListener(() => hovers++);
        button.buttonVar.interactable = false;
        Enter(button);
        Down(button);
        Enter(button);
        // The hover event still fires on a non-interactable button, but no sound plays.
        Assert.Equal(2, hovers);
        Assert.Empty(button.soundSource.oneShots);
    }
}
