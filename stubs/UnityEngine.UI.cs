// Stand-in for Unity's UI components (namespace UnityEngine.UI): the fields that the game's
// scripts read and write. Nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        float fill = 1f;

        /// <summary>
        /// Kept within 0..1, as Unity does.
        /// </summary>
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }

        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}
