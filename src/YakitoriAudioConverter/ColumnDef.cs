/*
 * Defines the list view's columns: their names, header indexes, default widths and alignments, and
 * the sort mode of each. ColumnDefItem carries one column's settings. ColumnConst holds the
 * defaults, in which the name constants, index constants, width list and compare modes line up by
 * position.
 */
using AlbeTix.FormEx;

namespace YakitoriAudioConverter {
    public class ColumnDefItem {
        public int Index { get; set; }
        public string Name { get; set; }
        public int Width { get; set; }
        public int Alignment { get; set; }

        public ColumnDefItem() { }
        /// <summary>
        /// Alignment is -1 when the caller leaves it out.
        /// </summary>
        public ColumnDefItem(int index, string name, int width, int alignment = -1) {
            this.Index = index;
            this.Name = name;
            this.Width = width;
            this.Alignment = alignment;
        }
        /// <summary>
        /// Copies every field, so changes to the copy leave the source item untouched.
        /// </summary>
        public ColumnDefItem(ColumnDefItem src) {
            Index = src.Index;
            Name = src.Name;
            Width = src.Width;
            Alignment = src.Alignment;
        }
    }

    public class ColumnConst {
        // カラム定義名
        public const string File = "File";
        public const string FileType = "FileType";
        public const string Status = "Status";
        public const string HasLip = "HasLip";
        public const string Time = "Time";
        public const string Size = "Size";

        // カラム見出しのインデックス
        public const int FileIndex = 0;
        public const int FileTypeIndex = 1;
        public const int StatusIndex = 2;
        public const int HasLipIndex = 3;
        public const int TimeIndex = 4;
        public const int SizeIndex = 5;

        public const int MinimumWidth = 20;

        /// <summary>
        /// Entries are in header order, matching the index constants; File has the widest default
        /// width, 400, and keeps the constructor's alignment of -1.
        /// </summary>
        public static System.Collections.Generic.List<ColumnDefItem> DefaultColumnDef = new System.Collections.Generic.List<ColumnDefItem>() {
            new ColumnDefItem(FileIndex, File, 400),
            new ColumnDefItem(0, FileType, 60, 0),
            new ColumnDefItem(0, Status, 70, 0),
            new ColumnDefItem(0, HasLip, 60, 0),
            new ColumnDefItem(0, Time, 120),
            new ColumnDefItem(0, Size, 70, 1),
        };

        /// <summary>
        /// There is one compare mode per column, in the same order as the definitions. Only Size
        /// compares as an integer, so 900 sorts before 10000, where a text compare would put it
        /// after.
        /// </summary>
        public static BxListViewItemComparer.ComparerMode[] DefaultCompareModes = {
            BxListViewItemComparer.ComparerMode.String,     // FileName
            BxListViewItemComparer.ComparerMode.String,     // FileType
            BxListViewItemComparer.ComparerMode.String,     // Status
            BxListViewItemComparer.ComparerMode.String,     // HasLip
            BxListViewItemComparer.ComparerMode.String,     // Time
            BxListViewItemComparer.ComparerMode.Integer,    // Size
        };
    }
}
