// Replacement for the libxl spreadsheet library (no registry serves it): only the members that the
// report generator calls, writing real .xls workbooks through NPOI's HSSF. No licence is granted:
// setKey is accepted and ignored, so every saved sheet carries the evaluation mark in row 0.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace libxl
{
    /// <summary>
    /// Maps the spreadsheet calls onto an NPOI HSSF workbook held by Book: each Sheet wraps one
    /// HSSF sheet and creates rows and cells on first touch, formats become shared cell styles
    /// looked up by alignment and wrap, and Book.addPicture first converts an image to PNG, whose
    /// id Sheet.setPicture then anchors at one cell and resizes to the picture's own size, through
    /// a drawing the sheet creates on its first picture.
    /// </summary>
    public enum AlignH
    {
        ALIGNH_GENERAL,
        ALIGNH_LEFT,
        ALIGNH_CENTER,
        ALIGNH_RIGHT,
        xlAlignLeft = ALIGNH_LEFT,
        xlAlignCenter = ALIGNH_CENTER
    }

    public class Format
    {
        public AlignH alignH = AlignH.ALIGNH_GENERAL;
        public bool wrap;
    }

    public class Book
    {
        public const string EvaluationMark = "Created by the libxl replacement (unlicensed evaluation copy)";

        internal readonly HSSFWorkbook workbook = new HSSFWorkbook();
        private readonly Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();

        public void setKey(string name, string key)
        {
        }

        public Sheet addSheet(string name)
        {
            Sheet sheet = new Sheet(this, workbook.CreateSheet(name));
            sheet.writeStr(0, 0, EvaluationMark, null);
            return sheet;
        }

        public Format addFormat()
        {
            return new Format();
        }

        /// <summary>Adds the image file as a PNG picture; returns its id, or -1 when it cannot be read.</summary>
        public int addPicture(string filename)
        {
            try
            {
                // Read through a managed stream, which takes the program's backslash paths under Mono.
                using (FileStream file = File.OpenRead(filename))
                using (Image image = Image.FromStream(file))
                using (MemoryStream png = new MemoryStream())
                {
                    image.Save(png, ImageFormat.Png);
                    return workbook.AddPicture(png.ToArray(), PictureType.PNG);
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public bool save(string filename)
        {
            using (FileStream file = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(file);
            }
            return true;
        }

        // HSSF holds at most 4000 cell styles, so one style serves every cell of the same format.
        internal ICellStyle Style(Format format)
        {
            string key = format.alignH + "/" + format.wrap;
            ICellStyle style;
            if (!styles.TryGetValue(key, out style))
            {
                style = workbook.CreateCellStyle();
                style.Alignment = Alignment(format.alignH);
                style.WrapText = format.wrap;
                styles[key] = style;
            }
            return style;
        }

        private static HorizontalAlignment Alignment(AlignH align)
        {
            switch (align)
            {
                case AlignH.ALIGNH_LEFT: return HorizontalAlignment.Left;
                case AlignH.ALIGNH_CENTER: return HorizontalAlignment.Center;
                case AlignH.ALIGNH_RIGHT: return HorizontalAlignment.Right;
                default: return HorizontalAlignment.General;
            }
        }
    }

    public class BinBook : Book
    {
    }

    public class Sheet
    {
        private readonly Book book;
        private readonly ISheet sheet;
        private IDrawing drawing;

        internal Sheet(Book book, ISheet sheet)
        {
            this.book = book;
            this.sheet = sheet;
        }

        public string name
        {
            get { return sheet.SheetName; }
        }

        private ICell Cell(int row, int col)
        {
            IRow r = sheet.GetRow(row) ?? sheet.CreateRow(row);
            return r.GetCell(col) ?? r.CreateCell(col);
        }

        public bool setCellFormat(int row, int col, Format format)
        {
            Cell(row, col).CellStyle = book.Style(format);
            return true;
        }

        public bool writeNum(int row, int col, double value)
        {
            Cell(row, col).SetCellValue(value);
            return true;
        }

        public bool writeStr(int row, int col, string value, Format format)
        {
            ICell cell = Cell(row, col);
            cell.SetCellValue(value);
            if (format != null)
            {
                cell.CellStyle = book.Style(format);
            }
            return true;
        }

        public void setPicture(int row, int col, int pictureId)
        {
            if (drawing == null)
            {
                drawing = sheet.CreateDrawingPatriarch();
            }
            HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, col, row, col + 1, row + 1);
            drawing.CreatePicture(anchor, pictureId).Resize();
        }
    }
}
