/*
 * Emits a line-based markup stream for the report through the writer held by the static myDoc,
 * which must be assigned before any method here runs. Each block sits between a start marker line
 * such as ~DATA_TEXT and its matching end marker. The header, footer and bitmap writers build on
 * the font-style and text-block writers, so a font block comes before the text or bitmap it
 * styles. When Sec_Report is false, the header and footer also write a first-page variant ahead of
 * the regular one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using libxl;

namespace ReportGenerator
{
    class GeneralDataBlock
    {
        /// <summary>
        /// Every static method goes through this field, so a null value makes each of them throw a
        /// NullReferenceException on first use.
        /// </summary>
        public static CDoc myDoc;

        static CDoc GetDocument()
        {
            return myDoc;
        }

        /// <summary>
        /// Writes six lines: the start marker, the trimmed font name, the size, the three style
        /// flags joined by spaces, the location and the end marker. For example, bold=1, italic=0
        /// and underlined=0 give the line "1 0 0".
        /// </summary>
        public static void WriteFontStyleBlock(string name, int size, int bold, int italic, int underlined, int location)
        {
            GetDocument().myWriter.WriteLine("~DATA_FONTSTYLE");
            GetDocument().myWriter.WriteLine(name.Trim());
            GetDocument().myWriter.WriteLine(size);
            GetDocument().myWriter.WriteLine(bold.ToString().Trim() + " " + italic.ToString().Trim() + " " + underlined.ToString().Trim());
            GetDocument().myWriter.WriteLine(location);
            GetDocument().myWriter.WriteLine("~END_DATA_FONTSTYLE");
        }

        /// <summary>
        /// Maps each flag to 1 or 0 and delegates, so both overloads produce the same block layout.
        /// </summary>
        public static void WriteFontStyleBlock(string name, int size, bool bold, bool italic, bool underlined, bool location)
        {
            WriteFontStyleBlock(name, size, bold ? 1 : 0, italic ? 1 : 0, underlined ? 1 : 0, location ? 1 : 0);
        }

        /// <summary>
        /// Each string is written untrimmed as its own line; an empty list still yields the start
        /// and end markers.
        /// </summary>
        public static void WriteTextBlock(List<string> TextLines)
        {
            GetDocument().myWriter.WriteLine("~DATA_TEXT");
            foreach (string Line in TextLines)
            {
                GetDocument().myWriter.WriteLine(Line);
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TEXT");
        }

        public static void AddPageBreak()
        {
            GetDocument().myWriter.WriteLine("~PAGEBREAK");
        }

        /// <summary>
        /// A count of zero or less leaves only the two markers.
        /// </summary>
        public static void WriteBlankLine(int number)
        {
            GetDocument().myWriter.WriteLine("~DATA_TEXT");
            for (int line = 0; line < number; line++)
            {
                GetDocument().myWriter.WriteLine("");
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TEXT");
        }

        /// <summary>
        /// Both blocks hold the same two lines in an 8-point plain font with location 0.
        /// </summary>
        public static void WriteHeader()
        {
            List<string> TxtLines = new List<string>();
            if (!GetDocument().Sec_Report)
            {
                GetDocument().myWriter.WriteLine("~FIRST_HEADERSCRIPT_BEGIN");
                GetDocument().myWriter.WriteLine("~SCRIPT_BEGIN");
                WriteFontStyleBlock(GetDocument().FontName, 8, 0, 0, 0, 0);
                TxtLines.Add("Project Name: " + GetDocument().GeneralTitle.Trim() + "   Specific Title: " + GetDocument().SpecificTitle.Trim());
                // ToLongDateString follows the current culture, so the date text depends on the
                // machine's locale.
                TxtLines.Add("File Name: " + GetDocument().FileName.Trim() + "   Date of Generation: " + DateTime.Now.Date.ToLongDateString().ToString());
                WriteTextBlock(TxtLines);
                GetDocument().myWriter.WriteLine("~SCRIPT_END");
                GetDocument().myWriter.WriteLine("~FIRST_HEADERSCRIPT_END");
            }

            GetDocument().myWriter.WriteLine("~HEADERSCRIPT_BEGIN");
            GetDocument().myWriter.WriteLine("~SCRIPT_BEGIN");
            WriteFontStyleBlock(GetDocument().FontName, 8, 0, 0, 0, 0);
            // The list still holds the first-page lines, and without clearing it the regular
            // header would carry four lines.
            TxtLines.Clear();
            TxtLines.Add("Project Name: " + GetDocument().GeneralTitle.Trim() + "   Specific Title: " + GetDocument().SpecificTitle.Trim());
            TxtLines.Add("File Name: " + GetDocument().FileName.Trim() + "   Date of Generation: " + DateTime.Now.Date.ToLongDateString().ToString());
           
            WriteTextBlock(TxtLines );
            GetDocument().myWriter.WriteLine("~SCRIPT_END");
            GetDocument().myWriter.WriteLine("~HEADERSCRIPT_END");
        }

        /// <summary>
        /// The footer uses a 9-point font with location 1. Its text block opens with a single-space
        /// line, followed by the two company lines or, if both are blank, two fixed contact lines.
        /// </summary>
        public static void WriteFooter()
        {
            List<string> TxtLines = new List<string>();

            if (!GetDocument().Sec_Report)
            {
                GetDocument().myWriter.WriteLine("~FIRST_FOOTERSCRIPT_BEGIN");
                GetDocument().myWriter.WriteLine("~SCRIPT_BEGIN");
                WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 1);
                TxtLines.Add(" ");
                // Trim is called on both values, so neither may be null; one non-blank value is
                // enough to use the company lines, which are then written untrimmed.
                if (GetDocument().CompanyInfo1.Trim() == "" && GetDocument().CompanyInfo2.Trim() == "")
                {
                    TxtLines.Add("email: support@reportvendor.example  website: http://www.reportvendor.example");
                    TxtLines.Add("100 Sample Road, Suite 1, Sample City, Sample State, 00000, USA,  Tel: (555) 010-0000  Fax (555) 010-0001");
                }
                else
                {
                    TxtLines.Add(GetDocument().CompanyInfo1);
                    TxtLines.Add(GetDocument().CompanyInfo2);
                }
                WriteTextBlock(TxtLines);
                GetDocument().myWriter.WriteLine("~SCRIPT_END");
                GetDocument().myWriter.WriteLine("~FIRST_FOOTERSCRIPT_END");
            }

            GetDocument().myWriter.WriteLine("~FOOTERSCRIPT_BEGIN");
            GetDocument().myWriter.WriteLine("~SCRIPT_BEGIN");
            WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 1);
            TxtLines.Clear();
            TxtLines.Add(" ");
            if (GetDocument().CompanyInfo1.Trim() == "" && GetDocument().CompanyInfo2.Trim() == "")
            {
                TxtLines.Add("email: support@reportvendor.example  website: http://www.reportvendor.example");
                TxtLines.Add("100 Sample Road, Suite 1, Sample City, Sample State, 00000, USA,  Tel: (555) 010-0000  Fax (555) 010-0001");
            }
            else
            {
                TxtLines.Add(GetDocument().CompanyInfo1);
                TxtLines.Add(GetDocument().CompanyInfo2);
            }
            WriteTextBlock(TxtLines);
            GetDocument().myWriter.WriteLine("~SCRIPT_END");
            GetDocument().myWriter.WriteLine("~FOOTERSCRIPT_END");

        }

        /// <summary>
        /// The embedded line breaks produce separate lines: a single space, the trimmed file name,
        /// another single space, then 1, 0 and 0.
        /// </summary>
        public static void AddBitmap(string FileName)
        {
            WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_BITMAP\n ");
            GetDocument().myWriter.WriteLine(FileName.Trim());
            GetDocument().myWriter.WriteLine(" \n1\n0\n0");
            GetDocument().myWriter.WriteLine("~END_DATA_BITMAP");
        }
        /// <summary>
        /// The lines around the file name are empty rather than a single space, and the location is
        /// the third line after the name, so passing 0 gives the same numbers as the other
        /// overload.
        /// </summary>
        public static void AddBitmap(string FileName, int location)
        {
            WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_BITMAP\n");
            GetDocument().myWriter.WriteLine(FileName.Trim());
            GetDocument().myWriter.WriteLine("\n1\n" + location.ToString() + "\n0");
            GetDocument().myWriter.WriteLine("~END_DATA_BITMAP");
        }
    }
}
