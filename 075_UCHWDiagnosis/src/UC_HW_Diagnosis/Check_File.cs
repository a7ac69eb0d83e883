/*
 * Finds and reads test logs in the History folder under CommonApplicationData. Get_File_Name lists
 * that folder and has File_Name_Modify pick the newest non-cancelled log for one task, using the
 * date and time parts of each file name. It returns that time as display text and leaves the
 * matching path in file_path. Get_Context takes such a display time back, rebuilds the Failed or
 * Pass file name from it, and returns the outcome followed by the log lines after the header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace UC_HW_Diagnosis
{
	class Check_File
	{
		double date = 0, time = 0;
		String[] result;
		String[] result_split;
		internal String file_path;
		String date_info;
		String path = "";

		internal String Get_File_Name(String input)
		{
			date = 0; time = 0; file_path = "";
			//顯示最近一次測試結果
			path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\HW Diagnosis\History\";
			Directory.CreateDirectory(path);
			result = Directory.GetFiles(path);
			File_Name_Modify(input);
			return date_info;
		}
		/// <summary>
		/// Each full path split on '_' gives task, result, yyyyMMdd date and HHmmss time plus
		/// extension at indexes 1 to 4. A later date wins outright, and on an equal date the later
		/// time wins. The time part is cut at its first '.' to drop ".txt" before it is parsed. Any
		/// parse error leaves date_info empty.
		/// </summary>
		internal void File_Name_Modify(String input)
		{
			date_info = "";
			time = 0;
			date = 0;
			try
			{
				for (int i = 0; i < result.Count(); i++)
				{
					result_split = result[i].Split(new Char[] { '_' });
					//測試結果非cancel
					if (result_split.Count() > 3 && result_split[1] == input && result_split[2] != "Cancelled")
					{
						if (date < Convert.ToDouble(result_split[3]))
						{
							String[] time_s = result_split[4].Split(new Char[] { '.' });
							result_split[4] = time_s[0];
							date = Convert.ToDouble(result_split[3]);
							time = Convert.ToDouble(result_split[4]);
							file_path = result[i];
						}
						else if (date == Convert.ToDouble(result_split[3]))
						{
							String[] time_s = result_split[4].Split(new Char[] { '.' });
							result_split[4] = time_s[0];
							if (time < Convert.ToDouble(result_split[4]))
							{
								date = Convert.ToDouble(result_split[3]);
								time = Convert.ToDouble(result_split[4]);
								file_path = result[i];
							}
						}
					}
				}
				//時間為0
				if (date == 0)
				{
					date_info = "Nothing";
				}
				else
				{
					// Parsing the time as a number dropped its leading zeros, so it is padded back
					// to six digits: 93005 becomes "093005" and is shown as 09:30:05.
					String date_reg = date.ToString();
					String time_reg = time.ToString();
					//時間為0開頭
					if (time_reg.Length < 1)
						time_reg = "000000" + time_reg;
					else if (time_reg.Length < 2)
						time_reg = "00000" + time_reg;
					else if (time_reg.Length < 3)
						time_reg = "0000" + time_reg;
					else if (time_reg.Length < 4)
						time_reg = "000" + time_reg;
					else if (time_reg.Length < 5)
						time_reg = "00" + time_reg;
					else if (time_reg.Length < 6)
						time_reg = "0" + time_reg;

					// Produces "yyyy/MM/dd  HH:mm:ss" with two spaces between date and time, which
					// is the form Get_Context turns back into a file name.
					date_info = date_reg.Substring(0, 4) + "/" + date_reg.Substring(4, 2) + "/" + date_reg.Substring(6, 2) +
						"  " + time_reg.Substring(0, 2) + ":" + time_reg.Substring(2, 2) + ":" + time_reg.Substring(4, 2);
				}
			}
			catch { }
		}

		/// <summary>
		/// Reverses the display format: removing '/' and ':' and turning the double space into '_'
		/// gives yyyyMMdd_HHmmss. The Failed file is checked before the Pass file. The first list
		/// item is the outcome, and the rest are file lines from the ninth on, which skips the
		/// eight header lines that Create_file writes. If neither file exists, the list is empty.
		/// </summary>
		internal List<String> Get_Context(String task, String t_time)
		{
			List<String> context = new List<String>();
			//將最近的log輸到視窗裡
			String result_context = "";
			path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\HW Diagnosis\History\";
			t_time = t_time.Replace("/", "");
			t_time = t_time.Replace("  ", "_");
			t_time = t_time.Replace(":", "");
			if (File.Exists(path + "HWDiag_" + task + "_Failed_" + t_time + ".txt"))
			{
				int i = 0;
				result_context = "Failed";
				context.Add(result_context);
				foreach (string line in File.ReadLines(path + "HWDiag_" + task + "_Failed_" + t_time + ".txt"))
				{
					i++;
					if (i > 8)
					{
						context.Add(line);
					}
				}
			}
			else if (File.Exists(path + "HWDiag_" + task + "_Pass_" + t_time + ".txt"))
			{
				int i = 0;
				result_context = "Pass";
				context.Add(result_context);
				foreach (string line in File.ReadLines(path + "HWDiag_" + task + "_Pass_" + t_time + ".txt"))
				{
					i++;
					if (i > 8)
					{
						context.Add(line);
					}
				}
			}
			return context;
		}
	}
}
