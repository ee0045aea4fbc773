/*
 * Reads an object file, pulls its texture names with the text search for .e files or the binary
 * search otherwise, and hands them with the folder, CRF paths and flags to FindBestTextures. It
 * then prints each returned path on its own line and passes any trailing arguments as shell lines
 * to RunCommand.ExecuteMultiple, so those commands start only after the textures have been
 * gathered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace DarkEngineObjectConverterInterface
{
    static class Program
    {
        /// <summary>
        /// Gathers the best copy of each texture an object uses into tempFolder and prints their paths,
        /// then runs any commands given after the tenth argument in one command shell.
        /// </summary>
        static void Main(string[] args)
        {
            // Indexes 0 to 9 are fixed parameters, so fewer than ten arguments just prints the
            // usage line.
            if (args.Length < 10)
            {
                Console.WriteLine("DarkEngineObjectConverterInterface.exe objectFile tempFolder objFolder epCrf objCrf118 objCrf107 Obj|Mesh extensions ignoreEP singleCRFs [command ...]");
                return;
            }
            string objectText = File.ReadAllText(args[0]);
            MatchCollection objectTextures;
            if (args[0].EndsWith(".e", StringComparison.OrdinalIgnoreCase))
            {
                objectTextures = FindTextures.FromEFile(objectText);
            }
            else
            {
                objectTextures = FindTextures.FromBinFile(objectText);
            }
            // Parsing ignores case, so "obj" gives Obj; a name not in the enum throws.
            TypeOfObject objOrMesh = (TypeOfObject)Enum.Parse(typeof(TypeOfObject), args[6], true);
            List<string> textures = new FindTextures().FindBestTextures(args[1], args[2], args[3], args[4], args[5],
                objOrMesh, args[7].Split(','), objectTextures, bool.Parse(args[8]), bool.Parse(args[9]));
            foreach (string texture in textures)
            {
                Console.WriteLine(texture);
            }
            if (args.Length > 10)
            {
                List<string> commands = new List<string>();
                for (int i = 10; i < args.Length; i++)
                {
                    commands.Add(args[i]);
                }
                RunCommand.ExecuteMultiple(commands);
            }
        }
    }
}
