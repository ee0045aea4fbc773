using System.Collections.Generic;
using System.IO;
using Xunit;

namespace DarkEngineObjectConverterInterface
{
    public class RunCommandTests
    {
        [Fact]
        public void ExecuteWaitsForTheCommand()
        {
            string file = FindTexturesTests.NewFolder() + "done.txt";
            RunCommand.Execute("sleep 1; echo done > " + file);
            Assert.Equal("done\n", File.ReadAllText(file));
        }

        [Fact]
        public void ExecuteMultipleRunsItsLinesInOneShell()
        {
            string folder = FindTexturesTests.NewFolder();
            RunCommand.ExecuteMultiple(new List<string> { "cd " + folder, "value=kept", "echo $value > out.txt" });
            Assert.Equal("kept\n", File.ReadAllText(folder + "out.txt"));
        }
    }
}
