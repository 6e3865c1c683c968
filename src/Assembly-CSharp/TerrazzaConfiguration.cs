/*
 * Keeps the terrazza product's configuration: the chosen product and its model instance, default
 * fabrics, a default under-system set, and the handlers the inspectors call when a value changes.
 * Most handlers pass a lambda to Change, which records undo, applies the lambda to
 * ProjectController's actual terrazza and refreshes. Typed numbers go through Typed and
 * SetDefaultInVector, which clamp them to their vector's range and mark the clamped index in a
 * list the inspectors read. Handlers taking object[] are reached by name with an index and a
 * value. TerrazzaSetup with initialSetup true must run before any call without it, since only that
 * call makes actualTerrazzas.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public partial class TerrazzaController : MonoBehaviour
{
    /// <summary>
    /// Selectable products; SelectProduct takes one by its position here.
    /// </summary>
    public Terrazza[] Terrazzas;
    /// <summary>
    /// The model instance of the current terrazza, made by TerrazzaSetup and destroyed by
    /// ClearTerrazzas; null in between.
    /// </summary>
    public Terrazzas actualTerrazzas;
    /// <summary>
    /// Prefabs by category, then by model: a terrazza's cat picks the row and its index picks the
    /// prefab.
    /// </summary>
    public TerrazzaPrefabs[] Prefabs;

    /// <summary>
    /// These four fields are overwritten in Start by CreateDefaults, so values set in the scene do
    /// not survive.
    /// </summary>
    [Space(20)]
    public FabricModel defaultVerticalFabric;
    public FabricModel defaultSubFabric;
    public FabricModel defaultTopFabric;
    public UBE singleFrontUBE;

    [Space(20)]
    public ClickObject ClickObjectScript;

    /// <summary>
    /// The one live controller, set in Awake and cleared on quit.
    /// </summary>
    public static TerrazzaController Instance;

    private void Awake()
    {
        // A second controller destroys its own object and leaves Instance as it is.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    private void Start()
    {
        CreateDefaults();
    }

    private void OnApplicationQuit()
    {
        // Cleared on quit so Instance does not point at a destroyed controller.
        Instance = null;
    }

    public void CreateDefaults()
    {
        // ProjectController and its AwningsController must be set up first; the terrazza fabrics
        // reuse the awnings' default names and group keys.
        AwningsController awnings = ProjectController.Instance.AwningsControllerScript;
        // Verticals take the awnings' volant fabric, while sub and top take the main fabric; all
        // three use tiling 4.
        defaultVerticalFabric = new FabricModel { fabric = awnings.defaultVolantFabricName, fabricGroupKeys = awnings.defaultVolantFabricGroupKeys, tiling = 4 };
        defaultSubFabric = new FabricModel { fabric = awnings.defaultFabricName, fabricGroupKeys = awnings.defaultFabricGroupKeys, tiling = 4 };
        defaultTopFabric = new FabricModel { fabric = awnings.defaultFabricName, fabricGroupKeys = awnings.defaultFabricGroupKeys, tiling = 4 };

        // Left, right and front, each with the count of each type
        singleFrontUBE = new UBE { underSystems = new UnderSystem[3] };
        for (int i = 0; i < singleFrontUBE.underSystems.Length; i++)
        {
            // Each side gets its own objects, including a fresh ElementCount, so changing one
            // side's count leaves the others alone. Classic and lower each allow only type 0 and
            // there are no front types, so UbeInspector shows no dropdowns for them.
            singleFrontUBE.underSystems[i] = new UnderSystem
            {
                possibleClassics = new int[] { 0 },
                possibleLowers = new int[] { 0 },
                frontTypes = new int[0],
                classics = new UbeClassic[] { new UbeClassic { count = ElementCount() } },
                sevenTeens = new WSevenTeen[] { new WSevenTeen { useStulp = new BoolValue { available = true }, count = ElementCount() } },
                fiftys = new WFifty[] { new WFifty { count = ElementCount(), elements = new WFiftyElement[0], possibleTypes = new int[] { 0 } } }
            };
        }
    }

    /// <summary>
    /// A new range on each call: minimum 1, maximum 6 and value 2, which SetDefaultInVector reads
    /// as x, y and z.
    /// </summary>
    ConditionsVector ElementCount()
    {
        return new ConditionsVector { key = "nrOfElements", vector = new Vector3Int(1, 6, 2) };
    }

    public void SelectProduct(int index)
    {
        // Hides the product list and clears the awning, so the project holds only the chosen
        // terrazza when configuration starts.
        ProjectController.Instance.AwningsControllerScript.ProductsUI.SetActive(false);
        ProjectController.Instance.isTerrazza = true;
        ProjectController.Instance.actualProject.awning = null;
        ProjectController.Instance.actualProject.terrazza = Terrazzas[index];
        ProjectController.Instance.StartConfiguration();
    }

    public void TerrazzaSetup(Terrazza terrazza, bool initialSetup)
    {
        if (initialSetup)
        {
            // An initial setup destroys any previous model and instantiates the prefab for the
            // terrazza's category and index under this controller.
            ClearTerrazzas();
            Transform model = Instantiate(Prefabs[terrazza.cat].prefabs[terrazza.index], transform);
            actualTerrazzas = model.GetComponent<Terrazzas>();
        }

        // Without initialSetup the existing model is set up again, so one must already exist.
        actualTerrazzas.Setup(terrazza, initialSetup);
    }

    public void LoadExisting(Terrazza terrazza)
    {
        // A loaded project always builds a new model.
        TerrazzaSetup(terrazza, true);
    }

    public void ClearTerrazzas()
    {
        if (actualTerrazzas != null)
        {
            // Unity destroys the object at the end of the frame; actualTerrazzas is set to null
            // either way, so no handler keeps using the old model.
            Destroy(actualTerrazzas.gameObject);
        }

        actualTerrazzas = null;
        // Also hides the pillar inspector and resets the click object.
        PillarInspector.Instance.PillarUI.SetActive(false);
        ClickObjectScript.SetDefault();
    }

    public Vector3Int SetDefaultInVector(Vector3Int vector, string stringValue, int index, List<int> clampList)
    {
        // Parses with the UI language's culture. Text that fails to parse leaves value at 0, which
        // is then clamped like any other number.
        int.TryParse(stringValue, NumberStyles.Float, LanguageController.Instance.culture, out int value);
        // An out-of-range value marks the index, and the index is added each time without a check.
        // Example: vector (1000, 5000, 3000) with text "6000" adds the index and returns (1000,
        // 5000, 5000).
        if (value < vector.x || value > vector.y)
        {
            clampList.Add(index);
        }

        return new Vector3Int(vector.x, vector.y, Mathf.Clamp(value, vector.x, vector.y));
    }

    // A change from the inspectors: undo, the change, then the model and the inspectors refreshed
    public void Change(Action<Terrazza> change)
    {
        ProjectController.Instance.AddUndo();
        // The lambda gets the actual project's terrazza, not an object passed in by the caller.
        change(ProjectController.Instance.actualProject.terrazza);
        ProjectController.Instance.RefreshTerrazza(true);
    }

    // Guides, cassette and VertiPlus are alike on all verticals
    void ChangeVerticals(Action<Vertical> change)
    {
        // Every vertical gets the same change. The verticals array must not be null, because
        // Array.ForEach throws on a null array.
        Change(terrazza => Array.ForEach(terrazza.shadowing.verticals, change));
    }

    // A typed value, clamped to its vector
    void Typed(string value, ConditionsVector field, int index, List<int> clampList)
    {
        // Empty text changes nothing and records no undo.
        if (!string.IsNullOrEmpty(value))
        {
            // field was taken from the actual terrazza before Change; the lambda writes into it
            // and ignores its own argument.
            Change(terrazza => field.vector = SetDefaultInVector(field.vector, value, index, clampList));
        }
    }

    public void Height(string value)
    {
        // These share basicsClamped by offset: widths use their own index, building depths index +
        // 3, depths index + 6, height 9 and front height 10.
        Typed(value, ProjectController.Instance.actualProject.terrazza.height, 9, ProjectController.Instance.basicsClamped);
    }

    public void FrontHeight(string value)
    {
        Typed(value, ProjectController.Instance.actualProject.terrazza.heightFront, 10, ProjectController.Instance.basicsClamped);
    }

    public void BackHeatingHeight(string value)
    {
        Typed(value, ProjectController.Instance.actualProject.terrazza.addOns.heating.backHeight, 0, ProjectController.Instance.backHeatingsClamped);
    }

    public void RoofGirder(int index)
    {
        Change(terrazza => terrazza.roofGirder.index = index);
    }

    public void PillarType(int index)
    {
        Change(terrazza => terrazza.terrazzaPillars.typeIndex = index);
    }

    public void Model(int index)
    {
        Change(terrazza => terrazza.model.index = index);
    }

    public void SelectHeating(int index)
    {
        // index is a position in allowedTypes, not a type; the type stored is the entry found at
        // that position.
        Change(terrazza => terrazza.addOns.heating.type = terrazza.addOns.heating.allowedTypes[index]);
    }

    public void LedStripePillars(int index)
    {
        Change(terrazza => terrazza.addOns.ledStripe.type = index);
    }

    public void VerticalsType(int index)
    {
        ChangeVerticals(vertical => vertical.type = index);
    }

    public void VerticalsForm(int index)
    {
        ChangeVerticals(vertical => vertical.form = index);
    }

    public void VerticalsFormPV(int index)
    {
        // Only the form of pvCombi changes, not the forms of the verticals.
        Change(terrazza => terrazza.shadowing.pvCombi.form = index);
    }

    public void ToggleSteelInGutter(bool isOn)
    {
        Change(terrazza => terrazza.terrazzaPillars.steelInGutter.selected = isOn);
    }

    public void Bearings(bool isOn)
    {
        Change(terrazza => terrazza.addOns.bearings.selected = isOn);
    }

    public void ShowLedDesign(bool isOn)
    {
        Change(terrazza => terrazza.addOns.ledDesign.selected = isOn);
    }

    public void SwitchLedDesign(bool isOn)
    {
        Change(terrazza => terrazza.addOns.ledDesign.isOn = isOn);
    }

    public void LedStripeRoof(bool isOn)
    {
        Change(terrazza => terrazza.addOns.ledStripe.roofSelected = isOn);
    }

    public void DecorSides(bool isOn)
    {
        Change(terrazza => terrazza.addOns.decor.decorSide.selected = isOn);
    }

    public void DecorRoof(bool isOn)
    {
        Change(terrazza => terrazza.addOns.decor.decorRoof.selected = isOn);
    }

    public void DecorPillars(bool isOn)
    {
        Change(terrazza => terrazza.addOns.decor.decorPillar.selected = isOn);
    }

    public void VertiPlus(bool isOn)
    {
        ChangeVerticals(vertical => vertical.plus.selected = isOn);
    }

    public void LedColor(float value)
    {
        // The colour is written and refreshed at once, without an undo step.
        ProjectController.Instance.actualProject.terrazza.addOns.ledStripe.colorValue = value;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void EnablePillarSettings()
    {
        // Shows the pillar panel and builds its rows, then calls ClickObjectScript.Set with 0;
        // ShowRoofVentIcons calls it with 1.
        PillarInspector.Instance.PillarUI.SetActive(true);
        PillarInspector.Instance.BuildUI();
        ClickObjectScript.Set(0);
    }

    public void ShowRoofVentIcons()
    {
        ClickObjectScript.Set(1);
    }

    // Reached by name: object[] { index, value }
    public void Widths(object[] message)
    {
        // message[0] must be a boxed int and message[1] a string; any other types throw
        // InvalidCastException.
        int index = (int)message[0];
        string value = (string)message[1];
        if (!string.IsNullOrEmpty(value))
        {
            Change(terrazza =>
            {
                // The typed width is first clamped to its own range, then checked against the
                // total below.
                terrazza.widths[index].vector = SetDefaultInVector(terrazza.widths[index].vector, value, index, ProjectController.Instance.basicsClamped);

                // The systems together stay within the product line's overall width
                int overallWidth = 0;
                for (int i = 0; i < terrazza.widths.Length; i++)
                {
                    overallWidth += terrazza.widths[i].vector.z;
                }
                // maxOverallWidths is indexed by category. Only the typed width gives way: it
                // drops by the excess, but not below its minimum x, so the total can stay above
                // the limit. Example: with a limit of 10000, widths 4000 and 5000, and 3000 typed
                // into a third width with minimum 500, the total is 12000 and the excess 2000, so
                // that width becomes 1000.
                if (overallWidth > maxOverallWidths[terrazza.cat])
                {
                    terrazza.widths[index].vector.z = Mathf.Max(terrazza.widths[index].vector.x, terrazza.widths[index].vector.z - (overallWidth - maxOverallWidths[terrazza.cat]));
                    // Here the index is added only once, unlike in SetDefaultInVector.
                    if (!ProjectController.Instance.basicsClamped.Contains(index))
                    {
                        ProjectController.Instance.basicsClamped.Add(index);
                    }
                }
            });
        }
    }

    public void BuildingDepths(object[] message)
    {
        int index = (int)message[0];
        // Building depths are marked in basicsClamped at their index + 3.
        Typed((string)message[1], ProjectController.Instance.actualProject.terrazza.bldgWalls[index], index + 3, ProjectController.Instance.basicsClamped);
    }

    public void Depths(object[] message)
    {
        int index = (int)message[0];
        Typed((string)message[1], ProjectController.Instance.actualProject.terrazza.depths[index], index + 6, ProjectController.Instance.basicsClamped);
    }

    public void PillarCount(object[] message)
    {
        int index = (int)message[0];
        // Pillar counts are marked by set index in their own list.
        Typed((string)message[1], ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[index].count, index, ProjectController.Instance.pillarCountClamped);
    }

    public void LeftRightPillar(object[] message)
    {
        // message is read inside the lambda, so message[1] must be a boxed bool when Change runs.
        Change(terrazza => terrazza.terrazzaPillars.pillarSets[(int)message[0]].useLeftRight.selected = (bool)message[1]);
    }

    public void SetRoofFrames(object[] message)
    {
        int index = (int)message[0];
        Typed((string)message[1], ProjectController.Instance.actualProject.terrazza.roofFrames[index], index, ProjectController.Instance.roofFramesClamped);
    }

    public void RoofOverhangs(object[] message)
    {
        int index = (int)message[0];
        Typed((string)message[1], ProjectController.Instance.actualProject.terrazza.model.roofOverhangs[index], index, ProjectController.Instance.roofOverhangsClamped);
    }

    public void ShowLeds(object[] message)
    {
        Change(terrazza => terrazza.addOns.ledSystems[(int)message[0]].selected = (bool)message[1]);
    }

    public void SwitchLeds(object[] message)
    {
        Change(terrazza => terrazza.addOns.ledSystems[(int)message[0]].isOn = (bool)message[1]);
    }

    public void HeatingsCountBack(object[] message)
    {
        int index = (int)message[0];
        Typed((string)message[1], ProjectController.Instance.actualProject.terrazza.addOns.heating.backCounts[index], index, ProjectController.Instance.heatingsBackClamped);
    }

    public void BearingsOffset(object[] message)
    {
        int index = (int)message[0];
        Typed((string)message[1], ProjectController.Instance.actualProject.terrazza.addOns.bearings.centerOffsets[index], index, ProjectController.Instance.bearingsClamped);
    }

    public void WallHeights(object[] message)
    {
        int index = (int)message[0];
        Typed((string)message[1], ProjectController.Instance.actualProject.terrazza.walls[index], index, ProjectController.Instance.wallsClamped);
    }

    public void SelectVertical(object[] message)
    {
        int index = (int)message[0];
        bool isOn = (bool)message[1];
        Change(terrazza => terrazza.shadowing.verticals[index].selected = isOn);
    }
}
