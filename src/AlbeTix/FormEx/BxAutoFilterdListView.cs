/*
 * Draws each column header of this ListView itself and leaves items and subitems to the default
 * renderer. Each header gets a drop-down button square on its right edge and, when the native
 * header item carries a sort flag, a sort arrow. Its text is clipped with an ellipsis into the
 * space left over. The sort state is read back from the header control through GetColumnSortOrder,
 * so the arrow follows the flags that ListViewExtensions.SetSortIcon writes. With visual styles,
 * theme renderers kept in static fields shared by every instance draw the background and the
 * arrow; without them, ControlPaint and flat polygons are used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;

namespace AlbeTix.FormEx
{
    /// <summary>
    /// <see cref="BxAutoFilterdListView"/> テンプレートクラス（テンプレでは外部からオーナードローを操作できないのでメソッドで制御してください）
    /// </summary>
    public class BxAutoFilterdListView : ListView
    {
        /// <summary>
        /// Theme part for the header background; InitializeItemRenderer switches its state on each
        /// paint.
        /// </summary>
        static readonly VisualStyleElement HeaderItemElement = VisualStyleElement.Header.Item.Normal;

        /// <summary>
        /// Theme part for the sort arrow; OnDrawColumnHeader passes state 1 for ascending and 2 for
        /// descending.
        /// </summary>
        static readonly VisualStyleElement HeaderSortArrowElement = VisualStyleElement.Header.SortArrow.SortedUp;

        /// <summary>
        /// Created on the first themed header paint and then reused with new parameters. Because
        /// the field is static, each paint sets the state it needs just before drawing.
        /// </summary>
        static VisualStyleRenderer visualStyleItemRenderer = null;

        static VisualStyleRenderer visualStyleSortArrowRenderer = null;

        public BxAutoFilterdListView()
        {
            // OwnerDraw routes header, item and subitem painting through the overrides below;
            // DoubleBuffered reduces flicker when headers repaint.
            this.OwnerDraw = true;
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Builds the shared renderer once and afterwards only re-points it at the requested state.
        /// OnDrawColumnHeader calls it only on its visual-styles branch, with 1, 2 or 3 for normal,
        /// hot and selected.
        /// </summary>
        private static void InitializeItemRenderer( int state )
        {
            if ( visualStyleItemRenderer == null )
            {
                visualStyleItemRenderer = new VisualStyleRenderer( HeaderItemElement.ClassName, HeaderItemElement.Part, state );
            }
            else
            {
                visualStyleItemRenderer.SetParameters( HeaderItemElement.ClassName, HeaderItemElement.Part, state );
            }
        }

        private static void InitializeSortArrowRenderer( int state )
        {
            if ( visualStyleSortArrowRenderer == null ) visualStyleSortArrowRenderer = new VisualStyleRenderer( HeaderSortArrowElement.ClassName, HeaderSortArrowElement.Part, state );
            else visualStyleSortArrowRenderer.SetParameters( HeaderSortArrowElement.ClassName, HeaderSortArrowElement.Part, state );
        }

        /// <summary>
        /// Fills and then outlines a triangle inside bounds, pointing up for Ascending and down
        /// otherwise. The default argument gives a down arrow, which the drop-down button uses.
        /// </summary>
        private void DrawFlatFilledArrow( Graphics g, Rectangle bounds, Pen pen, Brush brush, bool bPushed, System.Windows.Forms.SortOrder sortOrder = System.Windows.Forms.SortOrder.Descending )
        {
            int shift = 0;
            // A pushed arrow moves one pixel right and down, so it looks pressed in.
            if ( bPushed )
                shift = 1;

            // Odd sizes put the apex on a whole pixel. For example, 10×10 becomes 9×9, the apex
            // lands at Left+4 and the base row at Top+4, so the triangle fills only half the
            // height.
            if ( bounds.Width > 3 && bounds.Width % 2 == 0 )
                bounds.Width--;

            if ( bounds.Height > 3 && bounds.Height % 2 == 0 )
                bounds.Height--;

            Point[] pts;
            if ( sortOrder == System.Windows.Forms.SortOrder.Ascending )
            {
                pts = new Point[] {
                    new Point( shift + bounds.Left + bounds.Width / 2, shift + bounds.Top ), // 上
                    new Point( shift + bounds.Left, shift + bounds.Top + bounds.Height / 2 ), // 左下
                    new Point( shift + bounds.Left + bounds.Width - 1, shift + bounds.Top + bounds.Height / 2 ) // 右下
                };
            }
            else
            {
                pts = new Point[] {
                    new Point( shift + bounds.Left + bounds.Width / 2, shift + bounds.Top + bounds.Height - 1 ), // 下
                    new Point( shift + bounds.Left, shift + bounds.Top + bounds.Height / 2 ), // 左上
                    new Point( shift + bounds.Left + bounds.Width - 1, shift + bounds.Top + bounds.Height / 2 ) // 右上
                };
            }
            // Filling alone can leave the slanted edges ragged; the outline in the same colour
            // squares them off.
            g.FillPolygon( brush, pts );
            g.DrawPolygon( pen, pts );
        }

        /// <summary>
        /// Gets the header control's handle and asks for the column's format word only, using the
        /// Format mask. A zero reply throws a Win32Exception built from the last Win32 error.
        /// SortUp is tested first, so a column carrying both flags reports Ascending.
        /// </summary>
        public System.Windows.Forms.SortOrder GetColumnSortOrder( int columnIndex )
        {
            IntPtr hHeader = ListViewExtensions.SendMessage( this.Handle, ListViewExtensions.LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero );

            var wparam = new IntPtr( columnIndex );
            var item = new ListViewExtensions.HDITEM
            {
                mask = ListViewExtensions.HDITEM.Mask.Format
            };

            if ( ListViewExtensions.SendMessage( hHeader, ListViewExtensions.HDM_GETITEM, wparam, ref item ) == IntPtr.Zero ) throw new Win32Exception();

            SortOrder sortOrder = SortOrder.None;
            if ( item.fmt.HasFlag( ListViewExtensions.HDITEM.Format.SortUp ) ) sortOrder = SortOrder.Ascending;
            else if ( item.fmt.HasFlag( ListViewExtensions.HDITEM.Format.SortDown ) ) sortOrder = SortOrder.Descending;

            return sortOrder;
        }

        protected override void OnDrawColumnHeader( DrawListViewColumnHeaderEventArgs e )
        {
            // The header is painted entirely by the code below.
            e.DrawDefault = false;

            bool bDropDownPressed = false;
            bool bDropDownHot = false;

            // The drop-down button is a square whose side equals the header height. The text area
            // loses that width on the right.
            int dropDownButtonWidthHeight = e.Bounds.Height;

            int dropDownWidth = e.Bounds.Height;
            int dropDownHeight = e.Bounds.Height;

            Rectangle headerTextBounds = e.Bounds;
            headerTextBounds.Width -= dropDownButtonWidthHeight;

            Rectangle comboBoxBounds = new Rectangle() //DropDown
            {
                X = e.Bounds.Left + e.Bounds.Width - dropDownWidth,
                Y = e.Bounds.Top,
                Height = dropDownHeight,
                Width = dropDownWidth,
            };

            // Tall themed headers get the button inset by a fifth on each side. For example, at
            // height 25 the 25×25 square shrinks by 5 per side to 15×15; at 18 or less it keeps
            // the full square.
            if ( System.Windows.Forms.Application.RenderWithVisualStyles && dropDownHeight > 18 ) comboBoxBounds.Inflate( -dropDownWidth / 5, -dropDownHeight / 5 );

            // Hot tracking compares the cursor, converted to client coordinates, with this
            // header's bounds.
            bool hover = e.Bounds.Contains( this.PointToClient( Cursor.Position ) );

            if ( System.Windows.Forms.Application.RenderWithVisualStyles )
            {
                // Theme header states are 1 for normal, 2 for hot and 3 for pressed; selected
                // takes priority over hover.
                int state = 1;
                if ( e.State.HasFlag( ListViewItemStates.Selected ) ) state = 3;
                else if ( hover ) state = 2;
                InitializeItemRenderer( state );
                visualStyleItemRenderer.DrawBackground( e.Graphics, e.Bounds );
            }
            else
            {
                // Classic look: a selected header is drawn flat, and any other header as a raised
                // button.
                if ( e.State.HasFlag( ListViewItemStates.Selected ) )
                {
                    e.Graphics.FillRectangle( SystemBrushes.ButtonFace, e.Bounds );
                    ControlPaint.DrawBorder3D( e.Graphics, e.Bounds, Border3DStyle.Flat );
                }
                else ControlPaint.DrawButton( e.Graphics, e.Bounds, ButtonState.Normal );
            }

            // The pressed and hot flags start out false and nothing in this method sets them, so
            // the button is drawn in its normal state. The themed button is shifted up one pixel.
            if ( System.Windows.Forms.Application.RenderWithVisualStyles )
            {
                ComboBoxState cbState = ComboBoxState.Normal;
                if ( bDropDownPressed ) cbState = ComboBoxState.Pressed;
                else if ( bDropDownHot ) cbState = ComboBoxState.Hot;

                Rectangle rect = comboBoxBounds;
                rect.Offset( 0, -1 );
                ComboBoxRenderer.DrawDropDownButton( e.Graphics, rect, cbState );
            }
            else
            {
                PushButtonState pbState = PushButtonState.Normal;
                if ( bDropDownPressed ) pbState = PushButtonState.Pressed;

                ButtonRenderer.DrawButton( e.Graphics, comboBoxBounds, pbState );

                // The classic drop-down glyph takes half the button in each direction and is
                // centred. For example, a 25×25 button gets a 12×12 arrow offset by 6.
                Rectangle arrowDropDownBounds = comboBoxBounds;
                arrowDropDownBounds.Width = comboBoxBounds.Width / 2;
                arrowDropDownBounds.Height = comboBoxBounds.Height / 2;
                arrowDropDownBounds.X += ( comboBoxBounds.Width - arrowDropDownBounds.Width ) / 2;
                arrowDropDownBounds.Y += ( comboBoxBounds.Height - arrowDropDownBounds.Height ) / 2;

                if ( bDropDownHot ) DrawFlatFilledArrow( e.Graphics, arrowDropDownBounds, SystemPens.Highlight, SystemBrushes.Highlight, bDropDownPressed, System.Windows.Forms.SortOrder.Descending );
                else DrawFlatFilledArrow( e.Graphics, arrowDropDownBounds, SystemPens.ControlText, SystemBrushes.ControlText, bDropDownPressed, System.Windows.Forms.SortOrder.Descending );
            }

            if ( System.Windows.Forms.Application.RenderWithVisualStyles )
            {
                // The themed sort arrow is drawn across the full header width in the top quarter
                // strip, so it does not take width from the text.
                SortOrder sortOrder = GetColumnSortOrder( e.ColumnIndex );
                if ( sortOrder != SortOrder.None )
                {
                    Rectangle sortArrowBounds = e.Bounds;
                    sortArrowBounds.Height = sortArrowBounds.Height / 4;
                    if ( sortOrder == SortOrder.Ascending ) InitializeSortArrowRenderer( 1 );
                    else if ( sortOrder == SortOrder.Descending ) InitializeSortArrowRenderer( 2 );
                    visualStyleSortArrowRenderer.DrawBackground( e.Graphics, sortArrowBounds );
                }
            }
            else
            {

                SortOrder sortOrder = GetColumnSortOrder( e.ColumnIndex );
                if ( sortOrder != SortOrder.None )
                {
                    // The classic sort arrow is a square of 2/5 the header height, centred
                    // vertically. For example, height 25 gives 10×10 at Top+7; with 4 px of
                    // spacing the arrow takes 14.
                    Rectangle arrowBounds = new Rectangle( 0, e.Bounds.Top, e.Bounds.Height * 2 / 5, e.Bounds.Height * 2 / 5 );
                    arrowBounds.Y += ( e.Bounds.Height - arrowBounds.Height ) / 2;

                    int arrowTotalWidth = arrowBounds.Width + 4;

                    int txtWidth = (int) Math.Ceiling( e.Graphics.MeasureString( e.Header.Text, e.Font ).Width );
                    int txtMargin = TextRenderer.MeasureText( "0", e.Font ).Width / 3;

                    int txtDisplayWidth = txtWidth + txtMargin;

                    // If the text, plus a third of a "0" width, plus the arrow fits, the arrow
                    // sits 2 px after the text and the text area shrinks to the text. Otherwise
                    // the arrow is pinned to the right of the text area and the text loses 14 px.
                    // For example, 95 ≥ 42 + 14, so the arrow goes at X+44.
                    if ( headerTextBounds.Width >= txtDisplayWidth + arrowTotalWidth )
                    {
                        arrowBounds.X = headerTextBounds.X + txtDisplayWidth + 2;
                        headerTextBounds.Width = txtDisplayWidth;
                    }
                    else
                    {
                        arrowBounds.X = headerTextBounds.Left + headerTextBounds.Width - arrowBounds.Width - 2;
                        headerTextBounds.Width -= arrowTotalWidth;
                    }

                    bool selected = e.State.HasFlag( ListViewItemStates.Selected );

                    // The sort arrow takes the one-pixel pressed shift while the header is
                    // selected, matching the text offset below.
                    DrawFlatFilledArrow( e.Graphics, arrowBounds, SystemPens.ButtonShadow, SystemBrushes.ButtonShadow, selected, sortOrder );
                }
            }

            using ( var format = new StringFormat() )
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.FormatFlags = StringFormatFlags.NoWrap;
                // Maps the column's HorizontalAlignment to the string alignment: Left is Near,
                // Right is Far and anything else is Center.
                format.Alignment = e.Header.TextAlign == HorizontalAlignment.Left ? StringAlignment.Near : e.Header.TextAlign == HorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                // The left padding is a third of a "0" width. It is added on the left and taken
                // off the width, so the right edge stays put.
                int paddingSize = TextRenderer.MeasureText( "0", e.Font ).Width / 3;

                Rectangle padd = headerTextBounds;
                padd.Width -= paddingSize;
                padd.Offset( paddingSize, 0 );

                // A selected header draws its text one pixel down and right, shrunk by that pixel,
                // which together with the flat border gives a pressed look.
                if ( e.State.HasFlag( ListViewItemStates.Selected ) )
                {
                    padd.Offset( 1, 1 );
                    padd.Width -= 1;
                    padd.Height -= 1;
                }

                e.Graphics.DrawString( e.Header.Text, e.Font, SystemBrushes.ControlText, padd, format );
            }
        }
        protected override void OnDrawItem( DrawListViewItemEventArgs e )
        {
            // With OwnerDraw on, an item that does not set DrawDefault is not painted, so items
            // and subitems fall back to the system drawing.
            e.DrawDefault = true;
            base.OnDrawItem( e );
        }
        protected override void OnDrawSubItem( DrawListViewSubItemEventArgs e )
        {
            e.DrawDefault = true;
            base.OnDrawSubItem( e );
        }
    }
}
