/*
 * Renders a set of views of the current project model into textures and then renders a composed
 * sheet from a second camera. DinExport turns the export scene on and the home scene off, fills
 * the text fields, and starts the GenerateViews coroutine. GenerateViews converts the project's
 * millimetre sizes to metres and then handles each view in turn. For each view it moves and
 * rotates the Head transform, sets the Eye camera's orthographic size, waits for the end of the
 * frame and copies the render into a texture. Once all views exist, ExportEye renders the sheet,
 * which is handed to Sharing, and the scene state and line camera are restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;
using Vectrosity;
using UnityEngine;
using UnityEngine.UI;

public class ExportDIN : MonoBehaviour
{
	/// <summary>
	/// Receives the finished sheet texture as the last step of GenerateViews.
	/// </summary>
	public Sharing SharingScript;
	public ExportDimensions ExportDimensionsScript;

	/// <summary>
	/// GenerateViews loops over Views.Length, so keys must have at least as many entries as there
	/// are views.
	/// </summary>
	public ViewDIN[] Views;
	public Text[] ProjectInfos;
	public Image Logo;
	public Sprite[] LogoSprites;

	/// <summary>
	/// Key i goes to Views[i] together with the texture from the camera setup in case i of
	/// GenerateViews.
	/// </summary>
	readonly string[] keys = new string[] { "sideViewLeft", "frontView", "sideViewRight", "isometricView", "topView" };
	/// <summary>
	/// Holds the per-view snapshots until the sheet has been rendered, and then they are destroyed.
	/// </summary>
	Texture2D[] viewTextures;

	[Space(20)]
	public LineRenderer AwningsFabricLine;

    [Space(20)]
    public Camera Eye;
    /// <summary>
    /// Parent transform that is moved and rotated for each view, so the Eye camera follows it.
    /// </summary>
    public Transform Head;
    public Camera ExportEye;

    public GameObject AwningObject;
	public GameObject TerrazzaObject;

	public GameObject ExportObject;
	public GameObject MyHomeObject;

	/// <summary>
	/// Distance in world units that Head is pulled back along its own forward axis, which puts the
	/// camera well outside the model.
	/// </summary>
	const float eyeDistance = 100;

	/// <summary>
	/// infos needs at least ProjectInfos.Length entries. The export scene is switched on before the
	/// coroutine starts so that the views capture it.
	/// </summary>
	public void DinExport(string[] infos)
	{
        ExportObject.SetActive(true);
        MyHomeObject.SetActive(false);

        // Eye takes the views, and ExportEye stays off until the sheet step.
        Eye.enabled = true;
        ExportEye.enabled = false;

        SetTextBox(infos);

		StartCoroutine("GenerateViews");
	}

	IEnumerator GenerateViews()
	{
		float width = 0;
		float depth = 0;
		float overallDepth = 0;
		float height = 0;

		viewTextures = new Texture2D[Views.Length];

        if (ProjectController.Instance.isTerrazza)
        {
            // Width is the sum of all width segments, while depth is the largest depth segment.
            for (int i = 0; i < ProjectController.Instance.actualProject.terrazza.widths.Length; i++)
            {
                width += ProjectController.Instance.actualProject.terrazza.widths[i].vector.z;
            }

            height = ProjectController.Instance.actualProject.terrazza.height.vector.z;

            for (int i = 0; i < ProjectController.Instance.actualProject.terrazza.depths.Length; i++)
            {
                depth = Mathf.Max(depth, ProjectController.Instance.actualProject.terrazza.depths[i].vector.z);
            }

            // Mathf.Max(int, int) is used here, so the wall value is an int.
            int buildingDepth = 0;
            for (int i = 0; i < ProjectController.Instance.actualProject.terrazza.bldgWalls.Length; i++)
            {
                buildingDepth = Mathf.Max(buildingDepth, ProjectController.Instance.actualProject.terrazza.bldgWalls[i].vector.z);
            }

            // Example: a depth of 3000 and a wall of 500 give an overall depth of 3500 and a panel
            // depth of 2500, which become 3.5 and 2.5 after scaling.
            overallDepth = depth + buildingDepth;

            depth = depth - buildingDepth; // panels are in build-wall-mounting!

            // Project sizes are in millimetres, and multiplying by 0.001 converts them to metres.
            width = width * 0.001f;
            height = height * 0.001f;
            depth = depth * 0.001f;
            overallDepth = overallDepth * 0.001f;
        }
        else
        {
            width = ProjectController.Instance.actualProject.awning.width.z;
            height = ProjectController.Instance.actualProject.awning.height.z;
            depth = ProjectController.Instance.actualProject.awning.depth;

            width = width * 0.001f;
            height = height * 0.001f;
            depth = depth * 0.001f;
            // An awning has no building wall, so overall depth equals depth.
            overallDepth = depth;
        }

        // Vectrosity lines are drawn for Eye while the views are taken, and they are pointed back
        // at the project camera at the end.
        VectorLine.SetCamera3D(Eye);

        for (int i = 0; i < Views.Length; i++)
        {
            float eyeHeight = 0;
            Vector3 headPosition = new Vector3(depth * 0.5f, height * 0.5f, 0);
            Vector3 headRotation = Vector3.zero;

            // Cases 0 and 2 face each other (a yaw of 0 and a yaw of 180), case 1 yaws by 270,
            // case 3 is pitched 45° with a yaw of 315, and case 4 is pitched 90° to look straight
            // down.
            switch (i)
            {
                case 0:
                    eyeHeight = overallDepth;
                    headPosition += Vector3.right * 0.5f * 1.5f;
                    headRotation = Vector3.zero;
                    // The fabric line is shown only in the two facing views, and only for awnings.
                    AwningsFabricLine.enabled = !ProjectController.Instance.isTerrazza;
                    break;
                case 1:
                    eyeHeight = width;
                    headPosition += Vector3.forward * 0.5f * 1.5f;
                    headRotation = Vector3.up * 270;
                    AwningsFabricLine.enabled = false;
                    break;
                case 2:
                    eyeHeight = overallDepth;
                    headPosition += Vector3.right * 0.5f * 1.5f;
                    Head.localPosition = new Vector3(depth * 0.5f, height * 0.5f, eyeDistance);
                    headRotation = Vector3.up * 180;
                    AwningsFabricLine.enabled = !ProjectController.Instance.isTerrazza;
                    break;
                case 3:
                    // Uses the plan diagonal; for example, 3.5 and 4 give √(12.25 + 16) ≈ 5.32.
                    eyeHeight = Mathf.Sqrt(overallDepth * overallDepth + width * width);
                    headRotation = new Vector3(45, 315, 0);
                    AwningsFabricLine.enabled = false;
                    break;
                case 4:
                    eyeHeight = width;
                    headRotation = new Vector3(90, 270, 0);
                    AwningsFabricLine.enabled = false;
                    break;
            }
            // Unity's orthographicSize is half the visible height, so the model's extent fills
            // about half the frame height.
            Eye.orthographicSize = eyeHeight;

            Head.position = headPosition;
            Head.eulerAngles = headRotation;
            // Pulling back after the rotation keeps the camera aimed at headPosition from
            // eyeDistance away.
            Head.Translate(Vector3.forward * -eyeDistance, Space.Self);

            // Set is called for every view, but half of its return value is only used to shift the
            // top view along the head's local x axis.
            float factor = ExportDimensionsScript.Set(i) * 0.5f;

            if (i == 4)
            {
                Head.Translate(new Vector3(factor, 0, 0), Space.Self);
            }
            // Waiting lets the new camera placement and line drawing take effect before the
            // snapshot.
            yield return new WaitForEndOfFrame();
            viewTextures[i] = TakePhoto();
            Views[i].Set(keys[i], viewTextures[i]);
        }

        Eye.enabled = false;
        ExportEye.enabled = true;

        // Both are allocated without alpha or mipmaps, and the render texture has a 16-bit depth
        // buffer.
        Texture2D sheet = new Texture2D(2970, 2100, TextureFormat.RGB24, false);
        RenderTexture sheetRender = new RenderTexture(2970, 2100, 16);

        ExportEye.targetTexture = sheetRender;

        // ReadPixels reads from the active render texture, so it is set before the read and
        // cleared afterwards.
        RenderTexture.active = sheetRender;
        ExportEye.Render();

        sheet.ReadPixels(new Rect(0, 0, 2970, 2100), 0, 0);
        sheet.Apply();
        RenderTexture.active = null;
        Destroy(sheetRender);

        ExportEye.enabled = false;

        // The view textures can be freed here because the sheet pixels have already been copied by
        // ReadPixels and Apply.
        for (int i = 0; i < viewTextures.Length; i++)
        {
            Destroy(viewTextures[i]);
        }
        ExportObject.SetActive(false);
        MyHomeObject.SetActive(true);
        SharingScript.AddTexture(sheet);
        VectorLine.SetCamera3D(ProjectController.Instance.Eye);
    }

    /// <summary>
    /// Renders Eye into a square whose side is the shorter screen side, for example 1080 × 1080 on
    /// a 1920 × 1080 screen, and copies it into a new texture that the caller owns.
    /// </summary>
    Texture2D TakePhoto()
    {
        int x0 = Mathf.FloorToInt(Mathf.Max(0, 1 - (float)Screen.height / Screen.width) * 0.5f);
        int size = 0;
        if (Screen.width > Screen.height)
        {
            size = Screen.height;
        }
        else
        {
            size = Screen.width;
        }
        RenderTexture renderTexture = new RenderTexture(size, size, 16);
        Eye.targetTexture = renderTexture;

        RenderTexture.active = renderTexture;
        Eye.Render();

        Texture2D photo = new Texture2D(size, size, TextureFormat.RGB24, false);
        photo.ReadPixels(new Rect(x0, 0, size, size), 0, 0);
        photo.Apply();
        // Clearing the target lets Eye render to the screen again, and the temporary render
        // texture is then destroyed.
        Eye.targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderTexture);
        return photo;
    }

    /// <summary>
    /// Copies infos[i] into ProjectInfos[i] and picks the logo by the current language index, so
    /// LogoSprites needs one entry per language.
    /// </summary>
    void SetTextBox(string[] infos)
	{
        for (int i = 0; i < ProjectInfos.Length; i++)
        {
            ProjectInfos[i].text = infos[i];
        }
        Logo.sprite = LogoSprites[LanguageController.Instance.actualLng];
    }
}
