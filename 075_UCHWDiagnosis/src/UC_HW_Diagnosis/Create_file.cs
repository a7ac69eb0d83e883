/*
 * Writes one test log file into the History folder under CommonApplicationData and creates the
 * folder when needed.
 */
using System;
using System.Text;
using System.IO;

namespace UC_HW_Diagnosis
{
	class Create_file
	{
		String context;
		String name;
		/// <summary>
		/// The name HWDiag_item_result_yyyyMMdd_HHmmss.txt uses the start time in en-US format,
		/// which is the layout Check_File splits on '_'. Two runs of one item with one result in
		/// the same second get the same name, and File.Create replaces the first file. The text is
		/// an eight-line header, a start line, the caller's context, and three closing lines
		/// stamped with the end time. Any error is swallowed.
		/// </summary>
		internal void File_Create(String t_object, String t_result, String t_context, DateTime t_start, DateTime t_end)
		{
			try
			{
				context = "";
				String path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\HW Diagnosis\History\";
				Directory.CreateDirectory(path);
				name = "HWDiag_" + t_object + "_" + t_result + "_" + t_start.ToString("yyyyMMdd", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "_" + t_start.ToString("HHmmss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + ".txt";

				context += "---------------------\n";
				context += "Testing Log\n";
				context += "---------------------\n";
				context += "Testing Item: " + t_object + "\n";
				context += "Testing Date: " + t_start.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "\n";
				context += "Testing Result: " + t_result + "\n\n\n";
				context += t_start.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Start testing\n";
				// A null context adds nothing, so the end lines follow the start line directly.
				if (t_context != null)
					context += t_context;
				context += t_end.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " " + t_object + " testing result is " + t_result + ".\n";
				context += t_end.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " " + t_object + " testing process is finished.\n";
				context += t_end.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Finish testing";

				using (FileStream fs = File.Create(path + name))
				{
					byte[] info = new UTF8Encoding(true).GetBytes(context);
					fs.Write(info, 0, info.Length);
				}
			}
			catch { }
		}
	}
}
