using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HostTests : SceneTest
{
    [Fact]
    public void StartsWithoutErrorOnTheEmptyListOfSavedProjects()
    {
        string screen = Do("screen");

        Assert.DoesNotContain("Error", StartOutput);
        Assert.DoesNotContain("Exception", StartOutput);
        Assert.Contains("Intro/IntroUI/SelectButton [button, disabled]", screen);
        Assert.Equal(0, Scene.Find("Intro/IntroUI/ProjectParent").transform.childCount);
        Assert.DoesNotContain("PictureComposer", screen);
        Assert.DoesNotContain("LoadingScreen", screen);
    }

    [Fact]
    public void TypedTextAndPersistentCallsReachTheirScripts()
    {
        string screen = Do("type ProjectController/NameInput Garden", "call QualityManager Set 2", "screen");

        Assert.Contains("ProjectController/NameInput [input \"Garden\"]", screen);
        Assert.Contains("QualityManager/QualityToggles/2 [image On]", screen);
        Assert.Contains("QualityManager/QualityToggles/1 [image Off]", screen);
    }

    [Fact]
    public void ClockAndTransformsShowAsTheyAre()
    {
        float time = Time.time;

        string shown = Do("frames 3", "wait 2", "show Head");

        Assert.Equal(time + 2 + 3f / 60, Time.time, 2);
        Assert.Contains("Head/Eye active position (0, 0, 0) angles (0, 0, 0) scale (1, 1, 1)", shown);
    }

    [Fact]
    public void WrongCommandsPrintAnErrorAndTheHostGoesOn()
    {
        string output = Do("jump", "show Nowhere", "click PictureComposer/Menu/PictureButtons/0/MainButton", "call QualityManager Set high", "type ProjectController/NameInput Still");

        Assert.Contains("Error: unknown command jump", output);
        Assert.Contains("Error: no object Nowhere", output);
        Assert.Contains("MainButton cannot be used now", output);
        Assert.Contains("Error: \"high\" is no Int32", output);
        Assert.Equal("Still", Scene.Find("ProjectController/NameInput").GetComponent<InputField>().text);
    }
}

[Collection("Scene")]
public class StartTests
{
    [Fact]
    public void RunsTheCommandsOfStandardInputAndQuitsAtItsEnd()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        string folder = Path.Combine(Path.GetTempPath(), "fenvero-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("FENVERO_DATA", folder);
        Console.SetOut(output);
        Console.SetIn(new StringReader("type ProjectController/NameInput Patio\nscreen ProjectController\n"));
        try
        {
            Program.Main();
        }
        finally
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("FENVERO_DATA", null);
            Directory.Delete(folder, true);
        }

        Assert.Contains("ProjectController/NameInput [input \"Patio\"]", output.ToString());
        Assert.Null(ProjectController.Instance);
    }
}
