/*
 * Runs the program's entry point with standard input replaced by two command lines and captures
 * everything it prints. The finally block restores output and deletes the data folder before the
 * assertions run, so a failing assertion leaves no folder behind. A null controller instance
 * afterwards shows the scene ended once the input ran out.
 */
using System;
using System.IO;
using Xunit;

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

        Assert.DoesNotContain("Error", output.ToString());
        Assert.DoesNotContain("Exception", output.ToString());
        Assert.Contains("ProjectController/NameInput [input \"Patio\"]", output.ToString());
        Assert.Null(ProjectController.Instance);
    }
}
