/*
 * Each test builds a pergola through the base class's helpers and drives the inspectors with the
 * same text commands a person's input would produce. It then collects text snapshots: "screen"
 * listings of a panel's rows, "show" dumps of model objects with their transforms, and saved file
 * text. Assertions run on these snapshots afterwards. Row paths are a constant prefix plus a row
 * index, so a row's position in its panel is part of every expected string. Inserting or removing
 * a row shifts the numbers of the rows after it.
 */
using Xunit;

// Shadowing and glazing: PergoTex II's VertiTex verticals, Plaza Viva's combinations, the roof's preview, the glazing
// elements, and the rules of their rows.
public class ShadowingTests : SceneTest
{
    /// <summary>
    /// Rows of the shadowing inspector's first content group; tests append the row index and
    /// control name.
    /// </summary>
    const string Verticals = "ShadowingInspector/Contents/0/";
    const string Combis = "ShadowingInspector/Contents/1/";
    const string Ube = "UbeInspector/Content/";
    /// <summary>
    /// Model roots for the two products: tests that use Shadow call NewPergola(1), and tests that
    /// use PlazaVivaShadow call NewPergola(0).
    /// </summary>
    const string Shadow = "TerrazzaController/PergoTexII(Clone)/VerticalShadowSystem";
    const string PlazaVivaShadow = "TerrazzaController/PlazaViva(Clone)/VerticalShadowSystem";

    /// <summary>
    /// Read fresh on each use, so it reflects the last command, and it works only while the scene
    /// started by the constructor is running.
    /// </summary>
    static Terrazza Actual => ProjectController.Instance.actualProject.terrazza;

    [Fact]
    public void PergoTexIIsVerticalsShowBetweenThePillarsRollOutAndComeBackOpened()
    {
        NewPergola(1);
        // Menu button 1 opens the shadowing inspector; toggles 2 and 6 switch on two sides, each
        // of which then shows its own row group.
        Do("click MenuSwitcher/MenuUI/MenuButtons/1", "toggle " + Verticals + "2/ValueToggle on", "toggle " + Verticals + "6/ValueToggle on",
            "choose " + Verticals + "0/ValueDropdown 1", "choose " + Verticals + "1/ValueDropdown 1", "toggle " + Verticals + "11/ValueToggle on",
            "slide " + Verticals + "3/ValueSlider 500");
        string rows = Do("screen ShadowingInspector");
        string model = Do("show " + Shadow);
        string file = Saved();
        // Saving, restarting and picking the saved project from the intro list reopens it, so the
        // later snapshot checks that the roll-out survived a save and load.
        Do("call ProjectController SaveProjectAndRestart", "click Intro/IntroUI/ProjectParent/Project(Clone)/ProjectButton", "click Intro/IntroUI/SelectButton");
        string opened = Do("show " + Shadow + "/twoFronts/0/Scaler/0/Scalers/1");

        Assert.Contains(Verticals + "0/ValueDropdown [dropdown 1 \"Rail\" of 3]", rows);
        Assert.Contains(Verticals + "1/ValueDropdown [dropdown 1 \"round\" of 2]", rows);
        // Row 7 keeps its 1000 default and 0..1800 range because only row 3 was slid; row 9 is
        // absent because row 8 was never switched on.
        Assert.Contains(Verticals + "3/ValueSlider [slider 500 in 0..1800]", rows);
        Assert.Contains(Verticals + "7/ValueSlider [slider 1000 in 0..1800]", rows);
        Assert.DoesNotContain(Verticals + "9/", rows);
        // The front scaler's z of 4 drops to 3 after a pillar moves by -1000 in
        // TheFrontVerticalSpansBetweenTheOuterPillars.
        Assert.Contains("twoFronts/0/Scaler active position (0, 0, 0) angles (0, 0, 0) scale (1, 1, 4)", model);
        // The slider's 500 shows up as a y scale of 0.5.
        Assert.Contains("twoFronts/0/Scaler/0/Scalers/1 active position (0, 0, 0) angles (0, 0, 0) scale (1, 0.5, 1)", model);
        Assert.Contains("twoFronts/0/Types/1/formObjects/1/objects/0 active", model);
        Assert.Contains("twoFronts/0/Types/0/mainObjects/0 inactive", model);
        // Only rows 2 and 6 are on, so the left object is active and the right one stays off.
        Assert.Contains("twoLeft active", model);
        Assert.Contains("twoRight inactive", model);
        Assert.Contains("VertiPlusSetter/0/Parts/0 active", model);
        Assert.Contains("VertiPlusSetter/0/Parts/1 inactive", model);
        // Type and form are saved as indices into the lists stored beside them: type 1 is "rail"
        // and form 1 is "round".
        Assert.Contains("\"key\":\"shadowing-vertitex\",\"possibleTypes\":[\"Zip\",\"rail\",\"rope\"],\"type\":1,\"possibleForms\":[\"square\",\"round\"],\"form\":1,\"available\":true,\"selected\":true,\"inOut\":500,\"plus\":{\"available\":true,\"selected\":true}", file);
        Assert.Contains("scale (1, 0.5, 1)", opened);
    }

    [Fact]
    public void PlazaVivasCombinationMenuShowsTheChosenVerticalsAndTheirRows()
    {
        NewPergola(0);
        // Row 0's button opens the combination menu, and button 3 picks combination 3, the
        // front-and-left one; rows 3 and 4 are then its front and left sliders.
        Do("click MenuSwitcher/MenuUI/MenuButtons/1", "click " + Combis + "0/ValueButton", "click ShadowingController/CombiUI/3/ValueButton",
            "choose " + Combis + "1/ValueDropdown 0", "slide " + Combis + "4/ValueSlider 1500");
        string rows = Do("screen ShadowingInspector");
        string model = Do("show " + PlazaVivaShadow);
        // Reopening the menu shows the current combination's button disabled while the others stay
        // enabled.
        string menu = Do("click " + Combis + "0/ValueButton", "screen ShadowingController");

        Assert.Equal(3, Actual.shadowing.pvCombi.combi);
        Assert.Equal(0, Actual.shadowing.pvCombi.form);
        Assert.Contains(Combis + "0/ButtonLabel \"Front and left\"", rows);
        Assert.Contains(Combis + "1/ValueDropdown [dropdown 0 \"square\" of 2]", rows);
        Assert.Contains(Combis + "3/ValueSlider [slider 1000 in 0..2285]", rows);
        Assert.Contains(Combis + "4/ValueSlider [slider 1500 in 0..2285]", rows);
        Assert.Contains("twoLeft active", model);
        // Row 4's 1500 appears as a y scale of 1.5 on the left extender.
        Assert.Contains("twoLeft/Scaler/twoExtenderLeft/Scalers/1 active position (0, 0, 0) angles (0, 0, 0) scale (1, 1.5, 1)", model);
        Assert.Contains("twoLeft/Types/0/formObjects/0/objects/0 active", model);
        Assert.Contains("twoRight inactive", model);
        Assert.Contains("twoFronts/0 active", model);
        Assert.Contains("CombiUI/3/ValueButton [button, disabled]", menu);
        Assert.Contains("CombiUI/0/ValueButton [button]", menu);
    }

    [Theory]
    [InlineData(0, "TerrazzaInspector/Contents/6/1/ValueSlider", 400, "TerrazzaController/PlazaViva(Clone)/Systems/0/parts/3", "scale (0.4, 1, 1)")]
    [InlineData(1, "TerrazzaInspector/Contents/7/6/ValueSlider", 800, "TerrazzaController/PergoTexII(Clone)/PergoTexRoof/Bars/1", "position (0.703, 0, 0)")]
    public void TheRoofsPreviewSliderMovesTheRoofFabric(int index, string slider, int value, string part, string moved)
    {
        NewPergola(index);
        // Each data row's slider sits in group 6 + index, so that group is opened first; the
        // stored value is then read from the first roof roll-out.
        Do("call TerrazzaInspector/Contents Open " + (6 + index), "slide " + slider + " " + value);

        Assert.Equal(value, Actual.shadowing.roof.inOuts[0].vector.z);
        Assert.Contains(moved, Do("show " + part));
    }

    [Fact]
    public void PergoTexIIsGlazingElementsStandOnTheirSideBetweenHouseAndPillar()
    {
        NewPergola(1);
        // Before any choice, both sides have a dropdown at rows 0 and 1. Choosing a type on the
        // left inserts its own rows, which pushes the right side's label down to row 11.
        string none = Do("click MenuSwitcher/MenuUI/MenuButtons/2", "screen UbeInspector");
        Do("choose " + Ube + "0/ValueDropdown 2", "type " + Ube + "1/ValueInput 3", "toggle " + Ube + "2/ValueToggle off", "type " + Ube + "3/ValueInput 1200");
        string rows = Do("screen UbeInspector");
        string model = Do("show TerrazzaController/PergoTexII(Clone)/ube/Sides");
        Do("choose " + Ube + "11/ValueDropdown 1", "toggle " + Ube + "13/ValueToggle off");
        // The saved file is taken after the right side's type was chosen, so the model snapshot
        // above still shows that side without panes.
        string file = Saved();

        Assert.Contains(Ube + "0/Label \"Left\"\n" + Ube + "0/ValueDropdown [dropdown 0 \"None\" of 3]\n" + Ube + "1/Label \"Right\"\n" + Ube + "1/ValueDropdown [dropdown 0 \"None\" of 3]", none);
        Assert.Contains(Ube + "0/ValueDropdown [dropdown 2 \"W50\" of 3]\n" + Ube + "1/Label \"Number of elements\"\n" + Ube + "1/ValueInput [input \"3\"]", rows);
        Assert.Contains(Ube + "3/ValueInput [input \"1200\"]", rows);
        Assert.Contains(Ube + "6/ValueInput [input \"900\", read-only]", rows);
        Assert.Contains(Ube + "11/Label \"Right\"", rows);
        // Pane 1 starts at 1.2, right after the 1200 pane, and is 0.9 wide like the read-only 900.
        // Pane 2 starts at 1.2 + 0.9 = 2.1.
        Assert.Contains("Sides/0/Pane(Clone)[1] active position (1.2, 0, 0) angles (0, 0, 0) scale (0.9, 2, 1)", model);
        Assert.Contains("Sides/0/Pane(Clone)[2] active position (2.1, 0, 0)", model);
        Assert.Contains("Sides/1 active position (0, 0, 4)", model);
        Assert.DoesNotContain("Sides/1/Pane", model);
        // classicType is the dropdown index plus one: choosing 2 gives 3 on the left, and choosing
        // 1 gives 2 on the right.
        Assert.Equal(3, Actual.ube.underSystems[0].classicType);
        Assert.Equal(2, Actual.ube.underSystems[1].classicType);
        Assert.Contains("\"useStulp\":{\"available\":true,\"selected\":false}", file);
    }

    [Fact]
    public void VerticalsAreFreeOnlyBeyond6000()
    {
        NewPergola(1);
        // A width of exactly 6000 shows no hint, so the hints need strictly more; the wide case
        // sets both rows 0 and 6 to 6100.
        Do("type TerrazzaInspector/Contents/0/0/ValueInput 6000", "click MenuSwitcher/MenuUI/MenuButtons/1", "toggle " + Verticals + "2/ValueToggle on");
        string narrow = Do("screen ShadowingInspector");
        Do("click MenuSwitcher/MenuUI/MenuButtons/0", "type TerrazzaInspector/Contents/0/0/ValueInput 6100", "type TerrazzaInspector/Contents/0/6/ValueInput 6100");
        string wide = Do("click MenuSwitcher/MenuUI/MenuButtons/1", "screen ShadowingInspector");

        Assert.DoesNotContain(Verticals + "2/FreeHint", narrow);
        Assert.DoesNotContain(Verticals + "6/FreeHint", narrow);
        Assert.DoesNotContain(Verticals + "8/FreeHint", narrow);
        Assert.Contains(Verticals + "2/FreeHint", wide);
        Assert.Contains(Verticals + "6/FreeHint", wide);
        Assert.Contains(Verticals + "8/FreeHint", wide);
    }

    [Fact]
    public void TheVerticalsSlidersEndAboveTheirWallByTheSliderOffset()
    {
        NewPergola(1);
        // Group 9's inputs each shorten one slider's 1800 range. 500 gives row 3 a range of
        // 0..1300, and 1000 gives row 7 a range of 0..800, which cuts its 1000 default down to
        // 800. Row 9 stays at 0..1800.
        Do("call TerrazzaInspector/Contents Open 9", "type TerrazzaInspector/Contents/9/0/ValueInput 1000", "type TerrazzaInspector/Contents/9/1/ValueInput 500",
            "click MenuSwitcher/MenuUI/MenuButtons/1", "toggle " + Verticals + "2/ValueToggle on", "toggle " + Verticals + "6/ValueToggle on",
            "toggle " + Verticals + "8/ValueToggle on");
        string rows = Do("screen ShadowingInspector");

        Assert.Contains(Verticals + "3/ValueSlider [slider 1000 in 0..1300]", rows);
        Assert.Contains(Verticals + "7/ValueSlider [slider 800 in 0..800]", rows);
        Assert.Contains(Verticals + "9/ValueSlider [slider 1000 in 0..1800]", rows);
    }

    [Fact]
    public void TheFrontVerticalSpansBetweenTheOuterPillars()
    {
        NewPergola(1);
        Do("call TerrazzaInspector/Contents Open 1", "click TerrazzaInspector/Contents/1/6/ValueButton");
        // The pillar is clicked at its screen position, which selects it for the pillar inspector.
        Click("TerrazzaController/PergoTexII(Clone)/PillarSystems/0/Pillars/1/1");
        Do("toggle PillarInspector/PillarUI/0/ValueToggle on", "type PillarInspector/PillarUI/1/ValueInput -1000",
            "click MenuSwitcher/MenuUI/MenuButtons/1", "toggle " + Verticals + "2/ValueToggle on");

        Assert.Contains("Scaler active position (0, 0, 0) angles (0, 0, 0) scale (1, 1, 3)", Do("show " + Shadow + "/twoFronts/0/Scaler"));
    }

    [Fact]
    public void EachCombinationHasTheRowsOfItsSides()
    {
        NewPergola(0);
        Do("click MenuSwitcher/MenuUI/MenuButtons/1");
        string[] sides = new string[9];
        // Each pass reopens the menu with row 0's button, picks one combination and records which
        // side rows (3 front, 4 left, 5 right) and whether the form row 1 appear.
        for (int combi = 0; combi < 9; combi++)
        {
            string rows = Do("click " + Combis + "0/ValueButton", "click ShadowingController/CombiUI/" + combi + "/ValueButton", "screen ShadowingInspector");
            sides[combi] = (rows.Contains(Combis + "3/") ? "F" : "") + (rows.Contains(Combis + "4/") ? "L" : "") + (rows.Contains(Combis + "5/") ? "R" : "")
                + (rows.Contains(Combis + "1/") ? "" : " no form");
        }

        // Combination 0 has no side rows and no form row; combinations 7 and 8 both give the front
        // alone.
        Assert.Equal(new[] { " no form", "FLR", "LR", "FL", "FR", "L", "R", "F", "F" }, sides);
    }

    [Fact]
    public void GlazingCountsAndSizesAreClampedToTheSideAndMarkedOnce()
    {
        NewPergola(1);
        // With group 9's input at 500 and row 2 on, the count of 9 is cut to 6, and row 3 shows
        // that 500 read-only.
        Do("call TerrazzaInspector/Contents Open 9", "type TerrazzaInspector/Contents/9/0/ValueInput 500", "click MenuSwitcher/MenuUI/MenuButtons/2",
            "choose " + Ube + "0/ValueDropdown 2", "type " + Ube + "1/ValueInput 9");
        string count = Do("screen UbeInspector");
        Do("type " + Ube + "4/ValueInput 5000");
        string height = Do("screen UbeInspector");
        // Switching row 2 off removes every clamp mark and makes row 3 editable, so a mark appears
        // only right after the edit that was clamped.
        string next = Do("toggle " + Ube + "2/ValueToggle off", "screen UbeInspector");
        // On the right side, row 23 clamps 9999 to 3000.
        string right = Do("choose " + Ube + "20/ValueDropdown 2", "toggle " + Ube + "22/ValueToggle off", "type " + Ube + "23/ValueInput 9999", "screen UbeInspector");

        Assert.Contains(Ube + "1/ValueInput [input \"6\"] [focused]\n" + Ube + "1/ClampedMark", count);
        Assert.Contains(Ube + "3/ValueInput [input \"500\", read-only]", count);
        Assert.Contains(Ube + "4/ValueInput [input \"1500\"] [focused]\n" + Ube + "4/ClampedMark", height);
        Assert.DoesNotContain("ClampedMark", next);
        Assert.Contains(Ube + "3/ValueInput [input \"500\"]", next);
        Assert.Contains(Ube + "23/ValueInput [input \"3000\"] [focused]\n" + Ube + "23/ClampedMark", right);
    }
}
