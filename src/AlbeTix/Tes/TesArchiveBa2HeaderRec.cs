/*
 * Holds the header fields read from an archive (signature, version, type signature, entry count
 * and file table position) and maps the type signature to a file type.
 */
using System;

namespace AlbeTix.Tes {
    internal class TesArchiveBa2HeaderRec {
        public string Signature { get; set; }    // 4文字の "BTDX"
        public uint Version { get; set; }
        public string TypeSignature { get; set; }    // 4文字の "GNRL" または "DX10"
        public uint FileCount { get; set; }
        public long FileTablePos { get; set; }

        public TesArchiveBa2HeaderRec() {
            Signature = TypeSignature = "";
        }

        /// <summary>
        /// Compares the four-character type signature exactly and case-sensitively; any other text,
        /// including the empty default, gives None.
        /// </summary>
        public TesBa2FileType FileType {
            get {
                if (TypeSignature == "GNRL") {
                    return TesBa2FileType.GNRL;
                } else if (TypeSignature == "DX10") {
                    return TesBa2FileType.DX10;
                } else {
                    return TesBa2FileType.None;
                }
            }
        }
    }
}
