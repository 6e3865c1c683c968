/*
 * Drives the scene with Do steps and checks the dimension lines, the DIN sheet and the shared
 * image list through screen dumps, line dumps and component values. Some facts switch the
 * dimensions on and off and resize the product, then check texts and line end points. The DIN fact
 * follows one export from its first frame, while the side view is set up, to its end, when the
 * sheet's image reaches the thumbs and the main camera is back. Theories feed command scripts or
 * pergola widths and compare the sheet's left and right texts or the numbers ExportDimensions
 * writes for a view.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The dimension lines, the DIN sheet (ExportInfo's lines, ExportDIN's views, ExportDimensions' numbers) and the
// shared images.
public class ExportTests : SceneTest
{
    const string PergolaDimensions = "TerrazzaController/PergoTexII(Clone)/Systems/0/Dimensions";
    const string AwningDimensions = "AwningsController/AwningDimensions";

    /// <summary>
    /// GetComponent returns null when the object has no Text, and reading .text then throws.
    /// </summary>
    static string Text(string path) => Scene.Find(path).GetComponent<Text>().text;

    [Fact]
    public void DimensionsSwitchOnFollowThePergolaAndSwitchOff()
    {
        NewPergola(1);
        // The "lines" step adds the drawn lines to the dump, so end points can be checked along
        // with the texts.
        string on = Do("call ProjectController SwitchDimensions", "screen " + PergolaDimensions, "lines");
        string wider = Do("type TerrazzaInspector/Contents/0/0/ValueInput 5000", "screen " + PergolaDimensions, "lines");
        string off = Do("call ProjectController SwitchDimensions", "screen " + PergolaDimensions, "lines");

        Assert.Contains(PergolaDimensions + "/1/DimensionUI/DimensionText \"3000\"", on);
        Assert.Contains(PergolaDimensions + "/3/DimensionUI/DimensionText \"LEE 2000\"", on);
        // End points are in metres: typing 5000 moves the width line from ±2 to ±2.5, centred on
        // zero.
        Assert.Contains("Line: (3, 2, -2) (3, 2, 2)", on);
        Assert.Contains("Line: (0, 0, 2) (0, 2.4, 2)", on);
        Assert.Contains(PergolaDimensions + "/0/DimensionUI/DimensionText \"5000\"", wider);
        Assert.Contains("Line: (3, 2, -2.5) (3, 2, 2.5)", wider);
        // With dimensions off, neither texts nor lines are dumped.
        Assert.Equal("", off);
    }

    [Fact]
    public void TheDimensionTextsPauseWhileTheAwningMovesInAndOut()
    {
        NewAwning(0);
        // Right after the slide the texts are hidden; 0.6 s later they show again with the new
        // width.
        Do("call ProjectController SwitchDimensions", "slide AwningInspector/Contents/0/4/ValueSlider 1000");
        string moving = Do("screen " + AwningDimensions);
        string after = Do("wait 0.6", "screen " + AwningDimensions);

        Assert.DoesNotContain("DimensionText", moving);
        Assert.Contains("AwningDimensions/0/DimensionUI/DimensionText \"5500\"", after);
    }

    [Fact]
    public void TheDinSheetOfAnAwningTakesItsViewsAndGoesToTheSharedImages()
    {
        Do("type Intro/IntroUI/CustomerName Jansen");
        NewAwning(0);
        // These steps capture the first frame of the export: the sheet's texts, the spinner and
        // the view head's position for the side view.
        string started = Do("call Sharing DinExport", "screen ExportDIN", "screen Sharing/Spinner", "show ExportDIN/ViewHead");
        Do("frames 1");
        // Read after one frame, while the side view is still set up; three more frames finish the
        // export.
        float sideView = Scene.Find("ExportDIN/ViewHead/ViewEye").GetComponent<Camera>().orthographicSize;
        string done = Do("frames 3", "screen ExportInfo", "screen Sharing");
        // Uses the short date format ("d") of the app's language culture, so the expected text
        // does not depend on the machine's locale.
        string today = System.DateTime.Today.ToString("d", LanguageController.Instance.culture);

        Assert.Contains("ExportObject/ProjectInfos/0 \"Opal Design II / LED\"\nExportDIN/ExportObject/ProjectInfos/1 \"RAL 7319\"\n"
            + "ExportDIN/ExportObject/ProjectInfos/2 \"" + today + "\"\nExportDIN/ExportObject/ProjectInfos/3 \"fenvero 3D Designer\"\n"
            + "ExportDIN/ExportObject/ProjectInfos/4 \"Jansen\"", started);
        Assert.Contains("ExportDIN/ExportObject/Views/0/Title \"Side view left\"", started);
        Assert.Contains("Sharing/Spinner [image", started);
        Assert.Contains("ExportDIN/ViewHead active position (101.489, 1.2, 0.75)", started);
        Assert.Equal(2.978f, sideView, 3);
        Assert.Equal("Top view", Text("ExportDIN/ExportObject/Views/4/Title"));
        Assert.Contains("ExportInfo/Left/Text(Clone)[2] \"Width × projection\"", done);
        Assert.Contains("ExportInfo/Right/Text(Clone)[2] \"5500 mm × 3000 mm\"", done);
        Assert.Contains("ExportInfo/Right/Text(Clone) \"" + today + "\"", done);
        Assert.Contains("Sharing/Thumbs/0/Preview/PreviewImage [picture 2970x2100]", done);
        Assert.DoesNotContain("Spinner", done);
        // After the export, the sheet is hidden again, the building is shown and the main camera
        // is restored.
        Assert.False(Scene.Find("ExportDIN/ExportObject").activeSelf);
        Assert.True(Scene.Find("BuildingSystem").activeSelf);
        Assert.Same(Scene.Find("Head/Eye").GetComponent<Camera>(), Camera.main);
    }

    [Fact]
    public void SharedImagesFillTheThumbsCanBeSelectedAndANewProjectEmptiesThem()
    {
        NewAwning(0);
        Sharing sharing = (Sharing)Scene.Scripts[typeof(Sharing)];
        // Five textures with widths 1 to 5 and height 2 give thumbs of known sizes; thumb 0 shows
        // the last one added (5x2), so its fitter ratio is 5 / 2 = 2.5.
        for (int width = 1; width <= 5; width++)
        {
            sharing.AddTexture(new Texture2D(width, 2));
        }
        // SelectMe on thumb 2 shows its Selected image, while thumb 0 keeps its Select image.
        string shared = Do("call Sharing/Thumbs/2 SelectMe", "screen Sharing");
        // Starting a new project must empty every thumb; thumb 3 then shows its Add and Select
        // images.
        NewAwning(1);
        string emptied = Do("screen Sharing");

        Assert.Contains("Sharing/Thumbs/0/Preview/PreviewImage [picture 5x2]\nSharing/Thumbs/0/Select [image none]", shared);
        Assert.Equal(2.5f, Scene.Find("Sharing/Thumbs/0/Fitter").GetComponent<AspectRatioFitter>().aspectRatio);
        Assert.Contains("Sharing/Thumbs/1/Preview/PreviewImage [picture 2x2]", shared);
        Assert.Contains("Sharing/Thumbs/2/Preview/PreviewImage [picture 3x2]\nSharing/Thumbs/2/Selected [image none]", shared);
        Assert.DoesNotContain("PreviewImage", emptied);
        Assert.Contains("Sharing/Thumbs/3/Add [image none]\nSharing/Thumbs/3/Select [image none]", emptied);
    }

    // The sheet's lines: each left line beside its right one, options and glazing elements among them.
    [Theory]
    [InlineData("call AwningsController AwningsStart 0|call AwningsController SelectProduct 0|call AwningInspector/Contents Open 2|"
        + "click AwningInspector/Contents/2/0/ValueToggle|choose AwningInspector/Contents/2/3/ValueDropdown 1|call AwningInspector/Contents Open 3|"
        + "click AwningInspector/Contents/3/0/ValueButton|click VolantController/VolantUI/5/ValueButton",
        "[1] \"Opal Design II / LED\"", "[1] \"\"", "[6] \"Light\"", "[6] \"LED lighting warm white\"", "[8] \"Projection\"", "[8] \"1000 mm\"",
        "[10] \"Heating\"", "[10] \"Tempura\"")]
    [InlineData("call AwningsController AwningsStart 1|call TerrazzaController SelectProduct 1|call TerrazzaInspector/Contents Open 8|"
        + "choose TerrazzaInspector/Contents/8/11/ValueDropdown 1|click MenuSwitcher/MenuUI/MenuButtons/1|"
        + "toggle ShadowingInspector/Contents/0/2/ValueToggle on|click MenuSwitcher/MenuUI/MenuButtons/2|choose UbeInspector/Content/0/ValueDropdown 2",
        "[3] \"Height\"", "[3] \"2400 mm\"", "[4] \"Front height\"", "[4] \"2000 mm\"", "[8] \"Shading\"", "[8] \"VertiTex II Zip (square)\"",
        "[10] \"Glazing elements\"", "[10] \"\"", "[11] \"Left\"", "[11] \"W50\"")]
    public void TheSheetListsTheProductItsSizesAndOptions(string commands, params string[] leftAndRight)
    {
        // Each row starts from a new project, and its command string is split on "|" into separate
        // Do steps.
        Do("call ProjectController CreateNew");
        Do(commands.Split('|'));
        string sheet = Do("call ExportInfo Setup 10/12/2026", "screen ExportInfo");

        // leftAndRight holds pairs: index i is the left text and i + 1 the right text of the same
        // numbered line; the trailing newline makes the quoted text the rest of the line.
        for (int i = 0; i < leftAndRight.Length; i += 2)
        {
            Assert.Contains("ExportInfo/Left/Text(Clone)" + leftAndRight[i] + "\n", sheet);
            Assert.Contains("ExportInfo/Right/Text(Clone)" + leftAndRight[i + 1] + "\n", sheet);
        }
    }

    // Each pergola's side view (top, roof girder and front heights) and top view (depth and width, PergoTex II's
    // halves past 4500 mm).
    [Theory]
    [InlineData(0, "4000", "\"2966\"|\"2800.0002\"|\"2400\"", "\"3000.0002\"|\"4000\"", "(3.5, 0, -2) (3.5, 0, 2)")]
    [InlineData(1, "6000", "\"2557.0002\"|\"2400\"|\"2000\"", "\"3000.0002\"|\"3000.0002\"|\"3000.0002\"|\"6000.0005\"", "(3.5, 0, -3) (3.5, 0, 0)")]
    public void ExportDimensionsNumberEachPergolasViews(int product, string width, string side, string top, string widthArrow)
    {
        NewPergola(product);
        Do("type TerrazzaInspector/Contents/0/0/ValueInput " + width);
        string sideView = Do("call ExportDimensions Set 0", "screen ExportDimensions");
        // The top view dump also holds lines after the texts, so only its first part is compared
        // with the expected numbers.
        string topView = Do("call ExportDimensions Set 4", "screen ExportDimensions", "lines");

        Assert.Equal(Numbers(side), sideView);
        Assert.Equal(Numbers(top), topView.Substring(0, Numbers(top).Length));
        // At 6000 mm, product 1's width arrow spans 3 m, from -3 to 0, which is half the width; at
        // 4000 mm, product 0's arrow spans the whole 4 m.
        Assert.Contains("ArrowLine: " + widthArrow, topView);
    }

    /// <summary>
    /// Builds the expected dump of ExportDimensions' texts: "a|b" gives "ExportDimensions/Texts/0
    /// a\nExportDimensions/Texts/1 b\n", and each value keeps its quotes.
    /// </summary>
    static string Numbers(string texts)
    {
        string[] numbers = texts.Split('|');
        string screen = "";
        for (int i = 0; i < numbers.Length; i++)
        {
            screen += "ExportDimensions/Texts/" + i + " " + numbers[i] + "\n";
        }
        return screen;
    }
}
