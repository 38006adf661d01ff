/*
 * Base class for archive readers. A subclass reads a header from a stream, answers queries about
 * the entries (filtered by wildcard or regular expression), and returns an entry's bytes read from
 * a stream.
 */
using System.Collections.Generic;
using System.IO;

namespace AlbeTix.Tes {
    public abstract class TesArchiveFile {
        public static readonly uint FileSignature;

        protected bool Loaded;

        protected TesEncoding TesEnc {
            get;
            set;
        }


        public TesArchiveFile() {
            // The text encoding defaults to code page 1252 with no options; the setter is
            // protected so a subclass can replace it.
            TesEnc = new TesEncoding("1252", TesEncodingOptions.None);
        }

        public abstract void LoadHeader(Stream stream, bool resolveFileSize = true);

        public abstract List<TesBsaFileInfo> GetFileInfoList(string wildcard = null, bool useRegex = false);
        public abstract List<string> GetFileList(string wildcard = null, bool useRegex = false);

        public abstract bool IsFileExist(string filePath);

        public abstract int GetFileCount(string wildcard = null, bool useRegex = false);

        public abstract byte[] GetFileData(Stream stream, string filePath, int desiredLength = 0);
    }
}
