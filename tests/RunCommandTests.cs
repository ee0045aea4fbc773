/*
 * Checks that Execute blocks until its shell command ends and that ExecuteMultiple runs all its
 * lines in a single shell.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace DarkEngineObjectConverterInterface
{
    public class RunCommandTests
    {
        [Fact]
        public void ExecuteWaitsForTheCommand()
        {
            string file = FindTexturesTests.NewFolder() + "done.txt";
            // The write comes after a one-second sleep, so reading right away passes only if
            // Execute waited.
            RunCommand.Execute("sleep 1; echo done > " + file);
            Assert.Equal("done\n", File.ReadAllText(file));
        }

        [Fact]
        public void ExecuteMultipleRunsItsLinesInOneShell()
        {
            string folder = FindTexturesTests.NewFolder();
            // Much error output must not block the shell.
            Task run = Task.Run(() => RunCommand.ExecuteMultiple(new List<string> { "cd " + folder, "value=kept",
                "head -c 200000 /dev/zero >&2", "echo $value > out.txt" }));
            Assert.True(run.Wait(30000));
            // "kept" and the file's place both depend on the earlier lines' variable and cd, so
            // they must share one shell.
            Assert.Equal("kept\n", File.ReadAllText(folder + "out.txt"));
        }
    }
}
