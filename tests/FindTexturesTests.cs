/*
 * Builds scratch folders, loose files and zip CRFs whose contents name their own location, then
 * checks the texture-name searches and the order of sources and extensions FindBestTextures
 * follows. NewFolder, MakeCrf and WriteFile are shared with the other test classes.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace DarkEngineObjectConverterInterface
{
    public class FindTexturesTests
    {
        /// <summary>
        /// Makes a new absolute folder; the path returned ends with a separator.
        /// </summary>
        internal static string NewFolder()
        {
            // The "N" GUID format gives 32 hex digits, so each call gets its own folder; the
            // trailing separator lets callers append names directly.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes a zip with one entry per name, whose content is its name.
        /// </summary>
        internal static string MakeCrf(string path, params string[] entries)
        {
            // The archive disposes its stream and writes the zip directory only when the using
            // block ends, so the file is complete just after it; entry names keep their case, such
            // as "txt16/D.PCX".
            using (ZipArchive archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                foreach (string entry in entries)
                {
                    using (StreamWriter writer = new StreamWriter(archive.CreateEntry(entry).Open()))
                    {
                        writer.Write(entry);
                    }
                }
            }
            return path;
        }

        internal static void WriteFile(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The content is the path itself, so a copied file shows which folder it came from, as
            // the entries of MakeCrf do.
            File.WriteAllText(path, path);
        }

        private static string[] Values(MatchCollection matches)
        {
            return matches.Cast<Match>().Select(m => m.Value).ToArray();
        }

        [Fact]
        public void FromEFileFindsQuotedImageNamesOnly()
        {
            // The expected matches keep their quotes; "note.txt" has another extension and
            // bare.pcx has no quotes, so neither matches.
            string text = "\"wood-1.pcx\" x \"a.GIF\" \"b.tga\" \"c.Png\" \"d.dds\" \"note.txt\" bare.pcx";
            Assert.Equal(new[] { "\"wood-1.pcx\"", "\"a.GIF\"", "\"b.tga\"", "\"c.Png\"", "\"d.dds\"" },
                Values(FindTextures.FromEFile(text)));
        }

        [Fact]
        public void FromBinFileQuotesNamesInBinaryData()
        {
            string file = NewFolder() + "chair.bin";
            byte[] name1 = Encoding.ASCII.GetBytes("wood-1.pcx");
            byte[] name2 = Encoding.ASCII.GetBytes("Stone.PNG");
            // A long run of word characters with no extension after it must not stall the search.
            byte[] noName = Encoding.ASCII.GetBytes(new string('x', 40) + ".");
            // Bytes 0x80, 0xff and 0xc3 are not valid UTF-8 alone, so ReadAllText turns them into
            // replacement characters; the names beside them must still come back whole and quoted.
            File.WriteAllBytes(file, new byte[] { 0, 0, 0x80 }.Concat(name1).Concat(new byte[] { 0, 0xff, 0xc3 })
                .Concat(name2).Concat(new byte[] { 0 }).Concat(noName).Concat(new byte[] { 0, 0 }).ToArray());
            Task<MatchCollection> search = Task.Run(() => FindTextures.FromBinFile(File.ReadAllText(file)));
            Assert.True(search.Wait(10000));
            Assert.Equal(new[] { "\"wood-1.pcx\"", "\"Stone.PNG\"" }, Values(search.Result));
        }

        [Fact]
        public void FindBestTexturesTakesTheBestCopy()
        {
            string root = NewFolder();
            string temp = NewFolder();
            string obj = root + "obj";
            WriteFile(obj + "/txt16/a.pcx");
            WriteFile(obj + "/txt/a.pcx");
            WriteFile(obj + "/txt/b.pcx");
            WriteFile(obj + "/txt16/g.pcx");
            string ep = MakeCrf(root + "ep.crf", "Obj/txt/b.pcx", "Obj/txt/c.pcx", "Obj/txt16/c.pcx", "Mesh/txt16/h.pcx");
            string crf118 = MakeCrf(root + "118.crf", "txt/c.pcx", "txt16/D.PCX", "txt/h.pcx");
            string crf107 = MakeCrf(root + "107.crf", "txt/d.pcx", "txt/e.pcx", "txt/g.png");
            MatchCollection textures = FindTextures.FromEFile("\"a.pcx\" \"b.pcx\" \"c.pcx\" \"d.pcx\" \"e.pcx\" \"f.pcx\" \"g.pcx\" \"h.pcx\"");
            string[] extensions = { ".png", ".pcx" };

            var found = new FindTextures().FindBestTextures(temp, obj, ep, crf118, crf107, TypeOfObject.Obj, extensions, textures, false, false);

            // Results follow the object's texture order, and f, found nowhere, is dropped. The
            // loose folder beats the CRFs (b), txt16 beats txt (a, c), the EP CRF beats 118 (c),
            // and 118 beats 107 (d, matched ignoring case). The first extension beats every
            // source: g.png in 107 wins over the loose txt16/g.pcx.
            Assert.Equal(new[] { "a.pcx", "b.pcx", "c.pcx", "d.pcx", "e.pcx", "g.png", "h.pcx" }.Select(t => temp + t), found);
            Assert.Equal(obj + "/txt16/a.pcx", File.ReadAllText(temp + "a.pcx"));
            Assert.Equal(obj + "/txt/b.pcx", File.ReadAllText(temp + "b.pcx"));
            Assert.Equal("Obj/txt16/c.pcx", File.ReadAllText(temp + "c.pcx"));
            Assert.Equal("txt16/D.PCX", File.ReadAllText(temp + "d.pcx"));
            Assert.Equal("txt/e.pcx", File.ReadAllText(temp + "e.pcx"));
            Assert.Equal("txt/g.png", File.ReadAllText(temp + "g.png"));
            Assert.Equal("txt/h.pcx", File.ReadAllText(temp + "h.pcx"));

            // Mesh mode reads the EP's Mesh root, so h now comes from it, while c falls back to
            // 118 because the EP's c sits under Obj.
            new FindTextures().FindBestTextures(temp, obj, ep, crf118, crf107, TypeOfObject.Mesh, extensions, textures, false, false);
            Assert.Equal("Mesh/txt16/h.pcx", File.ReadAllText(temp + "h.pcx"));
            Assert.Equal("txt/c.pcx", File.ReadAllText(temp + "c.pcx"));

            // Both flags are true and the EP and 118 paths name files never created; c and h
            // disappear and d comes from 107.
            found = new FindTextures().FindBestTextures(temp, obj, root + "none.crf", root + "none.crf", crf107, TypeOfObject.Obj, extensions, textures, true, true);
            Assert.Equal(new[] { "a.pcx", "b.pcx", "d.pcx", "e.pcx", "g.png" }.Select(t => temp + t), found);
            Assert.Equal("txt/d.pcx", File.ReadAllText(temp + "d.pcx"));
        }
    }
}
