using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// A test through the host's scene, in a data folder of its own: the scene starts, and the test gives the
// commands a person gives.
[Collection("Scene")]
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// A new folder per test, so one test's saved projects never reach another's, and Saved can
    /// expect exactly one file.
    /// </summary>
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "fenvero-tests", Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        // Set before the host starts, so the scene starts on this test's folder.
        Environment.SetEnvironmentVariable("FENVERO_DATA", DataFolder);
        // Redirected before the start, so what the start prints is captured too.
        Console.SetOut(output);
        Host.Start();
    }

    // What the commands printed.
    protected string Do(params string[] commands)
    {
        // Emptied first, so the result holds only what these commands printed.
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Host.Run(command);
        }
        return output.ToString();
    }

    // A new project with the awning of that catalog index, configured.
    protected string NewAwning(int index)
    {
        return Do("call ProjectController CreateNew", "call AwningsController AwningsStart 0", "call AwningsController SelectProduct " + index);
    }

    // A new project with the pergola of that catalog index, configured.
    protected string NewPergola(int index)
    {
        return Do("call ProjectController CreateNew", "call AwningsController AwningsStart 1", "call TerrazzaController SelectProduct " + index);
    }

    // A click where the object is seen.
    protected void Click(string path)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(Scene.Find(path).transform.position);
        Do("mouse " + (int)point.x + " " + (int)point.y, "mouse down 0", "mouse up 0");
    }

    // The project saved under a name; the file's text.
    protected string Saved()
    {
        Do("type ProjectController/NameInput Patio", "call ProjectController SaveActualProject false");
        // Single throws unless exactly one project file is in the folder, so a test saves once.
        return File.ReadAllText(Directory.GetFiles(DataFolder, "*.wko2").Single());
    }

    // The program ends and starts again on the same data folder; what the start printed.
    protected string Restart()
    {
        Host.Quit();
        // Emptied between quit and start, so the result holds only the start's output.
        output.GetStringBuilder().Clear();
        Host.Start();
        return output.ToString();
    }

    public void Dispose()
    {
        // The host quits while its output is still captured and before its folder is removed.
        Host.Quit();
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("FENVERO_DATA", null);
        if (Directory.Exists(DataFolder))
        {
            Directory.Delete(DataFolder, true);
        }
    }
}
