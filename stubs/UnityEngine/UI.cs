// Stands in for the Unity engine's UI: plain components holding the values the game sets; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Text : Graphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public sealed class Image : Graphic
    {
        public float fillAmount = 1;
        public Material material = new Material();
    }

    public sealed class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        internal override Component Copy(GameObject owner)
        {
            var b = (Button)base.Copy(owner);
            // The copy starts with an empty onClick here, while Unity's Instantiate keeps
            // listeners saved in the prefab and drops only those added at runtime.
            b.onClick = new UnityEvent();
            return b;
        }
    }

    public sealed class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }

    public sealed class GridLayoutGroup : Behaviour
    {
    }
}
