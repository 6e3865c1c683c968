/*
 * Singleton that builds the house scene around the product from the project's MyHome data. Set
 * creates default data for a new project, sizes the building to the product, applies the wall,
 * ground and window looks, rebuilds the decorations and sets the sun. The sun methods also store
 * their values back into the project, so sliders can call them directly. DeactivateHandlers hides
 * the first child of each decoration.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyHomeController : MonoBehaviour
{
    public BuildingSystem BuildingSystemScript;
    public Light Sun;
    public Material WallMaterial;
    public Material GroundMaterial;
    public Material WindowMaterial;
    public TextureGroup[] WallTextures;
    public TextureGroup[] GroundTextures;
    [Space(20)]
    public Transform[] DecorationPrefabs;
    public Transform Decorations;

    readonly List<Transform> placedDecorations = new List<Transform>();

    public static MyHomeController Instance;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    private void OnApplicationQuit()
    {
        Instance = null;
    }

    public void Set(bool isNew)
    {
        if (isNew)
        {
            // The defaults are house type 1, no decorations, a sun intensity of 1 and the house
            // shown; the other fields keep their default values.
            ProjectController.Instance.actualProject.myHome = new MyHome
            {
                type = 1,
                window = new FenveroColor { name = "RAL 9016", r = 241, g = 240, b = 234 },
                decos = new Decoration[0],
                sunInt = 1,
                hide = new BoolValue { available = true, selected = false }
            };
        }
        MyHome myHome = ProjectController.Instance.actualProject.myHome;

        // The house as wide as the product, its ground reaching beyond the product's extension
        float width = 0;
        // Sizes are in millimetres: terrazza widths of 3000 and 4000 make 7000, which is 7 units
        // wide, and the deepest of its depths sets the extension.
        float ext = 0;
        if (ProjectController.Instance.isTerrazza)
        {
            Terrazza terrazza = ProjectController.Instance.actualProject.terrazza;
            for (int i = 0; i < terrazza.widths.Length; i++)
            {
                width += terrazza.widths[i].vector.z;
            }
            for (int i = 0; i < terrazza.depths.Length; i++)
            {
                ext = Mathf.Max(ext, terrazza.depths[i].vector.z);
            }
        }
        else
        {
            width = ProjectController.Instance.actualProject.awning.width.z;
            ext = ProjectController.Instance.actualProject.awning.ext.z;
        }
        BuildingSystemScript.Set(true, width * 0.001f, ext: ext * 0.001f, myHome: true, type: myHome.type);
        BuildingSystemScript.ShowBuilding(!myHome.hide.selected);

        // The stored group and index must fall within the texture arrays.
        WallMaterial.mainTexture = WallTextures[myHome.wallGroup].textures[myHome.wall];
        GroundMaterial.mainTexture = GroundTextures[myHome.groundGroup].textures[myHome.ground];
        WindowMaterial.color = ColorFabricController.Instance.GetColor(myHome.window);

        PlaceDecorations(myHome.decos);
        SunDirection(myHome.sunDir);
        SunIntensity(myHome.sunInt);
    }

    // Each decoration from its prefab, with its handle to move it
    private void PlaceDecorations(Decoration[] decos)
    {
        // Earlier clones are destroyed first, so each call leaves exactly the listed decorations.
        for (int i = 0; i < placedDecorations.Count; i++)
        {
            Destroy(placedDecorations[i].gameObject);
        }
        placedDecorations.Clear();
        for (int i = 0; i < decos.Length; i++)
        {
            Transform decoration = Instantiate(DecorationPrefabs[decos[i].type], Decorations);
            // Positions are in millimetres and scale is in percent, so a scale of 100 keeps the
            // prefab's size.
            decoration.localPosition = new Vector3(decos[i].pos.x, decos[i].pos.y, decos[i].pos.z) * 0.001f;
            decoration.localEulerAngles = Vector3.up * decos[i].angle;
            decoration.localScale = Vector3.one * decos[i].scale * 0.01f;
            placedDecorations.Add(decoration);
        }
    }

    public void DeactivateHandlers()
    {
        for (int i = 0; i < placedDecorations.Count; i++)
        {
            placedDecorations[i].GetChild(0).gameObject.SetActive(false);
        }
    }

    public void SunDirection(float value)
    {
        // The direction is stored truncated to whole degrees while the light gets the exact value;
        // only the y angle changes.
        ProjectController.Instance.actualProject.myHome.sunDir = (int)value;
        Sun.transform.localEulerAngles = new Vector3(Sun.transform.localEulerAngles.x, value, 0);
    }

    public void SunIntensity(float value)
    {
        ProjectController.Instance.actualProject.myHome.sunInt = value;
        Sun.intensity = value;
        QualityManager.Instance.SetBloom();
    }
}
