/*
 * Animates a ripple. Each frame it grows by speed times the frame's delta, fades its Image colour
 * from startColor toward transitionColor in step with size over maxSize, and destroys itself once
 * it is full size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Michsky.UI.ModernUIPack
{
    /// <summary>
    /// Grows from nothing to maxSize while its Image fades from startColor to transitionColor,
    /// then destroys its GameObject.
    /// </summary>
    public class Ripple : MonoBehaviour
    {
        public bool unscaledTime = false;
        public float speed;
        public float maxSize;
        public Color startColor;
        public Color transitionColor;
        Image colorImg;

        void Start()
        {
            transform.localScale = new Vector3(0, 0, 0);
            colorImg = GetComponent<Image>();
            colorImg.color = startColor;
        }

        void Update()
        {
            float delta = unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            // Start set the scale to zero, so with speed 1, maxSize 2 and delta 0.5 the size goes
            // 0.5, 1, 1.5, 2. The colour blend is then 0.25, 0.5, 0.75, 1, and the ripple is
            // destroyed on the fourth frame.
            float size = System.Math.Min(transform.localScale.x + speed * delta, maxSize);
            transform.localScale = new Vector3(size, size, size);
            colorImg.color = Color.Lerp(startColor, transitionColor, size / maxSize);

            if (size >= maxSize) { Destroy(gameObject); }
        }
    }
}
