/*
 * Runs the built program's entry point in-process, with the console captured, and checks both the
 * printed paths and the effect of a trailing shell command.
 */
using System;
using System.IO;
using Xunit;

namespace DarkEngineObjectConverterInterface
{
    public class ProgramTests
    {
        [Fact]
        public void MainGathersTexturesThenRunsCommands()
        {
            string root = FindTexturesTests.NewFolder();
            string temp = FindTexturesTests.NewFolder();
            File.WriteAllText(root + "chair.E", "\"wood.pcx\" \"cloth.pcx\"");
            FindTexturesTests.WriteFile(root + "obj/txt/wood.png");
            string crf107 = FindTexturesTests.MakeCrf(root + "107.crf", "txt/cloth.pcx");
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                // Lowercase "obj" tests the case-insensitive parse; with .png first, the loose
                // wood.png wins over the wood.pcx named in the file.
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(FindTextures).Assembly.Location, new[] { root + "chair.E", temp, root + "obj",
                    root + "none.crf", root + "none.crf", crf107, "obj", ".png,.pcx", "true", "true", "ls " + temp + " > " + root + "list.txt" });
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal(temp + "wood.png" + Environment.NewLine + temp + "cloth.pcx" + Environment.NewLine, output.ToString());
            // ls lists sorted names, so the command saw both copies already in temp.
            Assert.Equal("cloth.pcx\nwood.png\n", File.ReadAllText(root + "list.txt"));
        }
    }
}
