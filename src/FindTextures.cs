using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace DarkEngineObjectConverterInterface
{
    class FindTextures
    {
        public static MatchCollection FromEFile(string textToSearch)
        {
            // Matches a quoted file name with one of five image extensions, quotes included, e.g.
            // "wood-1.pcx".
            string pattern = @"""\w*\-*\+*\w*\.(gif|tga|pcx|png|dds)""";
            return Regex.Matches(textToSearch, pattern, RegexOptions.IgnoreCase);
        }

        public static MatchCollection FromBinFile(string dataToSearch)
        {
            // Names in binary data have no quotes, so each hit is quoted on its own line and
            // matched again with the quoted pattern, giving the same form as FromEFile.
            string pattern = @"([\w\-\+]*)\.(gif|tga|pcx|png|dds)";
            MatchCollection BinMatches = Regex.Matches(dataToSearch, pattern, RegexOptions.IgnoreCase);
            StringBuilder ReMatchText = new StringBuilder();
            foreach (Match foundTexture in BinMatches)
            {
                ReMatchText.AppendLine(@"""" + foundTexture.Value + @"""");
            }
            string ReMatchPattern = @"""" + pattern + @"""";
            return Regex.Matches(ReMatchText.ToString(), ReMatchPattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Instance field: results build up over every call on the same instance, and the returned
        /// list is this same object.
        /// </summary>
        private List<String> foundTextures = new List<string>();
        /// <summary>
        /// Looks for each texture, trying each extension in turn, to determine best location to gank and store textures.
        /// Priority is the txt16 and txt subfolders of objFolder, then the EP CRF, then the 1.18 CRF, then the 1.07 CRF.
        /// </summary>
        /// <param name="tempFolder">Folder that extracted textures will be put in.</param>
        /// <param name="objFolder">Folder which may contain the textures we're looking for, in subfolder txt16 or txt.</param>
        /// <param name="epCrf">Enhancement Pack CRF zip object.</param>
        /// <param name="objCrf118">Obj CRF from 1.18 game data zip object.</param>
        /// <param name="objCrf107">Obj CRF from 1.07 game data zip object.</param>
        /// <param name="objOrMesh">Obj or Mesh object.</param>
        /// <param name="textureExtensions">Which texture extensions to find.</param>
        /// <param name="objectTextures">Found instances of textures used by the Object which will use these textures.</param>
        /// <param name="ignoreEP">If true, does not use Enhancement Pack CRF.</param>
        /// <param name="singleCRFs">If true, does not use the 1.18 CRF.</param>
        /// <returns>Returns a list of found texture paths located in tempFolder and ready to move to object folder.</returns>
        public List<string> FindBestTextures(string tempFolder, string objFolder, string epCrf, string objCrf118, string objCrf107,
            TypeOfObject objOrMesh, string[] textureExtensions, MatchCollection objectTextures, bool ignoreEP, bool singleCRFs)
        {
            foreach (Match texture in objectTextures)
            {
                // Extensions are tried in array order, and every location is checked for each one.
                // So an earlier extension found in a CRF wins over a later one in txt16. A texture
                // found nowhere is left out without notice.
                foreach (string ext in textureExtensions)
                {
                    // Swaps the extension, so ext must include its dot: "wood.pcx" with ".png"
                    // gives "wood.png".
                    string newExt = Regex.Replace(texture.Value, @"\.(\w){3}", ext);

                    // remove double quotation marks.
                    newExt = newExt.Replace("\"", "");

                    // Is the new extension being used and does this texture exist in the txt16 folder?
                    if (File.Exists(objFolder + @"\txt16\" + newExt))
                    {
                        // Plain concatenation, so tempFolder must end with a backslash; an
                        // existing copy is overwritten.
                        File.Copy(objFolder + @"\txt16\" + newExt, tempFolder + newExt, true);
                        addToListUnique(foundTextures, tempFolder + newExt);
                        break;
                    }
                    else if (File.Exists(objFolder + @"\txt\" + newExt))
                    {
                        File.Copy(objFolder + @"\txt\" + newExt, tempFolder + newExt, true);
                        addToListUnique(foundTextures, tempFolder + newExt);
                        break;
                    }
                    // Is the texture existing in any of the 3 crf?
                    else if (!ignoreEP && ZipFileTools.FindTexture(newExt, epCrf, objOrMesh))
                    {
                        ZipFileTools.ExtractTexture(newExt, epCrf, tempFolder, true, objOrMesh);
                        addToListUnique(foundTextures, tempFolder + newExt);
                        break;
                    }
                    else if (!singleCRFs && ZipFileTools.FindTexture(newExt, objCrf118))
                    {
                        ZipFileTools.ExtractTexture(newExt, objCrf118, tempFolder, true);
                        addToListUnique(foundTextures, tempFolder + newExt);
                        break;
                    }
                    else if (ZipFileTools.FindTexture(newExt, objCrf107))
                    {
                        // The 1.07 CRF has no flag to skip it and is always searched last.
                        ZipFileTools.ExtractTexture(newExt, objCrf107, tempFolder, true);
                        addToListUnique(foundTextures, tempFolder + newExt);
                        break;
                    }

                }
            }
            return foundTextures;
        }

        /// <summary>
        /// Exact, case-sensitive comparison; a texture matched more than once in objectTextures is
        /// kept once.
        /// </summary>
        private void addToListUnique(List<string>list, string item)
        {
            bool foundin = false;
            foreach (string entry in list)
            {
                if (item == entry)
                {
                    foundin = true;
                    break;
                }
            }
            if (!foundin)
            {
                list.Add(item);
            }
        }
    }

    [Serializable]
    public struct FileAndCopy
    {
        public string source;
        public string dest;
    }

    public enum Sections
    {
        ObjectFiles,
        ConvTo3ds,
        ObjectFolders,
        EnhancementPack,
        IgnoreEP,
        ObjMeshCrf107,
        ObjMeshCrf118,
        SingleCRFs,
        BinToE,
        Eto3ds,
        TextureConversionPrograms,
        TextureConversionCommands,
        ConvertedTextureFormat,
        DontExtractTextures,
        ConvertedObjFolders,
        DontMoveConvObj,
        ConvertedTexFolders,
        ConvTexWithConvObj,
        RemeberOutputFolders,
    }

    public enum Operation
    {
        saveSettings,
        deleteFile,
        copyFiles,
    }

    public enum TypeOfObject
    {
        Obj,
        Mesh,
    }



}
