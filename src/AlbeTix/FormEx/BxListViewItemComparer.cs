/*
 * Orders ListViewItems by the text of one subitem column. The text is read as a string, as an
 * integer with commas removed, or as a date in the current culture, and the result is negated for
 * descending order. Assigning the same Column again flips the direction between ascending and
 * descending, so a column-click handler can toggle by setting Column and re-sorting. An optional
 * ColumnModes array chooses the mode for each column and takes over from Mode whenever it covers
 * the sorted column.
 */
using System.Windows.Forms;
using System.Collections;
using System;

namespace AlbeTix.FormEx
{
    /// <summary>
    /// <see cref="BxListViewItemComparer"/> - ListView の項目を並べ替えるための比較クラス
    /// </summary>
    public class BxListViewItemComparer : IComparer
    {
        /// <summary>
        /// <see cref="BxListViewItemComparer.ComparerMode"/> - 比較処理モード（String：大文字と小文字を区別する辞書ベース）
        /// </summary>
        public enum ComparerMode
        {
            String,
            Integer,
            DateTime
        }

        private int _column;
        private SortOrder _order;
        private ComparerMode _mode;
        private ComparerMode[] _columnModes;

        /// <summary>
        /// <see cref="BxListViewItemComparer.Column"/> - ソート先列
        /// </summary>
        public int Column {
            get {
                return _column;
            }
            set {
                // Example: with Column 2 ascending, setting Column = 2 makes it descending;
                // setting Column = 3 keeps the order. None is never toggled.
                if ( _column == value ) {
                    if ( _order == SortOrder.Ascending ) _order = SortOrder.Descending;
                    else if ( _order == SortOrder.Descending ) _order = SortOrder.Ascending;
                }
                _column = value;
            }
        }

        /// <summary>
        /// <see cref="BxListViewItemComparer.Order"/> - ソート順
        /// </summary>
        public SortOrder Order {
            get {
                return _order;
            }
            set {
                _order = value;
            }
        }

        /// <summary>
        /// <see cref="BxListViewItemComparer.Mode"/> - ソート処理モード
        /// </summary>
        public ComparerMode Mode {
            get {
                return _mode;
            }
            set {
                _mode = value;
            }
        }

        /// <summary>
        /// <see cref="BxListViewItemComparer.ColumnModes"/> - 列毎のソート処理モード
        /// </summary>
        public ComparerMode[] ColumnModes {
            set {
                _columnModes = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="col">ソート処理対象列</param>
        /// <param name="ord">ソート方向</param>
        /// <param name="cmod">ソート処理モード</param>
        public BxListViewItemComparer( int col, System.Windows.Forms.SortOrder ord, BxListViewItemComparer.ComparerMode cmod )
        {
            _column = col;
            _order = ord;
            _mode = cmod;
        }

        /// <summary>
        /// Constructor Overload (String,Ascending in Column 0)
        /// </summary>
        public BxListViewItemComparer()
        {
            _column = 0;
            _order = System.Windows.Forms.SortOrder.Ascending;
            _mode = BxListViewItemComparer.ComparerMode.String;
        }

        public int Compare( object x, object y )
        {
            // With no order, every pair compares equal.
            if ( _order == SortOrder.None )
                return 0;

            int result = 0;
            // Anything that is not a ListViewItem throws InvalidCastException. A column index past
            // an item's subitems throws when SubItems is indexed.
            var lviX = (ListViewItem) x;
            var lviY = (ListViewItem) y;
           
            if ( _columnModes != null && _columnModes.Length > _column )
            {
                // The per-column mode is written into _mode, so Mode afterwards reports it.
                // Columns beyond the array keep the last mode.
                _mode = _columnModes[_column];
            }

            switch ( _mode )
            {
                case ComparerMode.String:
                    // Culture-sensitive and case-sensitive comparison of the two cell texts.
                    result = String.Compare( lviX.SubItems[_column].Text, lviY.SubItems[_column].Text );
                    break;
                case ComparerMode.Integer:
                    //カンマ付き表記への選択肢を加えるため、カンマは除去してから比較
                    // An empty or non-numeric cell reads as 0 instead of failing the sort.
                    int intX, intY;
                    Int32.TryParse( lviX.SubItems[_column].Text.Replace( ",", "" ), out intX );
                    Int32.TryParse( lviY.SubItems[_column].Text.Replace( ",", "" ), out intY );
                    // Example: "1,200" reads as 1200 and "950" as 950, so the result is positive;
                    // a plain string compare would put "950" last.
                    result = intX.CompareTo( intY );
                    break;
                case ComparerMode.DateTime:
                    // Read with the current culture; text it cannot read is DateTime.MinValue.
                    DateTime dt1x, dt2y;
                    DateTime.TryParse( lviX.SubItems[_column].Text, out dt1x );
                    DateTime.TryParse( lviY.SubItems[_column].Text, out dt2y );

                    result = DateTime.Compare( dt1x, dt2y );
                    break;
            }
            // Descending flips the sign, so ties stay 0 and the ranking reverses.
            return ( _order == SortOrder.Descending ) ? -result : result;
        }
    }
}
