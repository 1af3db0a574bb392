/*
 * Filters UI raycasts on an Image so that clicks only count on the visibly opaque pixels of its
 * sprite. Start checks that the sprite's texture is readable, which the pixel sampling needs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaButtonClickMask : MonoBehaviour, ICanvasRaycastFilter
{
    protected Image _image;


    /// <summary>
    /// 初始化
    /// </summary>
    public void Start()
    {
        _image = GetComponent<Image>();
        Texture2D tex = _image.sprite.texture;
        bool error = false;
        if (tex != null)
        {
            try
            {
                // Throws UnityException when the texture is not readable; the result is discarded
                // and only the check matters.
                tex.GetPixels32();
            }
            catch (UnityException e)
            {
                Debug.LogError(e.Message);
                error = true;
            }
        }
        else
        {
            error = true;
        }

        if (error)
        {
            Debug.LogError("This script need an Image with a readbale Texture2D to work.");
        }
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.rectTransform, sp, eventCamera, out localPos);
        // Normalizes the hit to 0..1 across the rect, treating the sprite as stretched over it.
        // Example: rect x -100 and width 200 with local x 0 give 0.5; sprite rect x 50 and width
        // 100 give pixel 100; texture width 400 gives u 0.25.
        Vector2 vec2 = new Vector2((localPos.x - _image.rectTransform.rect.x) / _image.rectTransform.rect.width,
            (localPos.y - _image.rectTransform.rect.y) / _image.rectTransform.rect.height);
        Vector2 v = new Vector2(_image.sprite.rect.x + vec2.x * _image.sprite.rect.width,
            _image.sprite.rect.y + vec2.y * _image.sprite.rect.height);
        v.x /= _image.sprite.texture.width;
        v.y /= _image.sprite.texture.height;
        return _image.sprite.texture.GetPixelBilinear(v.x, v.y).a > 0.1f;
    }
}
