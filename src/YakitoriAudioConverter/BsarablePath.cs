/*
 * Represents an asset's location in one of three forms: a plain file, a file under a base folder,
 * or an entry inside an archive file. Each constructor checks its arguments and sets all four
 * fields, with empty strings for the parts not given. ToString formats the path for display.
 */
using System;
using System.IO;

namespace YakitoriAudioConverter {
    public class BsarablePath {
        public bool InBsa { get; private set; }
        public string FullPath { get; private set; }
        public string BasePath { get; private set; }
        public string RelativePath { get; private set; }
        /// <summary>
        /// True for both the base-folder form and the archive form; InBsa tells those two apart.
        /// </summary>
        public bool HasBasePath { get { return (BasePath.Length > 0); } }

        public BsarablePath(string fullPath) {
            if (string.IsNullOrEmpty(fullPath)) {
                throw new ArgumentNullException("fullPath");
            }
            InBsa = false;
            FullPath = fullPath;
            BasePath = RelativePath = "";
        }

        public BsarablePath(string fullPath, string basePath, string relativePath) {
            if (string.IsNullOrEmpty(fullPath)) {
                throw new ArgumentNullException("fullPath");
            }
            if (string.IsNullOrEmpty(basePath)) {
                throw new ArgumentNullException("basePath");
            }
            if (string.IsNullOrEmpty(relativePath)) {
                throw new ArgumentNullException("relativePath");
            }
            // The two parts are joined and compared case-insensitively; e.g. base C:\Data and
            // relative sound\a.wav match the full path c:\data\sound\a.wav.
            if (!Path.Combine(basePath, relativePath).Equals(fullPath, StringComparison.OrdinalIgnoreCase)) {
                throw new ArgumentException("fullPath != basePath + relativePath");
            }
            InBsa = false;
            FullPath = fullPath;
            BasePath = basePath;
            RelativePath = relativePath;
        }

        public BsarablePath(string bsaPath, string assetFile) {
            if (string.IsNullOrEmpty(bsaPath)) {
                throw new ArgumentNullException("bsaPath");
            }
            if (string.IsNullOrEmpty(assetFile)) {
                throw new ArgumentNullException("assetFile");
            }
            InBsa = true;
            // FullPath is built by joining the entry onto the archive's folder, and nothing checks
            // that it exists on disk; e.g. archive D:\Mods\x.bsa with entry sound\a.fuz gives
            // D:\Mods\sound\a.fuz.
            FullPath = Path.Combine(Path.GetDirectoryName(bsaPath), assetFile);
            BasePath = bsaPath;
            RelativePath = assetFile;
        }

        /// <summary>
        /// Copies every field; a null src throws NullReferenceException.
        /// </summary>
        public BsarablePath(BsarablePath src) {
            InBsa = src.InBsa;
            FullPath = src.FullPath;
            BasePath = src.BasePath;
            RelativePath = src.RelativePath;
        }

        public override string ToString() {
            if (HasBasePath) {
                // An archive D:\x.bsa with entry a.wav displays as "[D:\x.bsa]  a.wav", with two
                // spaces after the bracket.
                return "[" + BasePath + "]  " + RelativePath;
            } else {
                return FullPath;
            }
        }
    }
}
