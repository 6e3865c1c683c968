/*
 * Drives the scene through scripted UI steps and checks the colour and fabric menus: which groups
 * and entries they show, how their search fields filter them, and how a choice reaches both the
 * project's data and the shared materials. Most facts start a fresh product with NewAwning or
 * NewPergola and run their steps with Do. They capture menu text with screen steps and then
 * compare that text and the project's fields. Two facts save, restart and reopen a project through
 * the intro, one of them after rewriting the saved file, to check that a fabric comes back or
 * falls back to the product's default.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Colours and fabrics: the colour and fabric menus of the inspectors, their search, the fabrics of an opened
// project, and the rules they rest on. The fabrics' images are the tests' own (tests/Resources).
public class ColorFabricTests : SceneTest
{
    /// <summary>
    /// Path prefixes of the menu entries: an entry's full path is prefix + group key +
    /// "/ItemParent/" + entry name, as the asserts below build them.
    /// </summary>
    const string Colors = "ColorFabricController/ColorUI/ColorScroller/ColorGroupParent/";
    const string Fabrics = "ColorFabricController/FabricUI/FabricScroller/FabricGroupParent/";
    /// <summary>
    /// Prefix of the awning inspector's section 1 rows: row 0 holds the colour button and row 1 the
    /// fabric button.
    /// </summary>
    const string AwningColors = "AwningInspector/Contents/1/";

    static Project Actual => ProjectController.Instance.actualProject;

    /// <summary>
    /// Returns null instead of throwing when a material has no main texture, so an assert on the
    /// name fails with a message rather than a NullReferenceException.
    /// </summary>
    static string Texture(Material material) => material.mainTexture == null ? null : material.mainTexture.name;

    [Fact]
    public void TheFrameColourButtonOpensTheColourSetsAndAColourColoursTheAwning()
    {
        NewAwning(0);
        // The menu is dumped two frames after it opens and before any click, because clicking a
        // colour closes the menu.
        string menu = Do("call AwningInspector/Contents Open 1", "click " + AwningColors + "0/ValueButton", "frames 2", "screen ColorFabricController/ColorUI");
        string rows = Do("click " + Colors + "standardColors/ItemParent/RAL 7016", "screen AwningInspector/Contents/1");

        Assert.Contains(Colors + "standardColors/GroupName \"Standard colours\"", menu);
        Assert.Contains(Colors + "standardColors/ItemParent/RAL 7319 [button] [image none, colour 143 150 153]", menu);
        Assert.Contains(Colors + "ralColors/GroupName \"RAL colours\"", menu);
        Assert.Contains(Colors + "dbColors/GroupName \"DB colours\"", menu);
        Assert.False(Scene.Find("ColorFabricController/ColorUI").activeSelf);
        Assert.Equal("RAL 7016", Actual.awning.color.name);
        // The colour must also reach the metal material: GetColor turns the stored bytes into the
        // Color the material is expected to carry.
        Assert.Equal(ColorFabricController.Instance.GetColor(Actual.awning.color), ProjectController.Instance.MetalMaterial.color);
        Assert.Contains(AwningColors + "0/ButtonIcon [image none, colour 56 62 66]\n" + AwningColors + "0/ButtonText \"RAL 7016\"", rows);
    }

    [Fact]
    public void TheFabricButtonOpensTheAllowedGroupsAndAFabricDressesTheAwning()
    {
        NewAwning(0);
        string menu = Do("call AwningInspector/Contents Open 1", "click " + AwningColors + "1/ValueButton", "frames 2", "screen ColorFabricController/FabricUI");
        string rows = Do("click " + Fabrics + "my_collections_2_mbb/ItemParent/3-831", "screen AwningInspector/Contents/1");

        Assert.Contains(Fabrics + "my_collections_2_mbb/GroupInfo \"Awning, volant and vertical fabric\"", menu);
        Assert.Contains(Fabrics + "my_collections_2_mbb/ItemParent/3-831 [button] [picture 4x1]", menu);
        Assert.Contains(Fabrics + "my_collections_2_evermore/ItemParent/029 A 3-626 limestone [button] [picture 2x1]", menu);
        // The awning's canopy menu must leave these two groups out, although other menus allow
        // them, as the last theory lists.
        Assert.DoesNotContain("soltis", menu);
        Assert.DoesNotContain("pergona", menu);
        Assert.Equal("3-831", Actual.awning.fabric);
        // One chosen fabric dresses both the canopy and the volant mask, and the group it came
        // from is recorded as the fabric path.
        Assert.Equal("3-831", Texture(ProjectController.Instance.FabricMaterials[0]));
        Assert.Equal("3-831", Texture(ProjectController.Instance.VolantMaskMaterials[0]));
        Assert.Equal("my_collections_2_mbb", ProjectController.Instance.actualFabricPath);
        Assert.Contains(AwningColors + "1/ButtonPicture [picture 4x1]", rows);
        Assert.Contains(AwningColors + "1/ButtonText \"3-831\"", rows);
    }

    [Fact]
    public void TextTypedIntoASearchFieldShowsOnlyTheNamesHoldingIt()
    {
        NewAwning(0);
        // The search text is lower case while the names are upper case, so matching ignores case;
        // "LIME" against "limestone" below shows the same.
        Do("call AwningInspector/Contents Open 1", "click " + AwningColors + "0/ValueButton", "frames 2", "type ColorFabricController/ColorUI/ColorSearch ral 90");
        string colors = Do("screen ColorFabricController/ColorUI");
        // The colour menu is closed by hand before the fabric button is clicked, because the
        // fabric search has a menu of its own.
        Do("call ColorFabricController/ColorUI SetActive false", "click " + AwningColors + "1/ValueButton", "frames 2", "type ColorFabricController/FabricUI/FabricSearch LIME");
        string fabrics = Do("screen ColorFabricController/FabricUI");
        // Typing an empty text must bring every entry back.
        string all = Do("type ColorFabricController/FabricUI/FabricSearch ", "screen ColorFabricController/FabricUI");

        // Assert.Equal on arrays also checks order, so the filtered entries must keep their menu
        // order.
        Assert.Equal(new[] { "RAL 9016", "RAL 9006", "RAL 9007", "RAL 9005" }, Entries(colors));
        Assert.Equal(new[] { "029 A 3-626 limestone", "029 A 3-626 limestone_17" }, Entries(fabrics));
        Assert.Contains("3-831", Entries(all));
    }

    [Fact]
    public void ThePergolasFrameAndShadingBarColourButtonsColourTheirOwnParts()
    {
        NewPergola(1);
        // Section 3 row 0 opens the frame colour; section 7 row 1 turns the roof shading on, and
        // row 2 then opens the shading's colour menu, which the second colour click answers.
        Do("call TerrazzaInspector/Contents Open 3", "click TerrazzaInspector/Contents/3/0/ValueButton", "frames 2", "click " + Colors + "ralColors/ItemParent/RAL 6005",
            "call TerrazzaInspector/Contents Open 7", "toggle TerrazzaInspector/Contents/7/1/ValueToggle on", "click TerrazzaInspector/Contents/7/2/ValueButton",
            "click " + Colors + "dbColors/ItemParent/DB 703");

        Assert.Equal("RAL 6005", Actual.terrazza.color.name);
        Assert.Equal("DB 703", Actual.terrazza.shadowing.roof.color.name);
        // Each part has its own material: the frame colour goes to MetalMaterial and the shading
        // colour to MetalExtraMaterial.
        Assert.Equal(ColorFabricController.Instance.GetColor(Actual.terrazza.color), ProjectController.Instance.MetalMaterial.color);
        Assert.Equal(ColorFabricController.Instance.GetColor(Actual.terrazza.shadowing.roof.color), ProjectController.Instance.MetalExtraMaterial.color);
    }

    // A vertical's fabric tiles by its tile over the vertical's size, as the preview slider sets it; the fabrics of some
    // groups are turned on verticals.
    [Fact]
    public void AVerticalsFabricTilesByItsTileAndSomeGroupsAreTurned()
    {
        NewPergola(1);
        // Turns the vertical shading on, opens its fabric menu from row 10, picks a fabric from
        // one group and sets the preview slider to 500.
        Do("click MenuSwitcher/MenuUI/MenuButtons/1", "toggle ShadowingInspector/Contents/0/2/ValueToggle on", "click ShadowingInspector/Contents/0/10/ValueButton",
            "frames 2", "click " + Fabrics + "soltis/ItemParent/86-2044", "slide ShadowingInspector/Contents/0/3/ValueSlider 500");
        // The scale is read now, before the second fabric and slider value replace it.
        Vector2 plain = ProjectController.Instance.VerticalMaterials[2].GetTextureScale("_MainTex");
        Do("click ShadowingInspector/Contents/0/10/ValueButton", "click " + Fabrics + "my_collections_2_mbb/ItemParent/3-831", "slide ShadowingInspector/Contents/0/3/ValueSlider 1000");

        Assert.Equal("3-831", Actual.terrazza.shadowing.verticalFabric.fabric);
        Assert.Equal("3-831", Texture(ProjectController.Instance.VerticalMaterials[2]));
        // With the first fabric the larger factor is on x, as in (100, 12.5); with the second it
        // is on y, as in (25, 100), which is the turn the comment above describes; the smaller
        // factor goes from 12.5 to 25 as the slider goes from 500 to 1000.
        Assert.Equal(new Vector2(100, 12.5f), plain);
        Assert.Equal(new Vector2(25, 100), ProjectController.Instance.VerticalMaterials[2].GetTextureScale("_MainTex"));
    }

    [Fact]
    public void ColoursComeFromTheirBytesAndFromHexCodes()
    {
        ColorFabricController colors = ColorFabricController.Instance;

        // GetColor divides each byte by 255 and sets alpha to 1: 128 becomes 128/255 and 0 stays
        // 0.
        Assert.Equal(new Color(128 / 255f, 64 / 255f, 0, 1), colors.GetColor(new FenveroColor { r = 128, g = 64, b = 0 }));
        Assert.Equal((Color)new Color32(0xF2, 0xFB, 0xFF, 255), colors.HexToColor("#F2FBFF"));
        // HexToColor accepts a "#" or "0x" prefix and either letter case; with eight digits the
        // last pair is alpha (0x80 here), and with six digits alpha is 255.
        Assert.Equal((Color)new Color32(0x83, 0x43, 0x2B, 0x80), colors.HexToColor("0x83432b80"));
    }

    // The names of the entries shown.
    static string[] Entries(string screen)
    {
        // Keeps only entry button lines and cuts out the text between "/ItemParent/" (12
        // characters, hence + 12) and " [button]": "…/ItemParent/3-831 [button] [picture 4x1]"
        // gives "3-831".
        return screen.Split('\n').Where(line => line.Contains("/ItemParent/") && line.Contains("[button]"))
            .Select(line => line.Substring(line.IndexOf("/ItemParent/") + 12, line.IndexOf(" [button]") - line.IndexOf("/ItemParent/") - 12)).ToArray();
    }

    [Fact]
    public void AnOpenedProjectGetsItsFabricBack()
    {
        NewAwning(1);
        Do("call AwningInspector/Contents Open 1", "click " + AwningColors + "1/ValueButton", "frames 2", "click " + Fabrics + "my_collections_2_mbb/ItemParent/3-831");
        // The app restarts after saving and the project is reopened from the intro's list, so the
        // fabric has to come back from the file.
        Saved();
        Restart();
        Do("click Intro/IntroUI/ProjectParent/Project(Clone)/ProjectButton", "click Intro/IntroUI/SelectButton");

        Assert.Equal("3-831", Actual.awning.fabric);
        Assert.Equal("3-831", Texture(ProjectController.Instance.FabricMaterials[0]));
    }

    [Theory]
    [InlineData(false, "029 A 3-626 limestone_17 86-2044_4 86-2044_4")]
    [InlineData(true, "029 A 3-626 limestone_17 86-2044_4")]
    public void AFabricTheDataDoesNotKnowFallsBackToTheProductsDefault(bool pergola, string textures)
    {
        string saved = pergola ? NewPergola(0) + Saved() : NewAwning(0) + Saved();
        // Single() requires exactly one saved project file; every "fabric" value in the saved text
        // is replaced by a name the fabric data does not hold.
        File.WriteAllText(Directory.GetFiles(DataFolder, "*.wko2").Single(), Regex.Replace(saved, "\"fabric\":\"[^\"]*\"", "\"fabric\":\"retired\""));
        Restart();
        Do("click Intro/IntroUI/ProjectParent/Project(Clone)/ProjectButton", "click Intro/IntroUI/SelectButton");
        ProjectController projects = ProjectController.Instance;
        // A pergola is checked on its canopy and vertical materials and an awning on its canopy,
        // front and back materials, in the order of the expected texture names.
        Material[] materials = pergola ? new[] { projects.FabricMaterials[0], projects.VerticalMaterials[0] }
            : new[] { projects.FabricMaterials[0], projects.PlusFrontMaterials[0], projects.PlusBackMaterials[0] };

        Assert.Equal(textures, string.Join(" ", materials.Select(Texture)));
    }

    // The groups of the canopy or roof menu (type 0) and the volant or vertical menu (type 1) by product
    [Theory]
    [InlineData("awning", 0, "my_collections_2_mbb my_collections_2_hihello my_collections_2_evermore")]
    [InlineData("awning", 1, "glasfaserscreen my_collections_2_mbb my_collections_2_hihello my_collections_2_evermore starscreen soltis")]
    [InlineData("Plaza Viva", 0, "my_collections_2_mbb my_collections_2_hihello my_collections_2_evermore")]
    [InlineData("PergoTex II", 0, "pergona")]
    [InlineData("PergoTex II", 1, "glasfaserscreen my_collections_2_mbb my_collections_2_hihello my_collections_2_evermore starscreen soltis")]
    public void EachFabricMenuAllowsTheGroupsOfItsTypeAndProduct(string product, int type, string groups)
    {
        if (product == "awning")
        {
            NewAwning(0);
        }
        else
        {
            // Among the pergola rows, only the first named product opens as product 0; any other
            // product opens as product 1.
            NewPergola(product == "Plaza Viva" ? 0 : 1);
        }

        // The second argument is true only for type 1, and the groups are compared in the order
        // the method returns them.
        Assert.Equal(groups, string.Join(" ", ProjectController.Instance.GetAllowedFabricKeys(type, type == 1)));
    }
}
