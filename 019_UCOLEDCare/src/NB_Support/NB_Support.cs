/*
 * Swaps merged resource dictionaries on a WPF element at run time, both for language string files
 * and for skins. Both methods find dictionaries by substring matches on each merged dictionary's
 * Source.AbsoluteUri, so a merged dictionary without a Source makes the lookup throw. Setting a
 * dictionary's Source reloads its contents.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;

namespace NB_Support
{
    internal class NB_Support
    {
        #region - Skin & Localization .Func() - 

        /// <summary>
        /// Case 1 rewrites the name in place: with original "Resx_Lang_en-US" and new
        /// "Resx_Lang_fr", ".../Resx_Lang_en-US.xaml" becomes ".../Resx_Lang_fr.xaml". Case 2 runs
        /// only when no URI holds the original name and the original name contains the keyword,
        /// which covers a language that has already been switched away from the original.
        /// </summary>
        internal static void ReplaceResourcesFile(string originalResxFileName, string newResxFileName, string ResxFileNameKeyword, FrameworkElement frameworkElement)
        {
            // Case 1 : Source and target using same resource file name
            if (frameworkElement.Resources.MergedDictionaries.Any(x => x.Source.AbsoluteUri.Contains(originalResxFileName)))
            {
                foreach (var item in frameworkElement.Resources.MergedDictionaries)
                {
                    if (item.Source.AbsoluteUri.Contains(originalResxFileName))
                    {
                        item.Source = new Uri(item.Source.AbsoluteUri.Replace(originalResxFileName, newResxFileName));
                    }
                }
            }
            // Case 2 : Source and target using different resource file name
            else if (originalResxFileName.Contains(ResxFileNameKeyword))
            {
                foreach (var item in frameworkElement.Resources.MergedDictionaries)
                {
                    if (item.Source.AbsoluteUri.Contains(ResxFileNameKeyword))
                    {
                        string FileNameWithOutUriQuery = item.Source.AbsoluteUri;
                        // The URI is cut at the first keyword hit. For example,
                        // ".../Resources/Resx_Lang_de.xaml" with keyword "Resx_Lang_" keeps
                        // ".../Resources/" and then gets "Resx_Lang_fr.xaml" appended, so anything
                        // after the old file name is dropped.
                        FileNameWithOutUriQuery = FileNameWithOutUriQuery.Substring(0, FileNameWithOutUriQuery.IndexOf(ResxFileNameKeyword));   // Get first part of uri's file name

                        // Syntax : first part of uri's file name + second part (localization resource file name)
                        FileNameWithOutUriQuery = FileNameWithOutUriQuery + newResxFileName + ".xaml";

                        item.Source = new Uri(FileNameWithOutUriQuery);
                    }
                }
            }
        }

        internal static void ReplaceStyleFile(string keyword, string newResxFileName, FrameworkElement frameworkElement)
        {
            if (frameworkElement == null)
                return;

            // Remove originalResxFile
            var originalResxFile = frameworkElement.Resources.MergedDictionaries.Where(x => x.Source.AbsoluteUri.Contains(keyword)).FirstOrDefault();
            if (originalResxFile != null)
                frameworkElement.Resources.MergedDictionaries.Remove(originalResxFile);

            System.Windows.ResourceDictionary themeFile = new System.Windows.ResourceDictionary();
            themeFile.Source = new Uri(newResxFileName);
            frameworkElement.Resources.MergedDictionaries.Add(themeFile);
        }
        #endregion
    }
}
