/*
 * Drives the pergola configurator through command strings sent to Do and checks what comes back:
 * inspector rows, the 3D model hierarchy, and the saved project as JSON text. Each test first
 * builds a pergola with NewPergola, where index 0 and index 1 select the two models. The path
 * constants give the shared prefixes for both the commands and the expected output lines. Values
 * that the screen does not show are read from the live project through Actual, or from scene
 * objects through Scene.Find. Saved() returns the stored file, so one edit can be traced through
 * rows, model and file in a single test.
 */
using UnityEngine;
using Xunit;

// The pergolas: picking Plaza Viva or PergoTex II, the model's setup, the inspector and its rows, the pillars'
// settings, and the rules of their setup.
public class PergolaTests : SceneTest
{
    /// <summary>
    /// The trailing number is the section's child index under Contents, and the same number is
    /// passed to the Contents Open command: 0, 1, 7, 8 and 9 for these five sections.
    /// </summary>
    const string Basics = "TerrazzaInspector/Contents/0/";
    const string Pillars = "TerrazzaInspector/Contents/1/";
    const string PergoTex = "TerrazzaInspector/Contents/7/";
    const string AddOns = "TerrazzaInspector/Contents/8/";
    const string Walls = "TerrazzaInspector/Contents/9/";
    /// <summary>
    /// Unity adds the (Clone) suffix to instantiated prefabs, so these paths reach the live model
    /// objects rather than the prefab assets.
    /// </summary>
    const string PlazaVivaModel = "TerrazzaController/PlazaViva(Clone)/";
    const string PergoTexModel = "TerrazzaController/PergoTexII(Clone)/";

    /// <summary>
    /// This is evaluated on every access, so after a restart or reopen it follows whichever project
    /// is current instead of holding an old instance.
    /// </summary>
    static Terrazza Actual => ProjectController.Instance.actualProject.terrazza;

    /// <summary>
    /// Runs once per pergola index; pitch is the read-only value that row 11 should show for that
    /// model's default size.
    /// </summary>
    [Theory]
    [InlineData(0, "PlazaViva", "7.9")]
    [InlineData(1, "PergoTexII", "4.0")]
    public void PickingAPergolaBuildsItsModelAndOpeningItBuildsItAgain(int index, string name, string pitch)
    {
        NewPergola(index);
        string model = Do("show TerrazzaController/" + name + "(Clone)/Systems/0/parts");
        string rows = Do("screen TerrazzaInspector");
        // 5000 replaces the default width of 4000 so that a reopened project can be told apart
        // from a freshly built one.
        Do("type " + Basics + "0/ValueInput 5000", "type ProjectController/NameInput Patio", "call ProjectController SaveProjectAndRestart");
        // Checked right after the restart, before anything is opened, so it proves the old model
        // was removed.
        bool clearedOnRestart = Scene.Find("TerrazzaController/" + name + "(Clone)") == null;
        // Picks the only saved entry in the intro list and opens it, which has to rebuild the
        // model from the file.
        Do("click Intro/IntroUI/ProjectParent/Project(Clone)/ProjectButton", "click Intro/IntroUI/SelectButton");
        string opened = Do("show TerrazzaController/" + name + "(Clone)/Systems/0/parts/0", "screen TerrazzaInspector");

        // The first part's z scale follows the width in thousands: 4000 gives 4 here, and after
        // reopening, 5000 gives 5.
        Assert.Contains("parts/0 active position (0, 0, 0) angles (0, 0, 0) scale (1, 1, 4)", model);
        Assert.Contains(Basics + "0/ValueInput [input \"4000\"]", rows);
        Assert.Contains(Basics + "11/ValueInput [input \"" + pitch + "\", read-only]", rows);
        Assert.True(clearedOnRestart);
        Assert.Contains("parts/0 active position (0, 0, 0) angles (0, 0, 0) scale (1, 1, 5)", opened);
        Assert.Contains(Basics + "0/ValueInput [input \"5000\"]", opened);
        // Removing the clone suffix lets the active model be compared with the prefab name chosen
        // for this index.
        Assert.Equal(name, TerrazzaController.Instance.actualTerrazzas.name.Replace("(Clone)", ""));
    }

    [Fact]
    public void PlazaVivasRowsChangeTheProjectTheModelAndTheFile()
    {
        NewPergola(0);
        // Row 13 feeds roof.extend, which the file stores under the key railsOverhang. Clicking
        // row 18 and then the button in the second panel picks an option that row 18's label then
        // shows.
        Do("type " + Basics + "13/ValueInput 300", "call TerrazzaInspector/Contents Open 8",
            "toggle " + AddOns + "1/ValueToggle on", "toggle " + AddOns + "2/ValueToggle on",
            "choose " + AddOns + "11/ValueDropdown 2", "type " + AddOns + "12/ValueInput 3",
            "toggle " + AddOns + "22/ValueToggle on", "toggle " + AddOns + "36/ValueToggle on",
            "click " + AddOns + "18/ValueButton", "click VolantController/VolantUI/5/ValueButton");
        string rows = Do("screen TerrazzaInspector");
        string model = Do("show TerrazzaController/PlazaViva(Clone)");
        // Rows, model and file are all captured after every edit is made, so each group of asserts
        // checks that the same changes reached that place.
        string file = Saved();

        Assert.Contains(AddOns + "1/ValueToggle [toggle on]", rows);
        Assert.Contains(AddOns + "2/ValueToggle [toggle on]", rows);
        // The dropdown choice 2 of 3 appears again in the file as heating type 2.
        Assert.Contains(AddOns + "11/ValueDropdown [dropdown 2 \"Tempura Quadra\" of 3]", rows);
        Assert.Contains(AddOns + "12/ValueInput [input \"3\"]", rows);
        Assert.Contains(AddOns + "18/ButtonLabel \"Volant Plus\"", rows);
        Assert.Contains(AddOns + "20/ValueDropdown [dropdown 0 \"1m\" of 3]", rows);
        Assert.Contains(AddOns + "22/ValueToggle [toggle on]", rows);
        // Row 23 must be missing from the screen output altogether with these settings.
        Assert.DoesNotContain(AddOns + "23/", rows);
        Assert.Contains(AddOns + "36/ValueToggle [toggle on]", rows);
        Assert.Contains("distributedLeds/0/AddOnObjects/0 active", model);
        Assert.Contains("distributedLeds/0/Light active position (0, 0, 0) angles (0, 0, 0) scale (1, 1, 1) light on", model);
        Assert.Contains("heatings/0/Heaters/1 active", model);
        // The 3 typed into row 12 matches the back heating centres: indexes 0 to 2 are active,
        // with centre 2 at z 3, and index 3 is inactive.
        Assert.Contains("distributedHeatingsBack/0/Centers/2 active position (0, 0, 3)", model);
        Assert.Contains("distributedHeatingsBack/0/Centers/3 inactive", model);
        Assert.Contains("FabricBarTop/0 active", model);
        Assert.Contains("FabricBarLow/0 inactive", model);
        Assert.Contains("Housing/0 active", model);
        Assert.Contains("PVVolant active", model);
        Assert.Contains("\"key\":\"useLEDBack\",\"available\":true,\"selected\":true,\"offset\":0,\"distance\":500,\"isOn\":true", file);
        Assert.Contains("\"heating\":{\"type\":2,", file);
        Assert.Contains("\"housing\":{\"available\":true,\"selected\":true}", file);
        // The extend vector keeps its x and y values and takes the 300 typed into row 13 as its z.
        Assert.Contains("\"extend\":{\"key\":\"railsOverhang\",\"vector\":{\"x\":150,\"y\":1000,\"z\":300}}", file);
    }

    [Fact]
    public void PergoTexIIsRowsChangeTheProjectTheModelAndTheFile()
    {
        NewPergola(1);
        // The pillar section is screened on the untouched model, before any edit, and its row 2
        // must be read-only.
        string pillars = Do("call TerrazzaInspector/Contents Open 1", "screen TerrazzaInspector");
        // Height row 10 set to 2200 comes back as the z of heightFront. Wall row 0 set to 2500
        // comes back as the z of wallHeightLeft and as a y scale of 2.5 on wall 0.
        Do("call TerrazzaInspector/Contents Open 0", "type " + Basics + "10/ValueInput 2200", "call TerrazzaInspector/Contents Open 8",
            "toggle " + AddOns + "0/ValueToggle on", "toggle " + AddOns + "9/ValueToggle on", "toggle " + AddOns + "10/ValueToggle on",
            "call TerrazzaInspector/Contents Open 9", "type " + Walls + "0/ValueInput 2500",
            "call TerrazzaInspector/Contents Open 7", "toggle " + PergoTex + "1/ValueToggle on");
        // Two screens are taken, one with section 7 open and one after reopening section 0. Their
        // outputs come back joined in one string, so rows from both sections can be asserted
        // together.
        string rows = Do("screen TerrazzaInspector", "call TerrazzaInspector/Contents Open 0", "screen TerrazzaInspector");
        string model = Do("show TerrazzaController/PergoTexII(Clone)");
        string file = Saved();

        Assert.Contains(Pillars + "2/ValueInput [input \"2\", read-only]", pillars);
        Assert.Contains(PergoTex + "2/ButtonText \"RAL 7319\"", rows);
        // The read-only row 11 is recalculated after the height edit, so it no longer shows the
        // 4.0 that the first test expects from the default model.
        Assert.Contains(Basics + "11/ValueInput [input \"0.2\", read-only]", rows);
        Assert.Contains("Systems/0/bearing active", model);
        Assert.Contains("Systems/0 active position (0.1, 0, 0)", model);
        Assert.Contains("distributedDesignLeds/0/AddOnObjects/0 active", model);
        Assert.Contains("walls/Walls/0 active position (0, 0, 0) angles (0, 0, 0) scale (1, 2.5, 1)", model);
        Assert.Contains("walls/Walls/2 inactive", model);
        Assert.Contains("\"heightFront\":{\"key\":\"heightFront\",\"vector\":{\"x\":2000,\"y\":2400,\"z\":2200}}", file);
        Assert.Contains("\"bearings\":{\"available\":true,\"selected\":true,", file);
        Assert.Contains("\"key\":\"useBarLED\",\"available\":true,\"selected\":true,\"offset\":0,\"distance\":500,\"isOn\":true", file);
        Assert.Contains("{\"key\":\"wallHeightLeft\",\"vector\":{\"x\":0,\"y\":4000,\"z\":2500}}", file);
        Assert.Contains("\"extraColor\":{\"available\":true,\"selected\":true}", file);
    }

    [Fact]
    public void ClickingAPillarOpensItsSettingsWhichMoveItAndShowItsDischarge()
    {
        NewPergola(1);
        // This click comes before Pillars row 6 is pressed. The screen taken right after pressing
        // that row must still be empty, because no pillar settings were opened.
        Click(PergoTexModel + "PillarSystems/0/Pillars/1/1");
        string beforeEnabled = Do("call TerrazzaInspector/Contents Open 1", "click " + Pillars + "6/ValueButton", "screen PillarInspector");
        Click(PergoTexModel + "PillarSystems/0/Pillars/1/1");
        string rows = Do("screen PillarInspector");
        // -5000 is below the allowed range. The input then shows -1200 with a ClampedMark, and the
        // file stores -1200 as both x and z of sideOffset.
        Do("toggle PillarInspector/PillarUI/0/ValueToggle on", "type PillarInspector/PillarUI/1/ValueInput -5000");
        string clamped = Do("screen PillarInspector");
        Do("toggle PillarInspector/PillarUI/2/ValueToggle on");
        string model = Do("show " + PergoTexModel + "PillarSystems/0");
        string file = Saved();

        Assert.Equal("", beforeEnabled);
        Assert.Contains("PillarInspector/PillarUI/0/Label \"Post offset\"\nPillarInspector/PillarUI/0/ValueToggle [toggle off]", rows);
        Assert.Contains("PillarInspector/PillarUI/2/Label \"Water drain\"\nPillarInspector/PillarUI/2/ValueToggle [toggle off]", rows);
        // Row 1, the offset value, is hidden until the toggle in row 0 is switched on.
        Assert.DoesNotContain("PillarUI/1/", rows);
        Assert.Contains("PillarInspector/PillarUI/1/ValueInput [input \"-1200\"] [focused]\nPillarInspector/PillarUI/1/ClampedMark", clamped);
        Assert.Contains("Pillars/0 active position (3, 0, 0)", model);
        Assert.Contains("Pillars/1 active position (3, 0, 2.8)", model);
        // The drain toggle on the clicked pillar swaps discharges for noDischarges under Types/1,
        // while Types/0 keeps its discharge inactive.
        Assert.Contains("Types/1/discharges/0 active", model);
        Assert.Contains("Types/1/noDischarges/0 inactive", model);
        Assert.Contains("Types/0/discharges/0 inactive", model);
        Assert.Contains("\"useOffset\":{\"available\":true,\"selected\":true},\"sideOffset\":{\"key\":null,\"vector\":{\"x\":-1200,\"y\":0,\"z\":-1200}},\"useDischarge\":{\"available\":true,\"selected\":true}", file);
    }

    [Fact]
    public void TypedValuesStayInTheirLimitsAndAreMarkedOnce()
    {
        NewPergola(1);
        // 9000 is above the width limit, so it is shown as 7000, and the ClampedMark follows the
        // input that still has focus.
        string clamped = Do("type " + Basics + "0/ValueInput 9000", "screen TerrazzaInspector");
        // Typing into row 9 moves the focus there. Row 0 keeps 7000, but its mark is gone, so the
        // next line after its input is row 6's. 2500 is within limits, so row 9 gets no mark.
        string next = Do("type " + Basics + "9/ValueInput 2500", "screen TerrazzaInspector");

        Assert.Contains(Basics + "0/ValueInput [input \"7000\"] [focused]\n" + Basics + "0/ClampedMark", clamped);
        Assert.Contains(Basics + "0/ValueInput [input \"7000\"]\n" + Basics + "6/", next);
        Assert.Contains(Basics + "9/ValueInput [input \"2500\"] [focused]\n" + Basics + "10/", next);
    }

    [Fact]
    public void PergoTexIIHasAtLeastThreeTransportProfilesAbove4500Width()
    {
        NewPergola(1);
        Do("type " + Basics + "0/ValueInput 4500");
        // Read between the two edits, because Actual gives the live project and the second edit
        // would overwrite the value.
        int narrow = Actual.shadowing.roof.transportProfiles[0].vector.z;
        bool narrowBar = Scene.Find(PergoTexModel + "PergoTexRoof/AdditionalBars/Centers/0").activeSelf;
        Do("type " + Basics + "0/ValueInput 4600");

        Assert.Equal(2, narrow);
        Assert.False(narrowBar);
        Assert.Equal(3, Actual.shadowing.roof.transportProfiles[0].vector.z);
        // At 4600, a third transport profile appears and the extra centre bar becomes active at z
        // 2.3.
        Assert.Contains("Centers/0 active position (0, 0, 2.3)", Do("show " + PergoTexModel + "PergoTexRoof/AdditionalBars/Centers/0"));
    }

    [Fact]
    public void BearingsGetACentreAbove5000WidthWithinHalfTheWidth()
    {
        NewPergola(1);
        // At width 5000, row 32 is not shown even with bearings switched on.
        string narrow = Do("type " + Basics + "0/ValueInput 5000", "call TerrazzaInspector/Contents Open 8", "toggle " + AddOns + "0/ValueToggle on", "screen TerrazzaInspector");
        // At 5200, row 32 appears, and -9000 is clamped to -2600, which is half of 5200.
        string wide = Do("call TerrazzaInspector/Contents Open 0", "type " + Basics + "0/ValueInput 5200", "call TerrazzaInspector/Contents Open 8",
            "type " + AddOns + "32/ValueInput -9000", "screen TerrazzaInspector");

        Assert.DoesNotContain(AddOns + "32/", narrow);
        Assert.Contains(AddOns + "32/Label \"Post offset\"\n" + AddOns + "32/ValueInput [input \"-2600\"] [focused]\n" + AddOns + "32/ClampedMark", wide);
        Assert.Contains("Centers/0 active position (0, 0, 0)", Do("show " + PergoTexModel + "Systems/0/distributedBearing/Centers/0"));
    }

    [Fact]
    public void PlazaVivasRoofExtensionStaysInsideItsOverallDepth()
    {
        NewPergola(0);
        // Row 13 at 1000 gives an overall roof depth of 4027, read before the depth is changed.
        Do("type " + Basics + "13/ValueInput 1000");
        int overall = Actual.shadowing.roof.overall.vector.z;
        // After 4875 is typed into row 6, depths[0] reads 4834, the extension drops from 1000 to
        // 150, and the overall depth becomes 5000.
        Do("type " + Basics + "6/ValueInput 4875");

        Assert.Equal(4027, overall);
        Assert.Equal(150, Actual.shadowing.roof.extend.vector.z);
        Assert.Equal(4834, Actual.depths[0].vector.z);
        Assert.Equal(5000, Actual.shadowing.roof.overall.vector.z);
        Assert.Contains("rotationPivots/0 active position (0, 0, 0) angles (0, 0, 355.141)", Do("show " + PlazaVivaModel + "Systems/0/rotationPivots/0"));
    }

    [Fact]
    public void TheHeatingHangsBelowTheHeight()
    {
        NewPergola(0);
        // Dropdown choice 1 brings up row 35, and the 3000 typed there is held at 2700.
        string high = Do("call TerrazzaInspector/Contents Open 8", "choose " + AddOns + "11/ValueDropdown 1", "type " + AddOns + "35/ValueInput 3000", "screen TerrazzaInspector");
        // Lowering height row 9 to 2300 brings the back heating to 2200, 100 below the height, and
        // the model's heatingBack to y 2.2.
        Do("call TerrazzaInspector/Contents Open 0", "type " + Basics + "9/ValueInput 2300");

        Assert.Contains(AddOns + "35/ValueInput [input \"2700\"]", high);
        Assert.Equal(2200, Actual.addOns.heating.backHeight.vector.z);
        Assert.Contains("heatingBack active position (0, 2.2, 0)", Do("show " + PlazaVivaModel + "Systems/0/heatingBack"));
    }

    [Fact]
    public void TheCabrioRoofsFabricSagsOnlyWhereItsBarsStandClose()
    {
        NewPergola(1);
        // Both fabrics come from the default model with no edits made. They are compared through
        // their transforms because the difference lies in position and scale.
        Transform spread = Scene.Find(PergoTexModel + "PergoTexRoof/Bars/1/0/Fabric").transform;
        Transform close = Scene.Find(PergoTexModel + "PergoTexRoof/Bars/4/3/Fabric").transform;

        // The third argument rounds both values to 3 decimals before they are compared.
        Assert.Equal(0, spread.localPosition.y, 3);
        Assert.Equal(4, spread.localScale.z, 3);
        Assert.True(close.localPosition.y < -0.2f);
        Assert.True(close.localScale.x < spread.localScale.x);
    }
}
