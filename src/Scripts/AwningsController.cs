/*
 * Builds a catalogue of awning and pergola products with their dimension ranges and option
 * defaults, shows one group of them in a product picker, and applies the user's edits to the
 * awning held in the current project. AwningsStart has to run first: it creates the shared default
 * values that catalogue entries point to, loads the default fabrics, and then builds either the
 * awning list or the pergola list. Choosing a product or loading a saved one instantiates the
 * matching prefab and passes the awning data to actualAwnings. The text-input handlers push an
 * undo step, parse and clamp the value into the vector's x..y range (z holds the current value),
 * and record clamped field indices in ProjectController lists. Width and extension also adjust
 * each other, and each handler ends by asking ProjectController to refresh the awning.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Its own transform is the parent of the instantiated awning model. InstantiatePrefab and
/// ClearAwnings both reset that transform to the origin and unit scale.
/// </summary>
public class AwningsController : MonoBehaviour
{
    /// <summary>
    /// These four values become the z of the width, ext, height and angle vectors of every awning
    /// entry. SwitchIKN uses defaultWidth and defaultExt again when it rebuilds ranges, and
    /// defaultHeight is also the upper bound of every heating backHeight vector.
    /// </summary>
    readonly int defaultWidth = 5500;
    readonly int defaultExt = 3000;
    readonly int defaultHeight = 2400;
    readonly int defaultAngle = 7;

    /// <summary>
    /// AwningsStart hands this path and name to ColorFabricController.LoadOnProjectStart together
    /// with the volant path and name. defaultVolantFabricName is passed twice, once for the front
    /// materials and once for the back materials.
    /// </summary>
    [HideInInspector]
    public readonly string defaultFabricPath = "my_collections_2_evermore";

    [HideInInspector]
    public readonly string defaultFabricName = "029 A 3-626 limestone_17";

    [HideInInspector]
    public readonly string defaultVolantPath = "soltis";

    [HideInInspector]
    public readonly string defaultVolantFabricName = "86-2044_4";

    /// <summary>
    /// Used only as the roof fabric of the second pergola entry, paired with
    /// pergoTexFabricGroupKeys.
    /// </summary>
    [HideInInspector]
    public readonly string defaultPergoTexFabricName = "PE 140";

    /// <summary>
    /// Element 0 labels the group that CreateAwnings builds and element 1 labels the group that
    /// CreatePergolas builds. Each one is passed to BuildUI as the group key.
    /// </summary>
    readonly string[] groupKeys = new string[2] { "PatioAndBalconyAwnings", "PergolaAwnings" };
    /// <summary>
    /// Four rows of three labels that line up with heating type indices 0, 1 and 2. Only the first
    /// label differs from row to row.
    /// </summary>
    public readonly string[][] tempuraTypes = new string[][] { new string[] { "None", "Tempura", "Tempura Quadra" }, new string[] { "Keine", "Tempura", "Tempura Quadra" }, new string[] { "Aucun", "Tempura", "Tempura Quadra" }, new string[] { "Geen", "Tempura", "Tempura Quadra" } };
    /// <summary>
    /// The same array instance is assigned as fabricGroupKeys to every awning and to the first
    /// pergola roof.
    /// </summary>
    public readonly string[] defaultFabricGroupKeys = new string[3] { "my_collections_2_mbb", "my_collections_2_hihello", "my_collections_2_evermore" };
    public readonly string[] defaultVolantFabricGroupKeys = new string[6] { "glasfaserscreen", "my_collections_2_mbb", "my_collections_2_hihello", "my_collections_2_evermore", "starscreen", "soltis" };
    public readonly string[] pergoTexFabricGroupKeys = new string[1] { "pergona" };

    /// <summary>
    /// Filled by CreateAwnings. SelectProduct reads this array with the same index it uses for
    /// AwningPrefabs, so both arrays must stay in the same product order.
    /// </summary>
    public Awning[] Awnings;

    /// <summary>
    /// LoadExisting indexes this array by Awning.index, so each prefab's position has to match the
    /// index field of its catalogue entry.
    /// </summary>
    public Transform[] AwningPrefabs;

    /// <summary>
    /// Switched on together by ActivateParts before a product's model is created.
    /// </summary>
    public GameObject[] AwningParts;

    /// <summary>
    /// Receives the AwningVariables of each newly instantiated model, then handles Setup,
    /// SwitchVariants and the roof parts for the current awning.
    /// </summary>
    public Awnings actualAwnings;

    [Space(20)]
    public Sprite AwningGroupIcon;

    public Sprite PergolaGroupIcon;

    /// <summary>
    /// BuildUI hands the whole array to the UIGroup as ProductSprites. It is presumably matched to
    /// products by position.
    /// </summary>
    public Sprite[] AwningIcons;
    public Sprite[] PergolaIcons;

    /// <summary>
    /// After each catalogue build the vertical normalized position is set to 1, which scrolls a
    /// Unity ScrollRect to its top.
    /// </summary>
    [Space(20)]
    public ScrollRect ProductScroller;

    /// <summary>
    /// BuildUI destroys all of its children before adding a new group, and both Create methods then
    /// resize it to the computed height.
    /// </summary>
    public RectTransform GroupParent;

    public RectTransform GroupPrefab;

    [Space(20)]
    public GameObject ProductsUI;

    [Space(20)]
    public Dimensioning[] AwningDimensions;

    [HideInInspector]
    public Transform awningsModel;

    /// <summary>
    /// noBool, defaultColor, noLed and noVolant are assigned only in AwningsStart. The catalogue
    /// entries built afterwards share these instances, so CreateAwnings and CreatePergolas must not
    /// run before AwningsStart.
    /// </summary>
    BoolValue noBool;

    FenveroColor defaultColor;

    Led noLed;

    AwningVolant noVolant;

    /// <summary>
    /// category 0 builds the awning catalogue and 1 builds the pergola catalogue. Any other value
    /// still creates the defaults and loads fabrics but builds no product list.
    /// </summary>
    public void AwningsStart(int category)
    {
        // The shared defaults are created before the catalogue because the entries built by the
        // switch below read these fields.
        noBool = new BoolValue { available = false, selected = false };
        defaultColor = new FenveroColor
        {
            name = "RAL 7319",
            r = 143,
            g = 150,
            b = 153
        };
        noLed = new Led { available = false };
        noVolant = new AwningVolant { available = false, plus = false };

        // Default fabrics load before either catalogue is built, whatever the category.
        ColorFabricController.Instance.LoadOnProjectStart(defaultFabricPath, defaultFabricName, ProjectController.Instance.FabricMaterials,
            defaultVolantPath, defaultVolantFabricName, ProjectController.Instance.PlusFrontMaterials, defaultVolantFabricName, ProjectController.Instance.PlusBackMaterials);
        switch (category)
        {
            case 0:
                CreateAwnings();
                break;
            case 1:
                CreatePergolas();
                break;
        }
    }

    /// <summary>
    /// Builds seven awning entries whose index equals their array position. SelectProduct and
    /// LoadExisting depend on that match. Every range vector stores the minimum in x, the maximum
    /// in y and the starting value in z.
    /// </summary>
    public void CreateAwnings()
    {
        Awnings = new Awning[7];
        // Entry 0 has its own width-to-extension table in Width and Extend. Together with entry 4,
        // it is the only awning whose volant has plus set, so Width can disable its volant when
        // the width exceeds 6000.
        Awnings[0] = new Awning
        {
            name = "Opal Design II / LED",
            index = 0,
            group = 0,
            width = new Vector3Int(2000, 12000, defaultWidth), //x min, y max, z value
            twoArms = 6500,
            ext = new Vector3Int(1500, 4000, defaultExt), //x min, y max, z value
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight), //x min, y max, z value
            angle = new Vector3Int(5, 40, defaultAngle), //x min, y max, z value
            color = defaultColor,
            arms = new Vector3Int(2, 4, 2),
            consoleMinDist = 5001,
            fabric = "029 A 3-626 limestone",
            tiling = 4,
            fabricGroupKeys = defaultFabricGroupKeys,
            roof = noBool,
            led = new Led { available = true, offset = 500, distance = 600 },
            volant = new AwningVolant
            {
                available = true,
                plus = true,
                type = 0,
                allowedTypes = new int[2] { 0, 5 },
                ext = 0,
                possibleExt = new int[3] { 1000, 1500, 2100 },
                inOut = 1000,
                fabric = "86-2044",
                tiling = 4,
                fabricGroupKeys = defaultVolantFabricGroupKeys
            },
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[3] { 0, 1, 2 },
                backCounts = new ConditionsVector[1] { new ConditionsVector { key = nameof(Heating.tempuraCountBack), vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) },
            }
        };

        // Entry 1 gets extra rules in Width and Extend. Above a width of 6500 its extension is
        // capped at 3000, and above an extension of 3000 its width is capped at 6500.
        Awnings[1] = new Awning
        {
            name = "Kubata / LED",
            index = 1,
            group = 0,
            width = new Vector3Int(2500, 7000, defaultWidth),
            twoArms = 99999,
            ext = new Vector3Int(2000, 4000, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 40, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 2),
            fabric = "3-831",
            tiling = 4,
            fabricGroupKeys = defaultFabricGroupKeys,
            led = new Led { available = true, distance = 600, offset = 200 },
            volant = noVolant,
            roof = noBool,
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[3] { 0, 1, 2 },
                backCounts = new ConditionsVector[1] { new ConditionsVector { key = nameof(Heating.tempuraCountBack), vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) },
            }
        };

        Awnings[2] = new Awning
        {
            name = "Cassita II / LED",
            index = 2,
            group = 0,
            width = new Vector3Int(2500, 5500, defaultWidth),
            twoArms = 99999,
            ext = new Vector3Int(2000, 3000, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 45, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 4),
            fabric = "029 A 3-626 limestone_17",
            tiling = 4,
            fabricGroupKeys = defaultFabricGroupKeys,
            led = new Led { available = true, distance = 600, offset = 250 },
            volant = noVolant,
            roof = noBool,
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[3] { 0, 1, 2 },
                backCounts = new ConditionsVector[1] { new ConditionsVector { key = nameof(Heating.tempuraCountBack), vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) },
            }
        };

        // Entry 3 is the only one with type set. SelectProduct calls SwitchIKN for it, and
        // LoadExisting calls SwitchVariants with its stored type.
        Awnings[3] = new Awning
        {
            name = "I 2000 / K 2000",
            index = 3,
            group = 0,
            type = 0,
            width = new Vector3Int(2500, 12000, defaultWidth),
            twoArms = 7000,
            ext = new Vector3Int(2000, 4000, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 45, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 4),
            fabric = "029 A 3-626 limestone",
            tiling = 4,
            fabricGroupKeys = defaultFabricGroupKeys,
            led = noLed,
            roof = noBool,
            volant = new AwningVolant
            {
                available = true,
                plus = false,
                type = 0,
                allowedTypes = new int[4] { 0, 1, 2, 3 },
            },
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[3] { 0, 1, 2 },
                backCounts = new ConditionsVector[1] { new ConditionsVector { key = nameof(Heating.tempuraCountBack), vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) },
            }
        };

        // Its heating lists only types 0 and 1, so SelectHeating maps indices through this
        // two-element list instead of the three-element one the other entries use.
        Awnings[4] = new Awning
        {
            name = "Semina Life / LED",
            index = 4,
            group = 0,
            width = new Vector3Int(2500, 6500, defaultWidth),
            twoArms = 99999,
            ext = new Vector3Int(2000, 4000, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 25, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 4),
            consoleMinDist = 5501,
            fabric = "029 A 3-626 limestone",
            tiling = 4,
            fabricGroupKeys = defaultFabricGroupKeys,
            roof = noBool,
            led = new Led { available = true, distance = 600, offset = 500 },
            volant = new AwningVolant
            {
                available = true,
                plus = true,
                type = 0,
                allowedTypes = new int[2] { 0, 5 },
                ext = 0,
                possibleExt = new int[3] { 1000, 1500, 2100 },
                inOut = 1000,
                fabric = "86-2044",
                tiling = 4,
                fabricGroupKeys = defaultVolantFabricGroupKeys
            },
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[2] { 0, 1 },
                backCounts = new ConditionsVector[1] { new ConditionsVector { key = nameof(Heating.tempuraCountBack), vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) },
            }
        };

        Awnings[5] = new Awning
        {
            name = "Semina",
            index = 5,
            group = 0,
            width = new Vector3Int(2500, 7000, defaultWidth),
            twoArms = 99999,
            ext = new Vector3Int(2000, 3500, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 40, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 4),
            consoleMinDist = 4001,
            fabric = "029 A 3-626 limestone",
            tiling = 4,
            fabricGroupKeys = defaultFabricGroupKeys,
            led = noLed,
            roof = noBool,
            volant = new AwningVolant
            {
                available = true,
                plus = false,
                type = 0,
                allowedTypes = new int[4] { 0, 1, 2, 3 },
            },
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[3] { 0, 1, 2 },
                backCounts = new ConditionsVector[1] { new ConditionsVector { key = nameof(Heating.tempuraCountBack), vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) },
            }
        };

        // Entry 6 is the only awning whose roof flag is available, which is the flag SelectRoof
        // toggles, and it starts with volant type 3.
        Awnings[6] = new Awning
        {
            name = "Topas",
            index = 6,
            group = 0,
            width = new Vector3Int(2500, 12000, defaultWidth),
            twoArms = 7000,
            ext = new Vector3Int(2000, 4000, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 40, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 4),
            consoleMinDist = 4001,
            fabric = "029 A 3-626 limestone",
            tiling = 4,
            fabricGroupKeys = defaultFabricGroupKeys,
            led = noLed,
            volant = new AwningVolant
            {
                available = true,
                plus = false,
                type = 3,
                allowedTypes = new int[4] { 0, 1, 2, 3 },
            },
            roof = new BoolValue { available = true, selected = false },
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[3] { 0, 1, 2 },
                backCounts = new ConditionsVector[1] { new ConditionsVector { key = nameof(Heating.tempuraCountBack), vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) },
            }
        };

        // BuildUI takes an array, so the entries are gathered into a list and passed on as a new
        // array that holds the same entries.
        List<Awning> awnings = new List<Awning>();
        for (int i = 0; i < Awnings.Length; i++)
        {
            awnings.Add(Awnings[i]);
        }

        // The height is twice the layout spacing plus the height BuildUI returns. For seven
        // awnings BuildUI gives ceil(3.5) = 4 rows × 180 + 200 = 920, so the total is 920 plus two
        // spacings.
        float vertSpace = GroupParent.GetComponent<VerticalLayoutGroup>().spacing * 2;
        vertSpace += BuildUI(0, groupKeys[0], AwningGroupIcon, AwningIcons, awnings.ToArray());

        GroupParent.sizeDelta = new Vector2(GroupParent.sizeDelta.x, vertSpace);
        // Sets only the vertical position and leaves the horizontal scroll as it was.
        ProductScroller.normalizedPosition = new Vector2(ProductScroller.normalizedPosition.x, 1f);
    }

    /// <summary>
    /// Builds two pergola entries. They are stored in TerrazzaController's Terrazzas rather than in
    /// this class, and TerrazzaController is then given to the UI group as the handler for their
    /// selection.
    /// </summary>
    public void CreatePergolas()
    {
        TerrazzaController.Instance.Terrazzas = new Terrazza[2];

        // One pillar definition with every option unavailable. The single pillar set of the first
        // entry lists it twice.
        Pillar pillar = new Pillar
        {
            alignPillar = new BoolValue { available = false, selected = false },
            useOffset = new BoolValue { available = false, selected = false },
            sideOffset = new ConditionsVector { vector = Vector3Int.zero },
            useDischarge = new BoolValue { available = false, selected = false },
        };

        // Entry 0 has one pillar set with exactly two pillars (count 2..2), one LED system, a plus
        // volant and an empty frontCounts list for heating. Its walls, roof frames and ube are
        // null.
        TerrazzaController.Instance.Terrazzas[0] = new Terrazza
        {
            cat = 3,
            key = "Plaza Viva / VertiTex II",
            index = 0,
            group = 0,
            widths = new ConditionsVector[] { new ConditionsVector { key = "width", vector = new Vector3Int(2000, 6000, 4000) } },
            bldgWalls = new ConditionsVector[] { new ConditionsVector { key = "", vector = new Vector3Int(0, 0, 0) } },
            depths = new ConditionsVector[] { new ConditionsVector { key = "depthP", vector = new Vector3Int(2000, 4875, 3000) } },
            height = new ConditionsVector { key = "height", vector = new Vector3Int(2000, 3000, 2800) },
            heightFront = new ConditionsVector { key = "clearanceHeight", vector = new Vector3Int(2000, 3000, 2400) },
            terrazzaPillars = new TerrazzaPillars
            {
                types = new string[] { },
                steelInGutter = new BoolValue { available = false, selected = false },
                pillarSets = new PillarSet[]
                {
                        new PillarSet
                        {
                            count = new ConditionsVector { vector = new Vector3Int(2, 2, 2) },
                            useLeftRight = new BoolValue { available = false },
                            pillars = new Pillar[] { pillar, pillar }
                        }
                }
            },
            color = defaultColor,
            pitch = 0f,
            roofGirder = new RoofGirder
            {
                index = 0,
                types = new string[] { "Type S" },
            },
            roofFrames = null,
            addOns = new AddOns
            {
                bearings = new Bearing
                {
                    available = false,
                    selected = false,
                    centers = new bool[1] { false },
                    centerOffsets = new ConditionsVector[] { new ConditionsVector { key = "pillarOffset", vector = new Vector3Int(-2000, 2000, 0) } }
                },
                ledSystems = new Led[] { new Led { key = "useLEDBack", available = true, selected = false, distance = 500, isOn = false, offset = 0} },
                ledDesign = new Led { key = "useLEDTop", available = false },
                volant = new AwningVolant
                {
                    available = true,
                    plus = true,
                    type = 0,
                    allowedTypes = new int[2] { 0, 5 },
                    ext = 0,
                    possibleExt = new int[3] { 1000, 1500, 2100 },
                    inOut = 1000,
                    fabric = defaultVolantFabricName,
                    tiling = 4,
                    fabricGroupKeys = defaultVolantFabricGroupKeys
                },
                fabricBars = new BoolValue[] { new BoolValue { available = true, selected = false }, new BoolValue { available = true, selected = false } },
                roofVents = null,
                decor = null,
                ledStripe = null,
                heating = new Heating
                {
                    type = 0,
                    allowedTypes = new int[3] { 0, 1, 2 },
                    backCounts = new ConditionsVector[1] { new ConditionsVector { key = nameof(Heating.tempuraCountBack), vector = new Vector3Int(0, 5, 1) } },
                    frontCounts = new ConditionsVector[0],
                    backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) },
                },
                housing = new BoolValue { available = true, selected = false },
            },
            walls = null,
            model = new ProductModel
            {
                index = 0,
                types = new string[] { "Originale" },
            },
            ube = null,
            shadowing = new Shadowing
            {
                roof = new TerrazzaRoof
                {
                    available = true,
                    fabric = defaultFabricName,
                    fabricGroupKeys = defaultFabricGroupKeys,
                    tiling = 4,
                    extraColor = noBool,
                    segments = new ConditionsVector { key = "", vector = new Vector3Int(1, 1, 1) },
                    inOuts = new ConditionsVector[] { new ConditionsVector { key = "vertitexBetweenPillarsHeightPreview", vector = new Vector3Int(0, 1000, 1000) } },
                    extend = new ConditionsVector { key = "railsOverhang", vector = new Vector3Int(150, 1000, 500) },
                    overall = new ConditionsVector { key = "wgmDepth", vector = new Vector3Int(2000, 5000, 3500) },
                },
                verticals = null,
                pvCombi = new PVCombi
                {
                    combi = 0,
                    form = 1,
                    possibleForms = new string[2] { "Quad", "Round" }
                },
                verticalFabric = TerrazzaController.Instance.defaultVerticalFabric,
                subs = null,
                subFabric = null,
                tops = null,
                topFabric = null
            },
            specials = new BoolValue[] { new BoolValue { available = true, selected = false } }
        };

        // This runs after entry 0 is built and before entry 1. Entry 1 reads singleFrontUBE from
        // TerrazzaController, while entry 0 reads only defaultVerticalFabric.
        TerrazzaController.Instance.CreateDefaults();

        // Entry 1 defines three pillars with side offset ranges, three wall height ranges, three
        // vertical shades and both front and back heating counts. Its pitch is 5 where entry 0 has
        // 0.
        TerrazzaController.Instance.Terrazzas[1] = new Terrazza
        {
            cat = 4,
            key = "fenvero PergoTex II / LED",
            index = 0,
            group = 0,
            widths = new ConditionsVector[] { new ConditionsVector { key = "width", vector = new Vector3Int(2000, 7000, 4000) } },
            bldgWalls = new ConditionsVector[] { new ConditionsVector { key = "", vector = new Vector3Int(0, 0, 0) } },
            depths = new ConditionsVector[] { new ConditionsVector { key = "depthP", vector = new Vector3Int(2000, 6375, 3000) } },
            color = defaultColor,
            model = new ProductModel
            {
                index = 0,
                types = new string[] { "Originale" },
                roofOverhangs = null
            },
            height = new ConditionsVector { key = "height", vector = new Vector3Int(2000, 3000, 2400) },
            heightFront = new ConditionsVector { key = "heightFront", vector = new Vector3Int(2000, 2400, 2000) },
            pitch = 5f,
            roofGirder = new RoofGirder
            {
                index = -1,
                types = new string[] { },
            },
            terrazzaPillars = new TerrazzaPillars
            {
                typeIndex = 0,
                types = new string[] { "square" },
                steelInGutter = new BoolValue { available = false, selected = false },
                pillarSets = new PillarSet[]
                {
                        new PillarSet
                        {
                            // The count range is fixed at 2..2 while three pillar definitions
                            // follow. The count is kept as it stands.
                            count = new ConditionsVector { key = "nrOfPillars", vector = new Vector3Int(2, 2, 2) },
                            useLeftRight = new BoolValue { available = false },
                            pillars = new Pillar[]
                            {
                                new Pillar
                                {
                                    // The first pillar may be offset from 0 up to 1200, and the
                                    // other two from -1200 up to 0, each with a current offset of
                                    // 0.
                                    alignPillar = new BoolValue { available = false, selected = false },
                                    useOffset = new BoolValue { available = true, selected = false },
                                    sideOffset = new ConditionsVector { vector = new Vector3Int(0, 1200, 0) },
                                    useDischarge = new BoolValue { available = true, selected = false },
                                },
                                new Pillar
                                {
                                    alignPillar = new BoolValue { available = false, selected = false },
                                    useOffset = new BoolValue { available = true, selected = false },
                                    sideOffset = new ConditionsVector { vector = new Vector3Int(-1200, 0, 0) },
                                    useDischarge = new BoolValue { available = true, selected = false },
                                },
                                new Pillar
                                {
                                    alignPillar = new BoolValue { available = false, selected = false },
                                    useOffset = new BoolValue { available = true, selected = false },
                                    sideOffset = new ConditionsVector { vector = new Vector3Int(-1200, 0, 0) },
                                    useDischarge = new BoolValue { available = true, selected = false },
                                },
                            }
                        }
                }
            },
            roofFrames = null,
            addOns = new AddOns
            {
                bearings = new Bearing
                {
                    available = true,
                    selected = false,
                    centers = new bool[1] { false },
                    centerOffsets = new ConditionsVector[] { new ConditionsVector { key = "pillarOffset", vector = new Vector3Int(-2000, 2000, 0) } }
                },
                ledSystems = null,
                ledDesign = new Led { key = "useBarLED", available = true, selected = false,  isOn = false, distance = 500, offset = 0},
                heating = new Heating
                {
                    type = 0,
                    allowedTypes = new int[3] { 0, 1, 2 },
                    backCounts = new ConditionsVector[1] { new ConditionsVector { key = nameof(Heating.tempuraCountBack), vector = new Vector3Int(0, 5, 1) } },
                    frontCounts = new ConditionsVector[1] { new ConditionsVector { key = nameof(Heating.tempuraCountFront), vector = new Vector3Int(0, 5, 1) } },
                    backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) },
                },
                roofVents = null,
                decor = null,
                ledStripe = null
            },
            walls = new ConditionsVector[]
            {
                        new ConditionsVector {key = "wallHeightLeft", vector = new Vector3Int(0, 4000, 0) },
                        new ConditionsVector {key = "wallHeightFront", vector = new Vector3Int(0, 1900, 0) },
                        new ConditionsVector {key = "wallHeightRight", vector = new Vector3Int(0, 4000, 0) }
            },
            ube = TerrazzaController.Instance.singleFrontUBE,
            shadowing = new Shadowing
            {
                roof = new TerrazzaRoof
                {
                    available = true,
                    extraColor = new BoolValue { available = true, selected = false },
                    color = defaultColor,
                    fabric = defaultPergoTexFabricName,
                    fabricGroupKeys = pergoTexFabricGroupKeys,
                    tiling = 4,
                    segments = new ConditionsVector { key = "", vector = new Vector3Int(1, 1, 1) },
                    partWidths = new ConditionsVector[4],
                    extend = new ConditionsVector { key = "", vector = new Vector3Int(0, 0, 0) },
                    overall = new ConditionsVector { key = "wgmDepth", vector = new Vector3Int(2000, 6500, 3500) },
                    inOuts = new ConditionsVector[] { new ConditionsVector { key = "vertitexBetweenPillarsHeightPreview", vector = new Vector3Int(220, 1500, 2000) } },
                    transportProfiles = new ConditionsVector[] { new ConditionsVector { key = "nrOfRoofframesPergotex2", vector = new Vector3Int(2, 3, 2) } }
                },
                tops = null,
                topFabric = null,
                subs = null,
                subFabric = null,
                verticals = new Vertical[]
                {
                    new Vertical
                    {
                        // The first two verticals share the same key and the third uses a
                        // different one. Each one offers three types and two forms, and type 0 and
                        // form 0 are selected.
                        key = "shadowing-vertitexSide",
                        available = true,
                        selected = false,
                        inOut = 1000,
                        type = 0,
                        possibleTypes = new string[]{ "Zip", "rail", "rope"},
                        form = 0,
                        possibleForms = new string[] { "square", "round"},
                        plus = new BoolValue{ available = true, selected = false}
                    },
                    new Vertical
                    {
                        key = "shadowing-vertitexSide",
                        available = true,
                        selected = false,
                        inOut = 1000,
                        type = 0,
                        possibleTypes = new string[]{ "Zip", "rail", "rope"},
                        form = 0,
                        possibleForms = new string[] { "square", "round"},
                        plus = new BoolValue{ available = true, selected = false}
                    },
                    new Vertical
                    {
                        key = "shadowing-vertitex",
                        available = true,
                        selected = false,
                        inOut = 1000,
                        type = 0,
                        possibleTypes = new string[]{ "Zip", "rail", "rope"},
                        form = 0,
                        possibleForms = new string[] { "square", "round"},
                        plus = new BoolValue{ available = true, selected = false}
                    }
                },
                verticalFabric = TerrazzaController.Instance.defaultVerticalFabric
            }
        };

        // These writes need the assigned ube to have at least two underSystems, otherwise they
        // throw IndexOutOfRangeException. They run after the entry is stored so they reach the
        // object that ube now refers to.
        TerrazzaController.Instance.Terrazzas[1].ube.underSystems[0].possibleClassics = new int[] { 0, 2, 3 };
        TerrazzaController.Instance.Terrazzas[1].ube.underSystems[1].possibleClassics = new int[] { 0, 2, 3 };

        //terrazza
        List<Terrazza> terrazzas = new List<Terrazza>();
        for (int i = 0; i < TerrazzaController.Instance.Terrazzas.Length; i++)
        {
            terrazzas.Add(TerrazzaController.Instance.Terrazzas[i]);
        }

        // With two pergolas BuildUI returns ceil(1) = 1 row × 180 + 200 = 380, and two layout
        // spacings are added on top.
        float vertSpace = GroupParent.GetComponent<VerticalLayoutGroup>().spacing * 2;
        // Passing null for the awning array sends BuildUI into its terrazza branch.
        vertSpace += BuildUI(0, groupKeys[1], PergolaGroupIcon, PergolaIcons, null, terrazzas.ToArray());

        GroupParent.sizeDelta = new Vector2(GroupParent.sizeDelta.x, vertSpace);
        ProductScroller.normalizedPosition = new Vector2(ProductScroller.normalizedPosition.x, 1f);
    }

    /// <summary>
    /// Replaces everything under GroupParent with one new group and returns that group's height.
    /// Products are laid out two per row, each row 180 high, plus a fixed 200. If both product
    /// arrays are null, the height is just 200.
    /// </summary>
    float BuildUI(int startIndex, string groupKey, Sprite GroupIcon, Sprite[] ProductIcons, Awning[] awningsGroup = null, Terrazza[] terrazzasGroup = null)
    {
        // Iterating from the last child down keeps each GetChild index valid. Unity's Destroy is
        // deferred to the end of the frame, so childCount does not change during the loop.
        for (int i = GroupParent.childCount - 1; i >= 0; i--)
        {
            Destroy(GroupParent.GetChild(i).gameObject);
        }

        // Local position and scale are reset after instantiating under the layout parent, so the
        // group starts at the origin with unit scale whatever the parent's transform is.
        var group = Instantiate(GroupPrefab, GroupParent);
        group.localPosition = Vector3.zero;
        group.localScale = Vector3.one;
        UIGroup uiGroup = group.GetComponent<UIGroup>();
        uiGroup.ProductSprites = ProductIcons;
        float height = 0f;
        if (awningsGroup != null)
        {
            // Rows are the product count halved and rounded up. For 7 products that is ceil(3.5) =
            // 4 rows, giving a height of 720 before the fixed addition.
            height = Mathf.Ceil(awningsGroup.Length * 0.5f) * 180;
            uiGroup.Set(awningsGroup, groupKey, GroupIcon, height, this, startIndex);
        }
        else if (terrazzasGroup != null)
        {
            height = Mathf.Ceil(terrazzasGroup.Length * 0.5f) * 180;
            uiGroup.Set(terrazzasGroup, groupKey, GroupIcon, height, TerrazzaController.Instance, startIndex);
        }

        // The fixed 200 is also part of the height handed to uiGroup.Set above, because that call
        // ran before this addition.
        height += 200;

        group.sizeDelta = new Vector2(group.sizeDelta.x, height);
        return height;
    }

    /// <summary>
    /// Order matters here. InstantiatePrefab must run before StartConfiguration so that
    /// actualAwnings already holds the new model's variables. The project's awning is set to the
    /// catalogue entry itself, and any terrazza is dropped.
    /// </summary>
    public void SelectProduct(int index)
    {
        ActivateParts(true);
        InstantiatePrefab(index);
        ProductsUI.SetActive(false);
        ProjectController.Instance.isTerrazza = false;
        ProjectController.Instance.actualProject.terrazza = null;
        ProjectController.Instance.actualProject.awning = Awnings[index];
        ProjectController.Instance.StartConfiguration();
        // SwitchIKN reads the project's awning, so it has to come after the assignment above.
        // Besides switching variants, it pushes an undo step and resets the width and extension
        // ranges and values.
        if (index == 3)
        {
            SwitchIKN(0);
        }
    }

    /// <summary>
    /// Unlike SelectProduct, this path does not touch ProjectController or hide the picker. It
    /// hands the saved awning straight to Setup as an initial setup.
    /// </summary>
    public void LoadExisting(Awning awning)
    {
        ActivateParts(true);
        InstantiatePrefab(awning.index);
        AwningSetup(awning, true);
        // For entry 3 only the stored variant is applied. The width and extension the awning was
        // saved with are kept, whereas SwitchIKN would reset them.
        if (awning.index == 3)
        {
            actualAwnings.SwitchVariants(awning.type);
        }
    }

    void ActivateParts(bool isActive)
    {
        for (int i = 0; i < AwningParts.Length; i++)
        {
            AwningParts[i].SetActive(isActive);
        }
    }

    /// <summary>
    /// The controller's transform is reset before instantiating so that the model, placed at world
    /// origin with unit scale, sits where the controller is. AwningPrefabs must have an element at
    /// this index.
    /// </summary>
    public void InstantiatePrefab(int index)
    {
        transform.position = Vector3.zero;
        transform.localScale = Vector3.one;

        awningsModel = Instantiate(AwningPrefabs[index], transform);
        awningsModel.transform.localScale = Vector3.one;
        awningsModel.transform.position = Vector3.zero;

        // actualAwnings works on the new model through this reference until ClearAwnings sets it
        // to null.
        actualAwnings.AwningVariablesScript = awningsModel.GetComponent<AwningVariables>();
    }

    public void ClearAwnings()
    {
        // The check covers the case where no model was ever created. Destroy takes effect at the
        // end of the frame, while the references are cleared at once.
        if (awningsModel != null)
        {
            Destroy(awningsModel.gameObject);
        }

        actualAwnings.AwningVariablesScript = null;
        transform.position = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void AwningSetup(Awning awning, bool initialSetup)
    {
        actualAwnings.Setup(awning, initialSetup);
    }

    /// <summary>
    /// Parses the text, clamps it into x..y and returns a new vector that keeps the original range.
    /// For example, width (2000, 12000, 5500) with input "15000" records index 1 in clampList and
    /// returns (2000, 12000, 12000).
    /// </summary>
    Vector3Int SetDefaultInVector(Vector3Int vector, string stringValue, int index, bool roundToHundreds, List<int> clampList)
    {
        int value = CheckConditions(StringToInt(stringValue, roundToHundreds), vector, index, clampList);

        return new Vector3Int(vector.x, vector.y, value);
    }

    /// <summary>
    /// This overload sets z without clamping and without recording anything. Width and Extend use
    /// it for values they derived themselves.
    /// </summary>
    Vector3Int SetDefaultInVector(Vector3Int vector, int value)
    {
        return new Vector3Int(vector.x, vector.y, value);
    }

    /// <summary>
    /// NumberStyles.Float accepts surrounding white space, a sign, a decimal point in the current
    /// language culture and an exponent. An int parse fails when the fraction is not zero, so
    /// "3000.0" gives 3000 while "3000.5" gives 0.
    /// </summary>
    int StringToInt(string stringValue, bool roundToHundreds = false)
    {
        if (int.TryParse(stringValue, NumberStyles.Float, LanguageController.Instance.culture, out int parsed))
        {
            if (roundToHundreds)
            {
                // Rounds up to the next hundred: 2340 × 0.01 = 23.4, the ceiling is 24, and the
                // result is 2400.
                parsed = Mathf.CeilToInt(parsed * 0.01f) * 100;
            }

            return parsed;
        }
        // A failed parse becomes 0. Because every caller then clamps, 0 turns into the range
        // minimum and the field is marked as clamped.
        return 0;
    }

    /// <summary>
    /// Adds index to clampList whenever the value lies outside x..y, even if the index is already
    /// in the list, and returns the value clamped into that range. For a range of 2000..4000, the
    /// value 1200 records index and returns 2000.
    /// </summary>
    int CheckConditions(int value, Vector3Int vector, int index, List<int> clampList)
    {
        if (value < vector.x || value > vector.y)
        {
            clampList.Add(index);
        }

        return Mathf.Clamp(value, vector.x, vector.y);
    }

    /// <summary>
    /// Width is recorded as clamp index 1 and extension as index 2. Extension is then limited
    /// according to the new width, so a width change can shorten the extension, but it never
    /// lengthens it.
    /// </summary>
    public void Width(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.awning.width = SetDefaultInVector(ProjectController.Instance.actualProject.awning.width, value, 1, false, ProjectController.Instance.basicsClamped);

            int maxExt;
            int width = ProjectController.Instance.actualProject.awning.width.z;
            switch (ProjectController.Instance.actualProject.awning.index)
            {
                // For entry 0 the largest extension first rises with width up to 4000 at 6500. It
                // then drops to 2500 for widths from 6501 to 7000 and rises again. For example,
                // width 7500 falls in the ≤ 8000 band, so an extension of 3500 becomes 3000 and
                // index 2 is recorded.
                case 0:
                    {
                        if (width <= 2000)
                        {
                            maxExt = 1500;
                        }
                        else if (width <= 2500)
                        {
                            maxExt = 2000;
                        }
                        else if (width <= 3000)
                        {
                            maxExt = 2500;
                        }
                        else if (width <= 3500)
                        {
                            maxExt = 3000;
                        }
                        else if (width <= 4000)
                        {
                            maxExt = 3500;
                        }
                        else if (width <= 6500)
                        {
                            maxExt = 4000;
                        }
                        else if (width <= 7000)
                        {
                            maxExt = 2500;
                        }
                        else if (width <= 8000)
                        {
                            maxExt = 3000;
                        }
                        else if (width <= 9000)
                        {
                            maxExt = 3500;
                        }
                        else
                        {
                            maxExt = 4000;
                        }

                        if (ProjectController.Instance.actualProject.awning.ext.z > maxExt)
                        {
                            ProjectController.Instance.basicsClamped.Add(2);
                            ProjectController.Instance.actualProject.awning.ext.z = maxExt;
                        }
                        break;
                    }
                default:
                    {
                        // Extension must be at least 500 less than width. For example, width 2800
                        // with extension 3000 sets the extension to 2300. Entries 1 to 6 have a
                        // width minimum of 2500 and an extension minimum of 2000, so this value
                        // never falls below the extension minimum.
                        int maxExtByWidth = ProjectController.Instance.actualProject.awning.width.z - 500; //minimum met
                        if (maxExtByWidth < ProjectController.Instance.actualProject.awning.ext.z)
                        {
                            ProjectController.Instance.actualProject.awning.ext = SetDefaultInVector(ProjectController.Instance.actualProject.awning.ext, maxExtByWidth);
                            ProjectController.Instance.basicsClamped.Add(2);
                        }

                        // For entry 1, on top of the 500 gap, widths up to 6500 allow an extension
                        // of 4000 and wider ones allow 3000. For example, width 6800 with
                        // extension 3500 becomes extension 3000.
                        if (ProjectController.Instance.actualProject.awning.index == 1)
                        {
                            int kubataMaxExt = 0; //maximum ext
                            if (width <= 6500)
                            {
                                kubataMaxExt = 4000;
                            }
                            else
                            {
                                kubataMaxExt = 3000;
                            }

                            if (ProjectController.Instance.actualProject.awning.ext.z > kubataMaxExt)
                            {
                                ProjectController.Instance.basicsClamped.Add(2);
                                ProjectController.Instance.actualProject.awning.ext.z = kubataMaxExt;
                            }
                        }

                        break;
                    }
            }

            // Applies only to volants with plus set. A width of 6001 or more makes the volant
            // unavailable and resets its type to 0, and a narrower width makes it available again.
            if (ProjectController.Instance.actualProject.awning.volant.plus)
            {
                if (ProjectController.Instance.actualProject.awning.width.z > 6000)
                {
                    ProjectController.Instance.actualProject.awning.volant.available = false;
                    ProjectController.Instance.actualProject.awning.volant.type = 0;
                }
                else
                {
                    ProjectController.Instance.actualProject.awning.volant.available = true;
                }
            }

            // inOut may not exceed the extension that may just have been lowered above. For
            // example, an inOut of 3000 with a new extension of 2300 becomes 2300.
            ProjectController.Instance.actualProject.awning.inOut = Mathf.Min(ProjectController.Instance.actualProject.awning.inOut, ProjectController.Instance.actualProject.awning.ext.z);
            ProjectController.Instance.RefreshAwning(true);
        }
    }

    /// <summary>
    /// The input is rounded up to a hundred before clamping, and the field is recorded as clamp
    /// index 2. The width is then moved into whatever band the new extension allows.
    /// </summary>
    public void Extend(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.awning.ext = SetDefaultInVector(ProjectController.Instance.actualProject.awning.ext, value, 2, true, ProjectController.Instance.basicsClamped);

            int ext = ProjectController.Instance.actualProject.awning.ext.z;
            int width = ProjectController.Instance.actualProject.awning.width.z;
            switch (ProjectController.Instance.actualProject.awning.index)
            {
                // This is the reverse of Width's table for entry 0. Each extension band allows one
                // width band, and the width before this call decides whether the narrow or the
                // wide band applies. For example, extension 2800 with width 8500 gives the band
                // 7010..8000, so the width becomes 8000 and index 1 is recorded.
                case 0:
                    int min;
                    int max;
                    // Extensions up to 1500 pin the width to exactly 2000.
                    if (ext <= 1500)
                    {
                        min = 2000;
                        max = 2000;
                    }
                    else if (ext <= 2000)
                    {
                        min = 2010;
                        max = 2500;
                    }
                    else if (ext <= 2500)
                    {
                        if (width <= 6500)
                        {
                            min = 2510;
                            max = 3000;
                        }
                        else
                        {
                            min = 6510;
                            max = 7000;
                        }
                    }
                    else if (ext <= 3000)
                    {
                        if (width <= 6500)
                        {
                            min = 3010;
                            max = 3500;
                        }
                        else
                        {
                            min = 7010;
                            max = 8000;
                        }
                    }
                    else if (ext <= 3500)
                    {
                        if (width <= 6500)
                        {
                            min = 3510;
                            max = 4000;
                        }
                        else
                        {
                            min = 8010;
                            max = 9000;
                        }
                    }
                    else
                    {
                        if (width <= 6500)
                        {
                            min = 4010;
                            max = 6500;
                        }
                        else
                        {
                            min = 9010;
                            max = 12000;
                        }
                    }

                    if (ProjectController.Instance.actualProject.awning.width.z < min)
                    {
                        ProjectController.Instance.basicsClamped.Add(1);
                        ProjectController.Instance.actualProject.awning.width.z = min;
                    }
                    else if (ProjectController.Instance.actualProject.awning.width.z > max)
                    {
                        ProjectController.Instance.basicsClamped.Add(1);
                        ProjectController.Instance.actualProject.awning.width.z = max;
                    }
                    break;
                default:
                    // Width must be at least 500 more than extension. For example, extension 3500
                    // with width 3800 raises the width to 4000, and the range is kept without
                    // clamping.
                    int minWidth = ProjectController.Instance.actualProject.awning.ext.z + 500; //width minimum
                    if (minWidth > ProjectController.Instance.actualProject.awning.width.z)
                    {
                        ProjectController.Instance.actualProject.awning.width = SetDefaultInVector(ProjectController.Instance.actualProject.awning.width, minWidth);
                        ProjectController.Instance.basicsClamped.Add(1);
                    }

                    // Mirrors the rule in Width for entry 1: extensions up to 3000 allow a width
                    // of 7000 and longer ones allow 6500.
                    if(ProjectController.Instance.actualProject.awning.index == 1)
                    {
                        int kubataMaxWidth;
                        if (ext <= 3000)
                        {
                            kubataMaxWidth = 7000;
                        }
                        else
                        {
                            kubataMaxWidth = 6500;
                        }

                        if (ProjectController.Instance.actualProject.awning.width.z > kubataMaxWidth)
                        {
                            ProjectController.Instance.basicsClamped.Add(1);
                            ProjectController.Instance.actualProject.awning.width.z = kubataMaxWidth;
                        }
                    }
                    break;
            }

            // Unlike Width, which only caps inOut, every extension change sets inOut to the full
            // new extension.
            ProjectController.Instance.actualProject.awning.inOut = ProjectController.Instance.actualProject.awning.ext.z;
            ProjectController.Instance.RefreshAwning(true);
        }
    }

    public void Height(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();
            // Height is recorded as clamp index 4. It has no rules tying it to other dimensions.
            ProjectController.Instance.actualProject.awning.height = SetDefaultInVector(ProjectController.Instance.actualProject.awning.height, value, 4, false, ProjectController.Instance.basicsClamped);
            ProjectController.Instance.RefreshAwning(true);
        }
    }

    public void Angle(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();
            // Angle is recorded as clamp index 6 and is clamped to the entry's own range, for
            // example 5..40.
            ProjectController.Instance.actualProject.awning.angle = SetDefaultInVector(ProjectController.Instance.actualProject.awning.angle, value, 6, false, ProjectController.Instance.basicsClamped);
            ProjectController.Instance.RefreshAwning(true);
        }
    }

    /// <summary>
    /// The argument is a position in allowedTypes, not a type. With allowedTypes {0, 1, 2},
    /// position 1 stores type 1. A position past the end of the list throws.
    /// </summary>
    public void SelectHeating(int type)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.awning.heating.type = ProjectController.Instance.actualProject.awning.heating.allowedTypes[type];
        ProjectController.Instance.RefreshAwning(true);
    }

    /// <summary>
    /// Only the first back count is edited, and it uses its own clamp list with index 0. With the
    /// range 0..5, the input "7" stores 5.
    /// </summary>
    public void HeatingCount(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.awning.heating.backCounts[0].vector = SetDefaultInVector(ProjectController.Instance.actualProject.awning.heating.backCounts[0].vector,
                value, 0, false, ProjectController.Instance.heatingsBackClamped);
            ProjectController.Instance.RefreshAwning(true);
        }
    }

    /// <summary>
    /// The value is cast with truncation toward zero, so 2999.7 becomes 2999. It is not clamped,
    /// and unlike the other handlers no undo step is pushed. The dimension displays are paused
    /// before the refresh.
    /// </summary>
    public void InOut(float value)
    {
        for (int i = 0; i < AwningDimensions.Length; i++)
        {
            AwningDimensions[i].Pause();
        }

        ProjectController.Instance.actualProject.awning.inOut = (int)value;
        ProjectController.Instance.RefreshAwning(true);
    }

    /// <summary>
    /// The roof parts on the current model are shown or hidden right away, before the project's
    /// flag changes and the refresh runs.
    /// </summary>
    public void SelectRoof(bool selected)
    {
        ProjectController.Instance.AddUndo();
        for (int i = 0; i < actualAwnings.RoofParts.Length; i++)
        {
            actualAwnings.RoofParts[i].SetActive(selected);
        }

        ProjectController.Instance.actualProject.awning.roof.selected = selected;
        ProjectController.Instance.RefreshAwning(true);
    }

    /// <summary>
    /// SwitchVariants receives the argument before the clamp below, while the stored type is
    /// clamped to 0..1. Types 0 and 1 both give a width maximum of 12000 and an extension maximum
    /// of 4000, and both make the volant available.
    /// </summary>
    public void SwitchIKN(int type)
    {
        ProjectController.Instance.AddUndo();
        actualAwnings.SwitchVariants(type);

        var awning = ProjectController.Instance.actualProject.awning;

        type = Mathf.Clamp(type, 0, 1);
        awning.type = type;

        int maxWidth = 0;
        int maxExt = 0;

        switch (type)
        {
            case 0:
                maxWidth = 12000;
                maxExt = 4000;
                awning.volant.available = true;
                break;
            case 1:
                maxWidth = 12000;
                maxExt = 4000;
                awning.volant.available = true;
                break;
            case 2:
                maxWidth = 6000;
                maxExt = 3500;
                awning.volant.available = false;
                break;
        }

        // Both ranges are rebuilt with their default values, so the current width and extension
        // are replaced by 5500 and 3000. Nothing is added to basicsClamped.
        awning.width = new Vector3Int(2500, maxWidth, defaultWidth);
        awning.ext = new Vector3Int(2000, maxExt, defaultExt);

        ProjectController.Instance.RefreshAwning(true);
    }
}
