/*
 * Checks the house built around the product. MyHomeInspector's rows change the project's MyHome
 * fields and the building's materials, doors and visibility, the window colour menu colours the
 * windows, an opened project places its decorations, and the sun rows turn and dim the light and
 * switch bloom. Facts set up a product, switch to the house menu and drive its rows with Do, then
 * read transforms, materials and active flags. The theory checks how many doors fit a width and
 * what is left for the outer walls.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

// The house around the product: MyHomeInspector's rows, the window colour menu, the decorations of an opened
// project, the sun, and BuildingSystem's doors by width and type.
public class MyHomeTests : SceneTest
{
    const string Rows = "MyHomeInspector/Content/";

    static MyHome Home => ProjectController.Instance.actualProject.myHome;

    static bool Active(string path) => Scene.Find(path).activeSelf;

    /// <summary>
    /// Counts only the direct children that are active; inactive children are ignored.
    /// </summary>
    static int CountActive(string path) => Scene.Find(path).transform.Cast<Transform>().Count(door => door.gameObject.activeSelf);

    [Fact]
    public void TheHouseStandsAsWideAsTheAwningAndItsRowsChangeIt()
    {
        NewAwning(0);
        // A 4500 mm awning; for an awning the house rows are behind menu button 1, and for a
        // pergola behind button 3.
        Do("type AwningInspector/Contents/0/0/ValueInput 4500", "click MenuSwitcher/MenuUI/MenuButtons/1");
        string rows = Do("choose " + Rows + "0/ValueDropdown 2", "choose " + Rows + "1/ValueDropdown 3", "choose " + Rows + "2/ValueDropdown 0",
            "toggle " + Rows + "6/ValueToggle on", "screen MyHomeInspector");

        // The ground scales to the width in metres: 4500 mm gives 4.5.
        Assert.Equal(4.5f, Scene.Find("BuildingSystem/GroundPlus").transform.localScale.z, 3);
        // Each dropdown's flat index maps to a group and an item: wall index 2 gives group 1, item
        // 0, and ground index 3 gives group 2, item 0.
        Assert.Equal(new[] { 1, 0, 2, 0 }, new[] { Home.wallGroup, Home.wall, Home.groundGroup, Home.ground });
        Assert.Equal("Red brick", MyHomeController.Instance.WallMaterial.mainTexture.name);
        Assert.Equal("Lawn", MyHomeController.Instance.GroundMaterial.mainTexture.name);
        // At 4500 mm, three 1.5 m window doors fill the width exactly.
        Assert.Equal(3, CountActive("BuildingSystem/Building/WindowDoors"));
        Assert.Equal(0, CountActive("BuildingSystem/Building/Slidedoors"));
        // Row 6's toggle hides the building, and Undo must show it again.
        Assert.False(Active("BuildingSystem/Building"));
        Assert.True(Active("BuildingSystem/GroundPlus"));
        Assert.Contains(Rows + "0/ValueDropdown [dropdown 2 \"Red brick\" of 4]", rows);
        Assert.Contains(Rows + "2/ValueDropdown [dropdown 0 \"Window doors\" of 2]", rows);
        Assert.Contains(Rows + "6/ValueToggle [toggle on]", rows);
        Do("call ProjectController Undo");
        Assert.True(Active("BuildingSystem/Building"));
    }

    [Fact]
    public void TheWindowColourMenuColoursTheWindowsAndTurnsOffTheDecorationsHandles()
    {
        NewAwning(0);
        // Adds one decoration to the saved text: positions are in millimetres and scale in
        // percent, so (1500, 0, 2000) and 50 become (1.5, 0, 2) and 0.5 in the scene.
        string saved = Saved().Replace("\"decos\":[]", "\"decos\":[{\"type\":1,\"pos\":{\"x\":1500,\"y\":0,\"z\":2000},\"angle\":90,\"scale\":50}]");
        System.IO.File.WriteAllText(System.IO.Directory.GetFiles(DataFolder, "*.wko2").Single(), saved);
        Restart();
        Do("click Intro/IntroUI/ProjectParent/Project(Clone)/ProjectButton", "click Intro/IntroUI/SelectButton");
        string placed = Do("show MyHomeController/Decorations");
        // Opening the window colour menu from row 3 is what hides the decoration's handle.
        Do("click MenuSwitcher/MenuUI/MenuButtons/1", "click " + Rows + "3/ValueButton", "frames 2");
        string handles = Do("show MyHomeController/Decorations");
        string rows = Do("click ColorFabricController/ColorUI/ColorScroller/ColorGroupParent/standardColors/ItemParent/RAL 7016", "screen " + Rows + "3");

        Assert.Contains("Decorations/Lounger(Clone) active position (1.5, 0, 2) angles (0, 90, 0) scale (0.5, 0.5, 0.5)", placed);
        Assert.Contains("Lounger(Clone)/Handle active", placed);
        Assert.Contains("Lounger(Clone)/Handle inactive", handles);
        Assert.Equal("RAL 7016", Home.window.name);
        Assert.Equal(ColorFabricController.Instance.GetColor(Home.window), MyHomeController.Instance.WindowMaterial.color);
        Assert.Contains(Rows + "3/ButtonText \"RAL 7016\"", rows);
    }

    [Fact]
    public void TheSunRowsTurnAndDimTheLightAndBloomFollowsADimSun()
    {
        NewPergola(0);
        // Quality level 3 is set first; then the sun direction slider goes to 135 and the
        // intensity slider to 0.2.
        Do("call QualityManager Set 3", "click MenuSwitcher/MenuUI/MenuButtons/3", "slide " + Rows + "4/ValueSlider 135", "slide " + Rows + "5/ValueSlider 0.2");
        QualityManager.Instance.Volume.profile.TryGetSettings(out Bloom bloom);

        Assert.Equal(135, Home.sunDir);
        Assert.Equal(135, MyHomeController.Instance.Sun.transform.localEulerAngles.y, 3);
        Assert.Equal(0.2f, MyHomeController.Instance.Sun.intensity);
        // At intensity 0.2, bloom is on with intensity 6; at 0.8 it is off.
        Assert.True(bloom.active);
        Assert.Equal(6, bloom.intensity.value, 3);
        Do("slide " + Rows + "5/ValueSlider 0.8");
        Assert.False(bloom.active);
    }

    // Doors 1.5 m wide fill the width, the outer walls share the rest; type 0 has window doors, else sliding doors
    [Theory]
    [InlineData(false, 3000, 1, 0, 2, 0f)]
    [InlineData(false, 7000, 0, 4, 0, 0.5f)]
    [InlineData(true, 4000, 1, 0, 2, 0.5f)]
    public void TheHousesDoorsFillItsWidth(bool pergola, int width, int type, int windowDoors, int slidedoors, float outerWall)
    {
        if (pergola)
        {
            NewPergola(0);
            Do("type TerrazzaInspector/Contents/0/0/ValueInput " + width);
        }
        else
        {
            NewAwning(0);
            Do("type AwningInspector/Contents/0/0/ValueInput " + width);
        }
        Do("click MenuSwitcher/MenuUI/MenuButtons/" + (pergola ? 3 : 1), "choose " + Rows + "2/ValueDropdown " + type);

        // 7000 mm holds four 1.5 m doors (6 m) and the spare 1 m goes half to each outer wall
        // (0.5); 3000 mm holds two doors exactly (0); 4000 mm holds two doors and leaves 1 m,
        // again 0.5 each.
        Assert.Equal(windowDoors, CountActive("BuildingSystem/Building/WindowDoors"));
        Assert.Equal(slidedoors, CountActive("BuildingSystem/Building/Slidedoors"));
        Assert.Equal(outerWall, Scene.Find("BuildingSystem/Building/OuterWalls/0").transform.localScale.z, 3);
        // The second outer wall sits at the width in metres, at the house's far end.
        Assert.Equal(width * 0.001f, Scene.Find("BuildingSystem/Building/OuterWalls/1").transform.localPosition.z, 3);
    }
}
