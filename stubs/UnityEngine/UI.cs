// A plain stand-in for the Unity engine's UI, TextMeshPro and pointer events, not the engine
// itself: nothing is drawn; each element keeps the values it is given for the host to print.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        [SerializeField] private float fill;

        /// <summary>Kept within 0 to 1.</summary>
        public float value { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;

        /// <summary>The Image on the button's own object.</summary>
        public Image image { get { return GetComponent<Image>(); } }
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public const float CharacterWidth = 10f;
        public const float LineHeight = 20f;

        public string text;

        /// <summary>The size the text needs: its longest line by its line count, rich-text tags left out.</summary>
        public Vector2 GetPreferredValues()
        {
            string[] lines = Regex.Replace(text ?? string.Empty, "<[^>]*>", string.Empty).Split('\n');
            return new Vector2(lines.Max(l => l.Length) * CharacterWidth, lines.Length * LineHeight);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
