/*
 * Drives the color, fabric and decor pickers of a product configurator and applies picks to shared
 * materials and to the current project. Start loads the color and fabric catalogs from Resources
 * JSON. CreateColorMenu and CreateFabricsMenu record menuType, wait two frames behind a loading
 * task and build group panels from a prefab once; later calls only show or filter those panels.
 * The pickers then call SelectColor, SelectFabric or SelectDecor, which use menuType to pick a
 * target, push an undo step, write into ProjectController.Instance.actualProject and request a
 * refresh. The LoadOnProjectStart overloads turn saved fabric names into Resources texture files
 * when a project opens, falling back to defaults.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorFabricController : MonoBehaviour
{
    public FenveroColors AllColors = null;
    public FenveroFabrics AllFabrics = null;
    public AwningsController AwningsControllerScript = null;

    [Space(20f)]
    public GameObject ColorUI = null;
    public GameObject FabricUI = null;
    public GameObject DecorUI = null;

    public RectTransform ColorGroupParent = null;
    public ScrollRect ColorScroller = null;
    public RectTransform FabricGroupParent = null;
    public ScrollRect FabricScroller = null;
    public RectTransform ColorFabricGroupPrefab = null;
    public Sprite[] DecorSprites = null;
    /// <summary>
    /// The index matches Decor.mat: entry 0 means no decor, and entries 1 to 5 pair with
    /// decorHexColors 0 to 4, which is why SetDecor reads decorColors[mat - 1].
    /// </summary>
    public readonly string[] decorKeys = new string[] { "None", "aluSilver", "aluCopper", "aluBrown", "aluBrass", "aluAnthra" };
    readonly string[] decorHexColors = new string[] { "F2FBFF", "83432b", "59473c", "8f733e", "60666b" };
    /// <summary>
    /// Filled in Start from decorHexColors, so SetDecor relies on Start having run.
    /// </summary>
    Color[] decorColors = null;
    bool isColorMenu = false;
    /// <summary>
    /// Becomes true once the fabric panels exist; after that CreateFabricsMenuCo skips the rebuild
    /// and only toggles the existing panels.
    /// </summary>
    bool wasFabricsMenu = false;
    bool isVolantFabricsMenu = false;
    /// <summary>
    /// Written by the Create menu methods and read by SelectColor, SelectFabric and the fabric
    /// filter, so a menu must open before its selection arrives; the initial -1 hits the default
    /// cases, which write nothing to the project.
    /// </summary>
    int menuType = -1;

    /// <summary>
    /// One panel per entry of AllFabrics.groups, in the same order, each named after its group key;
    /// CreateFabricsMenuCo filters them by that name.
    /// </summary>
    GameObject[] FabricObjects = null;
    // Fabric groups that needs texture rotation when placed on vertical areas
    List<string> groupsToRotate = new List<string>
    {
        "my_collections_2_mbb",
        "my_collections_2_hihello",
        "my_collections_2_evermore"
    };

    public static ColorFabricController Instance;

    /// <summary>
    /// Set by SelectFabric when the chosen fabric's group key is in groupsToRotate.
    /// </summary>
    public bool rotateOnVerticals = false;

    private void Awake()
    {
        // Keeps one instance: a later copy destroys its whole GameObject, not only this component,
        // and the first stays in Instance.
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
        // Clearing the static means a later Awake, such as in an editor play session that keeps
        // static state, does not find a stale instance and destroy itself.
        Instance = null;
    }

    void Start()
    {
        // The catalogs must exist before any menu is built or any LoadOnProjectStart lookup runs,
        // since both index AllColors and AllFabrics.
        LoadData();
        // Each hex string is parsed once here so SetDecor can assign colors directly.
        decorColors = new Color[decorHexColors.Length];
        for (int i = 0; i < decorHexColors.Length; i++)
        {
            decorColors[i] = HexToColor(decorHexColors[i]);
        }
    }

    void LoadData()
    {
        // Add loading
        ProjectController.Instance.AddTask();

        // The load runs synchronously between AddTask and RemoveTask; both TextAssets must exist
        // under Resources as colors and fabrics, because a null from Resources.Load makes ToString
        // throw before RemoveTask runs.
        AllColors = JsonConvert.DeserializeObject<FenveroColors>(Resources.Load<TextAsset>("colors").ToString());

        AllFabrics = JsonConvert.DeserializeObject<FenveroFabrics>(Resources.Load<TextAsset>("fabrics").ToString());

        // Remove loading
        ProjectController.Instance.RemoveTask();
    }

    public void CreateColorMenu(int type)
    {
        menuType = type;
        // If color list is already generated
        if (ColorGroupParent.childCount > 0)
        {
            ColorUI.SetActive(true);
            ProjectController.Instance.RemoveTask(); // Remove loading
            if (type == 1)
                MyHomeController.Instance.DeactivateHandlers();
        }
        else // Color list is not generated
        {
            // Add loading
            ProjectController.Instance.AddTask();
            // Wait two frames before generated
            StartCoroutine("CreateColorMenuCo", type);
        }
    }

    IEnumerator CreateColorMenuCo(int type)
    {
        // Wait two frames before generated
        yield return new WaitForEndOfFrame();
        // Two end-of-frame waits let two frames render after AddTask before the instantiation
        // below runs in a single frame.
        yield return new WaitForEndOfFrame();

        ColorUI.SetActive(true);

        // If menu type is decoration
        if (type == 1)
            MyHomeController.Instance.DeactivateHandlers();

        menuType = type;
        // ColorFabricsMenu ends with RemoveTask, which closes the task added in CreateColorMenu.
        ColorFabricsMenu(true, false, true);
    }

    public void CreateFabricsMenu(int type, int index)
    {
        // The coroutine receives only type; index is not passed on.
        StartCoroutine("CreateFabricsMenuCo", type);
    }

    IEnumerator CreateFabricsMenuCo(int type)
    {
        menuType = type;

        bool isVolant = false;
        // Only type 1 sets isVolant. Types 0, 2, 3, 4 and any other value give false, and the flag
        // feeds GetAllowedFabricKeys and the first build.
        switch (type)
        {
            // Canopy and Terrace fabric
            case 0:
                isVolant = false;
                break;
            // Volant fabric
            case 1:
                isVolant = true;
                break;
            // Terrace subfabric
            case 2:
                // Canopy and Terrace fabric
                isVolant = false;
                break;
            // Terrace fabric
            case 3:
                // Canopy and Terrace fabric
                isVolant = false;
                break;
            // Terrace fabrics
            case 4:
                // Canopy and Terrace fabric
                isVolant = false;
                break;
            // Default - Canopy and Terrace fabric
            default:
                isVolant = false;
                break;
        }

        // Panels are built only on the first opening, with that call's isVolant; later openings
        // reuse them and only filter them below.
        if (!wasFabricsMenu)
        {
            // Add loading
            ProjectController.Instance.AddTask();
            // Wait two frames before generated
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // If fabric list is not generated
            ColorFabricsMenu(false, isVolant, true);
        }

        FabricUI.SetActive(true);

        // Filtering runs on every opening: ProjectController returns the group keys that suit this
        // menuType and volant flag, and each panel shows only if its name is one of them.
        string[] allowedKeys = ProjectController.Instance.GetAllowedFabricKeys(menuType, isVolant);

        float fabricGroupsHeight = 0f;
        // Example: with panels A, B and C and allowed keys {C, A}, panels A and C are activated
        // and B is hidden.
        for (int i = 0; i < FabricObjects.Length; i++)
        {
            bool allowed = false;
            for (int j = 0; j < allowedKeys.Length; j++)
            {
                if (allowedKeys[j] == FabricObjects[i].name)
                {
                    allowed = true;
                }
            }

            if (allowed)
            {
                FabricObjects[i].SetActive(true);
                // Only visible groups add height, each adding its own height plus 40; visible
                // groups of 630 and 450 give 630+40+450+40 = 1160.
                fabricGroupsHeight += FabricObjects[i].GetComponent<RectTransform>().sizeDelta.y + 40;
            }
            else
            {
                FabricObjects[i].SetActive(false);
            }
        }
        // Sizing the content to the visible groups alone keeps hidden panels from leaving empty
        // scroll range.
        FabricGroupParent.sizeDelta = new Vector2(FabricGroupParent.sizeDelta.x, fabricGroupsHeight);
    }

    // Creating color menu
    void ColorFabricsMenu(bool isColor, bool isVolant, bool selectActual)
    {
        isColorMenu = isColor;

        int count = 0;
        RectTransform groupParent = null;
        // count is still 0 here, so this value is 0 until it is recomputed below; the spacing of
        // ColorGroupParent's layout is used for the fabric list as well.
        float scrollHeight = ColorGroupParent.GetComponent<VerticalLayoutGroup>().spacing * count;

        // Both branches below clear every existing fabric panel before a rebuild; Destroy takes
        // effect at the end of the frame, so childCount still includes the old panels until then.
        if (!isColor)
        {
            FabricUI.SetActive(true);
            // Destroy all children objects if population already happened
            if (FabricGroupParent.childCount > 0)
            {
                isVolantFabricsMenu = isVolant;
                for (int i = FabricGroupParent.childCount - 1; i >= 0; i--)
                {
                    GameObject child = FabricGroupParent.GetChild(i).gameObject;
                    Destroy(child);
                }
            }
            else
            {
                isVolantFabricsMenu = isVolant;
                for (int i = FabricGroupParent.childCount - 1; i >= 0; i--)
                {
                    GameObject child = FabricGroupParent.GetChild(i).gameObject;
                    Destroy(child);
                }
            }
        }

        // Asks Unity to free assets that nothing references any more, such as textures of panels
        // being replaced.
        Resources.UnloadUnusedAssets();

        // If we are in color menu
        if (isColor)
        {
            // One group of colors (Metal colors)
            count = 3;
            groupParent = ColorGroupParent;
            // Resetting the Searcher here and calling FinishColors or FinishFabrics after the loop
            // brackets all the SetColors and SetFabrics calls.
            Searcher.Instance.ResetColors();
        }
        else // If we are in fabric menu
        {
            // Group count is the number of fabric groups in json file
            count = AllFabrics.groups.Length;
            // A fresh array sized to the group count replaces any panels referenced from an
            // earlier build.
            FabricObjects = new GameObject[count];
            groupParent = FabricGroupParent;
            Searcher.Instance.ResetFabrics();
        }

        scrollHeight = ColorGroupParent.GetComponent<VerticalLayoutGroup>().spacing * count;

        for (int i = 0; i < count; i++)
        {
            // Each group is a copy of ColorFabricGroupPrefab under the chosen parent, reset to
            // zero position and unit scale before it is sized.
            RectTransform groupRect = Instantiate(ColorFabricGroupPrefab, groupParent);
            groupRect.localPosition = Vector3.zero;
            groupRect.localScale = Vector3.one;
            int itemCount = 0;
            if (isColor)
            {
                itemCount = AllColors.colorSet[i].color.Length;
            }
            else
            {
                itemCount = AllFabrics.groups[i].fabrics.Length;
                FabricObjects[i] = groupRect.gameObject;
                wasFabricsMenu = true;
            }

            // Calcul the height of the current color/fabric group
            float groupHeight = 0;

            ColorFabricGroup currentGroupScript = groupRect.GetComponent<ColorFabricGroup>();

            if (isColor)
            {
                currentGroupScript.SetColors(AllColors.colorSet[i].color, i, AllColors.colorSet[i]._id, groupRect.gameObject);
                // Two items per row at 180 each, plus a fixed 90. Example: 5 items give Ceil(2.5)
                // = 3 rows, so 3*180+90 = 630; an empty group still gets 90.
                groupHeight = Mathf.Ceil(itemCount * 0.5f) * 180;
                groupHeight += 90;
                groupRect.name = AllColors.colorSet[i]._id;
            }
            else
            {
                // For fabrics the group key also names the info entry (key + "Info"), and menuType
                // is passed on to the group.
                currentGroupScript.SetFabrics(AllFabrics.groups[i], AllFabrics.groups[i].key, AllFabrics.groups[i].key + "Info", menuType, groupRect.gameObject);
                groupHeight = Mathf.Ceil(itemCount * 0.5f) * 180;
                groupHeight += 90;
                // The panel name is the group key, which is what the allowed-key filter in
                // CreateFabricsMenuCo compares.
                groupRect.name = AllFabrics.groups[i].key;
            }

            groupRect.sizeDelta = new Vector2(groupRect.sizeDelta.x, groupHeight);
            scrollHeight += groupHeight;
        }

        // The total is spacing*count plus all group heights: spacing 20 with three groups of 630
        // gives 60+1890 = 1950.
        groupParent.sizeDelta = new Vector2(groupParent.sizeDelta.x, scrollHeight);
        if (isColor)
        {
            /// Set color list at the top of its scroll
            ColorScroller.normalizedPosition = new Vector2(ColorScroller.normalizedPosition.x, 1);
            Searcher.Instance.FinishColors();
        }
        else
        {
            /// Set fabric list at the top of its scroll
            FabricScroller.normalizedPosition = new Vector2(FabricScroller.normalizedPosition.x, 1);
            Searcher.Instance.FinishFabrics();
        }

        // Remove loading
        ProjectController.Instance.RemoveTask();
    }

    public void CreateDecorMenu()
    {
        DecorUI.SetActive(true);
    }

    public void SelectDecor(int index)
    {
        DecorUI.SetActive(false);
        // Undo is taken before mat changes, so the undo step holds the previous decor.
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.addOns.decor.mat = index;
        // If a decor is selected
        if (index != 0)
        {
            // OFF LedStripe
            ProjectController.Instance.actualProject.terrazza.addOns.ledStripe.type = 0;
            // Unselect the decor LedStripe
            ProjectController.Instance.actualProject.terrazza.addOns.ledStripe.roofSelected = false;
        }

        // Refresh Terrazza - Force undo
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void SetDecor(Decor decor)
    {
        // Each call starts by setting all three decor materials to the metal color, so with mat 0
        // or a part whose flag is off, that part matches the metal.
        ResetDecorMaterials();

        if (decor.mat != 0)
        {
            if (decor.decorRoof.selected)
            {
                // mat 1 reads decorColors[0] and mat 5 reads decorColors[4]; a mat above 5 is
                // outside decorColors.
                ProjectController.Instance.DecorRoofMaterial.color = decorColors[decor.mat - 1];
            }
            if (decor.decorSide.selected)
            {
                ProjectController.Instance.DecorSideMaterial.color = decorColors[decor.mat - 1];
            }
            if (decor.decorPillar.selected)
            {
                ProjectController.Instance.DecorPillarMaterial.color = decorColors[decor.mat - 1];
            }
        }
    }

    public void ResetDecorMaterials()
    {
        // These copy the current MetalMaterial color, so SelectColor sets the metal color first
        // and then calls this, and the reset uses the new color.
        ProjectController.Instance.DecorSideMaterial.color = ProjectController.Instance.MetalMaterial.color;
        ProjectController.Instance.DecorRoofMaterial.color = ProjectController.Instance.MetalMaterial.color;
        ProjectController.Instance.DecorPillarMaterial.color = ProjectController.Instance.MetalMaterial.color;
    }

    // Pass selected color from the panel to awning and myHome
    public void SelectColor(object[] colorObject)
    {
        ColorUI.SetActive(false);
        // Undo is pushed before the switch, so even a menuType with no matching case records an
        // undo step.
        ProjectController.Instance.AddUndo();

        // Payload from the color panel: element 0 is a FenveroColor and element 1 a boxed int;
        // other types make these casts throw InvalidCastException.
        FenveroColor color = (FenveroColor)colorObject[0];
        int mixedIndex = (int)colorObject[1];
        switch (menuType)
        {
            default:
                break;
            // Color selected on SunUi
            case 0:
                // For both
                ProjectController.Instance.MetalMaterial.color = GetColor(color);

                // If we are on terrazza
                if (ProjectController.Instance.isTerrazza)
                {
                    // If type is 2nd category or pergola (which means decorations can exist)
                    if (ProjectController.Instance.actualProject.terrazza.cat != 2)
                    {
                        // cat 2 keeps its decor colors; every other cat gets the decor materials
                        // reset to the metal color just set.
                        ResetDecorMaterials();
                    }
                    // Assign selected color to Terrazza metal
                    ProjectController.Instance.actualProject.terrazza.color = color;

                    // Refresh terrazza
                    ProjectController.Instance.RefreshTerrazza(true);
                }
                else // If we are on awning and not terrazza
                {
                    // Assign selected color
                    ProjectController.Instance.actualProject.awning.color = color;

                    // Refresh awning
                    ProjectController.Instance.RefreshAwning(true);
                }
                break;
            // Color selected on HomeUi
            case 1:
                // Assign selected window color
                ProjectController.Instance.actualProject.myHome.window = color;

                // Refresh myHome
                ProjectController.Instance.RefreshMyHome(true);
                break;
            // Color selected on Shadowing Gutter Color
            case 2:
                // For both roof orientations
                ProjectController.Instance.MetalExtraMaterial.color = GetColor(color);

                // Assign selected color
                ProjectController.Instance.actualProject.terrazza.shadowing.roof.color = color;

                // Refresh terrazza
                ProjectController.Instance.RefreshTerrazza(true);
                break;
        }
    }

    public void SelectFabric(object[] fabricObject)
    {
        FabricUI.SetActive(false);
        ProjectController.Instance.AddUndo();

        // Payload: the fabric, its FabricGroup, the front texture and the back texture, which may
        // be null.
        FenveroFabric fabric = (FenveroFabric)fabricObject[0];
        FabricGroup fabricGroup = (FabricGroup)fabricObject[1];
        Texture mainTexture = (Texture)fabricObject[2];
        Texture backTexture = (Texture)fabricObject[3];
        // Computed on every fabric pick, whatever the menu, from the group of the chosen fabric.
        rotateOnVerticals = groupsToRotate.Contains(fabricGroup.key);

        switch (menuType)
        {
            default:
                break;
            // fabric selected on sun ui
            case 0:

                // == Canopy Fabric ==
                ProjectController.Instance.actualFabricPath = fabricGroup.path;
                // Canopy and volant mask get the same texture to stay in sync; on a terrazza, slot
                // 0 of FabricMaterials carries the roof fabric, as LoadOnProjectStart(Terrazza)
                // also shows.
                ProjectController.Instance.FabricMaterials[0].mainTexture = mainTexture; // Awning
                ProjectController.Instance.VolantMaskMaterials[0].mainTexture = mainTexture; // Awning & Terrazza

                // If we are on terrazza roof
                if (ProjectController.Instance.isTerrazza)
                {
                    ProjectController.Instance.actualProject.terrazza.shadowing.roof.fabric = fabric.name;
                    ProjectController.Instance.actualProject.terrazza.shadowing.roof.tiling = fabric.tile;

                    // Refresh terrazza
                    ProjectController.Instance.RefreshTerrazza(true);
                }
                else // If we are on awning
                {
                    // Assign selected texture
                    ProjectController.Instance.actualProject.awning.fabric = fabric.name;
                    ProjectController.Instance.actualProject.awning.tiling = fabric.tile;

                    // Refresh awning
                    ProjectController.Instance.RefreshAwning(true);
                }
                break;
            // fabric selected on volant ui
            case 1:

                // Canopy volant fabric
                ProjectController.Instance.actualVolantPath = fabricGroup.path;
                // A volant pick also retextures every VerticalMaterial, so the awning volant and
                // the terrace verticals show the same fabric afterwards.
                ProjectController.Instance.PlusFrontMaterials[0].mainTexture = mainTexture;
                // Terrazza vertical systems fabrics
                for (int i = 0; i < ProjectController.Instance.VerticalMaterials.Length; i++)
                {
                    ProjectController.Instance.VerticalMaterials[i].mainTexture = mainTexture;
                }

                // With no back image, the front image is used on both sides of the volant.
                if (backTexture != null)
                {
                    ProjectController.Instance.PlusBackMaterials[0].mainTexture = backTexture;
                }
                else
                {
                    ProjectController.Instance.PlusBackMaterials[0].mainTexture = mainTexture;
                }

                // If we are on terrazza
                if (ProjectController.Instance.isTerrazza)
                {
                    // If we are on terrazza shadowing volant (!)
                    if (ProjectController.Instance.actualProject.terrazza.cat == 3 && ProjectController.Instance.actualProject.terrazza.index == 0)
                    {
                        // Decorative volant
                        ProjectController.Instance.actualProject.terrazza.addOns.volant.fabric = fabric.name;
                        ProjectController.Instance.actualProject.terrazza.addOns.volant.tiling = fabric.tile;
                    }

                    // Shadowing volant
                    ProjectController.Instance.actualProject.terrazza.shadowing.verticalFabric.fabric = fabric.name;
                    ProjectController.Instance.actualProject.terrazza.shadowing.verticalFabric.tiling = fabric.tile;

                    // Refresh terrazza
                    ProjectController.Instance.RefreshTerrazza(true);
                }
                else // If we are on awning
                {
                    // Assign selected texture
                    ProjectController.Instance.actualProject.awning.volant.fabric = fabric.name;
                    ProjectController.Instance.actualProject.awning.volant.tiling = fabric.tile;

                    // Refresh awning
                    ProjectController.Instance.RefreshAwning(true);
                }
                break;
            // Types 2 and 3 target the sub and top fabrics; both overwrite actualFabricPath, the
            // same field that a canopy pick sets.
            case 2:
                // == Terrazza Subfabric ==
                ProjectController.Instance.actualFabricPath = fabricGroup.path;
                for (int i = 0; i < ProjectController.Instance.SubMaterials.Length; i++)
                {
                    ProjectController.Instance.SubMaterials[i].mainTexture = mainTexture;
                }

                // Assign selected texture
                ProjectController.Instance.actualProject.terrazza.shadowing.subFabric.fabric = fabric.name;
                ProjectController.Instance.actualProject.terrazza.shadowing.subFabric.tiling = fabric.tile;

                // Refresh terrazza
                ProjectController.Instance.RefreshTerrazza(true);
                break;
            case 3:
                // == Terrazza Topfabric ==
                ProjectController.Instance.actualFabricPath = fabricGroup.path;
                for (int i = 0; i < ProjectController.Instance.TopMaterials.Length; i++)
                {
                    ProjectController.Instance.TopMaterials[i].mainTexture = mainTexture;
                }

                // Assign selected texture
                ProjectController.Instance.actualProject.terrazza.shadowing.topFabric.fabric = fabric.name;
                ProjectController.Instance.actualProject.terrazza.shadowing.topFabric.tiling = fabric.tile;

                // Refresh terrazza
                ProjectController.Instance.RefreshTerrazza(true);
                break;
        }
    }

    /// <summary>
    /// This method loads a texture from Resources, then assigns it to the materials or the raw image.
    /// </summary>
    public void GetTexture(string fabricGroupPath, string fileName, Material[] materials = null, RawImage rawImage = null)
    {
        // Nothing happens if either string is null or empty. The path is fabrics/{group}/{file},
        // so group "x" and file "y" load fabrics/x/y; a missing file gives null, which is then
        // assigned.
        if (!string.IsNullOrEmpty(fabricGroupPath) && !string.IsNullOrEmpty(fileName))
        {
            Texture texture = Resources.Load("fabrics/" + fabricGroupPath + "/" + fileName, typeof(Texture)) as Texture;
            
            // Can use either a material array or a raw image as preview on UI
            if (materials != null)
            {
                // The material array takes priority; the raw image is used only when no array is
                // given.
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].mainTexture = texture;
                }
            }
            else if (rawImage)
            {
                rawImage.texture = texture;
            }
        }
    }

    private IEnumerator LoadTexture(string url, Material[] materials, RawImage rawImage)
    {
        // The callback receives the fetched bytes; null bytes leave the materials and image
        // unchanged.
        yield return AsyncLoader.GetBytesAsync(url, "GET", returnData =>
        {
            if (returnData != null)
            {
                // 16x16 is a placeholder size, since LoadImage resizes the texture to the decoded
                // image; trilinear filtering blends between mip levels.
                Texture2D tex2D = new Texture2D(16, 16, TextureFormat.RGBA32, 4, linear: false);
                tex2D.filterMode = FilterMode.Trilinear;
                ImageConversion.LoadImage(tex2D, returnData);

                if (materials != null)
                {
                    for (int i = 0; i < materials.Length; i++)
                    {
                        materials[i].mainTexture = tex2D;
                    }
                }
                else if (rawImage)
                {
                    rawImage.texture = tex2D;
                }
            }
        });
    }

    void CheckRotateOnVerticals(FabricGroup[] fabricGroups)
    {
        // Each pass overwrites rotateOnVerticals, so only the last group in the array decides the
        // result; an empty array leaves it unchanged.
        for (int i = 0; i < fabricGroups.Length; i++)
        {
            rotateOnVerticals = groupsToRotate.Contains(fabricGroups[i].key);
        }
    }

    public Color GetColor(FenveroColor fenveroColor)
    {
        // Catalog channels run from 0 to 255 and Unity's from 0 to 1, so r 255, g 128, b 0 gives
        // (1, 0.502, 0, 1); alpha is always 1.
        return new Color(fenveroColor.r / 255f, fenveroColor.g / 255f, fenveroColor.b / 255f, 1f);
    }

    /// <summary>
    /// This method return the group path of a fabric
    /// </summary>
    /// <param name="textureName">
    /// The name of the fabric.
    /// </param>
    /// <returns>
    /// The fabric path.
    /// </returns>
    public string GetFabricGroupPath(string textureName, string defaultGroupPath)
    {
        // break leaves only the inner loop, so the scan goes on through later groups and the last
        // group that holds the name wins; with no match, defaultGroupPath is returned.
        string groupPath = defaultGroupPath;
        for (int i = 0; i < AllFabrics.groups.Length; i++)
        {
            for (int j = 0; j < AllFabrics.groups[i].fabrics.Length; j++)
            {
                if (AllFabrics.groups[i].fabrics[j].name == textureName)
                {
                    groupPath = AllFabrics.groups[i].path;
                    break;
                }
            }
        }
        return groupPath;
    }

    /// <summary>
    /// This method return the group of a fabric
    /// </summary>
    /// <param name="textureName">
    /// The name of the fabric.
    /// </param>
    /// <returns>
    /// The fabric group.
    /// </returns>
    FabricGroup GetFabricGroup(string textureName, FabricGroup defaultFabricGroup)
    {
        // Same scan as GetFabricGroupPath, but it returns the group object; defaultFabricGroup
        // comes back when no fabric has the name.
        FabricGroup fabricGroup = defaultFabricGroup;

        // Total number of groups
        for (int i = 0; i < AllFabrics.groups.Length; i++)
        {
            // Total number of fabrics in current group
            for (int j = 0; j < AllFabrics.groups[i].fabrics.Length; j++)
            {
                if (AllFabrics.groups[i].fabrics[j].name == textureName)
                {
                    fabricGroup = AllFabrics.groups[i];
                    break;
                }
            }
        }

        return fabricGroup;
    }

    /// <summary>
    /// This method return a fabric by its name
    /// </summary>
    /// <param name="textureName">
    /// The name of the fabric.
    /// </param>
    /// <returns>
    /// Whether the fabric was found.
    /// </returns>
    bool GetFabric(string textureName, out FenveroFabric fenveroFabric)
    {
        // fenveroFabric is also the found flag: it stays null unless a name matches, and a match
        // in a later group replaces an earlier one.
        fenveroFabric = null;
        for (int i = 0; i < AllFabrics.groups.Length; i++)
        {
            for (int j = 0; j < AllFabrics.groups[i].fabrics.Length; j++)
            {
                if (AllFabrics.groups[i].fabrics[j].name == textureName)
                {
                    fenveroFabric = AllFabrics.groups[i].fabrics[j];
                    break;
                }
            }
        }
        if (fenveroFabric != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// This method apply fabric on project object, whether awning or terrazza
    /// </summary>
    /// <param name="fabricPath">
    /// The fabric folder path.
    /// </param>
    /// <param name="fabricFile">
    /// The fabric file name.
    /// </param>
    /// <param name="fabricMaterials">
    /// The material objects.
    /// </param>
    /// <param name="plusPath">
    /// The optional fabric folder path for volant.
    /// </param>
    /// <param name="plusFrontFile">
    /// The optional fabric front file for volant.
    /// </param>
    /// <param name="plusFrontMaterials">
    /// The optional material objects for volant front.
    /// </param>
    /// <param name="plusBackFile">
    /// The optional fabric back file for volant.
    /// </param>
    /// <param name="plusBackMaterials">
    /// The optional material objects for volant back.
    /// </param>
    public void LoadOnProjectStart(string fabricPath, string fabricFile, Material[] fabricMaterials, string plusPath = null, string plusFrontFile = null, Material[] plusFrontMaterials = null, string plusBackFile = null, Material[] plusBackMaterials = null)
    {
        // Both awnings and terrazza
        ProjectController.Instance.actualFabricPath = fabricPath;
        // actualFabricPath is set just above on every call, including the vertical, top and sub
        // calls, so after LoadOnProjectStart(Terrazza) it holds the path of the last part loaded.
        GetTexture(fabricPath, fabricFile, fabricMaterials);
        // On an awning the volant mask gets the canopy texture; on a terrazza the mask is left as
        // it is.
        if (!ProjectController.Instance.isTerrazza)
        {
            GetTexture(fabricPath, fabricFile, ProjectController.Instance.VolantMaskMaterials);
        }
        // The volant part runs only with a non-empty plusPath; front and back load separately, and
        // GetTexture skips a side whose file name is empty.
        if (!string.IsNullOrEmpty(plusPath))
        {
            ProjectController.Instance.actualVolantPath = plusPath;
            GetTexture(plusPath, plusFrontFile, plusFrontMaterials);
            GetTexture(plusPath, plusBackFile, plusBackMaterials);
        }
    }

    // Apply fabric to Canopy or/and Volant
    public void LoadOnProjectStart(Awning awning)
    {
        string fabricFile = null;
        // Path is the group holding awning.fabric, else defaultFabricPath; the file is that
        // fabric's front image, else defaultFabricName.
        string fabricPath = GetFabricGroupPath(awning.fabric, AwningsControllerScript.defaultFabricPath);
        FenveroFabric fabric;
        if (GetFabric(awning.fabric, out fabric))
        {
            fabricFile = fabric.front;
        }
        else
        {
            fabricFile = AwningsControllerScript.defaultFabricName;
        }

        string plusFrontFile = null;
        string plusPath = null;
        // Without a plus volant, plusPath stays null, so the call below loads no volant textures.
        string plusBackFile = "";
        if (awning.volant.plus)
        {
            plusPath = GetFabricGroupPath(awning.volant.fabric, AwningsControllerScript.defaultVolantPath);
            FenveroFabric volantFabric;
            if (GetFabric(awning.volant.fabric, out volantFabric))
            {
                plusFrontFile = volantFabric.front;
                // A volant fabric without a back image uses its front image for both sides.
                if (!string.IsNullOrEmpty(volantFabric.back))
                {
                    plusBackFile = volantFabric.back;
                }
                else
                {
                    plusBackFile = plusFrontFile;
                }
            }
            else
            {
                plusFrontFile = AwningsControllerScript.defaultVolantFabricName;
                plusBackFile = plusFrontFile;
            }
        }

        LoadOnProjectStart(fabricPath, fabricFile, ProjectController.Instance.FabricMaterials, plusPath, plusFrontFile, ProjectController.Instance.PlusFrontMaterials, plusBackFile, ProjectController.Instance.PlusBackMaterials);
        // Keeps mask slot 0 equal to the canopy slot after loading, matching what SelectFabric
        // does for menu type 0.
        ProjectController.Instance.VolantMaskMaterials[0].mainTexture = ProjectController.Instance.FabricMaterials[0].mainTexture;
    }

    // Apply fabric to terrazza
    public void LoadOnProjectStart(Terrazza terrazza)
    {
        if (terrazza.shadowing != null)
        {
            string fabricPath = "";
            string fabricFile = "";

            // Verticals and PV combinations share the vertical fabric; each part loads only when
            // its array or object is non-null.
            if (terrazza.shadowing.verticals != null || terrazza.shadowing.pvCombi != null)
            {
                fabricFile = CheckPathAndFabric(terrazza.shadowing.verticalFabric.fabric, TerrazzaController.Instance.defaultVerticalFabric.fabric, out fabricPath);
                LoadOnProjectStart(fabricPath, fabricFile, ProjectController.Instance.VerticalMaterials);
            }

            if (terrazza.shadowing.tops != null)
            {
                fabricFile = CheckPathAndFabric(terrazza.shadowing.topFabric.fabric, TerrazzaController.Instance.defaultTopFabric.fabric, out fabricPath);
                LoadOnProjectStart(fabricPath, fabricFile, ProjectController.Instance.TopMaterials);
            }

            if (terrazza.shadowing.subs != null)
            {
                fabricFile = CheckPathAndFabric(terrazza.shadowing.subFabric.fabric, TerrazzaController.Instance.defaultSubFabric.fabric, out fabricPath);
                LoadOnProjectStart(fabricPath, fabricFile, ProjectController.Instance.SubMaterials);
            }

            // For shadowing, a roof has its own fabric
            if (terrazza.cat == 3) // Shadowing
            {
                // cat 3 falls back to the standard awning fabric and cat 4 to the PergoTex
                // default; other categories load no roof fabric here.
                fabricFile = CheckPathAndFabric(terrazza.shadowing.roof.fabric, AwningsControllerScript.defaultFabricName, out fabricPath);
                LoadOnProjectStart(fabricPath, fabricFile, ProjectController.Instance.FabricMaterials);
            }
            else if (terrazza.cat == 4)
            {
                fabricFile = CheckPathAndFabric(terrazza.shadowing.roof.fabric, AwningsControllerScript.defaultPergoTexFabricName, out fabricPath);
                LoadOnProjectStart(fabricPath, fabricFile, ProjectController.Instance.FabricMaterials);
            }
        }
    }

    string CheckPathAndFabric(string fabricName, string defaultFabricName, out string path)
    {
        string fabricFile = defaultFabricName;
        // Path in two steps: the group of the default fabric, or the default name itself if not
        // found, then the group of fabricName, which replaces it when found.
        path = GetFabricGroupPath(fabricName, GetFabricGroupPath(defaultFabricName, defaultFabricName));

        FenveroFabric fabric;
        // The file is the front image of fabricName when the catalog has it; otherwise
        // defaultFabricName is used as the file name.
        if (GetFabric(fabricName, out fabric))
        {
            fabricFile = fabric.front;
        }
        else
        {
            fabricFile = defaultFabricName;
        }

        return fabricFile;
    }

    public Color HexToColor(string hex)
    {
        // Accepts RRGGBB or RRGGBBAA with an optional 0x or #, so "#FF8000" gives (255,128,0,255)
        // and "FF800080" has alpha 128; fewer than six digits make Substring throw, and non-hex
        // digits make byte.Parse throw.
        hex = hex.Replace("0x", "");
        hex = hex.Replace("#", "");
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(r, g, b, a);
    }

    public void SetTiling(int type, int x, int y)
    {
        // Type 0 addresses the canopy through the volant mask with tiling 17; any other type
        // addresses the volant front with tiling 4.
        Material material = ProjectController.Instance.PlusFrontMaterials[0];
        // Default volant tiling
        int defaultTiling = 4;

        if (type == 0)
        {
            // Use Mask material because Fabric and Mask have to be in sync
            material = ProjectController.Instance.VolantMaskMaterials[0];
            defaultTiling = 17;
        }

        SetTiling(material, defaultTiling, x, y);
    }

    public void SetTiling(Material material, int tiling, int x, int y)
    {
        // Each axis is size times tiling divided by 1000: type 0 with x 4000 and y 2500 gives (68,
        // 42.5).
        material.SetTextureScale("_MainTex", new Vector2(x * tiling, y * tiling) * 0.001f);
    }
}
