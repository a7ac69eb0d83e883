/*
 * Switches an element's merged resource dictionary to another file by rewriting its Source URI,
 * which makes WPF load the new file. The method returns early when a dictionary already points at
 * the new name. Otherwise it rewrites dictionaries that name the original file by text
 * replacement. If no dictionary names the original file but the original name contains the
 * keyword, it rebuilds each URI containing the keyword from its prefix plus the new name and
 * .xaml. Calls made off the UI thread queue the change on the element's Dispatcher.
 */
using System;
using System.Linq;
using System.Windows;

namespace NB_Support
{
    internal class NB_Support
    {
        internal static void ReplaceResourcesFile(string originalResxFileName, string newResxFileName, string ResxFileNameKeyword, FrameworkElement frameworkElement)
        {
            // This is a substring test on the whole URI, so a new name that is part of a longer
            // file name also counts as already loaded.
            if (frameworkElement.Resources.MergedDictionaries.Any(x => x.Source.AbsoluteUri.Contains(newResxFileName)))
            {
                return;
            }
            if (frameworkElement.Resources.MergedDictionaries.Any(x => x.Source.AbsoluteUri.Contains(originalResxFileName)))
            {
                foreach (var rd in frameworkElement.Resources.MergedDictionaries)
                {
                    if (rd.Source.AbsoluteUri.Contains(originalResxFileName))
                    {
                        if (frameworkElement.Dispatcher.CheckAccess())
                        {
                            rd.Source = new Uri(rd.Source.AbsoluteUri.Replace(originalResxFileName, newResxFileName));
                        }
                        else
                        {
                            // BeginInvoke does not wait, so the method can return before Source
                            // has changed.
                            frameworkElement.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                rd.Source = new Uri(rd.Source.AbsoluteUri.Replace(originalResxFileName, newResxFileName));
                            }));
                        }
                    }
                }
            }
            else if (originalResxFileName.Contains(ResxFileNameKeyword))
            {
                foreach (var rd in frameworkElement.Resources.MergedDictionaries)
                {
                    if (rd.Source.AbsoluteUri.Contains(ResxFileNameKeyword))
                    {
                        string uriPath = rd.Source.AbsoluteUri;
                        // For example, .../Resx_Lang_fr.xaml with keyword Resx_Lang_ and new name
                        // Resx_Lang_de becomes .../Resx_Lang_de.xaml. Anything after the first
                        // occurrence of the keyword is dropped.
                        uriPath = uriPath.Substring(0, uriPath.IndexOf(ResxFileNameKeyword));
                        uriPath = uriPath + newResxFileName + ".xaml";
                        if (frameworkElement.Dispatcher.CheckAccess())
                        {
                            rd.Source = new Uri(uriPath);
                        }
                        else
                        {
                            frameworkElement.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                rd.Source = new Uri(uriPath);
                            }));
                        }
                    }
                }
            }

        }
    }
}
