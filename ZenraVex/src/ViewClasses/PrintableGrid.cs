/*
 * Prints a chosen block of grid cells onto a page, one fixed-height row at a time, and reports
 * which row to resume from on the next page. PrintView checks and clamps the requested range and
 * finds the widest row. It then draws rows downward until the page space runs out or an empty row
 * is met. PrintRow scales each cell to the page width and draws its border and text. Checkbox
 * cells print as localized yes/no text, and button cells whose text matches a channel short name
 * also get a colour swatch.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using SourceGrid;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    class PrintableGrid : SourceGrid.Grid
    {
        /// <summary>
        /// Overload for callers that do not need the consumed height; it returns the same resume
        /// row as the full overload.
        /// </summary>
        public int PrintView(PrintPageEventArgs e, Rectangle bounds, int startingRow, int noOfRows, int startingCol, int noOfCols, MeasurementList measurementList)
        {
            int heightUsed;
            return PrintView(e, bounds, startingRow, noOfRows, startingCol, noOfCols, measurementList, out heightUsed);
        }
 
        /// <summary>
        /// Returns the row to resume from on the next page, or -1 when the range is finished or
        /// cannot be printed. A negative noOfRows or noOfCols means "through the last row/column".
        /// heightUsed is the vertical space consumed, measured from bounds.Y.
        /// </summary>
        public int PrintView(PrintPageEventArgs e, Rectangle bounds, int startingRow, int noOfRows, int startingCol, int noOfCols, MeasurementList measurementList, out int heightUsed)
        {
            // A negative start, a zero count, an empty grid or a start past the end prints
            // nothing.
            if (0 > startingRow || 0 > startingCol || noOfRows == 0 || noOfCols == 0 || this.RowsCount == 0 || this.ColumnsCount == 0
                 || startingRow >= this.RowsCount || startingCol >= this.ColumnsCount)
            {
                heightUsed = 0;
                return -1;
            }
            

            int endingRow;
            if (0 > noOfRows)
            {
                endingRow = this.RowsCount - 1;
            }
            else
            {
                // For example, startingRow 5 with noOfRows 10 in a 12-row grid gives 14, which is
                // clamped to 11.
                endingRow = startingRow + noOfRows - 1;
                if (endingRow >= this.RowsCount)
                {
                    endingRow = this.RowsCount - 1;
                }
            }
            int endingCol;
            if (0 > noOfCols)
            {
                endingCol = this.ColumnsCount - 1;
            }
            else
            {
                endingCol = startingCol + noOfCols - 1;
                if (endingCol >= this.ColumnsCount)
                {
                    endingCol = this.ColumnsCount - 1;
                }
            }


            // Every row is 1.5 times the font's line height. If even one row cannot fit in bounds,
            // nothing is printed and -1 is returned.
            int rowHeight = (int)(this.Font.GetHeight(e.Graphics) * 3f / 2f);
            if (rowHeight > bounds.Height)
            {
                heightUsed = 0;
                return -1;
            }

            // rowWidth becomes the largest summed column width over the printed rows. A spanning
            // cell adds only its own column's width and then skips the columns it covers. PrintRow
            // divides by this value to scale cells to the page.
            int rowWidth = 0, tempRowWidth, col;
            for(int r = startingRow; r <= endingRow; r++)
            {
                tempRowWidth = 0;
                for (col = startingCol; col <= endingCol; )
                {
                    if (this[r, col] != null)
                    {
                        tempRowWidth += ((SourceGrid.Cells.Cell)this[r, col]).Column.Width;
                        col += this[r, col].ColumnSpan;
                    }
                    else
                        col++;
                }
                if (tempRowWidth > rowWidth)
                    rowWidth = tempRowWidth;
            }
            int y = bounds.Y;
            Rectangle rowRect = new Rectangle(bounds.X, y, bounds.Width, rowHeight);
            for (int r = startingRow; r <= endingRow; r++)
            {
                // An empty row ends the page early. Printing resumes after it, or stops with -1 if
                // it was the grid's last row.
                if (isRowEmpty(r))
                {
                    // Like the other exits this reports the height used from the top of the
                    // bounds.
                    heightUsed = y - bounds.Y;
                    if (r >= this.RowsCount - 1)
                        return -1;
                    else
                        return r + 1;
                }
                // A row that would cross bounds.Bottom is not drawn, and its index is returned so
                // the next page starts with it.
                if (y + rowHeight > bounds.Bottom)
                {
                    heightUsed = y - bounds.Y;
                    return r;
                }
                rowRect.Y = y;
                PrintRow(e, rowRect, r, startingCol, endingCol, rowWidth, measurementList);
                y += rowHeight;
            }
            heightUsed = y - bounds.Y;
            return -1;
        }

        /// <summary>
        /// A row counts as empty only when every cell across all grid columns, not just the printed
        /// range, is null or has empty text.
        /// </summary>
        private bool isRowEmpty(int row)
        {
            bool b = true;
            for (int c = 0; c < this.ColumnsCount;c++ )
                if (this[row, c] != null && this[row, c].ToString().Length > 0)
                {
                    b = false;
                    break;
                }
                 
            return b;
        }

        private void PrintRow(PrintPageEventArgs e, 
            Rectangle bounds,
            int row,
            int firstColumn,
            int lastColumn,
            int rowWidth,
            MeasurementList measurementList)
        {           
            int x = bounds.X;
            int width;
            StringFormat backgroundFormat = new StringFormat();
            backgroundFormat.LineAlignment = StringAlignment.Center;
            Pen blackLinesPen = new Pen(Color.Black);

            for (int col = firstColumn; col <= lastColumn; )
                if (this[row, col] != null)
                {
                    // The product is taken before the integer division. For example, a bounds
                    // width of 800, a column width of 100 and a rowWidth of 400 give 200.
                    width = bounds.Width * ((SourceGrid.Cells.Cell)this[row, col]).Column.Width / rowWidth;
                    Rectangle cellRect = new Rectangle(x, bounds.Y, width, bounds.Height);
                    // A cell that reaches past lastColumn stretches to the right edge of bounds. A
                    // spanning cell inside the range is instead sized to its text plus five
                    // padding characters, and x advances by that measured width.
                    if (col + this[row, col].ColumnSpan > lastColumn)
                    {
                        cellRect.Width = bounds.Right - x;
                    }
                    else if (this[row, col].ColumnSpan > 1)
                    {
                        SizeF sizef = e.Graphics.MeasureString(this[row, col].ToString() + "XXXXX", this.Font);
                        width = (int)sizef.Width;
                        cellRect = new Rectangle(x, bounds.Y, width, bounds.Height);
                    }
                    e.Graphics.DrawRectangle(blackLinesPen, cellRect);
                    string s;
                    SolidBrush blackBrush = new SolidBrush(Color.Black);
                    if (this[row, col] is SourceGrid.Cells.CheckBox)
                    {
                        // Checkboxes are printed as localized yes/no words rather than drawn as
                        // boxes.
                        bool? checkValue = ((SourceGrid.Cells.CheckBox)this[row, col]).Checked;
                        if (checkValue.Value)
                        {
                            s = StringLoader.getInstance().LoadString("KEY_YES");
                        }
                        else
                        {
                            s = StringLoader.getInstance().LoadString("KEY_NO");
                        }

                        e.Graphics.DrawString(s, this.Font, (Brush)blackBrush, (RectangleF)cellRect, backgroundFormat);
                    }
                    else if (this[row, col] is SourceGrid.Cells.Button)
                    {
                        s = this[row, col].ToString();
                        Boolean multibutton = false;
                        // The button text is compared with every channel's short_name. The break
                        // leaves only the channel loop, but once multibutton is set it stays true.
                        foreach (Measurement m in measurementList.measurements)
                            foreach (Channel c in m.channels)
                                if (c.short_name == s)
                                {
                                    multibutton = true;
                                    break;
                                }
                        Rectangle textRect = cellRect;
                        // For a matched button, the text uses the right two thirds of the cell and
                        // the left third holds the colour swatch.
                        if(multibutton)
                            textRect = new Rectangle(cellRect.X + cellRect.Width/3, cellRect.Y, cellRect.Width/3*2, cellRect.Height); 

                        // The font shrinks one point per pass, starting at the grid font's own
                        // size, until the text fits the width or the size reaches 4 points.
                        float lettersize = Font.SizeInPoints + 1;
                        SizeF retSize;
                        Font font;
                        do
                        {
                            lettersize -= 1;
                            font = new Font(Font.FontFamily, lettersize);
                            retSize = e.Graphics.MeasureString(s, font);
                        } while (retSize.Width > textRect.Width && lettersize > 4);
                        e.Graphics.DrawString(s, font, (Brush)blackBrush, (RectangleF)textRect, backgroundFormat);

                        if (multibutton)
                        {
                            Bitmap image = (Bitmap)((SourceGrid.Cells.Cell)(SourceGrid.Cells.Button)this[row, col]).Image;
                            // The swatch colour is the image's top-left pixel. Without an image,
                            // the swatch keeps the black brush.
                            if(image != null)
                                blackBrush = new SolidBrush(image.GetPixel(0, 0));
                            int colorheight = cellRect.Height-2 ;
                            if(image != null && image.Height < 12 && image.Height <= colorheight)
                            {
                                // An image shorter than 12 pixels scales the swatch
                                // proportionally. For example, an inner height of 20 and an image
                                // height of 6 give 20*6/12 = 10.
                                colorheight = colorheight*image.Height/12;
                            }
                            // The swatch is inset by one pixel and centred vertically within the
                            // cell.
                            e.Graphics.FillRectangle(blackBrush, new Rectangle(cellRect.X+1, cellRect.Y+(cellRect.Height-colorheight)/2, cellRect.Width/3-2, colorheight));
                        }
                    }
                    else
                    {
                        s = this[row, col].ToString();
                        // This uses the same shrink-to-fit loop as buttons, but measured against
                        // the whole cell width.
                        float fontsize = Font.SizeInPoints + 1;
                        SizeF retSize;
                        Font font;
                        do
                        {
                            fontsize -= 1;
                            font = new Font(Font.FontFamily, fontsize);
                            retSize = e.Graphics.MeasureString(s, font);
                        } while (retSize.Width > cellRect.Width && fontsize > 4);
                        e.Graphics.DrawString(s, font, (Brush)blackBrush, (RectangleF)cellRect, backgroundFormat);
                    }
                    x += width;
                    // Advancing by ColumnSpan skips the columns covered by a spanning cell, so
                    // they are not drawn twice.
                    col += this[row, col].ColumnSpan;

                }
                else
                    col++;

        }
    }
}
