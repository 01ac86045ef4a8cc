/*
 * Drives a basic UI button. At start it relays the Button's clicks to clickEvent, can add a click
 * sound, writes buttonText into the label, and hides or destroys the ripple container. Pointer
 * enter plays the hover sound, fires hoverEvent and marks the pointer as over the button; pointer
 * exit clears that mark. Pointer down spawns a ripple only while the mark is set, and CreateRipple
 * builds it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;

namespace Michsky.UI.ModernUIPack
{
    [RequireComponent(typeof(Button))]
    public class ButtonManagerBasic : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
    {
        // Resources
        public UnityEvent clickEvent;
        public UnityEvent hoverEvent;
        public AudioClip hoverSound;
        public AudioClip clickSound;
        public Button buttonVar;

        // Content
        public TextMeshProUGUI normalText;

        // Ripple effect
        public GameObject rippleParent;
        public string buttonText = "Button";
        public bool useCustomContent = false;
        public bool enableButtonSounds = false;
        public bool useHoverSound = true;
        public bool useClickSound = true;
        public bool useRipple = true;
        public enum RippleUpdateMode { Normal, UnscaledTime };
        public RippleUpdateMode rippleUpdateMode = RippleUpdateMode.UnscaledTime;
        public Sprite rippleShape;
        [Range(0.1f, 5)] public float speed = 1;
        [Range(0.5f, 25)] public float maxSize = 4;
        public Color startColor = new Color(1, 1, 1, 1);
        public Color transitionColor = new Color(1, 1, 1, 0);
        public bool renderOnTop = false;
        public bool centered = false;
        /// <summary>
        /// Set on pointer enter and cleared on exit. OnPointerDown checks it, so a ripple is
        /// spawned only for a press while the pointer is over this button.
        /// </summary>
        bool isPointerOn;

        public AudioSource soundSource;

        /// <summary>
        /// Listener order matters: the clickEvent relay is added before the click sound, so
        /// clickEvent runs first. Sound flags are read only here, so later changes to
        /// enableButtonSounds or useClickSound do not affect the click sound, while the hover sound
        /// re-checks its flags on every enter. The ripple container starts hidden and is shown by
        /// the first ripple; with useRipple off it is destroyed.
        /// </summary>
        void Start()
        {
            // Sets Button component as default if the component is empty
            if (buttonVar == null) { buttonVar = gameObject.GetComponent<Button>(); }

            // Adds Button component to event trigger
            buttonVar.onClick.AddListener(delegate { clickEvent.Invoke(); });

            // Button sounds
            if (enableButtonSounds)
            {
                if (useClickSound == true) { buttonVar.onClick.AddListener(delegate { soundSource.PlayOneShot(clickSound); }); }
            }

            // Updates the UI - if enabled
            if (useCustomContent == false) { UpdateUI(); }

            // Ripple effect
            if (useRipple == true && rippleParent != null) { rippleParent.SetActive(false); }
            else if (useRipple == false && rippleParent != null) { Destroy(rippleParent); }
        }

        public void UpdateUI()
        {
            // Overwrites the label with buttonText; Start calls this only when useCustomContent is
            // false.
            normalText.text = buttonText;
        }

        public void CreateRipple(Vector2 pos)
        {
            // Does nothing without a ripple container, including after Start destroyed it because
            // useRipple was false, since a destroyed object compares equal to null.
            if (rippleParent != null)
            {
                GameObject rippleObj = new GameObject();
                rippleObj.AddComponent<Image>();
                rippleObj.GetComponent<Image>().sprite = rippleShape;
                rippleObj.name = "Ripple";
                // Activated on every ripple because Start leaves the container hidden.
                rippleParent.SetActive(true);
                rippleObj.transform.SetParent(rippleParent.transform);
                // renderOnTop moves the whole ripple container to the end of its parent's
                // children, so it draws over the button's other children; otherwise it goes first
                // and draws behind them.
                if (renderOnTop == true) { rippleParent.transform.SetAsLastSibling(); }
                else { rippleParent.transform.SetAsFirstSibling(); }

                // Centered ripples sit at the container's local origin; others take pos as a world
                // position.
                if (centered == true) { rippleObj.transform.localPosition = new Vector2(0, 0); }
                else { rippleObj.transform.position = pos; }

                // The new Ripple receives this button's speed, size and colours right after it is
                // added, and rippleUpdateMode maps onto its unscaledTime flag.
                rippleObj.AddComponent<Ripple>();
                Ripple rpl = rippleObj.GetComponent<Ripple>();
                rpl.speed = speed;
                rpl.maxSize = maxSize;
                rpl.startColor = startColor;
                rpl.transitionColor = transitionColor;

                switch (rippleUpdateMode)
                {
                    case RippleUpdateMode.Normal:
                        rpl.unscaledTime = false;
                        break;
                    case RippleUpdateMode.UnscaledTime:
                        rpl.unscaledTime = true;
                        break;
                }
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (useRipple)
            {
                // Uses the current mouse position rather than eventData.position.
                if (isPointerOn == true) { CreateRipple(Input.mousePosition); }
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (enableButtonSounds)
            {
                // The hover sound is skipped for a non-interactable button, but hoverEvent below
                // still fires.
                if (useHoverSound == true && buttonVar.interactable)
                {
                    soundSource.PlayOneShot(hoverSound);
                }
            }

            hoverEvent.Invoke();
            isPointerOn = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            isPointerOn = false;
        }
    }
}
