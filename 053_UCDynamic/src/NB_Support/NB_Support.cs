/*
 * Repoints the Source of the merged resource dictionaries on a WPF element, so that a different
 * XAML dictionary is loaded in place of the current one.
 */
using System;
using System.Linq;
using System.Windows;

namespace NB_Support
{
    internal class NB_Support
    {
        /// <summary>
        /// Works in one of two modes. If any merged dictionary's URI contains originalResxFileName,
        /// that text is replaced by newResxFileName in every matching URI. Otherwise, when
        /// originalResxFileName contains the keyword, each URI holding the keyword is cut at its
        /// first occurrence and newResxFileName plus ".xaml" is appended.
        /// </summary>
        internal static void ReplaceResourcesFile(string originalResxFileName, string newResxFileName ,string ResxFileNameKeyword , FrameworkElement frameworkElement)
        {
            if (frameworkElement.Resources.MergedDictionaries.Any(x => x.Source.AbsoluteUri.Contains(originalResxFileName)))
            {
                foreach (var resourceDictionary in frameworkElement.Resources.MergedDictionaries)
                {
                    if (resourceDictionary.Source.AbsoluteUri.Contains(originalResxFileName))
                    {
                        resourceDictionary.Source = new Uri(resourceDictionary.Source.AbsoluteUri.Replace(originalResxFileName, newResxFileName));
                    }
                }
            }
            else
            {
                if (originalResxFileName.Contains(ResxFileNameKeyword))
                {
                    foreach (var resourceDictionary in frameworkElement.Resources.MergedDictionaries)
                    {
                        if (resourceDictionary.Source.AbsoluteUri.Contains(ResxFileNameKeyword))
                        {
                            var tempAbsoluteUri = resourceDictionary.Source.AbsoluteUri;
                            // Example: ".../Lang/Strings_en.xaml" with keyword "Strings" and new
                            // name "Strings_fr" becomes ".../Lang/Strings_fr.xaml".
                            tempAbsoluteUri = tempAbsoluteUri.Substring(0, tempAbsoluteUri.IndexOf(ResxFileNameKeyword));
                            tempAbsoluteUri = tempAbsoluteUri + newResxFileName + ".xaml";
                            resourceDictionary.Source = new Uri(tempAbsoluteUri);
                        }
                    }
                }
            }
        }
    }
}
