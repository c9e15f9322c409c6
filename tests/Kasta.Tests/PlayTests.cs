/*
 * Launches the built game as its own process and plays it end to end. xdotool finds and focuses
 * the window and presses Enter, and ImageMagick's import samples single screen pixels. WaitFor
 * polls a pixel until it shows an expected colour, so the test follows splash, run and splash
 * again, twice.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Kasta.Tests
{
    /// <summary>
    /// Plays the built game in its own window: xdotool presses the keys, ImageMagick reads the
    /// screen.
    /// </summary>
    public class PlayTests
    {
        /// <summary>
        /// Colours in the r,g,b form that ImageMagick's txt output writes inside srgb(...); they
        /// are compared as strings, so the format must match exactly.
        /// </summary>
        const string Splash = "200,60,60", Layer0 = "30,30,90", Runner = "240,200,40";

        [Fact]
        public void EnterStartsRunDeathReturnsToTitleAndEnterStartsAgain()
        {
            using (Process game = Process.Start(Path.Combine(AppContext.BaseDirectory, "Kasta")))
            {
                try
                {
                    // Waits for a visible window of this process named Kasta and raises and
                    // focuses it so the keys reach it. It then prints the window geometry as shell
                    // lines.
                    string geometry = Tool("xdotool", "search --sync --onlyvisible --all --pid " + game.Id + " --name Kasta windowraise windowfocus --sync getwindowgeometry --shell");
                    Assert.Contains("WIDTH=1280", geometry);
                    Assert.Contains("HEIGHT=720", geometry);
                    WaitFor(640, 100, Splash);
                    // The second round shows that Enter starts a run again once the splash colour
                    // is back.
                    for (int run = 0; run < 2; run++)
                    {
                        Tool("xdotool", "keydown Return sleep 0.2 keyup Return");
                        WaitFor(640, 100, Layer0);
                        WaitFor(200, 520, Runner);
                        WaitFor(640, 100, Splash);
                    }
                }
                finally
                {
                    game.Kill();
                }
            }
        }

        static void WaitFor(int x, int y, string colour)
        {
            string seen = "";
            // Polls up to 100 times with 50 ms pauses; seen stays empty when the output has no
            // srgb(...) part.
            for (int i = 0; i < 100 && seen != colour; i++)
            {
                string pixel = Tool("import", "-window root -crop 1x1+" + x + "+" + y + " txt:-");
                seen = Regex.Match(pixel, @"srgb\((.*)\)").Groups[1].Value;
                if (seen != colour) Thread.Sleep(50);
            }
            Assert.Equal(colour, seen);
        }

        static string Tool(string name, string arguments)
        {
            using (Process tool = Process.Start(new ProcessStartInfo(name, arguments) { RedirectStandardOutput = true }))
            {
                // Reading all output before WaitForExit keeps a full pipe from stalling the tool.
                string output = tool.StandardOutput.ReadToEnd();
                tool.WaitForExit();
                return output;
            }
        }
    }
}
