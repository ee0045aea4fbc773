using System;
using System.IO.Compression;

namespace DarkEngineObjectConverterInterface
{
    class ZipFileTools
    {
        /// <summary>
        /// Looks for a texture in the txt16 or txt folder under the objOrMesh root folder of a CRF,
        /// as the Enhancement Pack CRF holds both kinds of object.
        /// </summary>
        /// <param name="texture">Texture file name, e.g. "wood.pcx".</param>
        /// <param name="crf">Path of the CRF zip file.</param>
        /// <param name="objOrMesh">Obj or Mesh, the root folder to look under.</param>
        /// <returns>True if the CRF holds the texture.</returns>
        public static bool FindTexture(string texture, string crf, TypeOfObject objOrMesh)
        {
            return SearchCrf(texture, crf, objOrMesh.ToString() + "/", null, false);
        }

        /// <summary>
        /// Looks for a texture in the txt16 or txt folder at the top of a CRF.
        /// </summary>
        public static bool FindTexture(string texture, string crf)
        {
            return SearchCrf(texture, crf, "", null, false);
        }

        /// <summary>
        /// Extracts a texture from the txt16 folder, else the txt folder, under the objOrMesh root
        /// folder of a CRF.
        /// </summary>
        /// <param name="texture">Texture file name, e.g. "wood.pcx".</param>
        /// <param name="crf">Path of the CRF zip file.</param>
        /// <param name="extractionDir">Folder to extract to, ending with a separator.</param>
        /// <param name="overwrite">If true, an existing file is overwritten.</param>
        /// <param name="objOrMesh">Obj or Mesh, the root folder to look under.</param>
        public static void ExtractTexture(string texture, string crf, string extractionDir, bool overwrite, TypeOfObject objOrMesh)
        {
            SearchCrf(texture, crf, objOrMesh.ToString() + "/", extractionDir, overwrite);
        }

        /// <summary>
        /// Extracts a texture from the txt16 folder, else the txt folder, at the top of a CRF.
        /// </summary>
        public static void ExtractTexture(string texture, string crf, string extractionDir, bool overwrite)
        {
            SearchCrf(texture, crf, "", extractionDir, overwrite);
        }

        /// <summary>
        /// Looks for the texture under root in txt16, then txt; entry names compare ignoring case, as
        /// the game's file system does. If extractionDir is not null, the entry found is extracted there.
        /// </summary>
        private static bool SearchCrf(string texture, string crf, string root, string extractionDir, bool overwrite)
        {
            using (ZipArchive archive = ZipFile.OpenRead(crf))
            {
                foreach (string folder in new string[] { "txt16/", "txt/" })
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        if (String.Equals(entry.FullName, root + folder + texture, StringComparison.OrdinalIgnoreCase))
                        {
                            if (extractionDir != null)
                            {
                                entry.ExtractToFile(extractionDir + texture, overwrite);
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
