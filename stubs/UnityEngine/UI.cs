// Stand-in for the Unity engine's UI (not Unity itself): the graphics and buttons that the game's scripts use.
using UnityEngine;

namespace UnityEngine
{
    // The colour a graphic shows while it cross-fades.
    public class CanvasRenderer
    {
        internal Color from = Color.white;
        internal Color to = Color.white;
        internal float start;
        internal float duration;
        internal bool unscaled;

        public Color GetColor()
        {
            float now = unscaled ? Time.unscaledTime : Time.time;
            return Color.Lerp(from, to, duration <= 0f ? 1f : (now - start) / duration);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Material material = new Material();
        public CanvasRenderer canvasRenderer = new CanvasRenderer();

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            Color shown = canvasRenderer.GetColor();
            if (!useAlpha)
                targetColor.a = shown.a;
            canvasRenderer = new CanvasRenderer { from = shown, to = targetColor, duration = duration, unscaled = ignoreTimeScale,
                start = ignoreTimeScale ? Time.unscaledTime : Time.time };
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    /// <summary>
    /// This stub's Button is empty and has no onClick event. Unity's Button raises onClick when
    /// clicked.
    /// </summary>
    public class Button : MonoBehaviour
    {
    }
}
