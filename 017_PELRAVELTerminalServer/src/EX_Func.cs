using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Management.Automation;
using System.Net.Http;
using Windows.ApplicationModel;
using Windows.Management.Deployment;

namespace PELRAVEL.TerminalServer;

internal class EX_Func
{
    internal Collection<PSObject> RunPShell(string PShellCMD)
    {
        using (var PShllplus = PowerShell.Create())
        {
            PShllplus.AddScript(PShellCMD);
            var resultCollection = PShllplus.Invoke();
            if (PShllplus.HadErrors) return null;

            return resultCollection;
        }
    }

    internal bool GetStoreAppInstallStatus(string StroeAPPName)
    {
        using (var PShllplus = PowerShell.Create())
        {
            PShllplus.AddCommand("Get-AppxPackage");
            if (!string.IsNullOrWhiteSpace(StroeAPPName)) PShllplus.AddParameter("Name", StroeAPPName);
            PShllplus.AddParameter("AllUsers");
            var resultCollection = PShllplus.Invoke();
            if (PShllplus.HadErrors)
            {
                //havferrors
                return false;
            }

            if (resultCollection.Count > 0)
                return true;
        }

        return false;
    }

    internal bool RemoveStoreApp(string StroeAPPName)
    {
        if (!String.IsNullOrWhiteSpace(StroeAPPName))
        {
            var pkgmanager = new PackageManager();
            var packages = pkgmanager.FindPackagesForUserWithPackageTypes(string.Empty,
                PackageTypes.Main);
            var packages2 = from p in packages
                where p.Id.Name.Contains(StroeAPPName)
                select p;

            var packageslist = packages2.ToList();
            foreach (var pp in packageslist)
            {
                try
                {
                    var removal = pkgmanager.RemovePackageAsync(pp.Id.FullName);
                    var result = removal.AsTask().GetAwaiter().GetResult();
                    // Test it has worked
                    return result.ExtendedErrorCode == null;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        return false;
    }

    internal void SetProcessAffinityMask(string StrCore, int iPID)
    {
        if (StrCore.Length <= 64)
            try
            {
                var mask = new UIntPtr(Convert.ToUInt64(StrCore, 2));
                var proc_arry = Process.GetProcessById(iPID);
                if (proc_arry != null)
                {
                    DLL.SetProcessAffinityMask(proc_arry.Handle, mask);
                    proc_arry.Dispose();
                }
            }
            catch
            {
            }
    }

    internal void URLNavigate(string StrURL)
    {
        if (!String.IsNullOrWhiteSpace(StrURL))
        {
            var AppName = "AppCollect-2021";
            if (StrURL.Contains("app"))
            {
                var URLElements = StrURL.Split('&');
                for (var i = 0; i < URLElements.Length; i++)
                {
                    if (URLElements[i].IndexOf("app", System.StringComparison.Ordinal) > -1)
                    {
                        URLElements = URLElements[i].Split('=');
                        if (URLElements.Length > 1) AppName = URLElements[1];

                        break;
                    }
                }
            }

            var client = new HttpClient();
            client.BaseAddress = new Uri("http://www.google-analytics.com/");
            var parameters = new Dictionary<string, string>
            {
                { "v", "1" },
                { "tid", "UA-XXXXXXX-X" },
                { "cid", "555" },
                { "t", "event" },
                { "ec", "Download" },
                { "ea", AppName },
                { "el", StrURL },
                { "ev", "0" }
            };

            var formContent = new FormUrlEncodedContent(parameters);
            var response = client.PostAsync("collect", formContent);
        }
    }
}
