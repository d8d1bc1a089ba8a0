/*
 * Writes the report's design strip sections through GeneralDataBlock, in the order the calls are
 * made: font style blocks, text lines, blank lines, images and page breaks. The heading methods
 * write fixed section titles. The render methods embed bitmaps found under the folder and prefix
 * in GetDocument().ArgumentList, converting each to PNG first when makePng is set. CreateLegend
 * writes one legend per enabled section flag, and two of those legends are read from a punching
 * shear output file. The Buildersum methods write the names of the drawn load combinations to a
 * .grf file, run BuildSum.exe, and embed WMF diagrams named after each load combination and the
 * document's FileName.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
namespace ReportGenerator
{
    public partial class ReportGenerator : System.Windows.Forms.Form
    {
        #region Report modules general

        /// <summary>
        /// Writes a 9-point style block, a blank line and the single line "MILD STEEL". No graphics
        /// or tables follow.
        /// </summary>
        void InsertRebarQuantity()
        {
            List<string> lines = new List<string>();
            //INSERT HEADING
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(1);
            // The list is cleared before and after each text block so every WriteTextBlock call
            // gets only the lines meant for it.
            lines.Clear();
            lines.Add("MILD STEEL");
            GeneralDataBlock.WriteTextBlock(lines);
            lines.Clear();
        }

        /// <summary>
        /// Writes the B.3 heading in the 12-point style, with one blank line before it and one
        /// after. The section is a heading only, with no content after it.
        /// </summary>
        void InsertMoment()
        {
            //INSERT HEADING
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(1);
            // A fresh local list per method, so no text carries over from other report modules.
            List<string> lines = new List<string>();
            lines.Clear();
            lines.Add("B.3 Design Moment ");
            GeneralDataBlock.WriteTextBlock(lines);
            lines.Clear();
            GeneralDataBlock.WriteBlankLine(1);
        }

        /// <summary>
        /// Same pattern as InsertMoment, for the B.4 heading: blank line, 12-point heading, blank
        /// line.
        /// </summary>
        void InsertTendonHeight()
        {
            //INSERT HEADING
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(1);
            List<string> lines = new List<string>();
            lines.Clear();
            lines.Add("B.4 Tendon Profile ");
            GeneralDataBlock.WriteTextBlock(lines);
            lines.Clear();
            GeneralDataBlock.WriteBlankLine(1);
        }

        /// <summary>
        /// Opens the design strip part of the report on a new page with the B heading and the B.1
        /// heading, then embeds the plan and elevation images when their BMP files exist. It
        /// returns false if either BMP is missing. The second image is still tried and the closing
        /// page break is still written, so with the plan present and the elevation missing the plan
        /// is embedded and the result is false.
        /// </summary>
        bool InsertGeometryRenders()
        {
            //INSERT HEADING
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
            List<string> lines = new List<string>();
            lines.Clear();
            // The page break comes after the style block but before the text, so both headings
            // start the new page in the 12-point style.
            GeneralDataBlock.AddPageBreak();
            // SpecificTitle is joined with +, so a null title yields just "B. Design Strip Report:
            // ".
            lines.Add("B. Design Strip Report: " + GetDocument().SpecificTitle);
            lines.Add("B.1 Geometry");
            GeneralDataBlock.WriteTextBlock(lines);

            // Starts true and only ever becomes false, so one missing image is enough to report
            // failure to the caller.
            bool continueReport = true;
            string graphic = "GeomPlan";
            string fullPath = "";
            // The path has no separator between ArgumentList[1] and the graphic name. For example,
            // folder D and prefix S give D\SGeomPlan.bmp. ArgumentList must hold at least two
            // entries.
            // GDI+ opens the bitmap by this path, so it takes the platform's separators.
            fullPath = (GetDocument().ArgumentList[0] + "\\" + GetDocument().ArgumentList[1] + graphic).Replace('\\', Path.DirectorySeparatorChar);
            lines.Clear();
            // Only the BMP is checked. The PNG is derived from it, so a PNG with no matching BMP
            // is never embedded.
            if (File.Exists(fullPath + ".bmp"))
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
                GeneralDataBlock.WriteBlankLine(1);
                lines.Add("- Plan");
                GeneralDataBlock.WriteTextBlock(lines);
                // With makePng set, the BMP is loaded and saved as a PNG with the same base name
                // next to it, and the PNG is embedded. Otherwise the BMP itself is embedded.
                if (makePng)
                {
                    Bitmap temp = new Bitmap(fullPath + ".bmp");
                    temp.Save(fullPath + ".png", System.Drawing.Imaging.ImageFormat.Png);
                    // Disposing releases the GDI+ hold on the source BMP once the PNG has been
                    // written.
                    temp.Dispose();
                    GeneralDataBlock.AddBitmap(fullPath + ".png");
                }
                else
                {
                    GeneralDataBlock.AddBitmap(fullPath + ".bmp");
                }
                // The blank line after the image separates it from whatever the next block writes.
                GeneralDataBlock.WriteBlankLine(1);
            }
            else
            {
                // Only the flag changes here. No heading or placeholder is written for the missing
                // plan.
                continueReport = false;
            }

            // The elevation image repeats the plan steps with the suffix GeomElev. fullPath is
            // rebuilt from the same two ArgumentList entries.
            graphic = "GeomElev";
            fullPath = "";
            fullPath = (GetDocument().ArgumentList[0] + "\\" + GetDocument().ArgumentList[1] + graphic).Replace('\\', Path.DirectorySeparatorChar);
            lines.Clear();
            if (File.Exists(fullPath + ".bmp"))
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
                GeneralDataBlock.WriteBlankLine(1);
                lines.Add("- Elevation");
                GeneralDataBlock.WriteTextBlock(lines);
                if (makePng)
                {
                    Bitmap temp = new Bitmap(fullPath + ".bmp");
                    temp.Save(fullPath + ".png", System.Drawing.Imaging.ImageFormat.Png);
                    temp.Dispose();
                    GeneralDataBlock.AddBitmap(fullPath + ".png");
                }
                else
                {
                    GeneralDataBlock.AddBitmap(fullPath + ".bmp");
                }
                GeneralDataBlock.WriteBlankLine(1);
            }
            else
            {
                // Missing elevation also clears the flag, whatever happened with the plan.
                continueReport = false;
            }

            lines.Clear();
            // Written on both the success and the failure paths, so the next section always starts
            // on a fresh page.
            GeneralDataBlock.AddPageBreak();
            return continueReport;
        }

        /// <summary>
        /// Writes the B.2 heading, then up to five load images in a fixed order: self weight,
        /// superimposed dead load, live, X and lateral. Each image is optional, and a missing one
        /// is skipped with no heading. continueReport is never set to false here, so the method
        /// always returns true.
        /// </summary>
        bool InsertLoadRenders()
        {
            bool continueReport = true;

            //INSERT HEADING
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
            List<string> lines = new List<string>();
            lines.Add("B.2 Applied loads");
            GeneralDataBlock.WriteTextBlock(lines);
            lines.Clear();
            // Each graphic suffix is appended straight onto the prefix in ArgumentList[1], the
            // same way as the geometry images.
            string graphic = "LoadElevSW";
            string fullPath = "";
            fullPath = (GetDocument().ArgumentList[0] + "\\" + GetDocument().ArgumentList[1] + graphic).Replace('\\', Path.DirectorySeparatorChar);
            if (File.Exists(fullPath + ".bmp"))
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
                GeneralDataBlock.WriteBlankLine(1);
                lines.Add("- Self Weight");
                GeneralDataBlock.WriteTextBlock(lines);
                // Same conversion rule as the geometry images: a PNG is written beside the BMP and
                // embedded when makePng is set.
                if (makePng)
                {
                    Bitmap temp = new Bitmap(fullPath + ".bmp");
                    temp.Save(fullPath + ".png", System.Drawing.Imaging.ImageFormat.Png);
                    temp.Dispose();
                    GeneralDataBlock.AddBitmap(fullPath + ".png");
                }
                else
                {
                    GeneralDataBlock.AddBitmap(fullPath + ".bmp");
                }
                GeneralDataBlock.WriteBlankLine(1);
            }
            lines.Clear();

            // Superimposed dead load image, checked and embedded by the same steps as the self
            // weight image.
            graphic = "LoadElevSDL";
            fullPath = "";
            fullPath = (GetDocument().ArgumentList[0] + "\\" + GetDocument().ArgumentList[1] + graphic).Replace('\\', Path.DirectorySeparatorChar);

            if (File.Exists(fullPath + ".bmp"))
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
                GeneralDataBlock.WriteBlankLine(1);
                lines.Add("- Superimposed Dead Load");
                GeneralDataBlock.WriteTextBlock(lines);
                if (makePng)
                {
                    Bitmap temp = new Bitmap(fullPath + ".bmp");
                    temp.Save(fullPath + ".png", System.Drawing.Imaging.ImageFormat.Png);
                    temp.Dispose();
                    GeneralDataBlock.AddBitmap(fullPath + ".png");
                }
                else
                {
                    GeneralDataBlock.AddBitmap(fullPath + ".bmp");
                }
                GeneralDataBlock.WriteBlankLine(1);
            }
            lines.Clear();

            // Live load image, same steps.
            graphic = "LoadElevLive";
            fullPath = "";
            fullPath = (GetDocument().ArgumentList[0] + "\\" + GetDocument().ArgumentList[1] + graphic).Replace('\\', Path.DirectorySeparatorChar);

            if (File.Exists(fullPath + ".bmp"))
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
                GeneralDataBlock.WriteBlankLine(1);
                lines.Add("- Live Load");
                GeneralDataBlock.WriteTextBlock(lines);
                if (makePng)
                {
                    Bitmap temp = new Bitmap(fullPath + ".bmp");
                    temp.Save(fullPath + ".png", System.Drawing.Imaging.ImageFormat.Png);
                    temp.Dispose();
                    GeneralDataBlock.AddBitmap(fullPath + ".png");
                }
                else
                {
                    GeneralDataBlock.AddBitmap(fullPath + ".bmp");
                }
                GeneralDataBlock.WriteBlankLine(1);
            }
            lines.Clear();

            // X load image, same steps.
            graphic = "LoadElevX";
            fullPath = "";
            fullPath = (GetDocument().ArgumentList[0] + "\\" + GetDocument().ArgumentList[1] + graphic).Replace('\\', Path.DirectorySeparatorChar);

            if (File.Exists(fullPath + ".bmp"))
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
                GeneralDataBlock.WriteBlankLine(1);
                lines.Add("- X Load");
                GeneralDataBlock.WriteTextBlock(lines);
                if (makePng)
                {
                    Bitmap temp = new Bitmap(fullPath + ".bmp");
                    temp.Save(fullPath + ".png", System.Drawing.Imaging.ImageFormat.Png);
                    temp.Dispose();
                    GeneralDataBlock.AddBitmap(fullPath + ".png");
                }
                else
                {
                    GeneralDataBlock.AddBitmap(fullPath + ".bmp");
                }
                GeneralDataBlock.WriteBlankLine(1);
            }
            lines.Clear();

            // Lateral load image, the last of the five.
            graphic = "LoadElevLat";
            fullPath = "";
            fullPath = (GetDocument().ArgumentList[0] + "\\" + GetDocument().ArgumentList[1] + graphic).Replace('\\', Path.DirectorySeparatorChar);

            if (File.Exists(fullPath + ".bmp"))
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
                GeneralDataBlock.WriteBlankLine(1);
                lines.Add("- Lateral Load");
                GeneralDataBlock.WriteTextBlock(lines);
                if (makePng)
                {
                    Bitmap temp = new Bitmap(fullPath + ".bmp");
                    temp.Save(fullPath + ".png", System.Drawing.Imaging.ImageFormat.Png);
                    temp.Dispose();
                    GeneralDataBlock.AddBitmap(fullPath + ".png");
                }
                else
                {
                    GeneralDataBlock.AddBitmap(fullPath + ".bmp");
                }
                GeneralDataBlock.WriteBlankLine(1);
            }
            lines.Clear();

            // A closing page break is always written, even when none of the five images exist.
            GeneralDataBlock.AddPageBreak();
            return continueReport;
        }

        /// <summary>
        /// Writes the B.5 heading in the 12-point style, framed by blank lines.
        /// </summary>
        void InsertStressCheck()
        {
            //INSERT HEADING
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(1);
            List<string> lines = new List<string>();
            lines.Clear();
            lines.Add("B.5 Stress check results / Code check ");
            GeneralDataBlock.WriteTextBlock(lines);
            lines.Clear();
            GeneralDataBlock.WriteBlankLine(1);
        }
        /// <summary>
        /// Starts a new page and writes the B.6 heading. It then delegates to
        /// InsertSection10_3(true) only when IncBaseReinforcement equals exactly 1; any other value
        /// leaves just the heading.
        /// </summary>
        void InsertRebar()
        {
            GeneralDataBlock.AddPageBreak();
            //INSERT HEADING
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
            List<string> lines = new List<string>();
            lines.Clear();
            lines.Add("B.6 Rebar Report ");
            GeneralDataBlock.WriteTextBlock(lines);
            GeneralDataBlock.WriteBlankLine(1);

            if(GetDocument().IncBaseReinforcement == 1)
            {
                InsertSection10_3(true);
            }
        }
        /// <summary>
        /// Writes one legend for each enabled section flag, always in the fixed order of the checks
        /// below, whatever order the sections are enabled in. Each legend has a 9-point title
        /// block, written with third style argument 1. The body is written with third argument 0,
        /// and a blank line follows. With no flags set, nothing is written.
        /// </summary>
        void CreateLegend()
        {
            List<string> lines = new List<string>();
            // Sections 2.1 and 2.2 share one legend, so it is written once even when both flags
            // are set.
            if (GetDocument().Sec_2_1 || GetDocument().Sec_2_2)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                // 2.2 takes precedence. With both flags set, the title reads "Legend (2.2):" and
                // the Seg row is included.
                if (GetDocument().Sec_2_2)
                {
                    lines.Add("Legend (2.2):");
                }
                else
                {
                    lines.Add("Legend (2.1):");
                }
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                // Tabs separate the abbreviation from its meaning, so each row lines up as two
                // columns in the output.
                lines.Add("Span\tC = Cantilever");
                if (GetDocument().Sec_2_2)
                {
                    lines.Add("Seg.\tSegment number");
                }
                lines.Add("Form\t1 = Rectangular, 2 = T or Inverted L, 3 = I, 4 = Extended T or L section");
                lines.Add("Rh\tElevation of top surface");
                lines.Add("TF\tTop flange");
                lines.Add("MF\tMiddle flange");
                lines.Add("BF\tBottom flange");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            if (GetDocument().Sec_2_5)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (2.5):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                // Two legends side by side through tabs: cap dimensions on the left and drop panel
                // dimensions on the right. The left column has four entries and the right has
                // five, so the last row fills the left column with "---".
                lines.Add("Drop Cap Dimensions:\t\tDrop Panel Dimensions:");
                lines.Add("CAP T = Total depth of cap\t\tDROP TL = Total depth left of joint"); 
                lines.Add("CAP B = Transverse Width\t\tDROP TR = Total depth right of joint"); 
                lines.Add("CAP DL = Extension left of joint\tDROP B = Transverse Width");
                lines.Add("CAP DR = Extension right of joint\tDROP L = Extension left of joint");
                lines.Add("--- \t\t\tDROP R = Extension right of joint");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            if (GetDocument().Sec_2_7)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (2.7):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();   
                lines.Add("The Column Boundary Condition (CBC):");
                // Each boundary condition code is right-aligned by tabs after its description.
                lines.Add("Fixed at both\t\t\t\t1");
                lines.Add("Hinged at near end, fixed at far end\t\t2");
                lines.Add("Fixed at near end, hinged at far end\t\t3");
                lines.Add("Fixed at near end, roller with rotational fixity at far end\t4");
                lines.Add("LC\tLower Column");
                lines.Add("UC\tUpper Column");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            if (GetDocument().Sec_3_1)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (3.1):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                lines.Add("Class:\tSW: Selfweight, LL: Live Load, SDL: Superimposed Dead Load, X: Other Loading");
                // The embedded newline and tab wrap the Type row onto a second line inside one
                // list entry, indented under the first.
                lines.Add("Type:\tU: Uniform, P: Partial Uniform, L: Line Load, M: Applied Moment\n\tC: Concentrated Load, R: Triangle, V: Variable, T: Trapezoidal");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            // Sections 4.1 and 4.2 share one legend describing section properties.
            if (GetDocument().Sec_4_1 || GetDocument().Sec_4_2)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (4.1, 4.2):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                lines.Add("Yb: distance from centroid to bottom fiber");
                lines.Add("Yt: distance from centroid to top fiber");
                lines.Add("I: gross moment of inertia");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            // Legend for the tendon profile type codes 1 to 5.
            if (GetDocument().Sec_7_1)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (7.1):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                lines.Add("Type");
                lines.Add("  1 = reversed parabola");
                lines.Add("  2 = simple parabola with straight portion over support");
                lines.Add("  3 = harped tendon");
                lines.Add("  4 = straight tendon");
                lines.Add("  5 = extended reversed parabola");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            // The C1 and C2 meanings depend on the profile type listed in the 7.1 legend.
            if (GetDocument().Sec_7_2)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (7.2):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                lines.Add("CGS C1: CGS of left middle point of tendon for type 5 profile");
                lines.Add("CGS C2: CGS of right middle point of tendon for type 5 profile or middle point of other types");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            if (GetDocument().Sec_7_3)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (7.3):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                lines.Add("From: Starting span of tendon");
                lines.Add("To: End span of tendon");
                lines.Add("Extension: Extension of the tendon after last span into the next span normalized to then span length");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            // Either flag writes the same single legend, titled for both sections.
            if (GetDocument().Sec_10_1 || GetDocument().Sec_11_1)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (10.1, 11.1):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                lines.Add("From: Beginning of rebar measured from left support of the span");
                lines.Add("To: End of rebar measured from left support of the span");
                lines.Add("As Required: Envelope of minimum and ultimate rebar");
                lines.Add("Ultimate: Required rebar for ultimate load combinations");
                lines.Add("Minimum: Required minimum rebar");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            // Either flag writes one legend for the bar list columns.
            if (GetDocument().Sec_10_2 || GetDocument().Sec_11_2)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (10.2, 11_2):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                lines.Add("ID: ID number of the bar as shown on graph");
                lines.Add("From: Beginning of rebar measured from left support of the span");
                lines.Add("Quantity: Number of bars");
                lines.Add("Size: Bar number");
                lines.Add("Length: Total length of the bar");
                lines.Add("Area: Area of reinforcement");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            if (GetDocument().Sec_12)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (12):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                lines.Add("d: Effective depth of section for shear rebar calculation");
                lines.Add("Vu: Ultimate shear");
                lines.Add("Ratio: ratio of ultimate to allowable shear stress");
                lines.Add("Req.: Required shear reinforcement per unit length");
                lines.Add("Spacing: Spacing between shear rebar");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            // The legend text is not fixed here. It replaces lines with whatever
            // BlockPunchingShear.ReadBlockData returns from punout_compact.dat in the folder given
            // by ArgumentList[0], then edits those rows before writing them.
            if (GetDocument().Sec_13)
            {
                BlockPunchingShear punchingShear = new BlockPunchingShear(GetDocument());
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (13):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                //READ LEGEND FROM PUNCHING SHEAR OUTPUT
                lines = punchingShear.ReadBlockData("LEGEND:", 4, "Note", GetDocument().ArgumentList[0] + "\\punout_compact.dat");
                // Removes rows containing the shear stress and bending stress tokens. The next
                // loop rewrites the total stress row as a single "Maximum stress" entry, so the
                // legend shows one stress column.
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].Contains("SHstr"))
                    {
                        lines.RemoveAt(i);
                    }
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].Contains("BMstr"))
                    {
                        lines.RemoveAt(i);
                    }
                }
                // The whole matching line is replaced, not just the token, so any other text on
                // that row is lost.
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].Contains("TOTstr"))
                    {
                        lines[i] = " Stress                                  : Maximum stress";
                    }
                }
                // Drops the support ID row from the legend read from the file.
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].Contains("Column/Support ID"))
                    {
                        lines.RemoveAt(i);
                    }
                }
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            // Legend for the two loss abbreviations in section 15.3.
            if (GetDocument().Sec_15_3)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (15.3):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                lines.Add("FL: Friction loss");
                lines.Add("LTL: Long term loss");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            // Legend for the load type codes 1 to 4.
            if (GetDocument().Sec_22)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (22):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                lines.Add("TYPE");
                lines.Add("1 = Uniform                  2 = Concentrated");
                lines.Add("3 = Partial Uniform      4 = Applied Moment");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
            // Same source file and same edits as the section 13 legend, only with a different
            // title. With both flags set, the same legend body appears twice.
            if (GetDocument().Sec_30)
            {
                BlockPunchingShear punchingShear = new BlockPunchingShear(GetDocument());
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                lines.Clear();
                lines.Add("Legend (30):");
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                lines.Clear();
                //READ LEGEND FROM PUNCHING SHEAR OUTPUT
                lines = punchingShear.ReadBlockData("LEGEND:", 4, "Note", GetDocument().ArgumentList[0] + "\\punout_compact.dat");
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].Contains("SHstr"))
                    {
                        lines.RemoveAt(i);
                    }
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].Contains("BMstr"))
                    {
                        lines.RemoveAt(i);
                    }
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].Contains("TOTstr"))
                    {
                        lines[i] = " Stress                                  : Maximum stress";
                    }
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].Contains("Column/Support ID"))
                    {
                        lines.RemoveAt(i);
                    }
                }
                GeneralDataBlock.WriteTextBlock(lines);
                GeneralDataBlock.WriteBlankLine(1);
            }
        }

        #endregion

        #region Callers
        /// <summary>
        /// The handler has no body, so the panel paints only with its default drawing.
        /// </summary>
        private void splitContainer2_Panel2_Paint(object sender, PaintEventArgs e)
        {

        }
        #endregion

        #region Graphic Callers
        /// <summary>
        /// Writes the names of the load combinations marked Draw to PathName\FileName.grf, one per
        /// line, in LoadCombinations order. The StreamWriter constructor replaces any existing
        /// file. With no drawn combinations, the file is left empty.
        /// </summary>
        void CreateBuilderSumFile()
        {
            string buildersumFile = GetDocument().PathName + "\\" + GetDocument().FileName + ".grf";
            StreamWriter fileWrite = new StreamWriter(buildersumFile);
            foreach (CLoadCombination temp in GetDocument().LoadCombinations)
            {
                if (temp.Draw)
                {
                    fileWrite.WriteLine(temp.Name);
                }
            }
            fileWrite.Close();
        }
        /// <summary>
        /// Runs BuildSum.exe once, and only when at least one load combination has Draw set. The
        /// return inside the loop stops after the first drawn combination, so the number of drawn
        /// combinations does not change how often the program starts. WaitForExit blocks the
        /// calling thread until the process ends.
        /// </summary>
        void CallBuildersum()
        {
            foreach (CLoadCombination temp in GetDocument().LoadCombinations)
            {
                if (temp.Draw)
                {
                    string buildersumPath;
                    string buildersumArgs;
                    // These values are what the message shows if an exception occurs before the
                    // real path is assigned below.
                    buildersumPath = " builder sum ";
                    buildersumArgs = " builder sum ";
                    try
                    {
                        // ProgramFolder is concatenated directly, so it must already end with a
                        // separator for the path to be valid.
                        buildersumPath = GetDocument().ProgramFolder + "BuildSum.exe";
                        // The arguments are the working folder with a trailing backslash, followed
                        // by the /4 switch.
                        buildersumArgs = GetDocument().PathName + "\\ /4";
                        this.myProcess = Process.Start(buildersumPath, buildersumArgs);
                        myProcess.WaitForExit();

                    }
                    catch
                    {
                        // On a failure to start, such as the executable not being found, the
                        // attempted path is stored on the document for later reporting and shown
                        // to the user. The report generation carries on.
                        GetDocument().err_process_begin = buildersumPath;
                        MessageBox.Show("error. Expected to find application @ " + buildersumPath);
                    }
                    // Process.Start can return null when no new process is started, so Close is
                    // called only on a real process object.
                    if(myProcess != null)
                        myProcess.Close();
                    return;
                }
            }
        }
        /// <summary>
        /// For each drawn load combination, writes a bold combination name line. For combinations
        /// whose Category is not exactly "STRENGTH" (a case-sensitive compare), and only when
        /// PTMode is 1, it also embeds the top and bottom stress diagrams, followed by their
        /// captions.
        /// </summary>
        void AddBuildersumGraphicsEnvelope()
        {
            string fullPath = "";
            List<string> lines = new List<string>();
            foreach (CLoadCombination temp in GetDocument().LoadCombinations)
            {
                if (temp.Draw)
                {
                    //INSERT LOAD COMBINATION NAME
                    GeneralDataBlock.WriteFontStyleBlock("Arial", 10, 1, 0, 0, 1);
                    lines.Clear();
                    lines.Add("LOAD COMBINATION: " + temp.Name);
                    GeneralDataBlock.WriteTextBlock(lines);

                    //INSERT STRESS
                    if (temp.Category != "STRENGTH" && GetDocument().PTMode == 1)
                    {
                        // File names carry no folder, for example combination "Service" with
                        // FileName "slab" gives Service_stress_top_slab.wmf. The captions are
                        // written after the images.
                        fullPath = temp.Name + "_stress_top_" + GetDocument().FileName + ".wmf";
                        GeneralDataBlock.AddBitmap(fullPath, 0);
                        fullPath = temp.Name + "_stress_bottom_" + GetDocument().FileName + ".wmf";
                        // The bottom stress diagram passes 300 as the second argument instead of
                        // the 0 used for the top one.
                        GeneralDataBlock.AddBitmap(fullPath, 300);
                        GeneralDataBlock.WriteBlankLine(1);
                        GeneralDataBlock.WriteFontStyleBlock("Times", 12, 1, 0, 0, 1);
                        lines.Clear();
                        lines.Add("Service Combination Stresses".ToUpper());
                        GeneralDataBlock.WriteTextBlock(lines);
                        GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                        lines.Clear();
                        lines.Add("(Tension stress positive)");
                        GeneralDataBlock.WriteTextBlock(lines);
                    }
                }
            }
        }
        /// <summary>
        /// Selects load combinations by text rather than by the Draw flag. Both Name and Category
        /// must contain "Envelope", case-sensitively. For each match it writes the name line, the
        /// moment diagram and the design moment captions.
        /// </summary>
        void AddBuildersumGraphicsMoment()
        {
            string fullPath = "";
            List<string> lines = new List<string>();
            foreach (CLoadCombination temp in GetDocument().LoadCombinations)
            {
                if (temp.Name.Contains("Envelope") && temp.Category.Contains("Envelope"))
                {

                    //INSERT LOAD COMBINATION NAME
                    GeneralDataBlock.WriteFontStyleBlock("Arial", 10, 1, 0, 0, 1);
                    lines.Clear();
                    lines.Add("LOAD COMBINATION: " + temp.Name);
                    GeneralDataBlock.WriteTextBlock(lines);

                    //INSERT MOMENT
                    fullPath = temp.Name + "_moment_" + GetDocument().FileName + ".wmf";
                    GeneralDataBlock.AddBitmap(fullPath, 0);
                    GeneralDataBlock.WriteBlankLine(1);
                    GeneralDataBlock.WriteFontStyleBlock("Times", 12, 1, 0, 0, 1);
                    lines.Clear();
                    lines.Add("DESIGN MOMENT");
                    GeneralDataBlock.WriteTextBlock(lines);
                    GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                    lines.Clear();
                    lines.Add("(Moment is drawn on tension side)");
                    GeneralDataBlock.WriteTextBlock(lines);
                }
            }
        }
        /// <summary>
        /// For each drawn load combination, writes the name line, then the stress diagrams when the
        /// same rule as the envelope method allows. It then writes the moment diagram and the
        /// reinforcement diagram, each with captions, and ends with a page break. Each drawn
        /// combination therefore takes at least one page of its own.
        /// </summary>
        void AddBuildersumGraphics()
        {
            string fullPath = "";
            List<string> lines = new List<string>();
            foreach (CLoadCombination temp in GetDocument().LoadCombinations)
            {
                if (temp.Draw)
                {
                    //INSERT LOAD COMBINATION NAME
                    GeneralDataBlock.WriteFontStyleBlock("Arial", 10, 1, 0, 0, 1);
                    lines.Clear();
                    lines.Add("LOAD COMBINATION: " + temp.Name);
                    GeneralDataBlock.WriteTextBlock(lines);

                    //INSERT STRESS
                    if (temp.Category != "STRENGTH" && GetDocument().PTMode == 1)
                    {
                        fullPath = temp.Name + "_stress_top_" + GetDocument().FileName + ".wmf";
                        GeneralDataBlock.AddBitmap(fullPath, 0);

                        fullPath = temp.Name + "_stress_bottom_" + GetDocument().FileName + ".wmf";
                        GeneralDataBlock.AddBitmap(fullPath, 300);
                        GeneralDataBlock.WriteBlankLine(1);
                        GeneralDataBlock.WriteFontStyleBlock("Times", 12, 1, 0, 0, 1);
                        lines.Clear();
                        lines.Add("Service Combination Stresses".ToUpper());
                        GeneralDataBlock.WriteTextBlock(lines);
                        GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                        lines.Clear();
                        lines.Add("(Tension stress positive)");
                        GeneralDataBlock.WriteTextBlock(lines);
                    }

                    //INSERT MOMENT
                    fullPath = temp.Name + "_moment_" + GetDocument().FileName + ".wmf";
                    GeneralDataBlock.AddBitmap(fullPath, 0);
                    GeneralDataBlock.WriteBlankLine(1);
                    GeneralDataBlock.WriteFontStyleBlock("Times", 12, 1, 0, 0, 1);
                    lines.Clear();
                    lines.Add("DESIGN MOMENT");
                    GeneralDataBlock.WriteTextBlock(lines);
                    GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                    lines.Clear();
                    lines.Add("(Moment is drawn on tension side)");
                    GeneralDataBlock.WriteTextBlock(lines);

                    //INSERT REBAR
                    fullPath = temp.Name + "_rebar_" + GetDocument().FileName + ".wmf";
                    GeneralDataBlock.AddBitmap(fullPath, 0);
                    GeneralDataBlock.WriteBlankLine(1);
                    GeneralDataBlock.WriteFontStyleBlock("Times", 12, 1, 0, 0, 1);
                    lines.Clear();
                    lines.Add("REINFORCEMENT");
                    GeneralDataBlock.WriteTextBlock(lines);
                    GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                    lines.Clear();
                    lines.Add("REQUIRED AND PROVIDED");
                    GeneralDataBlock.WriteTextBlock(lines);

                    // The break after each combination keeps the next combination's diagrams from
                    // sharing a page with this one.
                    GeneralDataBlock.AddPageBreak();
                }
            }
        }
        #endregion
    }
}
