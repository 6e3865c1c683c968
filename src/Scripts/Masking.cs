/*
 * Paints or erases a mask texture with a round brush while the left mouse button is held.
 * StartPainting fetches the mask from PictureComposer's shared instance and turns painting on; it
 * has to come before any painting, because Paint reads that texture. Each frame Update passes the
 * mouse point, in Area's local space, to Paint, which writes the chosen color and flags the
 * composer's mask as dirty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Masking : MonoBehaviour
{
    public RectTransform Area;
    public Slider BrushSize;
    public Toggle EraseToggle;

    bool isPainting;
    Texture2D mask;

    void Update()
    {
        if (isPainting && Input.GetMouseButton(0))
        {
            Paint(Area.InverseTransformPoint(Input.mousePosition));
        }
    }

    public void Init()
    {
        Stop();
        BrushSize.minValue = 0.01f;
        BrushSize.maxValue = 0.2f;
        BrushSize.value = 0.05f;
        EraseToggle.isOn = false;
    }

    public void Stop()
    {
        isPainting = false;
    }

    public void StartPainting()
    {
        mask = PictureComposer.Instance.GetActualMask();
        isPainting = true;
    }

    // A round brush, its radius a part of the photo's width, paints the mask or erases it
    void Paint(Vector3 point)
    {
        // For example, with Area 400 wide, point.x at -100 and a mask 1000 wide, this gives (-0.25
        // + 0.5) * 1000 = 250, so Area's center maps to the mask's center.
        float x = (point.x / Area.sizeDelta.x + 0.5f) * mask.width;
        float y = (point.y / Area.sizeDelta.y + 0.5f) * mask.height;
        float radius = BrushSize.value * mask.width;
        Color32 color = EraseToggle.isOn ? PictureComposer.Instance.clearColor : PictureComposer.Instance.maskColor;
        Color32[] pixels = mask.GetPixels32();
        bool painted = false;
        for (int j = Mathf.Max(0, Mathf.FloorToInt(y - radius)); j < Mathf.Min(mask.height, Mathf.CeilToInt(y + radius)); j++)
        {
            for (int i = Mathf.Max(0, Mathf.FloorToInt(x - radius)); i < Mathf.Min(mask.width, Mathf.CeilToInt(x + radius)); i++)
            {
                if ((i + 0.5f - x) * (i + 0.5f - x) + (j + 0.5f - y) * (j + 0.5f - y) <= radius * radius)
                {
                    pixels[j * mask.width + i] = color;
                    painted = true;
                }
            }
        }
        if (painted)
        {
            mask.SetPixels32(pixels);
            mask.Apply();
            PictureComposer.Instance.maskIsDirty = true;
        }
    }
}
