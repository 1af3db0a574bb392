// Stand-in for the Unity engine: Unity UI, sprites and textures. Nothing is drawn.
using System;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The screen point less the rect's position summed up its parents.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Only the local positions up the parent chain are subtracted and true is always
            // returned; Unity also applies the camera, rotation, scale and pivot, and returns
            // false when the point cannot reach the rect's plane.
            localPoint = screenPoint;
            for (Transform t = rect; t != null; t = t.parent)
            {
                localPoint -= (Vector2)t.localPosition;
            }
            return true;
        }
    }

    public class Texture2D : Object
    {
        private readonly Color32[] pixels;

        public int width { get; }
        public int height { get; }

        /// <summary>
        /// Host-only: a blank, fully transparent texture.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>
        /// Host-only.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        /// <summary>
        /// u and v run 0 to 1 across the texture; the four nearest pixels are blended, clamped at the edges.
        /// </summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f;
            float y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x);
            int y0 = (int)Math.Floor(y);
            float fx = x - x0;
            float fy = y - y0;
            Color bottom = Lerp(Pixel(x0, y0), Pixel(x0 + 1, y0), fx);
            Color top = Lerp(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), fx);
            return Lerp(bottom, top, fy);
        }

        private Color Pixel(int x, int y)
        {
            return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        }

        private static Color Lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// Host-only.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is ignored here; Unity keeps it as the sprite's pivot.
            return new Sprite { texture = texture, rect = rect };
        }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>
    /// A folder of sprites: GetSprite(name) gives the sprite name.png in it, or null.
    /// </summary>
    public class SpriteAtlas : Object
    {
        private readonly string path;

        internal SpriteAtlas(string path)
        {
            this.path = path;
        }

        public Sprite GetSprite(string name)
        {
            return Resources.Load<Sprite>(Path.Combine(path, name));
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void RemoveListener(UnityAction call)
        {
            calls -= call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }

    /// <summary>
    /// Unlike Unity's UnityEvent&lt;T0&gt;, this stub has no Invoke, so listeners added here are
    /// never called.
    /// </summary>
    public class UnityEvent<T0>
    {
        private UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call)
        {
            calls += call;
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            calls -= call;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : MonoBehaviour
    {
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition = 1;
    }
}
