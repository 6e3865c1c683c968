/*
 * Tests the photo montage. It covers the example thumbnails, adding a user photo, moving the
 * picture camera with the tools, painting the mask, and keeping compositions in the saved project.
 * Photo writes a one-colour PNG into DataFolder, and the file command passes that path in before
 * AddNew. AddPhoto bundles these steps for a new awning. Drag presses, moves and releases the left
 * button from screen centre. Results are read from the live Comps array, the PictureHead
 * transform, and the text that Do returns.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The photo montage: the examples and the user's photos, composing with the tools, the mask, and the
// compositions kept in the project. The photos are made by the tests.
public class PictureTests : SceneTest
{
    /// <summary>
    /// The common root of both thumbnail lists; tests append Examples or UserContent to it.
    /// </summary>
    const string Thumbs = "PictureComposer/PictureUI/ThumbsScroller/MainContent/";

    /// <summary>
    /// Read from the live project on each use. It stays null until a photo is actually added, as
    /// the last test checks.
    /// </summary>
    static PictureComp[] Comps => ProjectController.Instance.actualProject.myHome.comps;

    static Transform Head => Scene.Find("PictureHead").transform;

    // A photo of that size, one colour, as a PNG file.
    string Photo(int width, int height)
    {
        Texture2D photo = new Texture2D(width, height);
        // Every pixel gets the same opaque colour, so the image only has to decode with the right
        // size.
        photo.SetPixels32(Enumerable.Repeat(new Color32(200, 100, 50, 255), width * height).ToArray());
        // The size is part of the name, so photos of different sizes get separate files.
        string path = Path.Combine(DataFolder, "photo" + width + "x" + height + ".png");
        File.WriteAllBytes(path, photo.EncodeToPNG());
        return path;
    }

    // The montage of a new Opal Design II, opened from the house's row, with the user's photo added.
    void AddPhoto()
    {
        NewAwning(0);
        // Button 1 opens the house menu, and row 7's button opens the composer. The file command
        // supplies the photo path that AddNew then reads.
        Do("click MenuSwitcher/MenuUI/MenuButtons/1", "click MyHomeInspector/Content/7/ValueButton", "file " + Photo(8, 6), "call PictureComposer AddNew");
    }

    // A drag with the left mouse button, from the middle of the screen.
    void Drag(int dx, int dy)
    {
        // Down, move and up are sent as separate commands, so the pointer moves while the button
        // is held and registers as a drag.
        Do("mouse 960 540", "mouse down 0", "mouse " + (960 + dx) + " " + (540 + dy), "mouse up 0");
    }

    static Color32 MaskPixel(int x, int y)
    {
        // The 2x2 size is replaced by LoadImage, which resizes the texture to the stored PNG. The
        // index therefore uses the loaded width, and y counts rows from the bottom, as GetPixels32
        // orders them.
        Texture2D mask = new Texture2D(2, 2);
        mask.LoadImage(Comps[0].mask);
        return mask.GetPixels32()[y * mask.width + x];
    }

    [Fact]
    public void TheMontageShowsTheExamplesAndAddsTheUsersPhotoWithAnEmptyMask()
    {
        NewAwning(0);
        string examples = Do("click MenuSwitcher/MenuUI/MenuButtons/1", "click MyHomeInspector/Content/7/ValueButton", "screen " + Thumbs + "Examples");
        Do("click " + Thumbs + "Examples/1/MainButton");
        Vector3 example = Head.localPosition;
        // The composer is closed and reopened through row 7 before AddNew adds the 8x6 photo.
        string shown = Do("call PictureComposer Close", "click MyHomeInspector/Content/7/ValueButton", "file " + Photo(8, 6), "call PictureComposer AddNew", "screen PictureComposer/PhotoView");

        Assert.Contains(Thumbs + "Examples/1/Label \"Example 2\"", examples);
        Assert.Equal("(2.35, 1.787, 0.812)", example.ToString("0.###"));
        Assert.Single(Comps);
        // A new composition starts with a field of view of 60 and a mask that is transparent at
        // the sampled pixel.
        Assert.Equal(60, Comps[0].fov);
        Assert.Equal(0, MaskPixel(3, 3).a);
        Assert.Contains("Fitter/Photo [picture 8x6]", shown);
        // The 8x6 photo is fitted at 1200x900, which keeps its 4:3 ratio.
        Assert.Equal(new Vector2(1200, 900), ((RectTransform)Scene.Find("PictureComposer/PhotoView/Fitter").transform).sizeDelta);
        Assert.True(PictureComposer.Instance.PictureEye.enabled);
        Assert.False(Scene.Find("BuildingSystem").activeSelf);
    }

    [Fact]
    public void ADragMovesThePictureCameraAndTheCompositionKeepsItsPlaceAndFieldOfView()
    {
        AddPhoto();
        Drag(192, 108);
        Do("slide PictureComposer/Menu/FOV 45", "call PictureComposer Close");

        // After Close, the drag is stored as the integer pos of the composition, and the slider's
        // 45 is kept both in the composition and on the picture camera.
        Assert.Equal(new Vector3Int(-400, 150, 0), Comps[0].pos);
        Assert.Equal(45, Comps[0].fov);
        Assert.Equal(45, PictureComposer.Instance.PictureEye.fieldOfView);
        Assert.True(PictureComposer.Instance.Eye.enabled);
        Assert.True(Scene.Find("BuildingSystem").activeSelf);
        Assert.False(Scene.Find("PictureComposer/PhotoView").activeSelf);
    }

    [Fact]
    public void TheBrushPaintsAndErasesTheMaskAndLeavingMaskModeKeepsIt()
    {
        AddPhoto();
        // Button 4 enters mask mode, the slider sets the brush to 0.2, one click paints, and
        // button 0 leaves mask mode, which must keep the paint.
        Do("click PictureComposer/Menu/PictureButtons/4/MainButton", "slide PictureComposer/Menu/BrushSlider 0.2", "mouse 960 540", "mouse down 0", "mouse up 0",
            "click PictureComposer/Menu/PictureButtons/0/MainButton");
        // Pixel (4,3) becomes opaque white while (0,3) stays transparent, so the brush covers only
        // part of the mask.
        Color32 painted = MaskPixel(4, 3);
        Color32 untouched = MaskPixel(0, 3);
        // In erase mode, the same click sets (4,3) back to alpha 0, and this edit survives Close.
        Do("click PictureComposer/Menu/PictureButtons/4/MainButton", "toggle PictureComposer/Menu/EraseToggle on", "mouse 960 540", "mouse down 0", "mouse up 0", "call PictureComposer Close");

        Assert.Equal(new Color32(255, 255, 255, 255), painted);
        Assert.Equal(0, untouched.a);
        Assert.Equal(0, MaskPixel(4, 3).a);
    }

    [Fact]
    public void TheCompositionsComeBackWithTheProjectAndGoWithIt()
    {
        AddPhoto();
        // A purely vertical drag, which shows up after reopening as a PictureHead y of 0.15.
        Drag(0, 108);
        Do("call PictureComposer Close");
        Saved();
        Restart();
        Do("click Intro/IntroUI/ProjectParent/Project(Clone)/ProjectButton", "click Intro/IntroUI/SelectButton");
        string thumbs = Do("click MenuSwitcher/MenuUI/MenuButtons/1", "click MyHomeInspector/Content/7/ValueButton", "screen " + Thumbs + "UserContent");
        // The user thumbnail is selected and then opened with Select, so the camera position comes
        // from the composition loaded from the file.
        Do("click " + Thumbs + "UserContent/UserPicture(Clone)/MainButton", "call PictureComposer Select");
        Vector3 opened = Head.localPosition;
        // Deleting the current project has to clear the shown photo texture and leave no .wko2
        // file in DataFolder.
        Do("call PictureComposer Close", "call ProjectController Delete");

        Assert.Contains(Thumbs + "UserContent/UserPicture(Clone)/Title \"Patio 1\"", thumbs);
        Assert.Contains(Thumbs + "UserContent/UserPicture(Clone)/Icon [picture 8x6]", thumbs);
        Assert.Equal(0.15f, opened.y, 3);
        Assert.Null(Scene.Find("PictureComposer/PhotoView/Fitter/Photo").GetComponent<UnityEngine.UI.RawImage>().texture);
        Assert.Empty(Directory.GetFiles(DataFolder, "*.wko2"));
    }

    [Fact]
    public void DeleteRemovesTheSelectedComposition()
    {
        AddPhoto();
        // A second, 4x4 photo is added through the same row and AddNew. The final click reopens
        // the composer so its thumbnails can be clicked.
        Do("call PictureComposer Close", "file " + Photo(4, 4), "click MyHomeInspector/Content/7/ValueButton", "call PictureComposer AddNew", "click MyHomeInspector/Content/7/ValueButton");
        // The thumbnail clicked here is the 8x6 one, so after Delete only the 4x4 composition is
        // left.
        string thumbs = Do("click " + Thumbs + "UserContent/UserPicture(Clone)/MainButton", "call PictureComposer Delete", "screen " + Thumbs + "UserContent");

        Assert.Single(Comps);
        Assert.Contains("UserPicture(Clone)/Icon [picture 4x4]", thumbs);
        Assert.DoesNotContain("8x6", thumbs);
    }

    // Move in depth, tilt, rotate: each changes its own coordinates (moving up and side is the drag above)
    [Theory]
    [InlineData(1, "(0, 0, -1.4) (0, 0, 0)")]
    [InlineData(2, "(0, 0, 0) (0.8, 0, 0.6)")]
    [InlineData(3, "(0, 0, 0) (0, -0.4, 0)")]
    public void EachToolMovesThePictureCameraItsOwnWay(int tool, string moved)
    {
        AddPhoto();
        Do("click PictureComposer/Menu/PictureButtons/" + tool + "/MainButton");
        Drag(192, 108);

        PictureThis picture = Scene.Find("PictureHead").GetComponent<PictureThis>();
        // With the same drag, tool 1 changes only the z of montagePosition, tool 2 only the x and
        // z of angleCorrection, and tool 3 only its y.
        Assert.Equal(moved, picture.montagePosition.ToString("0.###") + " " + picture.angleCorrection.ToString("0.###"));
    }

    [Fact]
    public void AMaskIsKeptOnlyWhenPaintedAndOnlyInItsOwnProject()
    {
        AddPhoto();
        byte[] empty = Comps[0].mask;
        Do("click PictureComposer/Menu/PictureButtons/4/MainButton", "click PictureComposer/Menu/PictureButtons/0/MainButton");
        // Assert.Same compares references, so entering and leaving mask mode without painting must
        // keep the very same mask array.
        Assert.Same(empty, Comps[0].mask);

        Do("click PictureComposer/Menu/PictureButtons/4/MainButton", "slide PictureComposer/Menu/BrushSlider 0.2", "mouse 960 540", "mouse down 0", "mouse up 0",
            "type ProjectController/NameInput Garden",
            "call ProjectController SaveActualProject false", "call PictureComposer Close");
        // After painting, saving under another name and closing, Comps[0] still holds the original
        // array, so the painted mask does not end up in this composition.
        Assert.Same(empty, Comps[0].mask);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NoPhotoIsAddedWhenTheDialogIsCancelledOrTheFileIsNoImage(bool notAnImage)
    {
        NewAwning(0);
        string file = Path.Combine(DataFolder, "notes.png");
        File.WriteAllText(file, "no image");
        // The frames command lets a frame pass with no file given. The text file named .png gets
        // through the dialog but cannot be decoded as an image.
        string output = Do("click MenuSwitcher/MenuUI/MenuButtons/1", "click MyHomeInspector/Content/7/ValueButton", notAnImage ? "file " + file : "frames 1", "call PictureComposer AddNew");

        // In both cases no composition is created, the composer UI stays open, and only the
        // undecodable file writes its error to the output.
        Assert.Null(Comps);
        Assert.True(Scene.Find("PictureComposer/PictureUI").activeSelf);
        Assert.Equal(notAnImage, output.Contains("Failed to decode texture"));
    }
}
