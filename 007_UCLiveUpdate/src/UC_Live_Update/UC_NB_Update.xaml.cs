/*
 * Builds the driver and app lists behind the update control, and stops its work when it unloads.
 * Recommended apps come from a local JSON file, which is accepted only if every entry is complete;
 * a built-in single entry is used when nothing usable is loaded. Driver lists come from whichever
 * of two settings folders holds the usable or newer copy. Package entries are then compared with
 * the running app's version through CompareVersion. ApplyChipWarningsAndIPFDTTPromote works on
 * lists and flags filled elsewhere: it moves certain tuning drivers from the second chip list into
 * the first, then sets the item count and two warning messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using NB_Support;
using CS_CommonAPI;

namespace UC_Live_Update
{
    /// <summary>
    /// Interaction logic for UC_NB_Live_update.xaml
    /// </summary>
    public partial class UC_NB_Update : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Fills DrvLst_Recommend_2022 from the packaged JSON file under the common application
        /// data folder, or falls back to a hard-coded entry when that yields nothing.
        /// </summary>
        private bool UpdateRecommendList()
        {
            bool rtn = false;

            // Starts a fresh empty list on every call; the loaded data itself goes into
            // DrvLst_Recommend_2022, not this list.
            this.DrvLst_Recommend = new List<Driver>();

            // 20221024 改成 本機打包好的檔案
            try
            {
                var drv_PathToFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"PELRAVEL\NoteBook\PELRAVEL Recommend App\RecommendApps.json");
                // A missing file is not an error here; the method just drops through to the
                // fallback check below.
                if (File.Exists(drv_PathToFile))
                {
                    var drvList = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Driver>>(File.ReadAllText(drv_PathToFile));
                    // The null-conditional makes a null deserialization result count as "not
                    // greater than zero", so a null or empty list is skipped the same way.
                    if (drvList?.Count > 0)
                    {
                        // One incomplete entry rejects the whole file rather than just that entry,
                        // so the list is taken all or nothing.
                        var hasIncompleteDrv = false;
                        foreach (var drv in drvList)
                        {
                            // All six fields must be non-empty, including the Base64 icon, for an
                            // entry to count as complete.
                            if (string.IsNullOrEmpty(drv.Type) ||
                                string.IsNullOrEmpty(drv.Name) ||
                                string.IsNullOrEmpty(drv.Version) ||
                                string.IsNullOrEmpty(drv.Guid) ||
                                string.IsNullOrEmpty(drv.Link) ||
                                string.IsNullOrEmpty(drv.IconBase64))
                            {
                                hasIncompleteDrv = true;
                                break;
                            }
                        }

                        if (!hasIncompleteDrv)
                        {
                            // Copies into a new list so DrvLst_Recommend_2022 does not share the
                            // list instance returned by the deserializer.
                            this.DrvLst_Recommend_2022 = new List<Driver>(drvList);
                        }
                    }
                }
            }
            catch (Exception) { }

            // Only replaces the list when it is null or empty. If the file was rejected, a list
            // loaded by an earlier call is kept rather than swapped for the fallback.
            if (this.DrvLst_Recommend_2022 == null || this.DrvLst_Recommend_2022?.Count == 0)
            {
                // 當 PELRAVEL Center Update 沒有正常更新 使用下列硬資料 避免掉項目
                this.DrvLst_Recommend_2022 = new List<Driver>() {
                    new Driver()
                    {
                        // The fallback sets DisplayVersion rather than Version and carries its
                        // icon inline as Base64, so it shows without reading any file.
                        Type = "Utility",
                        Name = "Animaze by FaceRig",
                        DisplayVersion = "1.0.0.1",
                        Guid = "PELRAVEL_RECOMMEND",
                        Link = "https://www.vendor.example/Landing/Animaze?utm_source=App+Center&utm_medium=Live+update&utm_campaign=Animaze",
                        IconBase64 = "iVBORw0KGgoAAAANSUhEUgAAAF8AAABfCAYAAACOTBv1AAAACXBIWXMAAAsSAAALEgHS3X78AAAV3klEQVR4nO1dB3hUxfb/3b13a8qmh5AKRBI6CUVaaKG3gIqoCIhie6JYKBYQUHwfwrOLYuF7SlMQ/g+fIggYOkJIIARCSSck9JBOks3uvf9vZkvubnY3PRt4OXzL3jt35syZM2fOnDnn3A0TNexDAa3gEJC0st1x0Mp8BwIHtGodR0F1yRdE3/bmRahDXXt4bd3X1Le1b2v02aor2OjLstyynb0+aqpncc3ZrGwPWVPUrYkOW8/sMacudevS3l4de/Us6rTqfAcCJ7TqfIdBq+Q7EFqZ70BoNTUdCNatnVZoFmhVOw6EVmvHgdAq+Q6E1g3XgXAfS74AQWjZgsWhhRNYX+jc2Q9p6degqWi545NYc+Ld6x+lksPSxVOgqSht0WO579SOIPCY98po+Pt7gGWZFkCRbbivNlyi44cNCcf4sT3pvZOTHIVFPICWOQn3leR7ezlj0YKJYBg9sz08nA1bWm0iNM0P9xHzBSx5ZzJcXZWmEv+27rTc2VmO4UPDoNNpHUqhJdwX1g4R9EULxqN3r/Zm5V26BCHh1DWsXvk42rfzRuKZFOTl6cAwLUPm2IDgYctaAB31BqLn5zw9BI89OqAaCg93Z0RGBKNP71DIZFK09XPD7j2JYCScfsYcDPf4hiugW9cAzJox2OrTwEAf+jHC4KjuaB+yC5ev3AXDsM1LqhW4p3W+TMZh2bsPg2VrNwyJhMGcOSOh01W0iNPvPavzCdUTxvdEWz/3OrWLHhaJdsF7kJ1TBsbBssc5tHcLINLIcRJ06RyATuF+aOvvAYXcNon9+3Wscx9E+mc/FY13l20HwylMZqkjoIX48wW4qZ0w88kojB8XYWYuNgWMHtUbu3afRtzJHMCBlg/Tb9C7DuU+PZUO7Yy334yBi7Oe6TzPIzX1CjIyc1FRUWmzbfTwPnBxUdW737fe2YADh1IdZno61NqRcizeeH08Jk3oRRn+x66j+H3ncZxOzMLdMh4sK7PNGEFAjx5h9WY+UTcL5k9G/KnVKCnhIZVyiB7eGTv/SDD027Cx1QYcGkCfHNMLMRN7o6JCgxdfWoX4hCuQK9zAStygoovANgeIA62hG6anhytmTo/C2m/3Y+UH09HvwY7Yu+cYdDzXLIag43S+IGDUyO70cuny75BwKhdKpScYid7+FkT/W23eSHQPHdIDQUG+GDggnN537RqE02duQdIMou+w3UalkqFTeAAuXszCbzvjqcQbGd+cQBhPJsAIwcHe4Hlds1DQjKamAG9vV4we2Z1+k3tyODpw8BRkMpd6nzh1Oh4HDyVg126yV6Tj5s1CsCyLwEBvjB/XD7NmjIFCIbeLg+w3+flF8PR0g5enKyA0F/Ob5ZAloFOnAHz+6VMmi8YIly/fBCuR6bV7XWgRBKSmZePlV1YhMysfUpkzWE4OhaIN3SquXRfwzbcHsHXrYcx+ahQmxwyCs3P1zfnu3TIsWPQFxo4egAkTBtEYANlPmoMvzSL5hLHLl06ljM/LK0R8/HlERUVApVKgpKS83hvnkqUboNEwUDn5UKuIWDBGtwFR2RKpCsUlPD7+dBc++WwHOoX5wdlFgeLiUmzasAx5eQV4cuZy5F4tw9gxQ2k7shqby/XQLBtuZEQIggK9oNPpMH3GUuReLUXPHh3wwvPjkHenCAJTnw2UAc+rwEkZynTC7AljIzByZHfq84mLS8H6TYeg1TKQSlUQoMSl1GIIQhE4Djh4KBGZmbnIvVoOucIdUqmUYtVqdYbtvDkkvzazTEZG6oktAHE7Y7llmaAfQq/IdrQo7uR5ynilygsXU/Ix95V1lHGcVFnV1qIvlVKG8eMj4O2lxsn4FJyIS9dLucFWJyCXc/ho1Qz0imyPuJPJyM+vwMwZQxEa6otFb22EhNrtDBhWSnHzgoDX5v8IgddBJnelXbm66lVSYWGpfq3aG68t/tR0LQbiSqmZ86KObRFgrVzUhkgigZKSMrCsHAz5x7CQyZzstiPLf+H8iRg7JpIWzXxyMJ59/lOcSbpuZhmNiu5KffZfrtmKr9f+QfV/n97t8e3a16BWb0ZxMW9m2JH+pZxS1CWPAH8Pen3tel6Vv6e26kdcrzbXBpA0fYIEcCXnFv0ODw+m0qbXqbX7tAup8scTpgQFuYPntWZtPTz0k3jh4hUolB7UekrPyKf13d0U+g3UTn9qtRL+/l4UR2pqjuFU3fTJI02et0NW8LFjF8DzAgIDfDFgQBgEQUeftWvnA5lM72exPm3AbztPmJhfUFCM2Nh4/cZqqicg+Xw2fT5j+mjIZIRxPGbNGA6NphKZmVf1AmnnM6B/GPV2lpaW4cKFbMr8pmd9M/l2rt8sxt59CdSbuOL9pzF/4TpcvVqMdxc/gt1/Hsemn46DZaXV2hHKftpyBBcvpiMoyBN/xcajoJCBXM5CTPfxuFQcOXoWgwZ2w74/V0Cj0cLd3Rk7fj0ATSULBcfA1jjJxE+a2Ide/xV7EgJkBv3c9Hxh+vRb1OS9EOl0dWGx8cc34OfnafYsJSUbUx9fqT9oWfHlkLZEzfA6LRiJBKxEWs3ZRuowqMAzs4dh5IjekMulOBF3Dh+u3gKtzpm2EUO7dt6I6BmC3X+eRmCgF9b/ex5dTTNmLUPy+XxwnKJZcn2YPv0WNv0UG06Rvj5yfLBiFnr2eMBUnp6Rg8lTllNd3RB3CpFgrbYClZWl4PlKSCRSOqHWPJTE1Ny7ezkqK7W4c6cE7du3wdmzaZj2xHtQqXwhkTSP16XZ3AtEp964WY6ZT30EPz8nOCml+P67t6GQy0VasP7cpyYrJ6cfMS5rE6rR6PD38QsYER0BNzdnOnGfff6zwc3RfJGtZvVqErUhl7siL4/HbUGDGzcLEdbRH27uKpSVW6ejQ/s26NDeF+np13A5+xa0WlH6n5FPhqYkNzMgwAuhHdrgxo18nEu+YnV0RG1t3XYEGRlZdK/Jzy/A8bhMKBTuehO/mXjiEH8+1dkMg4yMa+gUHoihQ7pj567karqZMCF6WBc8O2c0vSdqgkxAVtYN3LxViNLSCiiVMnh7qxES5A1/f08kn09H716d8dvvh5GYlAaOVVilISEhE8dPJNNzBzF/qVeVkTTHPmsCh0WyiNAmJ2dj/Li+mDI5Cv/97RQkUs5cTQjAL9sOY8rkfvDyUtNoU2gHP/qxBjt+3Y9Fb36Lv49+g23bYw0+I+vjo4c8qYu+P1bUYTOCQ7MXTsSl0O/IiDD0jgxBIjm5ilzLhDF5d+7ihX98ii8+nwu/NnpL6bPPNyMpKR1FxWVwdlbigdAALJg/A2NGD8Dmnw/C1dUJubnkpCqz2XcLSFgD0+vBNxwj+tQC0mHtmufRt084Ll++jmlPrIRWy1bjDFELSgVP1c+UyUNQVlaB9IyrKC4ug5OTEu1CfKldT9wXrq7OdAW8t+InqFSeLYPLNoDp1fd1hzGfdBwc5IrNG96CQiHDwcNnMH/hv8HzbDW7hzjDdNpy8HwZwsP9EdYxAO7uLijIL0JK6hUkJ2chKioS/m3dsOmnWMgVnuBY25LfEsChzAeVfi3GjumGFe89Q828uLgLeGvxehQUlFc/TBl8Qjz1D+noiqBuMgkLiYSFwPPQ6iroIUki4RyaEFUbYNv693dwljKDSym5KMjPp+6BgABvTJrwIErv3sXFSzkGz67RZtf77iWU2Rw9QBFTUc9oCf2QMvK8pTOeAOvn38+xzCcRJ0ZCbfL9B+Lh6ipHWFgwNT8nju+L4GAv+Pqq4eHuBKVCCk4qoSmFMilLTU/BAlcLfQPIKjCRfV51qNoRA1ErJIPYy1OOmTNG4tGp0VAqrdvpBCZNWYLc3BJHkNoo4HjJtwCiMsrKeBw9dh5btvyJnNzrKC29S/U5ifkSW98ImzfvQXGJ9t4SdxG0GMknKvq1V2MQNbAzEk6n4YN//gydDtRJptNqoOM1dHN2Usng7KwAx7G4c6cSLOd0zzK/xbyZMqB/OKY/rs8gCArywamEZPz+RxJ1lLEmk1GgGzDJSABdJUpT+b0IXEshW6E09+vI5RLwNB9TfOhiDJdVJui9yXY9NGrSlDjfRRzQtwaWAf8DB87gyNEzGNC/G06fvoj/7DgIBq5U11vDZ+1erH4akntjxGWJw7KPhoId305t/OtVdR6a0h8TxveFu5sTTds7cvQcRkTrsw7iTl6Aj7cHQkJ86f3FS9nUpz5hXF+cScrAV2t/h7e3O03b+GPXEcrwnj06Y+rUEbQ+ydH/eUss5r40BZ4eLhT3d+t2482F06hX9ETcBXy1dic0GoEyaNLEBxEzqR/1eK7fsBdhHQPh66t/fejUqRR4eqoRHOxrdUTkpLx+Yyw4TorZs0Zg+PAeNBZx6VIOtm0/TE1ifbCFEY3f8hsWZbBSDjA9e89tkOgTm/ujVXMwOKqbWTlJPiKbIoGtv+xBaIcgREbqM4FJYJu8mlk14Ex8/OkWrPvuTVPZkqVf4f3l/zDh0mg0UKmq0j1u3SqAt7eb6f6v2ATMX/gdPlr9IoYPq0p81Ue4dCYr6df/7kdQUFtE9AyzOp59f53A6n/9gs8+mYfw8ECzZyQJYOsv+7Fy1VYwjLTBi6DBYfqR0T3NGH+3rBxpadkmxldB1RyTZ8nJaab7Ll3awd3dMpnVvH5mVq6ZGvDwcEFu7g3T/bChERjQv70Z42/dykdRcamZeUogKYkE3E/jRNzZaqqFOO0WLphGGU8m7cNV67Bk6RoUFpbQFfDYtOEYOrQTeEHb4PSFBuXtEMK7dA4yEU7itDGTX8W4CW/ghx932pzxU6cvIOahBfSlCCOwEttiRE6yk6e8gbS0nCocpy7Q0J8RiCro2iWkauoEAQ89PB9jx71GvZ1i+OfKjZjz3L+Qnn7VzA1x7Fgi3l36NQb0726a9EULn8H7y1+CWu1sqhfZM5QG9BvK/QZGigUzCSeScvu2Ph3w+vUim61IaoeUU9FlXBsgk8pIZNDq+KoJ0ZLcH3OJFtNC2hSX6lBWLqX5OFXAQCZVYtGCWXj8sVGm0i1bd+PpOStQqVXQ7Ad7QNIThUZII+campF7+XLV0id6fN33i5GYmIGpjwxpGGUWZDFWEkss77MuXzVdkxz9j1a/DJlMBl9fDxFeAe+8/QQemzayql1WLrIuX8Nzzz6K7Cu3kZFxFaGhAdBqtXh/xTe4c6cIUx8ZiT17/0ZKyhXk3SmhUbKG8q6BkSwBe/bG49V5D5k2UBKVIh+S906IYwwJSJZkVr+3PxBrA7UsiY1NQMViDeRy/aEsengv+k1oMW7WpJ+wMPONNCTEH4sWzKbX+/Ydx89bdmPxO3PAcRyWL3vJVC8qqheOHDmDea99CUZif3XUBhqodhjcvFWMlR9upMtcDN+v295g4uoKeXkleP+DH+jbKka4fv02tXDqAiQY83//2V9twsvLK7Bt+5/UqGgMlzXTI/LFBq0dvSeyEl06+SImZhBcXJSIjT2JSylXMGhgDyprl1Ky4eHuZngdCLh69Rb+ik3GE48PBWtQ04ePnMHgqAhDUitw9FgSBg7sSWKINK9/46ZYTI4ZDLVabsKRmXUHAwdUmYw/btgLqdQZ4WE+NChPzOAv12zBoEG94OKs946mpedArXaFt5er1fFczr6Ow4dTwUgYDBncCVGDulNGEwuOZEQUFpK0chfqAGwoMN0jXmiUIy5hGq+r1DOPkegjS0KVBNLkU9E9CYDQaJTxTRIwBjVi7VACQ2BdMMfBsOBFGx+pY+zXSIuE/ryLxemb9mV72MbgDI2Y8ZWGdESJKWLWWKfcRsteoFEkzmirC+jfrxNVRXEnL4FoJCI9bdq4Q1upxa3bhejerT2SzmZYTc0jeTgkPaS0tByJZ9JNUkbKyUogOTvGEKNEkKBzp0BIZRwSE9MN+4wEKicnREaE0jrH/j5venuFnLL92njgdl4hUlJyDUIhIDwsACmpOSZaSRnZGyorK5GRcYPa+I3tPW2S/Hzy2wkvPD8GfXqTiFS4wSwTIJUymPvSOHTrGojhw8JpbqW19qNHRaJvn2A4OenA6zQmiX9l7kQ8OX0wVXPGc8a8l2MwOCoU0cM6ITIi0NQXyWgYOiQMbmoGGk2JySM65+kxCAxQ4dWXJ8LH28nU5/zXH0ZFRZHpfnBUV4wd3Q3PzRkJZyemTu8U1MHOb3ykREKdnBQI6xiMhPizppcTiFlKcjOfmT0KH3+yiZqD1g5uPj5qBAW1gSCwkLAcLSdphWlp6Wjb1sP0ezkcx6BzZ3/qmvhw9VaciLtoWnkEh7+/DyorBVH6OQ8fbzV9D4wcMUrvFlf1zZDsCOOk8nhy+nCs+XobDh1OMuxLjc+nJkma8vVRY8eOWGRfuYmu3R7AkaOptJws8eNxF1BeVggdL4WUtbZpEca5YcmSL5BfoIFMrqaMfmrWKFy7losAf1/4+rggv0AHnU6g0S1vby/07dOD/oZafr7+QEWY/823v+DMmSwwjMLgBRUglbFQKaUoKChAQf5dyOTOeobzOppLaqShtKQMAf5+GDemP86dS0VhUUmj/zoV69OmV6OHEd3dVFTnu6ldsHXrPnL8MuhohgbCU1OzUFTEW7UYyOr281PjyLGzkMrUtB3xTpKlv+ar7cjJzQPh0e28uxTfxQsZeHbOBJSUFuL48XOQSPQ2vpenM0aPehB+bb2QlJRl2OAFqF05/LB+Nzo+QDLkMum2R4LxUimPs2cv05fnCN74hPOYOWMEMrNycOhwIgRB2ugv7DPdej7bKNaOGMhPKJIEJyJBZBOW0Bca9JsV0dckHMjZ+KEhvemq9/mwhrcIycZNVI3EcLAhoUWS4Eo2a2KRaI19sQpT2gjpR08DwHJKsCxnyuEn7ejGTEI1nIyqGX25lNaDwT2h1ZbpdTPD0XE0djpKkzBfD5YmY03lNdURrPrE7dcXA1OLclu01kRv/aDBvp2awRb+2vRrzylhrb09nLWhoz7t6w+c/dm1Jj0CzCM0ls9tEWrvmT2w1WdNUtpQZtUHR93aWFg7NTUUaqjXFJJjq8+mltL64KhbmwakjoglUtxxTaujrrjrgqM2q6shEl1TW8uYrS0NoC/nzOqiFm1NOAQDPYI5XZbl9RmPqa1QvY2V4qryGpjK2KhT09jF9NjSfuLn9mgR8aXqhTjBiMvgdBK1tXREMeK0CkutYEVLiNtb4meE6k4ua2WWOC3LrdJo2UBUz+y5oVx/aUVoxGMRROkpVuraol08buM1Z46dFPIW01kdmWDG4ZpSJ8zrV8dVHap+DAA2NtrqpqZgUd/y3rI/yz70467OMnMQLDBZe2nbEo+YB4LomrHU+dY2t7puwnVpWxf89misTX17/dXFgGis8RkD6OKfdLH8eRdxmbjcDI9Q/Zk1PPZw2MJZW6gLztqOp6702OKVDXxcrRhXF4L/1yfAFm4rbVtMouz/IrT+eT4HQusfpnQg3Ld/nu9egFad70Bo1fmOAgD/D8mG021JpBHBAAAAAElFTkSuQmCC"
                    }
                };
            }

            return rtn;
        }

        /// <summary>
        /// Runs when the control leaves the visual tree and winds down background work tied to it.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clears the shared running flag first, before the worker threads are interrupted.
            DataCenter.Running = false;

            // Only a thread that exists and has not already stopped is interrupted; a finished
            // thread is left alone.
            if (this.Thread_Scan != null && this.Thread_Scan.ThreadState != System.Threading.ThreadState.Stopped)
            {
                // Interrupt raises ThreadInterruptedException in the thread when it is blocked in
                // a sleep, wait or join. A thread that is busy running is not stopped at once.
                this.Thread_Scan.Interrupt();
                // Dropping the reference means a later unload will not try to interrupt the same
                // thread again.
                this.Thread_Scan = null;
            }

            if (this.Thread_Install != null && this.Thread_Install.ThreadState != System.Threading.ThreadState.Stopped)
            {
                this.Thread_Install.Interrupt();
                this.Thread_Install = null;
            }
            Helpers.Log("UserControl_Unloaded() finished");
        }

        /// <summary>
        /// Picks which copy of the named JSON file to read, deserializes it into drivers, and
        /// prepares each entry for display; on any exception it logs and returns what it has.
        /// </summary>
        private List<Driver> LoadDrvLstFromFile(string filename)
        {
            // Starts as an empty list so callers get an empty result, not null, when neither file
            // exists or reading fails.
            List<Driver> rtn = new List<Driver>();
            try
            {
                var jsonFilePath = System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, filename);
                // The ProgramData copy is checked first; the branches below can redirect to the
                // Program Files (x86) copy.
                if (File.Exists(jsonFilePath))
                {
                    // A ProgramData file under ten characters is treated as unusable, and the
                    // Program Files (x86) copy is used instead without comparing dates.
                    if (File.ReadAllText(jsonFilePath).Length < 10)
                    {
                        jsonFilePath = System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, filename);
                    }
                    else
                    {
                        // Its own try block means a failure reading file times is logged, and the
                        // ProgramData path chosen above is kept.
                        try
                        {
                            // 使用  ProgramData 與 Program Files (x86) 中最新的來掃描
                            var jsonFilePath_CommonApplicationData = System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, filename);
                            var jsonFilePath_ProgramFilesX86 = System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, filename);
                            if (File.Exists(jsonFilePath_CommonApplicationData) && File.Exists(jsonFilePath_ProgramFilesX86))
                            {
                                FileInfo fi_1st = new FileInfo(jsonFilePath_CommonApplicationData);
                                FileInfo fi_2nd = new FileInfo(jsonFilePath_ProgramFilesX86);
                                // The Program Files (x86) copy wins ties. For example, if both
                                // files were last written at 10:00, the x86 copy is read; it is
                                // read only if it is the same age or newer.
                                if (DateTime.Compare(fi_2nd.LastWriteTime, fi_1st.LastWriteTime) >= 0)
                                {
                                    jsonFilePath = System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, filename);
                                }
                            }
                        }
                        catch (Exception exn)
                        {
                            Helpers.Log("Exception : " + exn.Message);
                        }
                    }
                }
                else
                {
                    // With no ProgramData copy at all, the Program Files (x86) copy is the only
                    // candidate.
                    jsonFilePath = System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, filename);
                }

                // Re-checks existence because the redirected path may not exist either, in which
                // case the empty list is returned.
                if (File.Exists(jsonFilePath))
                {
                    rtn = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Driver>>(File.ReadAllText(jsonFilePath));
                    // Each entry is adjusted in place, so the returned list holds the changed
                    // objects.
                    foreach (var r in rtn)
                    {
                        // 運行 PELRAVEL Offline Package 提升 PELRAVEL Center (包含Offline, Package 兩個字，給MSI Center升級使用) 的主要版號
                        if (r.Name.IgnoreCaseContains(new string[] { "PELRAVEL", "Center", "Offline", "Package" }))
                        {
                            // For matching package entries, the installed version is the running
                            // app's own version, not a value from the file.
                            r.InstalledVersion = GetAppVersion();
                            // Both versions are split on dots and compared part by part. For
                            // example, installed 1.2.3 against listed 1.2.4 gives true, which
                            // shows the download button.
                            bool? hasUpdate = CompareVersion(r.InstalledVersion.Split('.'), r.DisplayVersion.Split('.'));
                            // A null result (versions equal) is treated the same as false, so no
                            // update is offered for an identical version.
                            if (hasUpdate != null && (bool)hasUpdate)
                            {
                                r.IsShowingDownloadButton = true;
                                r.ServerHasNewerVersion = true;
                            }
                            else
                            {
                                r.IsShowingDownloadButton = false;
                                r.ServerHasNewerVersion = false;
                            }
                        }

                        // UWP entries without their own description get the localized Str_UWP_Desc
                        // text; TryFindResource gives null if that key is not found.
                        if (r.Guid.IgnoreCaseEquals("UWP") && string.IsNullOrEmpty(r.Description))
                        {
                            r.Description = (string)this.TryFindResource("Str_UWP_Desc");
                        }
                        // Called for every entry, regardless of the name and GUID checks above.
                        r.ConvertHtmlToRtb();
                        // Normalizes a missing OS value to an empty string, so later reads of this
                        // field never see null.
                        if (r.OS == null)
                        {
                            r.OS = "";
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Helpers.Log("Exception : " + exception.Message);
            }


            return rtn;
        }

        /// <summary>
        /// Compares two dotted versions part by part and returns true if the server is newer, false
        /// if it is older or the two cannot be compared, and null if they match exactly.
        /// </summary>
        public bool? CompareVersion(string[] localDrvVersion, string[] serverDrvVersion)
        {
            // Stays true throughout, so reaching the end of the loop always leads to the null
            // "equal" result.
            bool rtn = true;
            // Versions with a different number of parts are not compared at all; for example, 1.2
            // against 1.2.0 falls through to false.
            if (localDrvVersion.Length == serverDrvVersion.Length)
            {
                // 逐碼比對
                for (int i = 0; i < localDrvVersion.Length; i++)
                {
                    int localNum;
                    int serverNum;
                    // Both parts must parse as integers. Text such as "beta" in either version
                    // makes the result false right away.
                    if (int.TryParse(localDrvVersion[i], out localNum) && int.TryParse(serverDrvVersion[i], out serverNum))
                    {
                        // The first differing part decides the result. For example, local 1.2.3
                        // against server 1.3.0 returns true at the second part, and the third part
                        // is never checked.
                        if (serverNum > localNum)
                        {
                            // Server Version > Local Version
                            return true;
                        }
                        else if (serverNum < localNum)
                        {
                            // 上架的 Driver Version 下降了，可能是公版的Driver下架了。
                            return false;
                        }
                    }
                    else
                    {
                        // 無法 parse int 代表有文字 一律不顯示
                        return false;
                    }

                }

                // Getting here means every part was equal, for example 2.0.1 against 2.0.1.
                if (rtn)
                {
                    return null;
                }
            }
            // Reached only when the part counts differ.
            return false;
        }

        /// <summary>
        /// Uses the processor vendor and the current driver lists to promote certain tuning drivers
        /// and to show or hide the chip and display warning texts. Any exception is logged, and
        /// controls already changed stay as they are.
        /// </summary>
        private void ApplyChipWarningsAndIPFDTTPromote()
        {
            try
            {
                // Detect system processor vendor
                string processorVendorId = (string)Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0",
                "VendorIdentifier", "");
                // Registry.GetValue returns null if the key is missing, and "" if the value is
                // missing; both make the vendor flags false. The match is a case-insensitive
                // substring search.
                bool isIntelSystem = !string.IsNullOrEmpty(processorVendorId) &&
                                    !(processorVendorId.IndexOf("GenuineIntel", StringComparison.InvariantCultureIgnoreCase) < 0);
                bool isAmdSystem = !string.IsNullOrEmpty(processorVendorId) &&
                                   !(processorVendorId.IndexOf("AuthenticAMD", StringComparison.InvariantCultureIgnoreCase) < 0);


                // Declared here so it is computed after promotion, from the first list's state
                // once promotion is done.
                bool isIPFDriverInUpdateList;

                // IPF/DTT driver promote logic
                if (isIntelSystem && this.DrvLst_2nd_Chip != null && this.DrvLst_1st_Chip != null)
                {
                    // Find IPF/DTT drivers in the 2nd list (off-shelf)
                    var ipfDriversInSecondList = this.DrvLst_2nd_Chip.Where(d =>
                        (d.Name.IgnoreCaseContains(new string[] { "Intel", "Precise Tune" }) ||
                         d.Name.IgnoreCaseContains(new string[] { "Intel", "Dynamic Tune" })) &&
                        d.IsShowingDownloadButton && d.ServerHasNewerVersion).ToList();

                    // Move these drivers from off-shelf to normal updates list
                    foreach (var driver in ipfDriversInSecondList)
                    {
                        // Set download button to true
                        driver.ServerHasNewerVersion = true;
                        // The filter above already requires both flags to be true, so these
                        // assignments keep them as they are.
                        driver.IsShowingDownloadButton = true;

                        // Move to 1st list
                        this.DrvLst_2nd_Chip.Remove(driver);
                        // A driver already present in the first list with the same Guid and Name
                        // is not added twice, but it is still removed from the second list.
                        if (!this.DrvLst_1st_Chip.Any(x => x.Guid == driver.Guid && x.Name == driver.Name))
                        {
                            this.DrvLst_1st_Chip.Add(driver);
                        }

                        // The log line records the local and server versions of each promoted
                        // driver.
                        Helpers.Log($"Promote IPF/DTT for downgrade: {driver.Name}, local={driver.InstalledVersion}, server={driver.DisplayVersion}");
                    }

                    // Update count after promoting items
                    if (ipfDriversInSecondList.Count > 0 && this.chip_cnt != null)
                    {
                        // The count is refreshed only when something was promoted. For example,
                        // three drivers in the first list give the text "3 " followed by the
                        // localized Str_New_item string.
                        this.chip_cnt.Visibility = this.DrvLst_1st_Chip.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                        this.chip_cnt.Text = this.DrvLst_1st_Chip.Count.ToString() + " " + (string)this.TryFindResource("Str_New_item");
                    }
                }

                // Check if IPF/DTT drivers present and update the flag
                isIPFDriverInUpdateList = this.DrvLst_1st_Chip != null && this.DrvLst_1st_Chip.Any(d =>
                    (d.Name.IgnoreCaseContains(new string[] { "Intel", "Precise Tune" }) ||
                     d.Name.IgnoreCaseContains(new string[] { "Intel", "Dynamic Tune" })) &&
                    d.IsShowingDownloadButton && d.ServerHasNewerVersion);

                // Intel CPU Driver stability warning
                if (this.chip_warning_msg != null)
                {
                    // The chip warning needs both conditions: the first vendor check passed and a
                    // matching tuning driver with a pending update sits in the first chip list.
                    this.chip_warning_msg.Visibility = isIntelSystem && isIPFDriverInUpdateList ? Visibility.Visible : Visibility.Collapsed;
                }

                // AMD GPU Driver stability warning
                bool isGpuDriverInUpdateList = (this.DrvLst_1st_Display != null && this.DrvLst_1st_Display.Any(d => d.Name.IndexOf("AMD", StringComparison.InvariantCultureIgnoreCase) >= 0))
                                                || (this.DrvLst_1st_Chip != null && this.DrvLst_1st_Chip.Any(d => d.Name.IndexOf("AMD Graphics", StringComparison.InvariantCultureIgnoreCase) >= 0));

                // Each warning control is null-checked, so this step is skipped if that control is
                // missing.
                if (this.display_warning_msg != null)
                {
                    // The display warning applies only on systems that passed the second vendor
                    // check, and only when a BIOS update or a matching graphics driver is pending.
                    if (isAmdSystem && (this.HasBIOSUpdate || isGpuDriverInUpdateList))
                    {
                        string warningKey;
                        // Chooses one of three message keys: both pending, BIOS only, or driver
                        // only.
                        if (this.HasBIOSUpdate && isGpuDriverInUpdateList)
                        {
                            warningKey = "Str_UpdateBiosAndDriverForStability";
                        }
                        else if (this.HasBIOSUpdate)
                        {
                            warningKey = "Str_UpdateBiosForStability";
                        }
                        else
                        {
                            warningKey = "Str_UpdateDriverForStability";
                        }
                        // SetResourceReference links the text to the resource key rather than
                        // copying its current value, so the message follows later changes to that
                        // resource.
                        this.display_warning_msg.SetResourceReference(TextBlock.TextProperty, warningKey);
                        this.display_warning_msg.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Hidden on every other case, including systems that match neither vendor
                        // check.
                        this.display_warning_msg.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; any visibility already set before the exception is left
                // unchanged.
                Helpers.Log("Error setting warning msg visibility: " + ex.Message);
            }
        }
    }
}
