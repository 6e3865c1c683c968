/*
 * Builds in code the scene the Unity editor would otherwise hold, then loads it. Build places one
 * root object per script in roots, then the other objects by path, parents before children, since
 * Place finds each parent by its path. It then sets a tag, language keys and rectangles, hands
 * every placed script to Filler.Fill, wires control listeners, switches off the listed objects,
 * and finally calls PlayerLoop.LoadScene. Find and Child resolve slash paths in the "name[i]" form
 * that Host prints. The helpers below make the prefabs, rows and pergola parts that the entries of
 * Values produce.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

// The scene the scripts expect, as the Unity editor would hold it: each script on a root object of its name,
// the head with its camera, the event system, and what Filler gives their fields. The tables below are the
// scene's own settings; each later part of the app adds its rows.
public static class Scene
{
    // The scripts of the scene, each on a root object named after it.
    static readonly Type[] roots =
    {
        typeof(ProjectController), typeof(LanguageController), typeof(QualityManager), typeof(CoroutineHandler),
        typeof(Intro), typeof(MenuSwitcher), typeof(AwningsController), typeof(AwningInspector),
        typeof(VolantController), typeof(TerrazzaController), typeof(TerrazzaInspector), typeof(PillarInspector),
        typeof(ClickObject), typeof(ShadowingController), typeof(ShadowingInspector), typeof(UbeController),
        typeof(UbeInspector), typeof(ColorFabricController), typeof(Searcher), typeof(MyHomeController),
        typeof(MyHomeInspector), typeof(BuildingSystem), typeof(PictureComposer), typeof(ExportDIN),
        typeof(ExportInfo), typeof(ExportDimensions), typeof(Sharing)
    };

    // Other objects of the scene, by path, with their components.
    static readonly (string path, Type[] components)[] objects =
    {
        ("Head", new[] { typeof(FreeCamera) }),
        ("Head/Eye", new[] { typeof(Camera) }),
        ("EventSystem", new[] { typeof(EventSystem), typeof(TabInput) }),
        ("ProjectController/LoadingScreen", new[] { typeof(RectTransform), typeof(Spin) }),
        ("ProjectController/ProjectName", new[] { typeof(RectTransform), typeof(Text), typeof(LanguageEntry) }),
        ("Intro/IntroUI", new[] { typeof(RectTransform) }),
        ("Intro/IntroUI/AppVersion", new[] { typeof(RectTransform), typeof(Text), typeof(LanguageEntry) }),
        ("Intro/IntroUI/ProjectParent", new[] { typeof(RectTransform) }),
        ("Intro/IntroUI/ProjectInfo", new[] { typeof(RectTransform), typeof(Text) }),
        ("Intro/IntroUI/SelectButton", new[] { typeof(RectTransform), typeof(Button) }),
        ("AwningsController/ProductsUI", new[] { typeof(RectTransform) }),
        ("AwningsController/ProductsUI/GroupParent", new[] { typeof(RectTransform), typeof(VerticalLayoutGroup) }),
        ("AwningInspector/Contents", new[] { typeof(InspectorSwitcher) }),
        ("TerrazzaInspector/Contents", new[] { typeof(InspectorSwitcher) }),
        ("ShadowingInspector/Contents", new[] { typeof(InspectorSwitcher) }),
        ("ColorFabricController/ColorUI", new[] { typeof(RectTransform) }),
        ("ColorFabricController/ColorUI/ColorSearch", new[] { typeof(RectTransform), typeof(InputField) }),
        ("ColorFabricController/ColorUI/ColorScroller", new[] { typeof(RectTransform), typeof(ScrollRect) }),
        ("ColorFabricController/ColorUI/ColorScroller/ColorGroupParent", new[] { typeof(RectTransform), typeof(VerticalLayoutGroup) }),
        ("ColorFabricController/FabricUI", new[] { typeof(RectTransform) }),
        ("ColorFabricController/FabricUI/FabricSearch", new[] { typeof(RectTransform), typeof(InputField) }),
        ("ColorFabricController/FabricUI/FabricScroller", new[] { typeof(RectTransform), typeof(ScrollRect) }),
        ("ColorFabricController/FabricUI/FabricScroller/FabricGroupParent", new[] { typeof(RectTransform) }),
        ("BuildingSystem/GroundPlus", new Type[0]),
        ("BuildingSystem/GroundMinus", new Type[0]),
        ("PictureHead", new[] { typeof(PictureThis), typeof(PictureCam) }),
        ("PictureHead/PictureEye", new[] { typeof(Camera) }),
        ("PictureComposer/PictureUI", new[] { typeof(RectTransform) }),
        ("PictureComposer/PictureUI/ThumbsScroller", new[] { typeof(RectTransform), typeof(ScrollRect) }),
        ("PictureComposer/PictureUI/ThumbsScroller/MainContent", new[] { typeof(RectTransform) }),
        ("PictureComposer/PictureUI/ThumbsScroller/MainContent/UserContent", new[] { typeof(RectTransform) }),
        ("PictureComposer/Menu", new[] { typeof(RectTransform) }),
        ("PictureComposer/Menu/HelpImage", new[] { typeof(RectTransform), typeof(Image) }),
        ("PictureComposer/Menu/FOV", new[] { typeof(RectTransform), typeof(Slider) }),
        ("PictureComposer/Menu/EraseToggle", new[] { typeof(RectTransform), typeof(Toggle) }),
        ("PictureComposer/Menu/BrushSlider", new[] { typeof(RectTransform), typeof(Slider) }),
        ("PictureComposer/PhotoView", new[] { typeof(RectTransform) }),
        ("PictureComposer/PhotoView/Fitter", new[] { typeof(RectTransform) }),
        ("PictureComposer/PhotoView/Fitter/Photo", new[] { typeof(RectTransform), typeof(RawImage) }),
        ("PictureComposer/PhotoView/Fitter/Mask", new[] { typeof(RectTransform), typeof(RawImage), typeof(Masking) }),
        ("ExportDIN/ViewHead", new Type[0]),
        ("ExportDIN/ViewHead/ViewEye", new[] { typeof(Camera) }),
        ("Sharing/Spinner", new[] { typeof(RectTransform), typeof(Spin) })
    };

    // UI elements placed on the 1920 x 1080 screen: the photo view's fitter fills the middle.
    static readonly (string path, Vector2 position, Vector2 size)[] rects =
    {
        ("PictureComposer/PhotoView/Fitter", new Vector2(960, 540), new Vector2(1600, 900))
    };

    // Controls wired in the editor to a method of a script, by path: the photo's field of view, the intro's select
    // button and the project's name field.
    static readonly (string path, string target, string method)[] wired =
    {
        ("PictureComposer/Menu/FOV", "PictureComposer", "Distort"),
        ("Intro/IntroUI/SelectButton", "ProjectController", "StartConfiguration"),
        ("ProjectController/NameInput", "ProjectController", "SetTempName")
    };

    // The language keys of the scene's texts, by path.
    static readonly (string path, string key)[] keys =
    {
        ("ProjectController/ProjectName", "newProject"),
        ("Intro/IntroUI/AppVersion", "version")
    };

    // Fields that point at another object of the scene: by Type.Field, or by Field for every script.
    public static readonly Dictionary<string, string> References = new Dictionary<string, string>
    {
        { "Head", "Head" },
        { "Eye", "Head/Eye" },
        { "IntroUI", "Intro/IntroUI" },
        { "ProjectController.AppVersion", "Intro/IntroUI/AppVersion" },
        { "ProjectController.ProjectParent", "Intro/IntroUI/ProjectParent" },
        { "ProjectController.ProjectInfo", "Intro/IntroUI/ProjectInfo" },
        { "ProjectController.SelectButton", "Intro/IntroUI/SelectButton" },
        { "AwningsController.GroupParent", "AwningsController/ProductsUI/GroupParent" },
        { "AwningInspector.InspectorSwitcherScript", "AwningInspector/Contents" },
        { "TerrazzaInspector.InspectorSwitcherScript", "TerrazzaInspector/Contents" },
        { "ShadowingInspector.InspectorSwitcherScript", "ShadowingInspector/Contents" },
        { "ColorFabricController.ColorScroller", "ColorFabricController/ColorUI/ColorScroller" },
        { "ColorFabricController.ColorGroupParent", "ColorFabricController/ColorUI/ColorScroller/ColorGroupParent" },
        { "ColorFabricController.FabricScroller", "ColorFabricController/FabricUI/FabricScroller" },
        { "ColorFabricController.FabricGroupParent", "ColorFabricController/FabricUI/FabricScroller/FabricGroupParent" },
        { "Searcher.ColorSearch", "ColorFabricController/ColorUI/ColorSearch" },
        { "Searcher.FabricSearch", "ColorFabricController/FabricUI/FabricSearch" },
        { "BuildingSystem.GroundPlus", "BuildingSystem/GroundPlus" },
        { "BuildingSystem.GroundMinus", "BuildingSystem/GroundMinus" },
        { "PictureComposer.PictureHead", "PictureHead" },
        { "PictureComposer.PictureEye", "PictureHead/PictureEye" },
        { "PictureComposer.PictureCamScript", "PictureHead" },
        { "PictureComposer.MaskingScript", "PictureComposer/PhotoView/Fitter/Mask" },
        { "PictureComposer.HelpImage", "PictureComposer/Menu/HelpImage" },
        { "PictureComposer.FOV", "PictureComposer/Menu/FOV" },
        { "PictureComposer.BrushButton", "PictureComposer/Menu/PictureButtons/4" },
        { "EraseToggle", "PictureComposer/Menu/EraseToggle" },
        { "BrushSlider", "PictureComposer/Menu/BrushSlider" },
        { "Masking.BrushSize", "PictureComposer/Menu/BrushSlider" },
        { "Masking.Area", "PictureComposer/PhotoView/Fitter" },
        { "PictureComposer.ThumbsScroller", "PictureComposer/PictureUI/ThumbsScroller" },
        { "PictureComposer.MainContent", "PictureComposer/PictureUI/ThumbsScroller/MainContent" },
        { "PictureComposer.UserContent", "PictureComposer/PictureUI/ThumbsScroller/MainContent/UserContent" },
        { "ExportDIN.Head", "ExportDIN/ViewHead" },
        { "ExportDIN.Eye", "ExportDIN/ViewHead/ViewEye" },
        { "ExportDIN.MyHomeObject", "BuildingSystem" }
    };

    // The lengths of arrays and lists, by Type.Field; others are empty.
    public static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
    {
        { "QualityManager.QualityToggles", 4 },
        { "MenuSwitcher.MenuButtons", 4 },
        { "ProjectController.FabricMaterials", 1 },
        { "ProjectController.VolantMaskMaterials", 1 },
        { "ProjectController.PlusFrontMaterials", 1 },
        { "ProjectController.PlusBackMaterials", 1 },
        { "AwningsController.AwningIcons", 7 },
        { "AwningsController.PergolaIcons", 2 },
        { "AwningInspector.Headers", 4 },
        { "VolantController.VolantSprites", 6 },
        { "Dimensioning.LinePositions", 2 },
        { "Dimensioning.ArrowLinePositions", 2 },
        { "AwningVariables.ScaleWithParts", 1 },
        { "AwningVariables.MoveWithParts", 1 },
        { "AwningVariables.CenterParts", 1 },
        { "AwningVariables.ScaleDepthParts", 1 },
        { "AwningVariables.MoveDepthParts", 1 },
        { "AwningVariables.RotaryParts", 1 },
        { "AwningVariables.LedBars", 1 },
        { "AwningVariables.RoofParts", 1 },
        { "AwningVariables.Variants", 2 },
        { "AwningVariables.FrontLowRenderers", 1 },
        { "AwningVariables.VolantPlusSetters", 1 },
        { "AwningVariables.Heatings", 1 },
        { "Variant.Parts", 1 },
        { "HeatingSwitcher.Heaters", 2 },
        { "VolantPlusSetter.ExtendedParts", 1 },
        { "Distributor.Centers", 5 },
        { "Distributor.AddOnObjects", 1 },
        { "PictureComposer.Icons", 5 },
        { "PictureComposer.HelpSprites", 5 },
        { "PictureComposer.Examples", 3 },
        { "BuildingSystem.Scalers", 1 },
        { "BuildingSystem.OffsetScalers", 1 },
        { "BuildingSystem.OuterWalls", 2 },
        { "BuildingSystem.Slidedoors", 8 },
        { "BuildingSystem.WindowDoors", 8 },
        { "Terrazzas.Systems", 1 },
        { "Terrazzas.PillarSystems", 1 },
        { "Terrazzas.Standards", 1 },
        { "Terrazzas.Specials", 1 },
        { "Terrazzas.FabricBarTop", 1 },
        { "Terrazzas.FabricBarLow", 1 },
        { "Terrazzas.PVSystems", 9 },
        { "Terrazzas.Housing", 1 },
        { "FormObject.objects", 1 },
        { "PVSystem.objects", 1 },
        { "VerticalShadow.twoFronts", 1 },
        { "VerticalShadow.twoExtenderFronts", 1 },
        { "VerticalShadow.VertiPlusSetter", 1 },
        { "VertiPlusser.Parts", 3 },
        { "Verticaller.Types", 3 },
        { "Verticaller.PlusObjects", 1 },
        { "VerticalObject.mainObjects", 1 },
        { "VerticalObject.formObjects", 2 },
        { "Extender.Scalers", 2 },
        { "Extender.Lasts", 1 },
        { "Extender.PlusRenderers", 1 },
        { "TerrazzaUBE.Sides", 2 },
        { "ProjectController.VerticalMaterials", 3 },
        { "ProjectController.TopMaterials", 1 },
        { "ProjectController.SubMaterials", 1 },
        { "TerrazzaSystem.parts", 7 },
        { "TerrazzaSystem.distributedLeds", 1 },
        { "TerrazzaSystem.distributedDesignLeds", 1 },
        { "TerrazzaSystem.distributedHeatingsBack", 1 },
        { "TerrazzaSystem.distributedHeatingsFront", 1 },
        { "TerrazzaSystem.rotationPivots", 1 },
        { "TerrazzaSystem.Dimensions", 4 },
        { "TerrazzaSystem.heatings", 1 },
        { "WallSystem.Walls", 3 },
        { "PillarSystem.Pillars", 3 },
        { "PillarSystem.Types", 3 },
        { "PillarSystem.Selects", 3 },
        { "PillarType.meshes", 2 },
        { "PillarType.discharges", 1 },
        { "PillarType.noDischarges", 1 },
        { "CabrioRoof.Bars", 11 },
        { "CabrioRoof.Wobbles", 9 },
        { "ShadowingController.PlazaVivaCombis", 9 },
        { "ShadowingInspector.Headers", 5 },
        { "ShadowingInspector.Contents", 5 },
        { "TerrazzaInspector.Headers", 10 },
        { "TerrazzaInspector.Contents", 10 },
        { "ExportDIN.Views", 5 },
        { "ExportDIN.ProjectInfos", 5 },
        { "ExportDIN.LogoSprites", 4 },
        { "Sharing.Thumbs", 4 }
    };

    // Values set in the editor, prefabs among them, by Type.Field.
    public static readonly Dictionary<string, Func<object>> Values = new Dictionary<string, Func<object>>
    {
        { "ProjectController.ProjectPrefab", () => Filler.Prefab("Project", typeof(RectTransform), typeof(UIProject)) },
        { "AwningsController.GroupPrefab", () => Filler.Prefab("Group", typeof(RectTransform), typeof(UIGroup)) },
        { "UIGroup.ProductPrefab", () => ItemButton("Product", typeof(Image)) },
        { "AwningsController.AwningDimensions", () => Dimensions("AwningsController/AwningDimensions", ProjectController.Directions.Width, ProjectController.Directions.Depth, ProjectController.Directions.Height, ProjectController.Directions.HeightFront) },
        { "AwningInspector.BasicItems", () => Items("AwningInspector/Contents/0", 5) },
        { "AwningInspector.ColorItems", () => Items("AwningInspector/Contents/1", 2) },
        { "AwningInspector.AddOnItems", () => Items("AwningInspector/Contents/2", 5) },
        { "AwningInspector.VolantItems", () => Items("AwningInspector/Contents/3", 4) },
        { "VolantController.TypeItems", () => Items("VolantController/VolantUI", 6) },
        { "TerrazzaInspector.BasicItems", () => Items("TerrazzaInspector/Contents/0", 15) },
        { "TerrazzaInspector.PillarItems", () => Items("TerrazzaInspector/Contents/1", 7) },
        { "TerrazzaInspector.RoofframeItems", () => Items("TerrazzaInspector/Contents/2", 2) },
        { "TerrazzaInspector.ColorItem", () => Items("TerrazzaInspector/Contents/3", 1)[0] },
        { "TerrazzaInspector.ProductModelItems", () => Items("TerrazzaInspector/Contents/5", 3) },
        { "TerrazzaInspector.RoofItems", () => Items("TerrazzaInspector/Contents/6", 2) },
        { "TerrazzaInspector.PergoTexItems", () => Items("TerrazzaInspector/Contents/7", 7) },
        { "TerrazzaInspector.AddOnItems", () => Items("TerrazzaInspector/Contents/8", 37) },
        { "TerrazzaInspector.WallItems", () => Items("TerrazzaInspector/Contents/9", 3) },
        { "ShadowingInspector.VerticalItems", () => Items("ShadowingInspector/Contents/0", 12) },
        { "ShadowingInspector.PlazaVivaItems", () => Items("ShadowingInspector/Contents/1", 6) },
        { "ShadowingInspector.RoofItems", () => Items("ShadowingInspector/Contents/4", 11) },
        { "PillarInspector.PillarItems", () => Items("PillarInspector/PillarUI", 3) },
        { "ShadowingController.CombiItems", () => Items("ShadowingController/CombiUI", 9) },
        { "UbeInspector.UbeItems", () => Items("UbeInspector/Content", 44) },
        { "ClickObject.LayerMasks", () => new LayerMask[] { 1 << pillarLayer, 1 << ventLayer } },
        { "ColorFabricController.ColorFabricGroupPrefab", () => Filler.Prefab("ColorFabricGroup", typeof(RectTransform), typeof(ColorFabricGroup)) },
        { "ColorFabricGroup.ColorPrefab", () => ItemButton("Color", typeof(Image)) },
        { "ColorFabricGroup.FabricPrefab", () => ItemButton("Fabric", typeof(RawImage)) },
        { "ExportInfo.TextPrefab", () => Filler.Prefab("Text", typeof(RectTransform), typeof(Text), typeof(LanguageEntry)) },
        { "ExportInfo.EmptyLinePrefab", () => Filler.Prefab("EmptyLine", typeof(RectTransform)) },
        { "ExportDimensions.Texts", () => Under("ExportDimensions/Texts", 8, typeof(TMP_Text)) },
        { "ExportDimensions.TextTransforms", () => Array.ConvertAll(((ExportDimensions)Scripts[typeof(ExportDimensions)]).Texts, text => text.transform) },
        { "Sharing.Thumbs", () => ShareThumbs(4) },
        { "PictureComposer.UserPrefab", () => UserPicture() },
        { "PictureComposer.PictureButtons", () => Under("PictureComposer/Menu/PictureButtons", 5, typeof(RectTransform), typeof(PictureButton)) },
        { "PictureComposer.ExampleButtons", () => Under("PictureComposer/PictureUI/ThumbsScroller/MainContent/Examples", 3, typeof(RectTransform), typeof(PictureConfigButton)) },
        { "PictureComposer.FitterRects", () => Objects("PictureComposer/PhotoView/Fitter") },
        { "PictureComposer.MainPhotos", () => Objects("PictureComposer/PhotoView/Fitter/Photo") },
        { "PictureComposer.Masks", () => Objects("PictureComposer/PhotoView/Fitter/Mask") },
        { "PictureComposer.MyHomeObjects", () => Objects("BuildingSystem") },
        { "PictureThis.imageWidth", () => 4f },
        { "PictureThis.imageHeight", () => 3f },
        { "BuildingSystem.hasWindows", () => true },
        { "MyHomeInspector.Items", () => Items("MyHomeInspector/Content", 8) },
        { "MyHomeController.WallTextures", () => new[] { Textures("plaster", "White plaster", "Grey plaster"), Textures("brick", "Red brick", "Clinker") } },
        { "MyHomeController.GroundTextures", () => new[] { Textures("stone", "Grey tiles", "Sandstone"), Textures("wood", "Wooden deck"), Textures("grass", "Lawn") } },
        { "MyHomeController.DecorationPrefabs", () => new[] { Decoration("Plant"), Decoration("Lounger"), Decoration("Table") } },
        { "AwningsController.AwningPrefabs", () => Prefabs(new[] { typeof(AwningVariables) }, "OpalDesignII", "Kubata", "CassitaII", "I2000", "SeminaLife", "Semina", "Topas") },
        { "TerrazzaController.Prefabs", () => new[] { Products(), Products(), Products(), Products(Pergola("PlazaViva", false)), Products(Pergola("PergoTexII", true)) } },
        { "MenuSwitcher.AwningMenus", () => Objects("AwningInspector", "MyHomeInspector") },
        { "MenuSwitcher.TerrazzaMenus", () => Objects("TerrazzaInspector", "ShadowingInspector", "UbeInspector", "MyHomeInspector") },
        { "Spin.Curve", () => new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)) },
        { "QualityManager.Volume", () => PostProcessing("QualityManager/Volume", new Vignette(), new AmbientOcclusion(), new ColorGrading(), new Bloom()) }
    };

    // Fields the editor leaves empty, by Type.Field.
    public static readonly HashSet<string> Empty = new HashSet<string>
    {
        "TerrazzaController.actualTerrazzas", "Awnings.AwningVariablesScript", "TerrazzaSystem.roof", "TerrazzaSystem.roofBarAdder"
    };

    // Scripts whose UI sits in a panel of theirs, the field of that panel.
    public static readonly Dictionary<Type, string> Panels = new Dictionary<Type, string>
    {
        { typeof(Dimensioning), "DimensionUI" },
        { typeof(Intro), "IntroUI" },
        { typeof(MenuSwitcher), "MenuUI" },
        { typeof(BuildingSystem), "Building" },
        { typeof(ExportDIN), "ExportObject" }
    };

    // Components that come with another, as on its object in the editor.
    public static readonly Dictionary<Type, Type> Companions = new Dictionary<Type, Type>
    {
        { typeof(LanguageEntry), typeof(Text) }
    };

    // Objects that the scene starts with switched off, by path.
    static readonly string[] inactive =
    {
        "ProjectController/LoadingScreen", "ProjectController/SaveProjectUI", "MenuSwitcher/MenuUI", "ProjectController/NameExistsUI",
        "AwningInspector", "TerrazzaInspector", "ShadowingInspector", "UbeInspector", "MyHomeInspector",
        "AwningsController/ProductsUI", "ColorFabricController/ColorUI", "ColorFabricController/FabricUI",
        "ColorFabricController/DecorUI", "PictureComposer/PictureUI", "PictureComposer/Menu", "PillarInspector/PillarUI", "Sharing/Spinner",
        "ExportDIN/ExportObject", "VolantController/VolantUI", "ShadowingController/CombiUI"
    };

    // The scene's one script of each type placed here; null for a type placed more than once.
    public static readonly Dictionary<Type, MonoBehaviour> Scripts = new Dictionary<Type, MonoBehaviour>();

    /// <summary>
    /// Every script from the program's own assembly that Place has made, in the order made; Build
    /// fills them from a copy of this list. Objects made by Under are not added here.
    /// </summary>
    static readonly List<MonoBehaviour> placed = new List<MonoBehaviour>();

    // Builds the scene and loads it: Awake and OnEnable; the first frame starts the scripts.
    public static void Build()
    {
        // Both are cleared first, so building again starts without the entries of an earlier
        // build.
        Scripts.Clear();
        placed.Clear();
        // The roots go first, because many paths in objects start at one of them and Place needs
        // each parent to exist already.
        foreach (Type root in roots)
        {
            Place(root.Name, root);
        }
        // Order in objects matters for the same reason: Head comes before Head/Eye, and
        // Intro/IntroUI before its children. A child listed before its parent would make Find
        // return null inside Place.
        foreach ((string path, Type[] components) in objects)
        {
            Place(path, components);
        }
        // Camera.main finds a camera by this tag; Host's `show` uses it for screen points.
        Find("Head/Eye").tag = "MainCamera";
        Find("ExportDIN/ViewHead/ViewEye").GetComponent<Camera>().orthographic = true;
        foreach ((string path, string key) in keys)
        {
            // Each path listed in keys must carry a LanguageEntry; both listed objects get one
            // beside their Text.
            Find(path).GetComponent<LanguageEntry>().key = key;
        }
        foreach ((string path, Vector2 position, Vector2 size) in rects)
        {
            // Centred on the 1920 x 1080 screen, the 1600 x 900 fitter leaves (1920 − 1600) / 2 =
            // 160 pixels left and right and (1080 − 900) / 2 = 90 above and below.
            Find(path).transform.position = position;
            ((RectTransform)Find(path).transform).sizeDelta = size;
        }
        // Iterates a copy, because filling can call Place again, as the PostProcessing helper
        // does, and Place may add to the list. Changing a List<T> during foreach throws. Scripts
        // placed during this loop are not filled by it.
        foreach (MonoBehaviour script in new List<MonoBehaviour>(placed))
        {
            Filler.Fill(script);
        }
        // These listeners take the place of the persistent calls the editor would hold.
        foreach ((string path, string target, string method) in wired)
        {
            GameObject control = Find(path);
            // Each control gets a listener for whichever of Slider, Button or InputField it
            // carries. The target is found by path when the event fires, not now, and the slider's
            // value or the field's text goes along as the message argument.
            control.GetComponent<Slider>()?.onValueChanged.AddListener(value => Find(target).SendMessage(method, value));
            control.GetComponent<Button>()?.onClick.AddListener(() => Find(target).SendMessage(method));
            control.GetComponent<InputField>()?.onEndEdit.AddListener(text => Find(target).SendMessage(method, text));
        }
        // Switched off after filling and wiring and before loading, so these objects are already
        // inactive when the scene loads. Host's `screen` skips them until a script turns them on.
        foreach (string path in inactive)
        {
            Find(path).SetActive(false);
        }
        PlayerLoop.LoadScene();
    }

    static void Place(string path, params Type[] components)
    {
        // Splits at the last slash: "Head/Eye" gives the name Eye under the parent Head, and a
        // path without a slash is a root.
        int slash = path.LastIndexOf('/');
        GameObject gameObject = new GameObject(path.Substring(slash + 1), components);
        if (slash > 0)
        {
            // The parent is looked up by path, so it must already exist; false keeps the new
            // object's local position, rotation and scale.
            gameObject.transform.SetParent(Find(path.Substring(0, slash)).transform, false);
        }
        foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
        {
            // Only scripts from the assembly ProjectController is in are registered; library
            // behaviours on the same object are not.
            if (script.GetType().Assembly == typeof(ProjectController).Assembly)
            {
                placed.Add(script);
                // The first script of a type is kept. A second makes the entry null, and a third
                // leaves it null. InspectorSwitcher, placed under three inspectors' Contents, is
                // such a type if it is in that assembly.
                Scripts[script.GetType()] = Scripts.ContainsKey(script.GetType()) ? null : script;
            }
        }
    }

    // The object at a path of names, from a root of the scene; null when there is none.
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject found = null;
        // The first root whose name equals the first segment is taken; a later root of the same
        // name cannot be reached this way.
        foreach (GameObject root in PlayerLoop.Roots)
        {
            if (root.name == names[0])
            {
                found = root;
                break;
            }
        }
        // Each further segment goes down one level through Child, and the first segment that is
        // not found ends the walk with null.
        for (int i = 1; i < names.Length && found != null; i++)
        {
            found = Child(found.transform, names[i]);
        }
        return found;
    }

    // The parent's child of that name, the first or, as "name[i]", the one after i others of that name; null
    // when there is none.
    public static GameObject Child(Transform parent, string name)
    {
        int skip = 0;
        int bracket = name.LastIndexOf('[');
        // A name counts as indexed only if it ends in "]", has a "[" that is not its first
        // character, and holds a whole number in between. "Row[2]" gives name Row and skip 2,
        // while "[2]" or "Row[x]" are searched for as they stand.
        if (name.EndsWith("]") && bracket > 0 && int.TryParse(name.Substring(bracket + 1, name.Length - bracket - 2), out skip))
        {
            name = name.Substring(0, bracket);
        }
        foreach (Transform child in parent)
        {
            // skip counts down only on matching names, since && stops before it otherwise. With
            // skip 2, the first Row makes it 1, the second makes it 0, and the third matches.
            if (child.name == name && skip-- == 0)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    static PostProcessVolume PostProcessing(string path, params PostProcessEffectSettings[] effects)
    {
        // The volume gets its own object at the path, placed through Place so its parent is
        // resolved like any other. The effects are added to its profile, and the volume becomes
        // the field's value.
        Place(path, typeof(PostProcessVolume));
        PostProcessVolume volume = Find(path).GetComponent<PostProcessVolume>();
        volume.profile.settings.AddRange(effects);
        return volume;
    }

    static GameObject[] Objects(params string[] paths)
    {
        // A path that does not resolve leaves null in its slot.
        return Array.ConvertAll(paths, Find);
    }

    static GameObject[] Prefabs(Type[] components, params string[] names)
    {
        // Each name gets its own prefab with the same component types.
        return Array.ConvertAll(names, name => Filler.Prefab(name, components));
    }

    // A button of a list, the catalog's products or the colours and fabrics: its picture, and its name below.
    static GameObject ItemButton(string name, Type picture)
    {
        GameObject button = Filler.Prefab(name, typeof(RectTransform), typeof(Button), picture);
        // The Name child is attached before MakeAsset is called, so it is already part of the
        // button then.
        new GameObject("Name", typeof(RectTransform), typeof(Text)).transform.SetParent(button.transform, false);
        PlayerLoop.MakeAsset(button);
        return button;
    }

    // A button of the user's photos: its picture and its name, without an example's language label.
    static GameObject UserPicture()
    {
        GameObject button = Filler.Prefab("UserPicture", typeof(RectTransform), typeof(PictureConfigButton));
        // Label must be set by the time Prefab returns. Only its object is switched off; the
        // button keeps everything else.
        button.GetComponent<PictureConfigButton>().Label.gameObject.SetActive(false);
        return button;
    }

    // A group of the house's textures, each a blank placeholder named after its look.
    static TextureGroup Textures(string key, params string[] names)
    {
        // Each texture is a 2 x 2 Texture2D carrying only its name; Textures("wood", "Wooden
        // deck") gives one group holding a single texture.
        return new TextureGroup { key = key, textures = Array.ConvertAll(names, name => (Texture)new Texture2D(2, 2) { name = name }) };
    }

    // A decoration of the house, with its handle to move it.
    static GameObject Decoration(string name)
    {
        GameObject decoration = Filler.Prefab(name);
        // The handle is a plain child named Handle, attached before MakeAsset like the button's
        // Name.
        new GameObject("Handle").transform.SetParent(decoration.transform, false);
        PlayerLoop.MakeAsset(decoration);
        return decoration;
    }

    // The thumbs of the images to share, each with its add sign, and its picture inside its preview.
    static GameObject[] ShareThumbs(int count)
    {
        // Values and Lengths both give Sharing.Thumbs 4, and here that count is the number of
        // objects made.
        GameObject[] thumbs = Under("Sharing/Thumbs", count, typeof(RectTransform), typeof(ShareThumb));
        foreach (GameObject thumb in thumbs)
        {
            ShareThumb parts = thumb.GetComponent<ShareThumb>();
            // Add, Preview and PreviewImage are fields that Under has already filled through
            // Filler.Fill. The add sign gets an Image, and the picture moves inside the preview,
            // keeping its local values.
            parts.Add.AddComponent<Image>();
            parts.PreviewImage.transform.SetParent(parts.Preview.transform, false);
        }
        return thumbs;
    }

    // Inspector rows in a section, named by their index.
    static InspectorItem[] Items(string section, int count)
    {
        // Rows are named "0" to count − 1 under the section, so TerrazzaInspector's ColorItem
        // takes the single row "0" of section 3.
        return Array.ConvertAll(Under(section, count, typeof(RectTransform), typeof(InspectorItem)), row => row.GetComponent<InspectorItem>());
    }

    // Dimension lines under a parent, one for each direction.
    static Dimensioning[] Dimensions(string parent, params ProjectController.Directions[] directions)
    {
        // One Dimensioning is made per direction given, with row i taking directions[i]:
        // AwningDimensions gets four rows, "0" Width through "3" HeightFront.
        Dimensioning[] dimensions = Array.ConvertAll(Under(parent, directions.Length, typeof(Dimensioning)), line => line.GetComponent<Dimensioning>());
        for (int i = 0; i < directions.Length; i++)
        {
            dimensions[i].direction = directions[i];
        }
        return dimensions;
    }

    // Objects of a field's own, named by their index under the parent (made if missing), their scripts filled.
    static GameObject[] Under(string parent, int count, params Type[] components)
    {
        // A missing parent is placed without components, and its own parent must exist. For
        // AwningInspector/Contents/0, that parent is AwningInspector/Contents from objects.
        if (Find(parent) == null)
        {
            Place(parent);
        }
        GameObject[] made = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // These objects are made directly, not through Place, so their scripts are in neither
            // placed nor Scripts. Each is filled right here instead, one object after the other.
            made[i] = new GameObject(i.ToString(), components);
            made[i].transform.SetParent(Find(parent).transform, false);
            foreach (MonoBehaviour script in made[i].GetComponents<MonoBehaviour>())
            {
                Filler.Fill(script);
            }
        }
        return made;
    }

    // One product line's prefabs, by product index.
    static TerrazzaPrefabs Products(params Transform[] prefabs)
    {
        // Index i of the array given to TerrazzaController.Prefabs is product line i; the first
        // three lines get no prefabs.
        return new TerrazzaPrefabs { prefabs = prefabs };
    }

    // The layers ClickObject hits: the pillars' settings icons, the roof vents' icons.
    const int pillarLayer = 8;
    /// <summary>
    /// As masks in ClickObject.LayerMasks these give 1 &lt;&lt; 8 = 256 for the pillars and 1
    /// &lt;&lt; 9 = 512 for the vents.
    /// </summary>
    const int ventLayer = 9;

    /// <summary>
    /// The direction of system.parts by index: 0 Width, 4 Depth, 5 Height, 6 HeightFront, the
    /// indices dimensionEnds uses. Its seven entries match the seven parts Lengths gives
    /// TerrazzaSystem.
    /// </summary>
    static readonly ProjectController.Directions[] partDirections =
    {
        ProjectController.Directions.Width, ProjectController.Directions.Extend, ProjectController.Directions.RoofExtend,
        ProjectController.Directions.ExtendInOut, ProjectController.Directions.Depth, ProjectController.Directions.Height,
        ProjectController.Directions.HeightFront
    };

    /// <summary>
    /// The directions of the four Dimensions rows of a TerrazzaSystem, in the order of
    /// dimensionEnds.
    /// </summary>
    static readonly ProjectController.Directions[] dimensionDirections =
    {
        ProjectController.Directions.Width, ProjectController.Directions.Depth, ProjectController.Directions.Height,
        ProjectController.Directions.HeightFront
    };

    // The ends of each dimension line on the part whose scale places them: the Depth part (4) sits in the Width part
    // (0), the Height (5) and HeightFront (6) parts in it. Along the front, the depth, the height and the front height.
    static readonly (int part, Vector3 from, Vector3 to)[] dimensionEnds =
    {
        (6, new Vector3(1, 1, 0), new Vector3(1, 1, 1)),
        (5, new Vector3(0, 0, 1), new Vector3(1, 0, 1)),
        (5, new Vector3(0, 0, 1), new Vector3(0, 1, 1)),
        (6, new Vector3(1, 0, 1), new Vector3(1, 1, 1))
    };

    // Plaza Viva's combinations: the verticals (left 0, right 1, front 2) of each.
    static readonly int[][] combiVerticals =
    {
        new int[0], new[] { 0, 1, 2 }, new[] { 0, 1 }, new[] { 0, 2 }, new[] { 1, 2 }, new[] { 0 }, new[] { 1 }, new[] { 2 }, new[] { 2 }
    };

    // A pergola's prefab, its parts as the editor holds them: its parts and dimension lines each along a
    // direction, the lines' ends on the parts, its walls, pillar systems and glazing elements (if it has them) with
    // each pillar's settings icon on the pillar, clickable, its verticals, and the CabrioRoof's wobbles on the bars
    // they hang from.
    static Transform Pergola(string name, bool wallsAndPillars)
    {
        // The prefab is made with its Terrazzas script. Lengths gives it one system, one pillar
        // system and nine PVSystems, which the steps below rely on.
        GameObject prefab = Filler.Prefab(name, typeof(Terrazzas));
        Terrazzas terrazzas = prefab.GetComponent<Terrazzas>();
        foreach (TerrazzaSystem system in terrazzas.Systems)
        {
            // Without walls and pillars, the walls object is destroyed at once and the field
            // cleared, so later code finds no walls.
            if (!wallsAndPillars)
            {
                UnityEngine.Object.DestroyImmediate(system.walls.gameObject);
                system.walls = null;
            }
            for (int i = 0; i < system.parts.Length; i++)
            {
                system.parts[i].direction = partDirections[i];
            }
            // Each LED row switches its light, which is off until the LEDs are switched on
            foreach (Distributor leds in new[] { system.distributedLeds[0], system.distributedDesignLeds[0] })
            {
                // A fresh Light with an AddOnSwitcher goes under the first distributor of each LED
                // list and becomes its only switcher.
                AddOnSwitcher switcher = new GameObject("Light", typeof(Light), typeof(AddOnSwitcher)).GetComponent<AddOnSwitcher>();
                switcher.transform.SetParent(leds.transform, false);
                switcher.Lights = new[] { switcher.GetComponent<Light>() };
                switcher.Lights[0].enabled = false;
                leds.AddOnSwitchers = new[] { switcher };
            }
            // Nests the parts so scale carries down: Depth (4) inside Width (0), Height (5) and
            // HeightFront (6) inside Depth, each keeping its local values.
            system.parts[4].transform.SetParent(system.parts[0].transform, false);
            system.parts[5].transform.SetParent(system.parts[4].transform, false);
            system.parts[6].transform.SetParent(system.parts[4].transform, false);
            for (int i = 0; i < system.Dimensions.Length; i++)
            {
                system.Dimensions[i].direction = dimensionDirections[i];
                (int part, Vector3 from, Vector3 to) = dimensionEnds[i];
                // The line and its arrow line get the same two ends.
                foreach (Transform[] ends in new[] { system.Dimensions[i].LinePositions, system.Dimensions[i].ArrowLinePositions })
                {
                    for (int j = 0; j < ends.Length; j++)
                    {
                        // Ends are parented to the part that places them; even indices take from
                        // and odd ones take to. With the two ends Lengths gives, dimension 0 on
                        // part 6 has end 0 at (1, 1, 0) and end 1 at (1, 1, 1) in that part's
                        // local space.
                        ends[j].SetParent(system.parts[part].transform, false);
                        ends[j].localPosition = j % 2 == 0 ? from : to;
                    }
                }
            }
        }
        if (!wallsAndPillars)
        {
            // The parent object of the first pillar system is destroyed, and the empty array
            // leaves nothing for the loop below.
            UnityEngine.Object.DestroyImmediate(terrazzas.PillarSystems[0].transform.parent.gameObject);
            terrazzas.PillarSystems = new PillarSystem[0];
        }
        foreach (PillarSystem pillars in terrazzas.PillarSystems)
        {
            for (int i = 0; i < pillars.Pillars.Length; i++)
            {
                // Each pillar's settings icon goes onto its pillar, on the pillar layer, with a
                // BoxCollider. Host's `show` then prints where the icon is on screen while it is
                // active.
                pillars.Selects[i].transform.SetParent(pillars.Pillars[i], false);
                pillars.Selects[i].gameObject.layer = pillarLayer;
                pillars.Selects[i].gameObject.AddComponent<BoxCollider>();
            }
        }
        // Each vertical's fabric rolls down from its Scaler; Plaza Viva's combinations show the verticals their rows
        // have, PergoTex II has the glazing elements' pane
        VerticalShadow shadow = terrazzas.VerticalShadowSystem;
        // The three verticals in the order combiVerticals counts them: left 0, right 1, first
        // front 2. fabrics pairs each vertical with its Extender.
        Verticaller[] verticals = { shadow.twoLeft, shadow.twoRight, shadow.twoFronts[0] };
        Extender[] fabrics = { shadow.twoExtenderLeft, shadow.twoExtenderRight, shadow.twoExtenderFronts[0] };
        for (int i = 0; i < verticals.Length; i++)
        {
            // Each fabric is placed on its vertical's Scaler and takes it as its first Scaler; the
            // second Scaler slot keeps what filling gave it.
            fabrics[i].transform.SetParent(verticals[i].Scaler, false);
            fabrics[i].Scalers[0] = verticals[i].Scaler;
            fabrics[i].vertical = true;
            fabrics[i].activeOnEnable = true;
        }
        for (int i = 0; i < terrazzas.PVSystems.Length; i++)
        {
            // Each combination gets the objects of its verticals: combination 3 holds {0, 2}, the
            // left and front verticals, and combination 0 holds none. The nine rows match the nine
            // PVSystems.
            terrazzas.PVSystems[i].objects = Array.ConvertAll(combiVerticals[i], vertical => verticals[vertical].gameObject);
        }
        if (wallsAndPillars)
        {
            // PergoTex II keeps its glazing elements with the pane switched off, while Plaza
            // Viva's are destroyed and the field is cleared.
            terrazzas.ube.Pane.gameObject.SetActive(false);
        }
        else
        {
            UnityEngine.Object.DestroyImmediate(terrazzas.ube.gameObject);
            terrazzas.ube = null;
        }
        CabrioRoof roof = terrazzas.PergoTexRoof;
        for (int i = 0; i < roof.Wobbles.Length; i++)
        {
            // Wobble i hangs from bar i + 1, so the nine wobbles take bars 1 to 9 of the eleven.
            // Bar 0 carries the wall bar's fabric position below, and bar 10 gets nothing here.
            roof.Wobbles[i].transform.SetParent(roof.Bars[i + 1], false);
        }
        roof.FrontWobble.transform.SetParent(roof.FrontBar, false);
        roof.WallbarFabricPos.SetParent(roof.Bars[0], false);
        // Only the transform is returned; Products wraps it for TerrazzaController.Prefabs.
        return prefab.transform;
    }
}
