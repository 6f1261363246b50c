/*
 * Runs the program as its own mono process, with HOME and XDG_DATA_HOME pointed at a new temporary
 * folder. The test drives the window with xdotool clicks and keys, then closes it through
 * App.CloseWindow. It checks that the process ends with exit code 0 and reads the user.config
 * written under that folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using WindowsFormsApplication1;
using Xunit;

/// <summary>The program run as its own process, closed from its window.</summary>
public class CloseTests
{
    [Fact]
    public void ClosingSavesTheChosenTimeZoneAndEndsTheProcess()
    {
        // A new home folder for each run means the user.config found at the end can only come from
        // this run.
        string home = Path.Combine(Path.GetTempPath(), "close-" + Guid.NewGuid());
        var start = new ProcessStartInfo("mono", "\"" + typeof(Main).Assembly.Location + "\"") { UseShellExecute = false };
        start.EnvironmentVariables["HOME"] = home;
        start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, "data");
        Process program = Process.Start(start);
        try
        {
            string window = "";
            // xdotool prints one window id per line and nothing until the window is shown, so the
            // search is retried for up to 30 s.
            App.Until(() => (window = App.Run("xdotool", "search --onlyvisible --name \"Wireless Manager\"").Trim()) != "", 30000);
            window = window.Split('\n').Last();
            // The fixed pauses give the window time to handle each input before the next one
            // arrives.
            Thread.Sleep(2000);
            App.Run("xdotool", "mousemove --window " + window + " 125 68 click 1");
            Thread.Sleep(500);
            App.Run("xdotool", "mousemove --window " + window + " 440 140 click 1");
            Thread.Sleep(500);
            App.Run("xdotool", "key Down");
            Thread.Sleep(300);
            App.Run("xdotool", "key Return");
            Thread.Sleep(500);
            // The window gets a WM_DELETE_WINDOW message and is not killed, so the program goes
            // through its own closing path.
            App.CloseWindow(window);
            Assert.True(program.WaitForExit(10000));
            Assert.Equal(0, program.ExitCode);
        }
        finally
        {
            // A program left running would hold the runner's output open.
            if (!program.HasExited) program.Kill();
        }
        // Single() throws if the run left no user.config, or more than one, anywhere under the
        // home folder.
        string config = File.ReadAllText(Directory.GetFiles(home, "user.config", SearchOption.AllDirectories).Single());
        Assert.Contains("<value>+0h30</value>", config);
    }
}
