/*
 * Switches a share thumbnail slot between an empty "add" placeholder and a preview of a given
 * texture; Set and Reset both clear the selected mark, and SelectMe sets it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareThumb : MonoBehaviour
{
	public GameObject Add;
	public GameObject Preview;
	public RawImage PreviewImage;
	public AspectRatioFitter Fitter;
	public Image Select;
	public Image Selected;

	public void Set(Texture2D newPreview)
	{
		PreviewImage.texture = newPreview;
		// Float division keeps the ratio fractional: a 1920×1080 texture gives about 1.78, where
		// integer division would give 1.
		Fitter.aspectRatio = (float)newPreview.width / newPreview.height;
		Add.SetActive(false);
		Preview.SetActive(true);
		Select.enabled = true;
		Selected.enabled = false;
	}
	public void Reset()
	{
		Add.SetActive(true);
		Preview.SetActive(false);
		Select.enabled = true;
		Selected.enabled = false;
	}
	public void SelectMe()
	{
		Select.enabled = false;
		Selected.enabled = true;
	}
}
