using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
namespace ReportGenerator
{
	public partial class ReportGenerator : Form
	{
		/// <summary>
		/// Writes the "A.2 Load Combinations" heading, then reads the load factors from the
		/// project's .ADB file and lists the strength, service and, when PTMode is 1, initial
		/// combinations. The heading is written before the file check, so a false return still
		/// leaves the heading in the report.
		/// </summary>
		private bool InsertDesignLoad(string buildingcode)
		{
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
			GeneralDataBlock.WriteBlankLine(1);
			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
			list.Clear();
			list.Add("A.2 Load Combinations ");
			GeneralDataBlock.WriteTextBlock(list);
			list.Clear();

			string text = "";
			string text2 = GetDocument().ArgumentList[0];
			// ArgumentList[0] is cut at its last backslash to get its parent directory. For
			// example, "C:\proj\run\job" becomes "C:\proj\run", and with ArgumentList[1] = "slab"
			// the file read is "C:\proj\run\slab.ADB". If there is no backslash, num is -1 and
			// Substring throws.
			int num = text2.LastIndexOf('\\');
			text2 = text2.Substring(0, num);
			text = text2 + "\\" + GetDocument().ArgumentList[1] + ".ADB";
			// If the .ADB file is missing, no combination or lateral section is written.
			if (!File.Exists(text))
			{
				return false;
			}
			StreamReader streamReader = new StreamReader(text);
			new System.Collections.Generic.List<string>();
			string text3 = "";
			string text4 = "";
			char[] separator = new char[1] { ' ' };
			
			// Each of these ten arrays holds the four combination slots (index 0 to 3) for one
			// load type. array to array5 are the strength factors for DL, LL, SDL, X and Sec.
			// array6 to array10 are the service factors for DL, LL, SDL, X and PT. A slot whose
			// key is absent from the file stays "0".
			string[] array = new string[4]
			{
				"0",
				"0",
				"0",
				"0"
			};
			string[] array2 = new string[4]
			{
				"0",
				"0",
				"0",
				"0"
			};
			string[] array3 = new string[4]
			{
				"0",
				"0",
				"0",
				"0"
			};
			string[] array4 = new string[4]
			{
				"0",
				"0",
				"0",
				"0"
			};
			string[] array5 = new string[4]
			{
				"0",
				"0",
				"0",
				"0"
			};
			string[] array6 = new string[4]
			{
				"0",
				"0",
				"0",
				"0"
			};
			string[] array7 = new string[4]
			{
				"0",
				"0",
				"0",
				"0"
			};
			string[] array8 = new string[4]
			{
				"0",
				"0",
				"0",
				"0"
			};
			string[] array9 = new string[4]
			{
				"0",
				"0",
				"0",
				"0"
			};
			string[] array10 = new string[4]
			{
				"0",
				"0",
				"0",
				"0"
			};
			// These hold the single initial-combination factors for DL, LL, SDL, X and PT. They
			// are used only when PTMode is 1.
			string text5 = "0";
			string text6 = "0";
			string text7 = "0";
			string text8 = "0";
			string text9 = "0";
			while (!streamReader.EndOfStream)
			{
				text3 = streamReader.ReadLine();
				// Blank lines are skipped. Every other line is tested against each key in turn,
				// and only the first match is taken.
				if (!(text3.Trim() == ""))
				{
					// The quotes are part of the search key. Because of them, "\"Factor_DL_Ult\""
					// does not match a line holding "\"Factor_DL_Ult1\"". Without the quotes, the
					// unsuffixed key would also capture the numbered lines, because it is tested
					// first.
					text4 = "\"Factor_DL_Ult\"";
					if (text3.Contains(text4))
					{
						// The loop keeps only the last space-separated token, so the factor must
						// be the last thing on the line. If the same key appears on several lines,
						// the last one read wins.
						string[] array11 = text3.Split(separator);
						foreach (string text10 in array11)
						{
							array[0] = text10;
						}
					}
					else
					{
						text4 = "\"Factor_DL_Ult1\"";
						if (text3.Contains(text4))
						{
							string[] array12 = text3.Split(separator);
							foreach (string text11 in array12)
							{
								array[1] = text11;
							}
						}
						else
						{
							text4 = "\"Factor_DL_Ult2\"";
							if (text3.Contains(text4))
							{
								string[] array13 = text3.Split(separator);
								foreach (string text12 in array13)
								{
									array[2] = text12;
								}
							}
							else
							{
								text4 = "\"Factor_DL_Ult3\"";
								if (text3.Contains(text4))
								{
									string[] array14 = text3.Split(separator);
									foreach (string text13 in array14)
									{
										array[3] = text13;
									}
								}
								else
								{
									text4 = "\"Factor_LL_Ult\"";
									if (text3.Contains(text4))
									{
										string[] array15 = text3.Split(separator);
										foreach (string text14 in array15)
										{
											array2[0] = text14;
										}
									}
									else
									{
										text4 = "\"Factor_LL_Ult1\"";
										if (text3.Contains(text4))
										{
											string[] array16 = text3.Split(separator);
											foreach (string text15 in array16)
											{
												array2[1] = text15;
											}
										}
										else
										{
											text4 = "\"Factor_LL_Ult2\"";
											if (text3.Contains(text4))
											{
												string[] array17 = text3.Split(separator);
												foreach (string text16 in array17)
												{
													array2[2] = text16;
												}
											}
											else
											{
												text4 = "\"Factor_LL_Ult3\"";
												if (text3.Contains(text4))
												{
													string[] array18 = text3.Split(separator);
													foreach (string text17 in array18)
													{
														array2[3] = text17;
													}
												}
												else
												{
													text4 = "\"Factor_SDL_Ult\"";
													if (text3.Contains(text4))
													{
														string[] array19 = text3.Split(separator);
														foreach (string text18 in array19)
														{
															array3[0] = text18;
														}
													}
													else
													{
														text4 = "\"Factor_SDL_Ult1\"";
														if (text3.Contains(text4))
														{
															string[] array20 = text3.Split(separator);
															foreach (string text19 in array20)
															{
																array3[1] = text19;
															}
														}
														else
														{
															text4 = "\"Factor_SDL_Ult2\"";
															if (text3.Contains(text4))
															{
																string[] array21 = text3.Split(separator);
																foreach (string text20 in array21)
																{
																	array3[2] = text20;
																}
															}
															else
															{
																text4 = "\"Factor_SDL_Ult3\"";
																if (text3.Contains(text4))
																{
																	string[] array22 = text3.Split(separator);
																	foreach (string text21 in array22)
																	{
																		array3[3] = text21;
																	}
																}
																else
																{
																	text4 = "\"Factor_X_Ult\"";
																	if (text3.Contains(text4))
																	{
																		string[] array23 = text3.Split(separator);
																		foreach (string text22 in array23)
																		{
																			array4[0] = text22;
																		}
																	}
																	else
																	{
																		text4 = "\"Factor_X_Ult1\"";
																		if (text3.Contains(text4))
																		{
																			string[] array24 = text3.Split(separator);
																			foreach (string text23 in array24)
																			{
																				array4[1] = text23;
																			}
																		}
																		else
																		{
																			text4 = "\"Factor_X_Ult2\"";
																			if (text3.Contains(text4))
																			{
																				string[] array25 = text3.Split(separator);
																				foreach (string text24 in array25)
																				{
																					array4[2] = text24;
																				}
																			}
																			else
																			{
																				text4 = "\"Factor_X_Ult3\"";
																				if (text3.Contains(text4))
																				{
																					string[] array26 = text3.Split(separator);
																					foreach (string text25 in array26)
																					{
																						array4[3] = text25;
																					}
																				}
																				else
																				{
																					text4 = "\"Factor_Sec_Ult\"";
																					if (text3.Contains(text4))
																					{
																						string[] array27 = text3.Split(separator);
																						foreach (string text26 in array27)
																						{
																							array5[0] = text26;
																						}
																					}
																					else
																					{
																						text4 = "\"Factor_Sec_Ult1\"";
																						if (text3.Contains(text4))
																						{
																							string[] array28 = text3.Split(separator);
																							foreach (string text27 in array28)
																							{
																								array5[1] = text27;
																							}
																						}
																						else
																						{
																							text4 = "\"Factor_Sec_Ult2\"";
																							if (text3.Contains(text4))
																							{
																								string[] array29 = text3.Split(separator);
																								foreach (string text28 in array29)
																								{
																									array5[2] = text28;
																								}
																							}
																							else
																							{
																								text4 = "\"Factor_Sec_Ult3\"";
																								if (text3.Contains(text4))
																								{
																									string[] array30 = text3.Split(separator);
																									foreach (string text29 in array30)
																									{
																										array5[3] = text29;
																									}
																								}
																								else
																								{
																									text4 = "\"Factor_DL_Service\"";
																									if (text3.Contains(text4))
																									{
																										string[] array31 = text3.Split(separator);
																										foreach (string text30 in array31)
																										{
																											array6[0] = text30;
																										}
																									}
																									else
																									{
																										text4 = "\"Factor_DL_Service1\"";
																										if (text3.Contains(text4))
																										{
																											string[] array32 = text3.Split(separator);
																											foreach (string text31 in array32)
																											{
																												array6[1] = text31;
																											}
																										}
																										else
																										{
																											text4 = "\"Factor_DL_Service2\"";
																											if (text3.Contains(text4))
																											{
																												string[] array33 = text3.Split(separator);
																												foreach (string text32 in array33)
																												{
																													array6[2] = text32;
																												}
																											}
																											else
																											{
																												text4 = "\"Factor_DL_Service3\"";
																												if (text3.Contains(text4))
																												{
																													string[] array34 = text3.Split(separator);
																													foreach (string text33 in array34)
																													{
																														array6[3] = text33;
																													}
																												}
																												else
																												{
																													text4 = "\"Factor_LL_Service\"";
																													if (text3.Contains(text4))
																													{
																														string[] array35 = text3.Split(separator);
																														foreach (string text34 in array35)
																														{
																															array7[0] = text34;
																														}
																													}
																													else
																													{
																														text4 = "\"Factor_LL_Service1\"";
																														if (text3.Contains(text4))
																														{
																															string[] array36 = text3.Split(separator);
																															foreach (string text35 in array36)
																															{
																																array7[1] = text35;
																															}
																														}
																														else
																														{
																															text4 = "\"Factor_LL_Service2\"";
																															if (text3.Contains(text4))
																															{
																																string[] array37 = text3.Split(separator);
																																foreach (string text36 in array37)
																																{
																																	array7[2] = text36;
																																}
																															}
																															else
																															{
																																text4 = "\"Factor_LL_Service3\"";
																																if (text3.Contains(text4))
																																{
																																	string[] array38 = text3.Split(separator);
																																	foreach (string text37 in array38)
																																	{
																																		array7[3] = text37;
																																	}
																																}
																																else
																																{
																																	text4 = "\"Factor_SDL_Service\"";
																																	if (text3.Contains(text4))
																																	{
																																		string[] array39 = text3.Split(separator);
																																		foreach (string text38 in array39)
																																		{
																																			array8[0] = text38;
																																		}
																																	}
																																	else
																																	{
																																		text4 = "\"Factor_SDL_Service1\"";
																																		if (text3.Contains(text4))
																																		{
																																			string[] array40 = text3.Split(separator);
																																			foreach (string text39 in array40)
																																			{
																																				array8[1] = text39;
																																			}
																																		}
																																		else
																																		{
																																			text4 = "\"Factor_SDL_Service2\"";
																																			if (text3.Contains(text4))
																																			{
																																				string[] array41 = text3.Split(separator);
																																				foreach (string text40 in array41)
																																				{
																																					array8[2] = text40;
																																				}
																																			}
																																			else
																																			{
																																				text4 = "\"Factor_SDL_Service3\"";
																																				if (text3.Contains(text4))
																																				{
																																					string[] array42 = text3.Split(separator);
																																					foreach (string text41 in array42)
																																					{
																																						array8[3] = text41;
																																					}
																																				}
																																				else
																																				{
																																					text4 = "\"Factor_X_Service\"";
																																					if (text3.Contains(text4))
																																					{
																																						string[] array43 = text3.Split(separator);
																																						foreach (string text42 in array43)
																																						{
																																							array9[0] = text42;
																																						}
																																					}
																																					else
																																					{
																																						text4 = "\"Factor_X_Service1\"";
																																						if (text3.Contains(text4))
																																						{
																																							string[] array44 = text3.Split(separator);
																																							foreach (string text43 in array44)
																																							{
																																								array9[1] = text43;
																																							}
																																						}
																																						else
																																						{
																																							text4 = "\"Factor_X_Service2\"";
																																							if (text3.Contains(text4))
																																							{
																																								string[] array45 = text3.Split(separator);
																																								foreach (string text44 in array45)
																																								{
																																									array9[2] = text44;
																																								}
																																							}
																																							else
																																							{
																																								text4 = "\"Factor_X_Service3\"";
																																								if (text3.Contains(text4))
																																								{
																																									string[] array46 = text3.Split(separator);
																																									foreach (string text45 in array46)
																																									{
																																										array9[3] = text45;
																																									}
																																								}
																																								else
																																								{
																																									text4 = "\"Factor_PT_Service\"";
																																									if (text3.Contains(text4))
																																									{
																																										string[] array47 = text3.Split(separator);
																																										foreach (string text46 in array47)
																																										{
																																											array10[0] = text46;
																																										}
																																									}
																																									else
																																									{
																																										text4 = "\"Factor_PT_Service1\"";
																																										if (text3.Contains(text4))
																																										{
																																											string[] array48 = text3.Split(separator);
																																											foreach (string text47 in array48)
																																											{
																																												array10[1] = text47;
																																											}
																																										}
																																										else
																																										{
																																											text4 = "\"Factor_PT_Service2\"";
																																											if (text3.Contains(text4))
																																											{
																																												string[] array49 = text3.Split(separator);
																																												foreach (string text48 in array49)
																																												{
																																													array10[2] = text48;
																																												}
																																											}
																																											else
																																											{
																																												text4 = "\"Factor_PT_Service3\"";
																																												if (text3.Contains(text4))
																																												{
																																													string[] array50 = text3.Split(separator);
																																													foreach (string text49 in array50)
																																													{
																																														array10[3] = text49;
																																													}
																																												}
																																												else
																																												{
																																													text4 = "\"Factor_DL_Ini\"";
																																													if (text3.Contains(text4))
																																													{
																																														string[] array51 = text3.Split(separator);
																																														foreach (string text50 in array51)
																																														{
																																															text5 = text50;
																																														}
																																													}
																																													else
																																													{
																																														text4 = "\"Factor_LL_Ini\"";
																																														if (text3.Contains(text4))
																																														{
																																															string[] array52 = text3.Split(separator);
																																															foreach (string text51 in array52)
																																															{
																																																text6 = text51;
																																															}
																																														}
																																														else
																																														{
																																															text4 = "\"Factor_SDL_Ini\"";
																																															if (text3.Contains(text4))
																																															{
																																																string[] array53 = text3.Split(separator);
																																																foreach (string text52 in array53)
																																																{
																																																	text7 = text52;
																																																}
																																															}
																																															else
																																															{
																																																text4 = "\"Factor_X_Ini\"";
																																																if (text3.Contains(text4))
																																																{
																																																	string[] array54 = text3.Split(separator);
																																																	foreach (string text53 in array54)
																																																	{
																																																		text8 = text53;
																																																	}
																																																}
																																																else
																																																{
																																																	text4 = "\"Factor_PT_Ini\"";
																																																	if (text3.Contains(text4))
																																																	{
																																																		string[] array55 = text3.Split(separator);
																																																		foreach (string text54 in array55)
																																																		{
																																																			text9 = text54;
																																																		}
																																																	}
																																																}
																																															}
																																														}
																																													}
																																												}
																																											}
																																										}
																																									}
																																								}
																																							}
																																						}
																																					}
																																				}
																																			}
																																		}
																																	}
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Every factor string is parsed below with Convert.ToDecimal in the invariant culture,
			// as the file writes them with a dot. A token that is not a number, including an empty
			// token left by a trailing space, throws here because nothing catches it.
			streamReader.Close();
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 0, 0, 0, 0);
			GeneralDataBlock.WriteBlankLine(1);
			// These are the labels for the strength factors. The fifth factor comes from the
			// Factor_Sec keys but is printed as HYP.
			string[] text55 = new string[5]
			{
				"SW",
				"LL",
				"SDL",
				"X",
				"HYP"
			};
			// These are the labels for the service and initial factors. The fifth factor is
			// printed as PT.
			string[] array56 = new string[5]
			{
				"SW",
				"LL",
				"SDL",
				"X",
				"PT"
			};
			int num2 = 0;
			double[] array57;
			// Four strength combinations are tried. Numbering counts only those that produce text,
			// so if slot 1 yields nothing, slot 2 is listed as "2.".
			for (int k = 0; k <= 3; k++)
			{
				array57 = new double[5]
				{
					(double)Convert.ToDecimal(array[k], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(array2[k], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(array3[k], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(array4[k], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(array5[k], CultureInfo.InvariantCulture)
				};

				// An empty result means this slot contributes no line.
				string text56 = getDetailCombi(array57, text55);
				if (text56.Length > 0)
				{
					list.Add(++num2 + ". " + text56);
				}
			}
			// The section title is added only when at least one combination was listed. The text
			// block is written even when the list is empty.
			if (list.Count > 0)
			{
				list.Insert(0, "Strength load combinations");
			}
			GeneralDataBlock.WriteTextBlock(list);
			GeneralDataBlock.WriteBlankLine(1);
			list.Clear();
			string text58 = "";
			string text59 = "";
			// These are the two service sub-headings chosen by building code, matched
			// case-insensitively by substring. The second test runs after the first, so a code
			// name that matches both gets the "Sustained"/"Total" wording. If neither matches,
			// both sub-headings stay empty strings and are still added as blank lines.
			if (buildingcode.ToLower().Contains("brazil") || buildingcode.ToLower().Contains("ec2"))
			{
				text58 = "    Quasi Permanent Load";
				text59 = "    Frequent Load";
			}
			if (buildingcode.ToLower().Contains("csa") || buildingcode.ToLower().Contains("indian") || buildingcode.ToLower().Contains("aci02") || buildingcode.ToLower().Contains("aci-318") || buildingcode.ToLower().Contains("aci318"))
			{
				text58 = "    Sustained Load";
				text59 = "    Total Load";
			}
			// Service numbering restarts at 1 and then runs on across both sub-groups. For
			// example, with slots 0 and 2 filled, the output is sub-heading A, "1.", sub-heading
			// B, "2.".
			num2 = 0;
			bool flag = false;
			bool flag2 = false;
			double[] array58;
			// Slots 0 and 1 fall under the first sub-heading and slots 2 and 3 under the second.
			// Each flag ensures its sub-heading is added once, and only if a slot in that group
			// produced text.
			for (int l = 0; l <= 3; l++)
			{
				array58 = new double[5]
				{
					(double)Convert.ToDecimal(array6[l], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(array7[l], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(array8[l], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(array9[l], CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(array10[l], CultureInfo.InvariantCulture)
				};
				string text60 = getDetailCombi(array58, array56);
				if (text60.Length > 0)
				{
					if (!flag && l < 2)
					{
						flag = true;
						list.Add(text58);
					}
					if (!flag2 && l >= 2)
					{
						flag2 = true;
						list.Add(text59);
					}
					list.Add(++num2 + ". " + text60);
				}
			}
			if (list.Count > 0)
			{
				list.Insert(0, "Service load combinations");
			}
			GeneralDataBlock.WriteTextBlock(list);
			GeneralDataBlock.WriteBlankLine(1);
			list.Clear();
			// Initial combinations are listed only for PTMode 1. They form a single unnumbered,
			// indented line.
			if (GetDocument().PTMode == 1)
			{
				array57 = new double[5]
				{
					(double)Convert.ToDecimal(text5, CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(text6, CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(text7, CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(text8, CultureInfo.InvariantCulture),
					(double)Convert.ToDecimal(text9, CultureInfo.InvariantCulture)
				};

				string text61 = getDetailCombi(array57, array56);
				if (text61.Length > 0)
				{
					list.Add("        " + text61);
				}
				if (list.Count > 0)
				{
					list.Insert(0, "Initial load combinations");
				}
				GeneralDataBlock.WriteTextBlock(list);
			}
			// The lateral section runs after the blank line. Its own file and flag checks decide
			// whether it adds anything.
			GeneralDataBlock.WriteBlankLine(1);
			InsertDesignLoadLateral();
			return true;
		}

		/// <summary>
		/// Adds up to two lateral combinations read from the .lat file. Nothing is written if the
		/// file is missing or IncludeLateral is 0.
		/// </summary>
		private void InsertDesignLoadLateral()
		{
			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
			string text = "";
			string text2 = "";
			string text3 = "888";
			string text4;
			string text5 = "";
			text4 = "";
			// Unlike the .ADB path, this one uses ArgumentList[0] whole as the directory, without
			// cutting its last segment.
			text4 = GetDocument().ArgumentList[0] + "\\" + GetDocument().ArgumentList[1] + ".lat";
			if (!File.Exists(text4))
			{
				return;
			}
			if (GetDocument().IncludeLateral == 0)
			{
				return;
			}
			int num = 0;
			StreamReader streamReader = new StreamReader(text4);
			while (!streamReader.EndOfStream)
			{
				text5 = streamReader.ReadLine();
				if (!(text5.Trim() == ""))
				{
					// Only the first line containing "888" is used, because num blocks later
					// matches. Reading continues to the end of the file afterwards without effect.
					if (text5.Contains(text3) && num == 0)
					{
						try
						{
							num++;
							// The line right after the marker is skipped, and the line after that
							// holds the first combination's factors.
							text5 = streamReader.ReadLine();
							text5 = streamReader.ReadLine();
							string text6 = text5;
							string[] array;
							double[] array2;
							string[] array3;
							array = text6.Split(new char[1]
							{
								' '
							});
							// The file's column order is SW, LL, Sec, Lat, SDL, X. It is reordered
							// here to match the labels below. For example, the line "1.2 1.6 1 0.5
							// 1 1" gives SW 1.2, LL 1.6, SDL 1, X 1, Sec 1, Lat 0.5.
							array2 = new double[6]
							{
								Convert.ToDouble(array[0], CultureInfo.InvariantCulture),
								Convert.ToDouble(array[1], CultureInfo.InvariantCulture),
								Convert.ToDouble(array[4], CultureInfo.InvariantCulture),
								Convert.ToDouble(array[5], CultureInfo.InvariantCulture),
								Convert.ToDouble(array[2], CultureInfo.InvariantCulture),
								Convert.ToDouble(array[3], CultureInfo.InvariantCulture)
							};
							array3 = new string[6]
							{
								"SW",
								"LL",
								"SDL",
								"X",
								"Sec",
								"Lat"
							};

							text = getDetailCombi(array2, array3);
							if (text.Length > 0)
							{
								text = "  1. U = " + text;
							}
							// The next line holds the second combination in the same column order.
							// array2 is reused, so every one of its six entries is overwritten.
							text5 = streamReader.ReadLine();
							string text7 = text5;
							char[] separator = new char[1]
							{
								' '
							};
							string[] array4 = text7.Split(separator);
							// If this line fails to parse, text from the first combination is kept
							// and only the second is lost.
							array2[0] = Convert.ToDouble(array4[0], CultureInfo.InvariantCulture);
							array2[1] = Convert.ToDouble(array4[1], CultureInfo.InvariantCulture);
							array2[2] = Convert.ToDouble(array4[4], CultureInfo.InvariantCulture);
							array2[3] = Convert.ToDouble(array4[5], CultureInfo.InvariantCulture);
							array2[4] = Convert.ToDouble(array4[2], CultureInfo.InvariantCulture);
							array2[5] = Convert.ToDouble(array4[3], CultureInfo.InvariantCulture);
							text2 = getDetailCombi(array2, array3);
							if (text2.Length > 0)
							{
								text2 = "  2. U = " + text2;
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
			// The title is added only when at least one combination was parsed. The block and the
			// blank line are written either way.
			if (text != "" || text2 != "")
			{
				list.Add("Lateral load combinations:");
			}
			if (text != "")
			{
				list.Add(text);
			}
			if (text2 != "")
			{
				list.Add(text2);
			}
			GeneralDataBlock.WriteTextBlock(list);
			GeneralDataBlock.WriteBlankLine(1);
			list.Clear();
		}

        /// <summary>
        /// Writes only the "B.7 Punching Shear" heading and a blank line after it, using the same
        /// font call as the other section headings.
        /// </summary>
        private void InsertPunching()
		{
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
			GeneralDataBlock.WriteBlankLine(1);
			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
			list.Clear();
			list.Add("B.7 Punching Shear ");
			GeneralDataBlock.WriteTextBlock(list);
			list.Clear();
			GeneralDataBlock.WriteBlankLine(1);
		}

		/// <summary>
		/// Writes only the "B.8 Deflection" heading and a blank line after it, using the same font
		/// call as the other section headings.
		/// </summary>
		private void InsertDeflection()
		{
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
			GeneralDataBlock.WriteBlankLine(1);
			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
			list.Clear();
			list.Add("B.8 Deflection ");
			GeneralDataBlock.WriteTextBlock(list);
			list.Clear();
			GeneralDataBlock.WriteBlankLine(1);
		}
	}
}
