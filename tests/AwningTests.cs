/*
 * Exercises the awning screens end to end. Each test starts an awning from the catalog or with
 * NewAwning, then writes command strings (call, click, type, slide, choose, key, frames) against
 * scene paths. It then checks the screen and model listings, scene objects, materials and the
 * saved project text. The path constants name the catalog and the inspector's four sections. Most
 * checks pin exact millimetres, degrees and scales, so any change to defaults, rounding or the
 * products' limits shows up here.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The awnings: the catalog, the model's setup, the inspector and its rows, the volant, and the products' rules.
public class AwningTests : SceneTest
{
    /// <summary>
    /// Product buttons sit under ProductParent/Product(Clone)[n], and the first test shows button
    /// [6] carrying image 6.
    /// </summary>
    const string Catalog = "AwningsController/ProductsUI/GroupParent/Group(Clone)/";
    /// <summary>
    /// Sections are numbered like the argument of Contents Open. A row is its index plus a slash:
    /// in the basics, 0 is width, 1 projection, 2 height, 3 inclination and 4 the rolled-out
    /// slider.
    /// </summary>
    const string Basics = "AwningInspector/Contents/0/";
    const string Colors = "AwningInspector/Contents/1/";
    const string AddOns = "AwningInspector/Contents/2/";
    const string Volant = "AwningInspector/Contents/3/";

    /// <summary>
    /// Read at assert time, so it reflects the project open at that moment, even after a restart.
    /// </summary>
    static Awning Actual => ProjectController.Instance.actualProject.awning;

    // The row's field takes the value, and the inspector is shown again.
    string Typed(string row, string value)
    {
        return Do("type " + row + "ValueInput " + value, "screen AwningInspector");
    }

    [Fact]
    public void TheCatalogListsTheProductsAndAButtonSelectsItsAwning()
    {
        // AwningsStart 1 fills the catalog with the pergola group and 0 with the patio group; each
        // screen is taken before the next call, so both can be checked at the same catalog path.
        string pergolas = Do("call ProjectController CreateNew", "call AwningsController/ProductsUI SetActive true", "call AwningsController AwningsStart 1", "screen AwningsController/ProductsUI");
        string awnings = Do("call AwningsController AwningsStart 0", "screen AwningsController/ProductsUI");
        Do("click " + Catalog + "ProductParent/Product(Clone)[6]");

        Assert.Contains(Catalog + "GroupName \"Pergola awnings\"", pergolas);
        Assert.Contains(Catalog + "ProductParent/Product(Clone)[1]/Name \"fenvero PergoTex II / LED\"", pergolas);
        Assert.Contains(Catalog + "GroupName \"Patio and balcony awnings\"", awnings);
        // Counts the seven product names of the patio group; "GroupName" does not match, because
        // its slash comes before "GroupName", not before "Name".
        Assert.Equal(7, Regex.Matches(awnings, "/Name ").Count);
        // Button and name are adjacent lines, so the pair ties the name to button [6]. Clicking
        // that button sets the project's awning, hides the catalog and places a clone of the
        // model.
        Assert.Contains(Catalog + "ProductParent/Product(Clone)[6] [button] [image 6]\n" + Catalog + "ProductParent/Product(Clone)[6]/Name \"Topas\"", awnings);
        Assert.Equal("Topas", Actual.name);
        Assert.False(Scene.Find("AwningsController/ProductsUI").activeSelf);
        Assert.NotNull(Scene.Find("AwningsController/Topas(Clone)"));
    }

    [Fact]
    public void PickingAnAwningShapesItsModelAndDimensions()
    {
        NewAwning(6);
        string model = Do("show AwningsController/Topas(Clone)");
        Vector2 tiling = ProjectController.Instance.FabricMaterials[0].GetTextureScale("_MainTex");
        string dimensions = Do("call ProjectController SwitchDimensions", "screen AwningsController/AwningDimensions", "lines");
        string wider = Typed(Basics + "0/", "6000") + Do("screen AwningsController/AwningDimensions", "lines");
        string roof = Do("call AwningInspector/Contents Open 2", "click " + AddOns + "1/ValueToggle", "show AwningsController/Topas(Clone)/RoofParts");

        // The model stands 2.4 m high and is shifted by half the 5.5 m width to z -2.75. Its parts
        // therefore run from 0 to 5.5 along z: width parts scale by 5.5, end parts sit at 5.5 and
        // centred parts at 2.75.
        Assert.Contains("Topas(Clone) active position (0, 2.4, -2.75)", model);
        Assert.Contains("ScaleWithParts/0 active position (0, 0, 0) angles (0, 0, 0) scale (1, 1, 5.5)", model);
        Assert.Contains("MoveWithParts/0 active position (0, 0, 5.5)", model);
        Assert.Contains("CenterParts/0 active position (0, 0, 2.75)", model);
        // Depth parts scale and move by the 3 m projection along x; the pivot's 353° is the
        // default 7° inclination turned down, 360 − 7.
        Assert.Contains("ScaleDepthParts/0 active position (0, 0, 0) angles (0, 0, 0) scale (3, 1, 1)", model);
        Assert.Contains("MoveDepthParts/0 active position (3, 0, 0)", model);
        Assert.Contains("RotaryPivot active position (0, 0, 0) angles (0, 0, 353)", model);
        Assert.Contains("RoofParts/0 inactive", model);
        Assert.Contains("VolantStandard active", model);
        Assert.Contains("VolantPlusSetters/0 inactive", model);
        Assert.Contains("LedParent inactive", model);
        Assert.Contains("Heatings/0/Heaters/0 inactive", model);
        Assert.Equal(150 / 255f, ProjectController.Instance.MetalMaterial.color.g, 4);
        // The fabric tiling of 22 × 12 agrees with four repeats per metre of the 5.5 m width and
        // the 3 m projection.
        Assert.Equal(22, tiling.x, 3);
        Assert.Equal(12, tiling.y, 3);
        // Slope trace: the horizontal reach is 3000 × cos 7° ≈ 2977.6, shown as 2978, and the
        // front height is 2400 − 3000 × sin 7° ≈ 2034.4, shown as 2034. Together they place the
        // front edge line at (2.978, 2.034).
        Assert.Contains("AwningDimensions/0/DimensionUI/DimensionText \"5500\"", dimensions);
        Assert.Contains("AwningDimensions/1/DimensionUI/DimensionText \"2978\"", dimensions);
        Assert.Contains("AwningDimensions/2/DimensionUI/DimensionText \"LEW 2400\"", dimensions);
        Assert.Contains("AwningDimensions/3/DimensionUI/DimensionText \"UK 2034\"", dimensions);
        Assert.Contains("Line: (2.978, 2.034, -2.75) (2.978, 2.034, 2.75)", dimensions);
        Assert.Contains("Line: (0, 0, 2.75) (0, 2.4, 2.75)", dimensions);
        // At 6000 the front edge line widens to z ±3, as the model stays centred on the width.
        Assert.Contains("AwningDimensions/0/DimensionUI/DimensionText \"6000\"", wider);
        Assert.Contains("Line: (2.978, 2.034, -3) (2.978, 2.034, 3)", wider);
        Assert.Contains("RoofParts/0 active", roof);
    }

    [Fact]
    public void TheInspectorsRowsChangeTheAwningTheModelAndTheFile()
    {
        NewAwning(0);
        string basics = Do("screen AwningInspector");
        // Height 2600 and inclination 12 are typed, and the slider rolls the awning out to 1000
        // mm.
        Typed(Basics + "2/", "2600");
        Typed(Basics + "3/", "12");
        Do("slide " + Basics + "4/ValueSlider 1000");
        // Toggle 0 turns the LED on and dropdown 3 picks heating type 1; row 4 then takes three
        // rear heaters.
        Do("call AwningInspector/Contents Open 2", "click " + AddOns + "0/ValueToggle", "choose " + AddOns + "3/ValueDropdown 1");
        string addOns = Typed(AddOns + "4/", "3");
        string model = Do("show AwningsController/OpalDesignII(Clone)");
        Do("call AwningInspector/Contents Open 1", "click " + Colors + "0/ValueButton", "frames 2");
        string file = Saved();

        Assert.Contains(Basics + "0/Label \"Width [mm]\"\n" + Basics + "0/ValueInput [input \"5500\"]", basics);
        Assert.Contains(Basics + "3/Label \"Inclination [°]\"\n" + Basics + "3/ValueInput [input \"7\"]", basics);
        Assert.Contains(Basics + "4/ValueSlider [slider 3000 in 0..3000]", basics);
        // Only the open section is listed, so the basics screen lacks the add-ons and the add-ons
        // screen lacks the basics.
        Assert.DoesNotContain(AddOns, basics);
        Assert.Contains(AddOns + "0/ValueToggle [toggle on]", addOns);
        Assert.Contains(AddOns + "3/ValueDropdown [dropdown 1 \"Tempura\" of 3]", addOns);
        Assert.Contains(AddOns + "4/Label \"Number of heaters (rear)\"\n" + AddOns + "4/ValueInput [input \"3\"]", addOns);
        Assert.DoesNotContain(Basics, addOns);
        // The rolled-out 1000 mm shows as depth scale 1, where the default 3000 gave 3, and the
        // 12° inclination shows as 348°.
        Assert.Contains("ScaleDepthParts/0 active position (0, 0, 0) angles (0, 0, 0) scale (1, 1, 1)", model);
        Assert.Contains("RotaryPivot active position (0, 0, 0) angles (0, 0, 348)", model);
        Assert.Contains("LedBars/0 active", model);
        // The LED bar starts 0.5 m in and is 4.5 m long, leaving 0.5 m at each end of the 5.5 m
        // width.
        Assert.Contains("LedBar active position (0, 0, 0.5) angles (0, 0, 0) scale (1, 1, 4.5)", model);
        // With three rear heaters the third centre sits at 4.125 = 3 × 5.5 / 4, as if the heaters
        // split the width into four equal gaps; the fourth centre stays off.
        Assert.Contains("HeatingsBack/Centers/2 active position (0, 0, 4.125)", model);
        Assert.Contains("HeatingsBack/Centers/3 inactive", model);
        Assert.Contains("Heatings/0/Heaters/0 active", model);
        Assert.True(Scene.Find("ColorFabricController/ColorUI").activeSelf);
        // Each saved size is x minimum, y maximum and z value: height 2000..3000 at 2600, angle
        // 5..40 at 12, projection 1500..4000 at 3000, with the rolled-out 1000 beside it.
        Assert.Contains("\"height\":{\"x\":2000,\"y\":3000,\"z\":2600}", file);
        Assert.Contains("\"angle\":{\"x\":5,\"y\":40,\"z\":12}", file);
        Assert.Contains("\"ext\":{\"x\":1500,\"y\":4000,\"z\":3000},\"inOut\":1000", file);
        Assert.Contains("\"led\":{\"key\":null,\"available\":true,\"selected\":true", file);
        Assert.Contains("\"heating\":{\"type\":1,\"allowedTypes\":[0,1,2],\"backCounts\":[{\"key\":\"tempuraCountBack\",\"vector\":{\"x\":0,\"y\":5,\"z\":3}}]", file);
    }

    [Fact]
    public void TheVolantMenuChoosesAnAllowedTypeAndVolantPlusRollsDown()
    {
        NewAwning(0);
        // The menu lists only the allowed types 0 and 5 under their type indexes, so no entry 1
        // appears.
        string menu = Do("call AwningInspector/Contents Open 3", "click " + Volant + "0/ValueButton", "screen VolantController");
        // Choosing type 5 closes the menu; dropdown 2 picks the 2.1 m length, which widens the
        // slider to 0..2100 for the 1200 mm roll-down.
        Do("click VolantController/VolantUI/5/ValueButton", "choose " + Volant + "2/ValueDropdown 2", "slide " + Volant + "3/ValueSlider 1200");
        string rows = Do("screen AwningInspector");
        string model = Do("show AwningsController/OpalDesignII(Clone)");
        string file = Saved();
        ColorFabricController.Instance.SetTiling(1, 3000, 1000);
        Vector2 tiling = ProjectController.Instance.PlusFrontMaterials[0].GetTextureScale("_MainTex");

        Assert.Contains("VolantController/VolantUI/0/Label \"None\"", menu);
        Assert.Contains("VolantController/VolantUI/5/Label \"Volant Plus\"\nVolantController/VolantUI/5/ValueButton [button]\nVolantController/VolantUI/5/ButtonIcon [image 5]", menu);
        Assert.DoesNotContain("VolantUI/1/", menu);
        Assert.False(Scene.Find("VolantController/VolantUI").activeSelf);
        Assert.Contains(Volant + "0/ButtonLabel \"Volant Plus\"", rows);
        Assert.Contains(Volant + "1/ButtonText \"86-2044\"", rows);
        Assert.Contains(Volant + "2/ValueDropdown [dropdown 2 \"2.1m\" of 3]", rows);
        Assert.Contains(Volant + "3/ValueSlider [slider 1200 in 0..2100]", rows);
        // Type 5 swaps the standard volant for the setters. The fabric's height scale is 1.2 for
        // 1200 mm, the pivot follows the 7° inclination, and the low front renderers are hidden.
        Assert.Contains("VolantPlusSetters/0 active", model);
        Assert.Contains("VolantPlusSetters/0/Pivot active position (0, 0, 0) angles (0, 0, 7)", model);
        Assert.Contains("VolantPlusSetters/0/Fabric active position (0, 0, 0) angles (0, 0, 0) scale (1, 1.2, 1)", model);
        Assert.Contains("VolantPlusSetters/0/ExtendedParts/0 active", model);
        Assert.Contains("VolantStandard inactive", model);
        Assert.False(Scene.Find("AwningsController/OpalDesignII(Clone)/FrontLowRenderers/0").GetComponent<Renderer>().enabled);
        Assert.Contains("\"type\":5,\"allowedTypes\":[0,5],\"ext\":2,\"possibleExt\":[1000,1500,2100],\"inOut\":1200", file);
        // SetTiling with 3000 and 1000 mm gives 12 × 4, the same four repeats per metre as the
        // fabric.
        Assert.Equal(12, tiling.x, 3);
        Assert.Equal(4, tiling.y, 3);
    }

    [Fact]
    public void TabAndShiftTabGoRoundTheTypedRowsAndOnlyAvailableSectionsOpen()
    {
        NewAwning(1);
        // After the width is typed, two Tabs move focus from row 0 to row 2, the height at its
        // 2400 default.
        string second = Do("type " + Basics + "0/ValueInput 5000", "key down Tab", "key up Tab", "key down Tab", "key up Tab", "screen AwningInspector");
        // With Shift held, three Tabs go back 2 → 1 → 0 and wrap to row 3, so the slider row is
        // skipped.
        string back = Do("key down LeftShift", "key down Tab", "key up Tab", "key down Tab", "key up Tab", "key down Tab", "key up Tab", "key up LeftShift", "screen AwningInspector");
        // This awning has no volant section. Opening 3 leaves the basics open with the typed 5000,
        // and header 3 stays hidden.
        string volant = Do("call AwningInspector/Contents Open 3", "screen AwningInspector");

        Assert.Contains(Basics + "2/ValueInput [input \"2400\"] [focused]", second);
        Assert.Contains(Basics + "3/ValueInput [input \"7\"] [focused]", back);
        Assert.Contains(Basics + "0/ValueInput [input \"5000\"]", volant);
        Assert.DoesNotContain("Contents/3", volant);
        Assert.False(Scene.Find("AwningInspector/Headers/3").activeSelf);
    }

    [Fact]
    public void OpalDesignIIsWidthAndProjectionLimitEachOther()
    {
        NewAwning(0);
        // A 7000 mm width caps the projection at 2500 and marks that row; the rolled-out depth
        // follows it down to 2.5 m.
        string narrower = Typed(Basics + "0/", "7000");
        float rolledOut = Scene.Find("AwningsController/OpalDesignII(Clone)/ScaleDepthParts/0").transform.localScale.x;
        string unmarked = Typed(Basics + "2/", "2500");
        string deeper = Typed(Basics + "1/", "3500");

        Assert.Contains(Basics + "1/ValueInput [input \"2500\"]\n" + Basics + "1/ClampedMark", narrower);
        Assert.Equal(2.5f, rolledOut);
        // Typing into another row clears the mark.
        Assert.DoesNotContain("ClampedMark", unmarked);
        // A 3500 mm projection raises the width from 7000 to 8010 and marks it, and the rolled-out
        // length follows the projection to 3500.
        Assert.Contains(Basics + "0/ValueInput [input \"8010\"]\n" + Basics + "0/ClampedMark", deeper);
        Assert.Equal(3500, Actual.inOut);
    }

    [Fact]
    public void OtherAwningsKeepTheProjectionHalfAMetreUnderTheWidth()
    {
        NewAwning(2);
        string narrow = Typed(Basics + "0/", "2500");
        string deep = Typed(Basics + "1/", "4500");

        // Width 2500 cuts the projection to 2000, half a metre under it. Projection 4500 stops at
        // 3000 and lifts the width to 3500 to keep the gap, marking both rows while focus stays on
        // the projection.
        Assert.Contains(Basics + "1/ValueInput [input \"2000\"]\n" + Basics + "1/ClampedMark", narrow);
        Assert.Contains(Basics + "0/ValueInput [input \"3500\"]\n" + Basics + "0/ClampedMark", deep);
        Assert.Contains(Basics + "1/ValueInput [input \"3000\"] [focused]\n" + Basics + "1/ClampedMark", deep);
    }

    [Fact]
    public void KubataAllowsFourMetresProjectionOnlyUpTo6500Width()
    {
        NewAwning(1);
        Typed(Basics + "1/", "4000");
        string wide = Typed(Basics + "0/", "7000");
        string deep = Typed(Basics + "1/", "4000");

        // With projection 4000, a 7000 width is kept but the projection drops to 3000; typing 4000
        // again keeps it and lowers the width to 6500.
        Assert.Contains(Basics + "0/ValueInput [input \"7000\"]", wide);
        Assert.Contains(Basics + "1/ValueInput [input \"3000\"]\n" + Basics + "1/ClampedMark", wide);
        Assert.Contains(Basics + "0/ValueInput [input \"6500\"]\n" + Basics + "0/ClampedMark", deep);
        Assert.Contains(Basics + "1/ValueInput [input \"4000\"]", deep);
    }

    [Fact]
    public void VolantPlusAwningsLoseTheVolantPast6000Millimetres()
    {
        NewAwning(4);
        // Sets volant type 5, then returns to the basics to type widths.
        Do("call AwningInspector/Contents Open 3", "click " + Volant + "0/ValueButton", "click VolantController/VolantUI/5/ValueButton", "call AwningInspector/Contents Open 0");
        string wide = Typed(Basics + "0/", "6500");
        bool header = Scene.Find("AwningInspector/Headers/3").activeSelf;
        string narrow = Typed(Basics + "0/", "6000") + Do("call AwningInspector/Contents Open 3", "screen AwningInspector");
        int type = Actual.volant.type;

        // At 6500 mm the volant section and its header go; back at 6000 the section returns with
        // type 0, not the earlier 5.
        Assert.DoesNotContain(Volant, wide);
        Assert.False(header);
        Assert.Contains(Volant + "0/ButtonLabel \"None\"", narrow);
        Assert.Equal(0, type);
    }

    [Fact]
    public void SwitchingIToK2000ResetsTheSizesWithinItsLimitsAndOpeningKeepsThem()
    {
        NewAwning(3);
        Typed(Basics + "0/", "8000");
        // Dropdown 2 switches the awning to type 1, which resets the 8000 width to 5500 and shows
        // variant 1 instead of 0.
        Do("call AwningInspector/Contents Open 2", "choose " + AddOns + "2/ValueDropdown 1");
        string model = Do("show AwningsController/I2000(Clone)/Variants");
        (int type, int width) = (Actual.type, Actual.width.z);
        // 13000 is cut to 12000 and marked, and focus stays on the row.
        string wide = Do("call AwningInspector/Contents Open 0") + Typed(Basics + "0/", "13000");
        Saved();
        // The saved project is opened again through the intro's project button.
        Restart();
        string opened = Do("click Intro/IntroUI/ProjectParent/Project(Clone)/ProjectButton", "click Intro/IntroUI/SelectButton", "show AwningsController/I2000(Clone)/Variants");

        Assert.Equal((1, 5500), (type, width));
        Assert.Contains("Variants/0/Parts/0 inactive", model);
        Assert.Contains("Variants/1/Parts/0 active", model);
        Assert.Contains(Basics + "0/ValueInput [input \"12000\"] [focused]\n" + Basics + "0/ClampedMark", wide);
        // Actual is read after the reopening, so this checks that type 1 and the 12000 width
        // survived it.
        Assert.Equal((1, 12000), (Actual.type, Actual.width.z));
        Assert.Contains("Variants/1/Parts/0 active", opened);
        Assert.Equal("soltis", ProjectController.Instance.actualVolantPath);
    }
}
