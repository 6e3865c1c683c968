/*
 * Manages the share thumbnails and the DIN export. Textures fill the thumbs in turn. The spinner
 * shown while an export runs goes off when the next texture arrives or on Reset.
 */
using System;
using UnityEngine;

public class Sharing : MonoBehaviour
{
    public ExportInfo ExportInfoScript;
    public ExportDIN ExportDINScript;
    public ShareThumb[] Thumbs;
    public GameObject Spinner;

    int added;

    public void Reset()
    {
        for (int i = 0; i < Thumbs.Length; i++)
        {
            if (Thumbs[i].PreviewImage.texture != null)
            {
                Destroy(Thumbs[i].PreviewImage.texture);
            }
            Thumbs[i].Reset();
        }
        added = 0;
        Spinner.SetActive(false);
    }

    public void AddTexture(Texture2D texture)
    {
        // With 3 thumbs, the fourth texture goes back to thumb 0, whose old texture is destroyed
        // first. An empty Thumbs array would divide by zero.
        ShareThumb thumb = Thumbs[added % Thumbs.Length];
        if (thumb.PreviewImage.texture != null)
        {
            Destroy(thumb.PreviewImage.texture);
        }
        thumb.Set(texture);
        added++;
        Spinner.SetActive(false);
    }

    // The DIN sheet of the project, dated today
    public void DinExport()
    {
        Spinner.SetActive(true);
        ExportDINScript.DinExport(ExportInfoScript.Setup(DateTime.Today.ToString("d", LanguageController.Instance.culture)));
    }
}
