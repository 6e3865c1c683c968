/*
 * Covers the app shell and its saved projects: .wko2 files in DataFolder are listed on the intro
 * screen, created, saved, opened and deleted, and edits can be undone. Saved builds a project
 * through the UI, then rewrites the date inside its file, so that sorting and the info line have
 * known values. SavedFiles returns bare file names for comparison. Other tests switch the quality
 * level, the platform and the UI culture, or drive the loading spinner and the camera, and read
 * the result from the singleton controllers.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The saved projects and the app shell: the list, new, save, open, delete, undo, quality, language, camera.
public class ProjectTests : SceneTest
{
    /// <summary>
    /// The first list entry is Project(Clone); later ones are addressed as Project(Clone)[n] in
    /// list order.
    /// </summary>
    const string List = "Intro/IntroUI/ProjectParent/";

    // Saved as a new project of that name, dated, and back at the intro.
    void Saved(int index, string name, string date)
    {
        NewAwning(index);
        Do("type ProjectController/NameInput " + name, "call ProjectController SaveProjectAndRestart");
        // File names are generated, so the new file is found by the name field in its JSON. Single
        // throws if no file or more than one file matches, so names must be unique within a test.
        string file = Directory.GetFiles(DataFolder, "*.wko2").Single(path => File.ReadAllText(path).Contains("\"name\":\"" + name + "\""));
        // The pattern stops at the value's closing quote, so only the date value is replaced and
        // the rest of the file is left as it is.
        File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "\"date\":\"[^\"]*\"", "\"date\":\"" + date + "\""));
    }

    string[] SavedFiles()
    {
        // Returns names only, so arrays can be compared without the folder path.
        return Directory.GetFiles(DataFolder, "*.wko2").Select(Path.GetFileName).ToArray();
    }

    [Fact]
    public void StartLoadsTheSavedProjectsAutosaveFirstThenByName()
    {
        Saved(1, "Terrace", "2026-03-01_0900");
        Saved(0, "Balcony", "2026-01-02_1000");
        Saved(2, "AUTOSAVE", "2025-01-01_0800");
        // The AUTOSAVE project is renamed to autosave.wko2, and the list then puts it first with
        // its own icon.
        File.Move(Directory.GetFiles(DataFolder).Single(path => File.ReadAllText(path).Contains("AUTOSAVE")), Path.Combine(DataFolder, "autosave.wko2"));
        // This file does not hold JSON. Loading it logs Unexpected character and it is left out of
        // the list, which leaves 3 entries.
        File.WriteAllText(Path.Combine(DataFolder, "notes.wko2"), "no project");

        string start = Restart();
        string screen = Do("screen Intro");
        // Entry [2] is Terrace: the autosave comes first, then the others by name, whatever their
        // save order or dates.
        string selected = Do("click " + List + "Project(Clone)[2]/ProjectButton", "screen Intro");

        Assert.Contains("Unexpected character", start);
        Assert.Matches("ProjectInfo \"Terrace .*\nIntro/IntroUI/SelectButton \\[button\\]", selected);
        Assert.Equal(3, Scene.Find("Intro/IntroUI/ProjectParent").transform.childCount);
        Assert.Contains(List + "Project(Clone)/Title \"AUTOSAVE\"\n" + List + "Project(Clone)/Icon [image AutoSaveIcon]", screen);
        Assert.Contains(List + "Project(Clone)[1]/Title \"Balcony\"\n" + List + "Project(Clone)[1]/Icon [image DefaultIcon]", screen);
        Assert.Contains(List + "Project(Clone)[2]/Title \"Terrace\"", screen);
        Assert.DoesNotContain("LoadingScreen", Do("screen"));
    }

    [Fact]
    public void SortByDateShowsTheNewestFirstAfterTheAutosave()
    {
        Saved(0, "Balcony", "2026-01-02_1000");
        Saved(1, "Terrace", "2026-03-01_0900");
        Saved(2, "Carport", "2025-05-05_0500");
        Restart();

        string byDate = Do("call ProjectController SortDate", "screen Intro");

        // The expected order is newest date first (Terrace, Balcony, Carport), with three output
        // lines of each entry between the titles.
        Assert.Matches("Terrace.*\n.*\n.*\n.*Balcony.*\n.*\n.*\n.*Carport", byDate);
    }

    [Fact]
    public void SelectingAProjectShowsItsInfoAndEnablesStart()
    {
        Saved(1, "Balcony", "2026-01-02_1005");
        Saved(0, "Terrace", "2026-03-01_0900");
        Restart();

        // The second click moves the selection, so only entry [1] shows Selection, and the start
        // button is enabled.
        string screen = Do("click " + List + "Project(Clone)/ProjectButton", "click " + List + "Project(Clone)[1]/ProjectButton", "screen Intro");

        // The info line joins the name, product, date and time with bars. The date is shown day
        // first, with the time as hours and minutes.
        Assert.Contains("Intro/IntroUI/ProjectInfo \"Terrace | Opal Design II / LED | 01-03-2026 | 09:00\"", screen);
        Assert.Contains("Intro/IntroUI/SelectButton [button]", screen);
        Assert.Contains(List + "Project(Clone)[1]/Selection", screen);
        Assert.DoesNotContain(List + "Project(Clone)/Selection", screen);
    }

    [Fact]
    public void ANewProjectStartsItsConfigurationMenusCameraAndQuality()
    {
        // The text returned by NewAwning is joined with a full screen, so both can be searched
        // with one string.
        string screen = NewAwning(1) + Do("screen");
        bool awningMenu = Scene.Find("AwningInspector").activeSelf;
        string house = Do("click MenuSwitcher/MenuUI/MenuButtons/1", "screen MenuSwitcher");

        Assert.DoesNotContain("Intro/IntroUI", screen);
        Assert.Contains("ProjectController/ProjectName \"New project\"", screen);
        // The menu button of the menu being shown is the one disabled, and switching to button 1
        // swaps which button is disabled.
        Assert.Contains("MenuSwitcher/MenuUI/MenuButtons/0 [button, disabled]\nMenuSwitcher/MenuUI/MenuButtons/1 [button]\n", screen);
        Assert.DoesNotContain("MenuButtons/2", screen);
        Assert.Contains("QualityManager/QualityToggles/2 [image On]", screen);
        Assert.True(awningMenu);
        Assert.Contains("MenuButtons/0 [button]\nMenuSwitcher/MenuUI/MenuButtons/1 [button, disabled]", house);
        Assert.True(Scene.Find("MyHomeInspector").activeSelf);
        Assert.False(Scene.Find("AwningInspector").activeSelf);
        FreeCamera camera = Scene.Find("Head").GetComponent<FreeCamera>();
        Assert.Equal("(0.6, 1.5, 0)", camera.pivotPoint.ToString("0.###"));
        // The starting camera distance from the pivot lies within MinMaxDistance.
        Assert.InRange((Scene.Find("Head").transform.position - camera.pivotPoint).magnitude, camera.MinMaxDistance.x, camera.MinMaxDistance.y);
    }

    [Fact]
    public void SavingWritesTheProjectOnceAndTheAutosaveEveryTwoMinutes()
    {
        NewAwning(1);

        Do("type ProjectController/NameInput Garden", "call ProjectController SaveActualProject false");
        string[] first = SavedFiles();
        Do("call ProjectController SaveActualProject false");
        string text = File.ReadAllText(Path.Combine(DataFolder, first[0]));
        Do("wait 119");
        string[] beforeAutosave = SavedFiles();
        // One more second reaches the two-minute autosave, which writes autosave.wko2 with the
        // name AUTOSAVE. Saving again after the height change overwrites the same project file
        // instead of adding one.
        Do("wait 1", "call AwningsController Height 2100", "call ProjectController SaveActualProject false");

        Assert.Single(first);
        // The file is named by a 36-character lowercase id, and the second save must not create
        // another file.
        Assert.Matches("^[0-9a-f-]{36}\\.wko2$", first[0]);
        Assert.Equal(first, SavedFiles().Where(file => file != "autosave.wko2"));
        Assert.Contains("\"name\":\"Garden\"", text);
        Assert.Contains("\"awning\":{\"name\":\"Kubata / LED\"", text);
        // An awning project writes no terrazza section.
        Assert.DoesNotContain("\"terrazza\"", text);
        Assert.Equal(first, beforeAutosave);
        Assert.Contains("\"name\":\"AUTOSAVE\"", File.ReadAllText(Path.Combine(DataFolder, "autosave.wko2")));
        Assert.Matches("\"name\":\"Garden\".*\"height\":{[^}]*\"z\":2100", File.ReadAllText(Path.Combine(DataFolder, first[0])));
    }

    [Fact]
    public void SaveAndRestartGoesBackToTheIntroWithTheListLoadedAgain()
    {
        NewAwning(1);

        string screen = Do("type ProjectController/NameInput Garden", "call ProjectController SaveProjectAndRestart", "screen");

        // After SaveProjectAndRestart, no project is loaded, the model is gone, and the list has
        // been read from disk again.
        Assert.Null(ProjectController.Instance.actualProject);
        Assert.Null(Scene.Find("AwningsController/Kubata(Clone)"));
        Assert.DoesNotContain("MenuSwitcher", screen);
        Assert.Contains(List + "Project(Clone)/Title \"Garden\"", screen);
    }

    [Fact]
    public void OpeningASavedProjectBringsBackItsProductAndName()
    {
        NewAwning(2);
        Do("call AwningsController Height 2100", "type ProjectController/NameInput Patio", "call ProjectController SaveProjectAndRestart");
        // An extra Restart makes sure the reopened project comes only from the file.
        Restart();

        string screen = Do("click " + List + "Project(Clone)/ProjectButton", "click Intro/IntroUI/SelectButton", "screen");

        Assert.NotNull(Scene.Find("AwningsController/CassitaII(Clone)"));
        Assert.Equal(2100, ProjectController.Instance.actualProject.awning.height.z);
        Assert.Contains("ProjectController/ProjectName \"Patio\"", screen);
        Assert.Contains("ProjectController/NameInput [input \"Patio\"]", screen);
    }

    [Fact]
    public void DeleteRemovesTheSelectedProjectAndDeleteAllEveryFile()
    {
        Saved(0, "Balcony", "2026-01-02_1000");
        Saved(1, "Terrace", "2026-03-01_0900");
        Restart();

        string screen = Do("click " + List + "Project(Clone)/ProjectButton", "call ProjectController Delete", "screen Intro");
        string[] left = SavedFiles();
        string kept = File.ReadAllText(Path.Combine(DataFolder, left[0]));
        Do("call ProjectController DeleteAll");

        Assert.Single(left);
        Assert.Contains("Terrace", kept);
        Assert.DoesNotContain("Balcony", screen);
        Assert.Contains("Intro/IntroUI/SelectButton [button, disabled]", screen);
        Assert.Empty(Directory.GetFiles(DataFolder));
        Assert.Equal(0, Scene.Find("Intro/IntroUI/ProjectParent").transform.childCount);
    }

    [Fact]
    public void UndoTakesBackTheLastTwentyChanges()
    {
        NewAwning(1);
        for (int height = 2001; height <= 2021; height++)
        {
            Do("call AwningsController Height " + height);
        }

        Do("call ProjectController Undo");
        int afterOne = ProjectController.Instance.actualProject.awning.height.z;
        for (int i = 0; i < 20; i++)
        {
            Do("call ProjectController Undo");
        }

        // Heights 2001 to 2021 are 21 changes. One undo gives 2020, and twenty more stop at 2001,
        // so only the last 20 changes can be taken back, and the project is then no longer dirty.
        Assert.Equal(2020, afterOne);
        Assert.Equal(2001, ProjectController.Instance.actualProject.awning.height.z);
        Assert.False(ProjectController.Instance.isDirty);
    }

    [Fact]
    public void QualityLevelsSwitchTheEffectsAndTheSavedLevelComesBack()
    {
        NewAwning(1);
        QualityManager quality = QualityManager.Instance;

        Do("call QualityManager Set 1");
        bool[] low = { quality.Probe.enabled, quality.isVignette, quality.isAO, quality.isCC, quality.isBloom };
        string screen = Do("call QualityManager Max", "screen QualityManager");
        bool[] max = { quality.Probe.enabled, quality.isVignette, quality.isAO, quality.isCC, quality.isBloom };
        // Level 1 is set again before DeleteAll and the restart, to show that the chosen level
        // survives both and is applied to the new project.
        Do("call QualityManager Set 1", "call ProjectController DeleteAll");
        Restart();
        NewAwning(1);

        // Level 1 keeps only the probe on, while Max turns on all five effects and lights toggle
        // 3.
        Assert.Equal(new[] { true, false, false, false, false }, low);
        Assert.Equal(new[] { true, true, true, true, true }, max);
        Assert.Contains("QualityToggles/3 [image On]", screen);
        Assert.Contains("QualityToggles/1 [image Off]", screen);
        Assert.Equal(1, QualityManager.Instance.level);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, 0)]
    [InlineData(RuntimePlatform.IPhonePlayer, 1)]
    [InlineData(RuntimePlatform.WindowsPlayer, 2)]
    public void WithoutASavedLevelTheQualityIsThePlatformsDefault(RuntimePlatform platform, int level)
    {
        Application.platform = platform;
        try
        {
            Restart();
            NewAwning(1);
        }
        finally
        {
            // Reset in finally, so later tests run as LinuxPlayer even if the restart throws.
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        // With no stored level, Android starts at 0, iPhone at 1 and Windows at 2.
        Assert.Equal(level, QualityManager.Instance.level);
    }

    [Fact]
    public void TextsAndTypedNumbersFollowTheSystemsLanguage()
    {
        string english = Do("screen ProjectController");
        Saved(1, "Terrasse", "2026-01-02_1000");
        CultureInfo system = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        try
        {
            Restart();
        }
        finally
        {
            // The culture is restored right after Restart, so the German values checked below must
            // come from what the app read during that restart.
            CultureInfo.CurrentUICulture = system;
        }

        string german = Do("click " + List + "Project(Clone)/ProjectButton", "screen Intro");
        // 2100,0 uses the German decimal comma and has to be read as 2100.
        Do("click Intro/IntroUI/SelectButton", "call AwningsController Height 2100,0");

        Assert.Contains("ProjectController/ProjectName \"New project\"", english);
        Assert.Equal(1, LanguageController.Instance.actualLng);
        Assert.Contains("\"Terrasse | Kubata / LED | 02.01.2026 | 10:00\"", german);
        Assert.Contains("Intro/IntroUI/AppVersion \"Version 2.0 | © 2023 Fenvero\"", german);
        Assert.Equal(2100, ProjectController.Instance.actualProject.awning.height.z);
    }

    [Fact]
    public void TheLoadingScreenSpinsWhileATaskRuns()
    {
        string running = Do("call ProjectController AddTask", "frames 10", "screen ProjectController/LoadingScreen");
        string later = Do("frames 10", "screen ProjectController/LoadingScreen");
        string done = Do("call ProjectController RemoveTask", "screen");

        // The pattern allows exactly one line, the spinner, with a fill between 0 and 1.
        Assert.Matches("^ProjectController/LoadingScreen/Spinner \\[image none, filled 0\\.[0-9]+\\]\n$", running);
        // The fill changes between the two 10-frame waits, so the spinner is moving.
        Assert.NotEqual(running, later);
        Assert.DoesNotContain("LoadingScreen", done);
    }

    [Fact]
    public void TheMouseOrbitsAndZoomsTheCameraAroundThePivot()
    {
        NewAwning(1);
        Transform head = Scene.Find("Head").transform;
        FreeCamera camera = head.GetComponent<FreeCamera>();
        float distance = (head.position - camera.pivotPoint).magnitude;
        Vector3 before = head.position;

        Do("mouse 100 100", "mouse down 0", "mouse 200 100", "mouse up 0");
        Vector3 orbited = head.position;
        Do("mouse down 1", "mouse 200 400", "mouse up 1");

        // A left drag orbits: the position changes while the distance to the pivot stays the same.
        Assert.NotEqual(before, orbited);
        Assert.Equal(distance, (orbited - camera.pivotPoint).magnitude, 3);
        // A right drag of 300 pixels downward ends at the lower bound of MinMaxDistance.
        Assert.Equal(camera.MinMaxDistance.x, (head.position - camera.pivotPoint).magnitude, 3);
    }
}
