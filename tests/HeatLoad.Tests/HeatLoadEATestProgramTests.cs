/*
 * Runs the compiled HeatLoadEATest.exe under mono in the test output folder and checks its console
 * output. Each output line starts with an RMSE value, so the test asserts 600 lines, an RMSE that
 * never rises, a final value under half the first and below 200, and a last line ending in the
 * iteration count 30000.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Xunit;

namespace HeatLoad.Tests
{
    public class HeatLoadEATestProgramTests
    {
        [Fact]
        public void ProgramFitsThePowerModelWithFallingRmseUntilItsEvaluationsAreSpent()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            var start = new ProcessStartInfo("mono", "HeatLoadEATest.exe")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true, RedirectStandardError = true,
            };
            // MONO_IOMAP=all lets mono resolve file names regardless of case and path separators.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";

            string[] lines;
            using (var process = Process.Start(start))
            {
                // All of standard output is read before WaitForExit, so a full output pipe cannot
                // block the child process while the test waits.
                lines = process.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, process.StandardError.ReadToEnd());
            }

            // Only the text before the first space is parsed, using the current culture's number
            // format.
            var rmse = lines.Select(l => double.Parse(l.Split(' ')[0], CultureInfo.CurrentCulture)).ToArray();
            Assert.EndsWith(" iterace = 30000", lines.Last());
            Assert.Equal(600, lines.Length);
            // Pairing rmse.Skip(1) with rmse matches each value with the one before it; for 5, 4,
            // 4 the checks are 4 <= 5 and 4 <= 4.
            Assert.All(rmse.Skip(1).Zip(rmse, (next, previous) => next <= previous), Assert.True);
            Assert.True(rmse.Last() < rmse.First() / 2 && rmse.Last() < 200, string.Join(" ", rmse.First(), rmse.Last()));
        }
    }
}
