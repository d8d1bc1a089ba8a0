/*
 * Builds the load-combination section of a report, along with two bare section headings, by
 * writing text blocks through GeneralDataBlock. InsertDesignLoad reads factor values from a .ADB
 * file, where each value sits on a line found by a quoted key. It turns each combination slot into
 * one line of text with getDetailCombi and writes the strength, service and, in one PT mode,
 * initial combinations. It then hands off to InsertDesignLoadLateral, which reads two lateral
 * combinations from a .lat file. Both file paths come from GetDocument().ArgumentList: the .ADB
 * file sits in the parent of the first entry and the .lat file inside it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
namespace ReportGenerator
{
	public partial class ReportGenerator : Form
	{
		/// <summary>
		/// Writes the "A.2 Load Combinations" heading, then the strength, service and initial
		/// combinations, then the lateral block. Returns false only when the .ADB file is missing.
		/// In that case the heading has already been written, and nothing after it, including the
		/// lateral block, is written. buildingcode only decides which sub-headings the service
		/// combinations get.
		/// </summary>
		private bool InsertDesignLoad(string buildingcode)
		{
			// Font size 12 is used for section headings here and in InsertPunching and
			// InsertDeflection, while size 10 is set later for the combination lines.
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
			GeneralDataBlock.WriteBlankLine(1);
			// The same list is reused for every text block in this method and cleared after each
			// write, so each WriteTextBlock call gets only its own block's lines.
			List<string> list = new List<string>();
			list.Clear();
			list.Add("A.2 Load Combinations ");
			GeneralDataBlock.WriteTextBlock(list);
			list.Clear();

			string projectFolder = GetDocument().ArgumentList[0];
			// ArgumentList[0] is cut at its last backslash to get its parent directory. For
			// example, "C:\proj\run\job" becomes "C:\proj\run", and with ArgumentList[1] = "slab"
			// the file read is "C:\proj\run\slab.ADB". If there is no backslash, lastBackslash is
			// -1 and Substring throws.
			int lastBackslash = projectFolder.LastIndexOf('\\');
			projectFolder = projectFolder.Substring(0, lastBackslash);
			string adbFile = projectFolder + "\\" + GetDocument().ArgumentList[1] + ".ADB";
			if (!File.Exists(adbFile))
			{
				return false;
			}
			StreamReader streamReader = new StreamReader(adbFile);
			string line = "";
			char[] separator = new char[] { ' ' };
			
			// Each of these ten arrays holds the four combination slots (index 0 to 3) for one
			// load type. dlStrength to secStrength are the strength factors for DL, LL, SDL, X and
			// Sec. dlService to ptService are the service factors for DL, LL, SDL, X and PT. A slot
			// whose key is absent from the file stays "0".
			string[] dlStrength = new string[] { "0", "0", "0", "0" };
			string[] llStrength = new string[] { "0", "0", "0", "0" };
			string[] sdlStrength = new string[] { "0", "0", "0", "0" };
			string[] xStrength = new string[] { "0", "0", "0", "0" };
			string[] secStrength = new string[] { "0", "0", "0", "0" };
			string[] dlService = new string[] { "0", "0", "0", "0" };
			string[] llService = new string[] { "0", "0", "0", "0" };
			string[] sdlService = new string[] { "0", "0", "0", "0" };
			string[] xService = new string[] { "0", "0", "0", "0" };
			string[] ptService = new string[] { "0", "0", "0", "0" };
			string dlInitial = "0";
			string llInitial = "0";
			string sdlInitial = "0";
			string xInitial = "0";
			string ptInitial = "0";
			// Lines are read one at a time. Blank or whitespace-only lines are skipped, and a line
			// that matches none of the keys below is ignored.
			while (!streamReader.EndOfStream)
			{
				line = streamReader.ReadLine();
				if (line.Trim() != "")
				{
					// The quotes are part of the search key. Because of them, "\"Factor_DL_Ult\""
					// does not match a line holding "\"Factor_DL_Ult1\"". Without the quotes, the
					// unsuffixed key would also capture the numbered lines, because it is tested
					// first.
					// The loop keeps only the last space-separated token, so the factor must
					// be the last thing on the line. If the same key appears on several lines,
					// the last one read wins.
					if (line.Contains("\"Factor_DL_Ult\""))
					{
						foreach (string token in line.Split(separator))
						{
							dlStrength[0] = token;
						}
					}
					else if (line.Contains("\"Factor_DL_Ult1\""))
					{
						foreach (string token in line.Split(separator))
						{
							dlStrength[1] = token;
						}
					}
					else if (line.Contains("\"Factor_DL_Ult2\""))
					{
						foreach (string token in line.Split(separator))
						{
							dlStrength[2] = token;
						}
					}
					else if (line.Contains("\"Factor_DL_Ult3\""))
					{
						foreach (string token in line.Split(separator))
						{
							dlStrength[3] = token;
						}
					}
					else if (line.Contains("\"Factor_LL_Ult\""))
					{
						foreach (string token in line.Split(separator))
						{
							llStrength[0] = token;
						}
					}
					else if (line.Contains("\"Factor_LL_Ult1\""))
					{
						foreach (string token in line.Split(separator))
						{
							llStrength[1] = token;
						}
					}
					else if (line.Contains("\"Factor_LL_Ult2\""))
					{
						foreach (string token in line.Split(separator))
						{
							llStrength[2] = token;
						}
					}
					else if (line.Contains("\"Factor_LL_Ult3\""))
					{
						foreach (string token in line.Split(separator))
						{
							llStrength[3] = token;
						}
					}
					else if (line.Contains("\"Factor_SDL_Ult\""))
					{
						foreach (string token in line.Split(separator))
						{
							sdlStrength[0] = token;
						}
					}
					else if (line.Contains("\"Factor_SDL_Ult1\""))
					{
						foreach (string token in line.Split(separator))
						{
							sdlStrength[1] = token;
						}
					}
					else if (line.Contains("\"Factor_SDL_Ult2\""))
					{
						foreach (string token in line.Split(separator))
						{
							sdlStrength[2] = token;
						}
					}
					else if (line.Contains("\"Factor_SDL_Ult3\""))
					{
						foreach (string token in line.Split(separator))
						{
							sdlStrength[3] = token;
						}
					}
					else if (line.Contains("\"Factor_X_Ult\""))
					{
						foreach (string token in line.Split(separator))
						{
							xStrength[0] = token;
						}
					}
					else if (line.Contains("\"Factor_X_Ult1\""))
					{
						foreach (string token in line.Split(separator))
						{
							xStrength[1] = token;
						}
					}
					else if (line.Contains("\"Factor_X_Ult2\""))
					{
						foreach (string token in line.Split(separator))
						{
							xStrength[2] = token;
						}
					}
					else if (line.Contains("\"Factor_X_Ult3\""))
					{
						foreach (string token in line.Split(separator))
						{
							xStrength[3] = token;
						}
					}
					else if (line.Contains("\"Factor_Sec_Ult\""))
					{
						foreach (string token in line.Split(separator))
						{
							secStrength[0] = token;
						}
					}
					else if (line.Contains("\"Factor_Sec_Ult1\""))
					{
						foreach (string token in line.Split(separator))
						{
							secStrength[1] = token;
						}
					}
					else if (line.Contains("\"Factor_Sec_Ult2\""))
					{
						foreach (string token in line.Split(separator))
						{
							secStrength[2] = token;
						}
					}
					else if (line.Contains("\"Factor_Sec_Ult3\""))
					{
						foreach (string token in line.Split(separator))
						{
							secStrength[3] = token;
						}
					}
					else if (line.Contains("\"Factor_DL_Service\""))
					{
						foreach (string token in line.Split(separator))
						{
							dlService[0] = token;
						}
					}
					else if (line.Contains("\"Factor_DL_Service1\""))
					{
						foreach (string token in line.Split(separator))
						{
							dlService[1] = token;
						}
					}
					else if (line.Contains("\"Factor_DL_Service2\""))
					{
						foreach (string token in line.Split(separator))
						{
							dlService[2] = token;
						}
					}
					else if (line.Contains("\"Factor_DL_Service3\""))
					{
						foreach (string token in line.Split(separator))
						{
							dlService[3] = token;
						}
					}
					else if (line.Contains("\"Factor_LL_Service\""))
					{
						foreach (string token in line.Split(separator))
						{
							llService[0] = token;
						}
					}
					else if (line.Contains("\"Factor_LL_Service1\""))
					{
						foreach (string token in line.Split(separator))
						{
							llService[1] = token;
						}
					}
					else if (line.Contains("\"Factor_LL_Service2\""))
					{
						foreach (string token in line.Split(separator))
						{
							llService[2] = token;
						}
					}
					else if (line.Contains("\"Factor_LL_Service3\""))
					{
						foreach (string token in line.Split(separator))
						{
							llService[3] = token;
						}
					}
					else if (line.Contains("\"Factor_SDL_Service\""))
					{
						foreach (string token in line.Split(separator))
						{
							sdlService[0] = token;
						}
					}
					else if (line.Contains("\"Factor_SDL_Service1\""))
					{
						foreach (string token in line.Split(separator))
						{
							sdlService[1] = token;
						}
					}
					else if (line.Contains("\"Factor_SDL_Service2\""))
					{
						foreach (string token in line.Split(separator))
						{
							sdlService[2] = token;
						}
					}
					else if (line.Contains("\"Factor_SDL_Service3\""))
					{
						foreach (string token in line.Split(separator))
						{
							sdlService[3] = token;
						}
					}
					else if (line.Contains("\"Factor_X_Service\""))
					{
						foreach (string token in line.Split(separator))
						{
							xService[0] = token;
						}
					}
					else if (line.Contains("\"Factor_X_Service1\""))
					{
						foreach (string token in line.Split(separator))
						{
							xService[1] = token;
						}
					}
					else if (line.Contains("\"Factor_X_Service2\""))
					{
						foreach (string token in line.Split(separator))
						{
							xService[2] = token;
						}
					}
					else if (line.Contains("\"Factor_X_Service3\""))
					{
						foreach (string token in line.Split(separator))
						{
							xService[3] = token;
						}
					}
					else if (line.Contains("\"Factor_PT_Service\""))
					{
						foreach (string token in line.Split(separator))
						{
							ptService[0] = token;
						}
					}
					else if (line.Contains("\"Factor_PT_Service1\""))
					{
						foreach (string token in line.Split(separator))
						{
							ptService[1] = token;
						}
					}
					else if (line.Contains("\"Factor_PT_Service2\""))
					{
						foreach (string token in line.Split(separator))
						{
							ptService[2] = token;
						}
					}
					else if (line.Contains("\"Factor_PT_Service3\""))
					{
						foreach (string token in line.Split(separator))
						{
							ptService[3] = token;
						}
					}
					else if (line.Contains("\"Factor_DL_Ini\""))
					{
						foreach (string token in line.Split(separator))
						{
							dlInitial = token;
						}
					}
					else if (line.Contains("\"Factor_LL_Ini\""))
					{
						foreach (string token in line.Split(separator))
						{
							llInitial = token;
						}
					}
					else if (line.Contains("\"Factor_SDL_Ini\""))
					{
						foreach (string token in line.Split(separator))
						{
							sdlInitial = token;
						}
					}
					else if (line.Contains("\"Factor_X_Ini\""))
					{
						foreach (string token in line.Split(separator))
						{
							xInitial = token;
						}
					}
					else if (line.Contains("\"Factor_PT_Ini\""))
					{
						foreach (string token in line.Split(separator))
						{
							ptInitial = token;
						}
					}
				}
			}
			// Every factor string is parsed below with Convert.ToDecimal in the invariant culture,
			// as the file writes them with a dot. A token that is not a number, including an empty
			// token left by a trailing space, throws here because nothing catches it.
			streamReader.Close();
			// Switches to size 10 for the body lines of every combination block that follows.
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 0, 0, 0, 0);
			GeneralDataBlock.WriteBlankLine(1);
			// Labels are positional: factors[i] is passed together with label i. So the DL
			// strength factor appears under "SW" and the Sec factor under "HYP". Service and
			// initial rows use "PT" as their fifth label.
			string[] strengthLabels = new string[] { "SW", "LL", "SDL", "X", "HYP" };
			string[] serviceLabels = new string[] { "SW", "LL", "SDL", "X", "PT" };
			// number counts only the lines actually written, so numbering has no gaps. For
			// example, if slot 0 yields an empty string and slots 1 and 2 yield text, they are
			// written as "1. ..." and "2. ...".
			int number = 0;
			double[] factors;
			// Each pass builds one strength combination from the same slot of all five strength
			// arrays; slot 2, for example, takes dlStrength[2] through secStrength[2].
			for (int slot = 0; slot <= 3; slot++)
			{
				factors = new double[5]
				{
					(double)Convert.ToDecimal(dlStrength[slot], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(llStrength[slot], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(sdlStrength[slot], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(xStrength[slot], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(secStrength[slot], CultureInfo.InvariantCulture)
				};

				// An empty return from getDetailCombi leaves the slot out of the list entirely and
				// does not advance number.
				string combination = getDetailCombi(factors, strengthLabels);
				if (combination.Length > 0)
				{
					list.Add(++number + ". " + combination);
				}
			}
			// The heading is inserted at the front only after the loop. When no slot produced
			// text, no heading is written and WriteTextBlock receives an empty list.
			if (list.Count > 0)
			{
				list.Insert(0, "Strength load combinations");
			}
			GeneralDataBlock.WriteTextBlock(list);
			GeneralDataBlock.WriteBlankLine(1);
			list.Clear();
			// A building code that matches neither test below leaves both headings empty. An empty
			// line is then still added before the first combination of each group.
			string firstServiceHeading = "";
			string secondServiceHeading = "";
			if (buildingcode.ToLower().Contains("brazil") || buildingcode.ToLower().Contains("ec2"))
			{
				firstServiceHeading = "    Quasi Permanent Load";
				secondServiceHeading = "    Frequent Load";
			}
			// This test runs after the Brazil/EC2 one, so a code string that matches both, for
			// instance one containing "ec2" and "aci318", ends up with the Sustained/Total
			// headings.
			if (buildingcode.ToLower().Contains("csa") || buildingcode.ToLower().Contains("indian") || buildingcode.ToLower().Contains("aci02") || buildingcode.ToLower().Contains("aci-318") || buildingcode.ToLower().Contains("aci318"))
			{
				firstServiceHeading = "    Sustained Load";
				secondServiceHeading = "    Total Load";
			}
			number = 0;
			// Slots 0 and 1 form the first service group and slots 2 and 3 the second. Each flag
			// makes its group's heading appear once, just before that group's first non-empty
			// line. Example: if only slots 0 and 3 produce text, the list becomes heading 1, "1.
			// ...", heading 2, "2. ...". Numbering runs on across both groups instead of
			// restarting.
			bool firstHeadingAdded = false;
			bool secondHeadingAdded = false;
			double[] serviceFactors;
			for (int slot = 0; slot <= 3; slot++)
			{
				serviceFactors = new double[5]
				{
					(double)Convert.ToDecimal(dlService[slot], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(llService[slot], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(sdlService[slot], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(xService[slot], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(ptService[slot], CultureInfo.InvariantCulture)
				};
				string combination = getDetailCombi(serviceFactors, serviceLabels);
				if (combination.Length > 0)
				{
					if (!firstHeadingAdded && slot < 2)
					{
						firstHeadingAdded = true;
						list.Add(firstServiceHeading);
					}
					if (!secondHeadingAdded && slot >= 2)
					{
						secondHeadingAdded = true;
						list.Add(secondServiceHeading);
					}
					list.Add(++number + ". " + combination);
				}
			}
			if (list.Count > 0)
			{
				list.Insert(0, "Service load combinations");
			}
			GeneralDataBlock.WriteTextBlock(list);
			GeneralDataBlock.WriteBlankLine(1);
			list.Clear();
			// Initial combinations are written only when PTMode is exactly 1, as a single
			// unnumbered line indented by eight spaces and headed "Initial load combinations".
			if (GetDocument().PTMode == 1)
			{
				factors = new double[5]
				{
					(double)Convert.ToDecimal(dlInitial, CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(llInitial, CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(sdlInitial, CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(xInitial, CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(ptInitial, CultureInfo.InvariantCulture)
				};

				string combination = getDetailCombi(factors, serviceLabels);
				if (combination.Length > 0)
				{
					list.Add("        " + combination);
				}
				if (list.Count > 0)
				{
					list.Insert(0, "Initial load combinations");
				}
				GeneralDataBlock.WriteTextBlock(list);
			}
			// This blank line and the lateral block are written whatever PTMode is.
			GeneralDataBlock.WriteBlankLine(1);
			InsertDesignLoadLateral();
			return true;
		}

		/// <summary>
		/// Writes up to two lateral combinations read from a .lat file. Unlike the .ADB path, this
		/// one is built inside ArgumentList[0] itself rather than in its parent. Nothing is written
		/// when the file is missing or IncludeLateral is 0.
		/// </summary>
		private void InsertDesignLoadLateral()
		{
			List<string> list = new List<string>();
			string firstCombination = "";
			string secondCombination = "";
			// The marker is matched as a substring, so any non-blank line containing these three
			// digits anywhere starts the block.
			string marker = "888";
			string line = "";
			string latFile = GetDocument().ArgumentList[0] + "\\" + GetDocument().ArgumentList[1] + ".lat";
			if (!File.Exists(latFile))
			{
				return;
			}
			if (GetDocument().IncludeLateral == 0)
			{
				return;
			}
			int markerCount = 0;
			StreamReader streamReader = new StreamReader(latFile);
			while (!streamReader.EndOfStream)
			{
				line = streamReader.ReadLine();
				if (line.Trim() != "")
				{
					// Only the first line containing "888" is used, because markerCount blocks later
					// matches. Reading continues to the end of the file afterwards without effect.
					if (line.Contains(marker) && markerCount == 0)
					{
						// The try covers reading and parsing both combination lines. Any exception
						// is swallowed, for example a missing line at end of file (ReadLine gives
						// null and Split fails) or an empty token from doubled spaces. A first
						// combination that was already built is kept, and the second stays empty.
						// markerCount is raised before anything can fail, so a failed block is
						// never retried at a later marker line.
						try
						{
							markerCount++;
							// The line right after the marker line is skipped; the one after it
							// holds the first combination.
							line = streamReader.ReadLine();
							line = streamReader.ReadLine();
							string[] tokens;
							double[] factors;
							string[] labels;
							tokens = line.Split(new char[] { ' ' });
							// The file's column order differs from the label order. Columns 0 and
							// 1 map to SW and LL, columns 4 and 5 to SDL and X, and columns 2 and
							// 3 to Sec and Lat. Example: "1.2 1.6 0 1 0.5 0" gives SW 1.2, LL 1.6,
							// SDL 0.5, X 0, Sec 0, Lat 1.
							factors = new double[6]
							{
								Convert.ToDouble(tokens[0], CultureInfo.InvariantCulture),
								Convert.ToDouble(tokens[1], CultureInfo.InvariantCulture),
								Convert.ToDouble(tokens[4], CultureInfo.InvariantCulture),
								Convert.ToDouble(tokens[5], CultureInfo.InvariantCulture),
								Convert.ToDouble(tokens[2], CultureInfo.InvariantCulture),
								Convert.ToDouble(tokens[3], CultureInfo.InvariantCulture)
							};
							labels = new string[] { "SW", "LL", "SDL", "X", "Sec", "Lat" };

							firstCombination = getDetailCombi(factors, labels);
							if (firstCombination.Length > 0)
							{
								// The number and "U = " prefix are added only to a non-empty
								// result, so an empty result stays empty and is left out below.
								firstCombination = "  1. U = " + firstCombination;
							}
							// The next line holds the second combination in the same column order.
							// factors is reused, so every one of its six entries is overwritten.
							line = streamReader.ReadLine();
							char[] separator = new char[] { ' ' };
							string[] secondTokens = line.Split(separator);
							factors[0] = Convert.ToDouble(secondTokens[0], CultureInfo.InvariantCulture);
							factors[1] = Convert.ToDouble(secondTokens[1], CultureInfo.InvariantCulture);
							factors[2] = Convert.ToDouble(secondTokens[4], CultureInfo.InvariantCulture);
							factors[3] = Convert.ToDouble(secondTokens[5], CultureInfo.InvariantCulture);
							factors[4] = Convert.ToDouble(secondTokens[2], CultureInfo.InvariantCulture);
							factors[5] = Convert.ToDouble(secondTokens[3], CultureInfo.InvariantCulture);
							secondCombination = getDetailCombi(factors, labels);
							if (secondCombination.Length > 0)
							{
								secondCombination = "  2. U = " + secondCombination;
							}
						}
						catch
						{
						}
					}
				}
			}
			streamReader.Close();
			
			list.Clear();
			// The heading is added only when at least one combination exists. WriteTextBlock is
			// called either way, with an empty list when neither exists.
			if (firstCombination != "" || secondCombination != "")
			{
				list.Add("Lateral load combinations:");
			}
			if (firstCombination != "")
			{
				list.Add(firstCombination);
			}
			if (secondCombination != "")
			{
				list.Add(secondCombination);
			}
			GeneralDataBlock.WriteTextBlock(list);
			GeneralDataBlock.WriteBlankLine(1);
			list.Clear();
		}

        /// <summary>
        /// Writes only the "B.7 Punching Shear" heading at size 12, with a blank line before and
        /// after; this method adds no content under it.
        /// </summary>
        private void InsertPunching()
		{
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
			GeneralDataBlock.WriteBlankLine(1);
			List<string> list = new List<string>();
			list.Clear();
			list.Add("B.7 Punching Shear ");
			GeneralDataBlock.WriteTextBlock(list);
			list.Clear();
			GeneralDataBlock.WriteBlankLine(1);
		}

		/// <summary>
		/// Follows the same pattern as InsertPunching, writing just the "B.8 Deflection" heading
		/// between two blank lines.
		/// </summary>
		private void InsertDeflection()
		{
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
			GeneralDataBlock.WriteBlankLine(1);
			List<string> list = new List<string>();
			list.Clear();
			list.Add("B.8 Deflection ");
			GeneralDataBlock.WriteTextBlock(list);
			list.Clear();
			GeneralDataBlock.WriteBlankLine(1);
		}
	}
}
