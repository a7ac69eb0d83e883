/*
 * Fills a page of ten bound rows from the shared list DataCenter._stKnowledgeBase, taking the ten
 * entries for the current one-based Page. For each entry it copies a cleaned title, a
 * ten-character date prefix and a visibility state into one Define_KnowledgeBase object per row.
 * On the first call it creates those ten objects and makes each one the DataContext of _button1 to
 * _button10, so later calls only change their properties. A page counts as full when Page is at
 * most Count / 10; otherwise the shared list is first padded with hidden entries until its count
 * is a multiple of ten, and that change stays for every other reader of the list. Titles go
 * through RemoveHttp, which is written back into the list, and are then HTML-decoded and put on
 * one line. Any exception ends the fill silently.
 */
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using static UC_Dynamic.cs_Struct;
using WPF = System.Windows;
using WPFControls = System.Windows.Controls;
using DrawingColor = System.Drawing.Color;
using WPFColor = System.Windows.Media.Color;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Threading;
using System.Diagnostics.Eventing.Reader;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : UserControl
    {
        
        /// <summary>
        /// Page is one-based: page 1 covers entries 0-9 and page 2 covers 10-19. Nothing is
        /// returned and no exception escapes, so a caller cannot tell whether all ten rows were
        /// updated, only some of them, or none.
        /// </summary>
        private void Init_KnowledgeBase()
        {
            // The empty catch at the end takes every exception from any row. If the failure
            // happens on row 4, rows 1-3 already show the new page and rows 4-10 still show
            // whatever they held before.
            try
            {
                // Only _knowledgeBase1 is tested. In this block all ten objects are created
                // together, so its null state stands for the whole set.
                if (_knowledgeBase1 == null)
                {
                    // Each row object is created once and bound to its button. Later calls change
                    // properties on these same objects and never replace the DataContext, so
                    // _buttonN always shows _knowledgeBaseN.
                    _knowledgeBase1 = new Define_KnowledgeBase();
                    _button1.DataContext = _knowledgeBase1;
                    // _button2 shows the entry at offset index + 1 of the page; each following
                    // pair moves one entry further.
                    _knowledgeBase2 = new Define_KnowledgeBase();
                    _button2.DataContext = _knowledgeBase2;
                    _knowledgeBase3 = new Define_KnowledgeBase();
                    _button3.DataContext = _knowledgeBase3;
                    _knowledgeBase4 = new Define_KnowledgeBase();
                    _button4.DataContext = _knowledgeBase4;
                    _knowledgeBase5 = new Define_KnowledgeBase();
                    _button5.DataContext = _knowledgeBase5;
                    _knowledgeBase6 = new Define_KnowledgeBase();
                    _button6.DataContext = _knowledgeBase6;
                    _knowledgeBase7 = new Define_KnowledgeBase();
                    _button7.DataContext = _knowledgeBase7;
                    _knowledgeBase8 = new Define_KnowledgeBase();
                    _button8.DataContext = _knowledgeBase8;
                    _knowledgeBase9 = new Define_KnowledgeBase();
                    _button9.DataContext = _knowledgeBase9;
                    // _button10 shows the last entry of the window, at offset index + 9.
                    _knowledgeBase10 = new Define_KnowledgeBase();
                    _button10.DataContext = _knowledgeBase10;
                }
                
                // Integer division decides whether a full page of real entries exists. With 35
                // entries Count / 10 is 3, so pages 1-3 come here and page 4 goes to the padding
                // branch. With fewer than ten entries Count / 10 is 0, so even page 1 is padded
                // first.
                if (Page <= DataCenter._stKnowledgeBase.Count /10 )
                {
                    // For page 3 of 35 entries this gives 20, and the reads below cover entries 20
                    // to 29, all in range.
                    int index = (Page - 1) * 10;
                    // If the start lies past the end of the list and the list holds at least ten
                    // entries, the window moves to the last ten entries.
                    if (index > DataCenter._stKnowledgeBase.Count && DataCenter._stKnowledgeBase.Count >= 10)
                    {
                        // For 30 entries this makes index 20, so the rows show entries 20-29.
                        index = DataCenter._stKnowledgeBase.Count - 10;
                    }

                    // The result of RemoveHttp replaces the stored title. The shared entry itself
                    // is changed, not only the text on screen, and the next call for this page
                    // runs RemoveHttp again on the already processed title.
                    DataCenter._stKnowledgeBase[index].title = RemoveHttp(DataCenter._stKnowledgeBase[index].title);
                    // Decoding comes after RemoveHttp, so RemoveHttp sees the still-encoded text;
                    // an entity such as &amp; turns into & only at this step.
                    String sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index].title);
                    // Only a CRLF pair starts the flattening. A title that has a lone \n or \r but
                    // no \r\n skips this block and is shown with that line break.
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            // sChange is built fresh for every row, so text from one title never
                            // carries into the next.
                            string sChange = string.Empty;
                            // Splitting on both characters leaves an empty piece between the \r
                            // and the \n of each CRLF, so "a\r\nb" gives "a", "", "b".
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                // Each empty piece becomes one space. "a\r\nb" becomes "a b",
                                // while "a\r\n\r\nb" gives a, three empty pieces, then b, and
                                // becomes "a" followed by three spaces and "b".
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    // Non-empty pieces are joined with nothing between them; any
                                    // space in the result comes only from an empty piece.
                                    sChange = sChange + value;
                                }
                            }
                            // The one-line text goes to row 1, while the stored list entry keeps
                            // its line breaks.
                            _knowledgeBase1.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            // If the flattening throws, row 1 falls back to the decoded title,
                            // line breaks included.
                            _knowledgeBase1.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index].title);
                        }
                    }
                    else
                    {
                        // A title without CRLF is shown decoded, with no other change after
                        // RemoveHttp.
                        _knowledgeBase1.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index].title);
                    }

                    // Only the first ten characters of publishdate are shown. A string shorter
                    // than ten throws ArgumentOutOfRangeException, which the outer catch takes,
                    // and rows 2-10 are then left as they were.
                    _knowledgeBase1.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index].publishdate.Substring(0, 10);
                    // A true flag maps to Collapsed and false maps to Visible. Both cases are
                    // assigned here, so a row hidden on an earlier page becomes visible again when
                    // its new entry is not flagged.
                    if (DataCenter._stKnowledgeBase[index].Visible == true)
                    {
                        _knowledgeBase1.KnowledgeBase_Visible = Visibility.Collapsed;
                    }
                    else
                    {
                        _knowledgeBase1.KnowledgeBase_Visible = Visibility.Visible;
                    }

                    // Row 2 reads offset 1, which is entry 11 on page 2. Its stored title is
                    // rewritten by RemoveHttp just as row 1's was.
                    DataCenter._stKnowledgeBase[index + 1].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 1].title);
                    // sTitle is shared by all ten rows, but it is reassigned here before any read,
                    // so row 1's title cannot reach row 2.
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 1].title);
                    // As for row 1, only \r\n starts the flattening; a lone line feed stays in the
                    // row's title.
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            // With a title ending in \r\n, such as "x\r\n", the split gives "x",
                            // "" and "", and the row shows "x" followed by two spaces.
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Row 2 gets the one-line form; the list entry at index + 1 keeps the
                            // original breaks.
                            _knowledgeBase2.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            // This fallback re-reads the stored title and decodes it again, so it
                            // shows the same text as sTitle, line breaks included.
                            _knowledgeBase2.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 1].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase2.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 1].title);
                    }

                    // publishdate must have at least ten characters, or this row and every later
                    // row on the page are skipped.
                    _knowledgeBase2.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 1].publishdate.Substring(0, 10);
                    // Both outcomes are set, so row 2 never keeps the visibility it had for the
                    // previous page.
                    if (DataCenter._stKnowledgeBase[index + 1].Visible == true)
                    {
                        _knowledgeBase2.KnowledgeBase_Visible = Visibility.Collapsed;
                    }
                    else
                    {
                        _knowledgeBase2.KnowledgeBase_Visible = Visibility.Visible;
                    }


                    // Row 3 reads offset 2: entry 22 on page 3 of 35 entries.
                    DataCenter._stKnowledgeBase[index + 2].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 2].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 2].title);
                    // A title with a leading CRLF, such as "\r\nx", flattens to two spaces
                    // followed by "x", because the split yields two empty pieces before "x".
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Only row 3's bound object changes; the shared entry keeps the
                            // decoded-free, RemoveHttp-processed title.
                            _knowledgeBase3.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            // The fallback shows the decoded title in its multi-line form.
                            _knowledgeBase3.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 2].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase3.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 2].title);
                    }

                    // The date is always a plain prefix cut; no parsing takes place, so any text
                    // of ten or more characters is accepted.
                    _knowledgeBase3.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 2].publishdate.Substring(0, 10);
                    // A flagged entry hides row 3 and an unflagged one shows it, whatever the
                    // row's earlier state.
                    if (DataCenter._stKnowledgeBase[index + 2].Visible == true)
                    {
                        _knowledgeBase3.KnowledgeBase_Visible = Visibility.Collapsed;
                    }
                    else
                    {
                        _knowledgeBase3.KnowledgeBase_Visible = Visibility.Visible;
                    }


                    // Row 4 reads offset 3, which is entry 3 on page 1 and entry 13 on page 2.
                    DataCenter._stKnowledgeBase[index + 3].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 3].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 3].title);
                    // The test looks only for the two-character \r\n sequence; \n\r does not match
                    // it.
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Row 4 receives the spaced one-line title.
                            _knowledgeBase4.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            // Reached only when the split and join throw; the row then shows the
                            // decoded text unchanged.
                            _knowledgeBase4.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 3].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase4.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 3].title);
                    }

                    // If this substring throws, rows 4-10 keep the previous page's values while
                    // rows 1-3 already show the new ones.
                    _knowledgeBase4.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 3].publishdate.Substring(0, 10);
                    // As in the rows above, true collapses the row and false makes it visible.
                    if (DataCenter._stKnowledgeBase[index + 3].Visible == true)
                    {
                        _knowledgeBase4.KnowledgeBase_Visible = Visibility.Collapsed;
                    }
                    else
                    {
                        _knowledgeBase4.KnowledgeBase_Visible = Visibility.Visible;
                    }

                    // Row 5 reads offset 4, the middle of the window: entry 24 on page 3.
                    DataCenter._stKnowledgeBase[index + 4].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 4].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 4].title);
                    // Decoding runs before this test, so an encoded line break that decodes to
                    // CRLF is flattened too.
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // The one-line text is set on row 5's object only.
                            _knowledgeBase5.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase5.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 4].title);
                        }
                    }
                    else
                    {
                        // Without CRLF, row 5 gets the decoded title directly.
                        _knowledgeBase5.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 4].title);
                    }

                    // The first ten characters of the entry's publishdate become row 5's date
                    // text.
                    _knowledgeBase5.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 4].publishdate.Substring(0, 10);
                    // The visibility is recomputed from this entry alone, on every call.
                    if (DataCenter._stKnowledgeBase[index + 4].Visible == true)
                    {
                        _knowledgeBase5.KnowledgeBase_Visible = Visibility.Collapsed;
                    }
                    else
                    {
                        _knowledgeBase5.KnowledgeBase_Visible = Visibility.Visible;
                    }


                    // Row 6 reads offset 5, which is entry 15 on page 2.
                    DataCenter._stKnowledgeBase[index + 5].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 5].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 5].title);
                    // Titles with more than one CRLF lose every break, each becoming one space.
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Row 6 gets the flattened text; the list still holds the multi-line
                            // title.
                            _knowledgeBase6.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase6.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 5].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase6.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 5].title);
                    }

                    // A publishdate that is null throws here as well, and the outer catch then
                    // ends the fill at row 6.
                    _knowledgeBase6.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 5].publishdate.Substring(0, 10);
                    // True collapses row 6 and false shows it.
                    if (DataCenter._stKnowledgeBase[index + 5].Visible == true)
                    {
                        _knowledgeBase6.KnowledgeBase_Visible = Visibility.Collapsed;
                    }
                    else
                    {
                        _knowledgeBase6.KnowledgeBase_Visible = Visibility.Visible;
                    }


                    // Row 7 reads offset 6, which is entry 26 on page 3.
                    DataCenter._stKnowledgeBase[index + 6].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 6].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 6].title);
                    // The same CRLF test applies; titles without it go straight to the row.
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // The flattened title goes to row 7.
                            _knowledgeBase7.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase7.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 6].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase7.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 6].title);
                    }

                    // The date cut is the same ten-character prefix used for every row.
                    _knowledgeBase7.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 6].publishdate.Substring(0, 10);
                    // Both branches assign a value, so row 7 ends in a known state after this
                    // step.
                    if (DataCenter._stKnowledgeBase[index + 6].Visible == true)
                    {
                        _knowledgeBase7.KnowledgeBase_Visible = Visibility.Collapsed;
                    }
                    else
                    {
                        _knowledgeBase7.KnowledgeBase_Visible = Visibility.Visible;
                    }


                    // Row 8 reads offset 7, which is entry 17 on page 2.
                    DataCenter._stKnowledgeBase[index + 7].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 7].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 7].title);
                    // A lone \r in the title does not start the flattening and stays in the
                    // displayed text.
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Row 8 receives the one-line form.
                            _knowledgeBase8.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase8.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 7].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase8.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 7].title);
                    }

                    // A short date string here leaves rows 8-10 as they were.
                    _knowledgeBase8.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 7].publishdate.Substring(0, 10);
                    // The flag maps to Collapsed when true and Visible when false.
                    if (DataCenter._stKnowledgeBase[index + 7].Visible == true)
                    {
                        _knowledgeBase8.KnowledgeBase_Visible = Visibility.Collapsed;
                    }
                    else
                    {
                        _knowledgeBase8.KnowledgeBase_Visible = Visibility.Visible;
                    }


                    // Row 9 reads offset 8, the second to last of the window: entry 28 on page 3.
                    DataCenter._stKnowledgeBase[index + 8].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 8].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 8].title);
                    // Flattening only happens when the decoded title holds a CRLF pair.
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Row 9 gets the spaced one-line text.
                            _knowledgeBase9.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase9.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 8].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase9.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 8].title);
                    }

                    // Only the prefix is kept; characters after the tenth are dropped.
                    _knowledgeBase9.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 8].publishdate.Substring(0, 10);
                    // Row 9's visibility follows this entry's flag alone.
                    if (DataCenter._stKnowledgeBase[index + 8].Visible == true)
                    {
                        _knowledgeBase9.KnowledgeBase_Visible = Visibility.Collapsed;
                    }
                    else
                    {
                        _knowledgeBase9.KnowledgeBase_Visible = Visibility.Visible;
                    }


                    // Row 10 reads offset 9, the last entry of the window: entry 9 on page 1 and
                    // entry 29 on page 3.
                    DataCenter._stKnowledgeBase[index + 9].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 9].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 9].title);
                    // As for the other rows, the title is flattened only when it contains a CRLF.
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Row 10 gets the one-line form; after this step the whole window has
                            // been copied.
                            _knowledgeBase10.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase10.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 9].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase10.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 9].title);
                    }

                    // This is the last read that can throw; once it succeeds, every row holds data
                    // from the same page.
                    _knowledgeBase10.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 9].publishdate.Substring(0, 10);
                    // Setting both states here completes a full refresh of all ten rows.
                    if (DataCenter._stKnowledgeBase[index + 9].Visible == true)
                    {
                        _knowledgeBase10.KnowledgeBase_Visible = Visibility.Collapsed;
                    }
                    else
                    {
                        _knowledgeBase10.KnowledgeBase_Visible = Visibility.Visible;
                    }
                }
                else //잔존개체가 있으면 발생함 - 10개 안 채운경우(위 if문은 10개로 나눠질 경우)
                {
                    // Count % 10 is the number of entries already on the last, partial page. With
                    // 23 entries it is 3, and the loop adds seven entries, bringing the count to
                    // 30. When Count is already a multiple of ten, such as 20 with Page 3, it is 0
                    // and ten entries are added, making 30.
                    int allcount = DataCenter._stKnowledgeBase.Count%10;
                    // i only counts the loop; 10 - allcount entries are appended.
                    for (int i = allcount; i < 10; i++)
                    {
                        // The padding is appended to the shared list and stays there after this
                        // call. Once 23 entries have become 30, a repeat call for page 3 passes
                        // the full-page test (3 <= 30 / 10) and takes the first branch.
                        _stKnowledgeBase stKnowledgeBase = new _stKnowledgeBase();
                        stKnowledgeBase.title = "";
                        // This date string has twelve characters, so the Substring(0, 10) applied
                        // to every row cannot throw on a padding entry.
                        stKnowledgeBase.publishdate = "012345678910";
                        // A true flag maps to Collapsed below, so padding rows are hidden.
                        stKnowledgeBase.Visible = true;
                        // Each call that reaches this branch adds more entries, so the list keeps
                        // growing if this branch is reached again later.
                        DataCenter._stKnowledgeBase.Add(stKnowledgeBase);

                    }
                    // After padding, Count is a multiple of ten and at least ten, so the reads
                    // index through index + 9 stay in range whenever index is a multiple of ten
                    // below Count.
                    int index = (Page - 1) * 10;
                    // Here the clamp can apply. With 5 entries and Page 3, padding brings Count to
                    // 10 and index 20 is past the end, so index becomes 0 and page 1 is shown.
                    // When index equals Count, as with 3 entries and Page 2 (padded to 10, index
                    // 10), no clamp applies, the first read throws, and every row stays as it was.
                    if (index > DataCenter._stKnowledgeBase.Count && DataCenter._stKnowledgeBase.Count >= 10)
                    {
                        index = DataCenter._stKnowledgeBase.Count - 10;
                    }

                    // Row 1 reads offset 0. For 23 entries on page 3 that is entry 20, a real
                    // entry, and its title is rewritten in the list just as in the full-page
                    // branch.
                    DataCenter._stKnowledgeBase[index].title = RemoveHttp(DataCenter._stKnowledgeBase[index].title);
                    String sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index].title);
                    // Padding entries carry no line breaks, so for them this test leads to the
                    // direct assignment below.
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Row 1 gets the one-line title, as in the full-page branch.
                            _knowledgeBase1.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase1.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase1.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index].title);
                    }

                    // Padding rows pass this cut safely because their date string has more than
                    // ten characters.
                    _knowledgeBase1.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index].publishdate.Substring(0, 10);
                    // This branch sets Visible only when the flag is true. An unflagged entry
                    // leaves the row's visibility as it was before the call, so a row collapsed on
                    // an earlier pass stays collapsed here.
                    if (DataCenter._stKnowledgeBase[index].Visible == true)
                    {
                        _knowledgeBase1.KnowledgeBase_Visible = Visibility.Collapsed;
                    }


                    // Row 2 reads offset 1, which is entry 21 in the example of 23 entries on page
                    // 3, still a real entry.
                    DataCenter._stKnowledgeBase[index + 1].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 1].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 1].title);
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // The flattened text goes to row 2.
                            _knowledgeBase2.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase2.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 1].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase2.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 1].title);
                    }

                    // The date prefix is taken the same way for real and padding entries.
                    _knowledgeBase2.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 1].publishdate.Substring(0, 10);
                    // Only the collapsing case is handled, so a real entry on this row does not
                    // make a hidden row visible again.
                    if (DataCenter._stKnowledgeBase[index + 1].Visible == true)
                    {
                        _knowledgeBase2.KnowledgeBase_Visible = Visibility.Collapsed;
                    }


                    // Row 3 reads offset 2, which is entry 22 in that example, the last real one;
                    // rows 4-10 read padding.
                    DataCenter._stKnowledgeBase[index + 2].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 2].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 2].title);
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Row 3 receives the one-line form of entry 22's title.
                            _knowledgeBase3.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase3.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 2].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase3.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 2].title);
                    }

                    // The ten-character prefix becomes row 3's date.
                    _knowledgeBase3.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 2].publishdate.Substring(0, 10);
                    // For a padding entry the flag is true, so the row is collapsed.
                    if (DataCenter._stKnowledgeBase[index + 2].Visible == true)
                    {
                        _knowledgeBase3.KnowledgeBase_Visible = Visibility.Collapsed;
                    }


                    // Row 4 reads offset 3. With 23 entries on page 3 this is entry 23, the first
                    // padding entry.
                    DataCenter._stKnowledgeBase[index + 3].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 3].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 3].title);
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Reached only when a title has CRLF, so in the example above a
                            // padding row does not get here.
                            _knowledgeBase4.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase4.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 3].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase4.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 3].title);
                    }

                    // The padding date has twelve characters, so this cut succeeds and the next
                    // rows are still filled.
                    _knowledgeBase4.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 3].publishdate.Substring(0, 10);
                    // Padding entries are always flagged, so row 4 is collapsed in that example.
                    if (DataCenter._stKnowledgeBase[index + 3].Visible == true)
                    {
                        _knowledgeBase4.KnowledgeBase_Visible = Visibility.Collapsed;
                    }


                    // Row 5 reads offset 4, which is padding entry 24 in the 23-entry example.
                    DataCenter._stKnowledgeBase[index + 4].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 4].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 4].title);
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // The one-line title goes to row 5 when its entry has CRLF.
                            _knowledgeBase5.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase5.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 4].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase5.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 4].title);
                    }

                    // Row 5's date comes from the same ten-character cut.
                    _knowledgeBase5.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 4].publishdate.Substring(0, 10);
                    // For padding the flag is set, so the row is hidden; for an unflagged real
                    // entry its visibility stays unchanged.
                    if (DataCenter._stKnowledgeBase[index + 4].Visible == true)
                    {
                        _knowledgeBase5.KnowledgeBase_Visible = Visibility.Collapsed;
                    }


                    // Row 6 reads offset 5. With 15 entries on page 2, padded to 20, this is entry
                    // 15, the first padding entry.
                    DataCenter._stKnowledgeBase[index + 5].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 5].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 5].title);
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Row 6 gets the flattened text.
                            _knowledgeBase6.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase6.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 5].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase6.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 5].title);
                    }

                    // The date cut cannot fail for padding entries.
                    _knowledgeBase6.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 5].publishdate.Substring(0, 10);
                    // Only the true case is handled; row 6's earlier visibility remains otherwise.
                    if (DataCenter._stKnowledgeBase[index + 5].Visible == true)
                    {
                        _knowledgeBase6.KnowledgeBase_Visible = Visibility.Collapsed;
                    }


                    // Row 7 reads offset 6, which is entry 16 in the 15-entry example, a padding
                    // entry.
                    DataCenter._stKnowledgeBase[index + 6].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 6].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 6].title);
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // The one-line title is set on row 7.
                            _knowledgeBase7.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase7.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 6].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase7.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 6].title);
                    }

                    // Row 7's date comes from the first ten characters.
                    _knowledgeBase7.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 6].publishdate.Substring(0, 10);
                    // Padding makes this flag true, so row 7 is collapsed.
                    if (DataCenter._stKnowledgeBase[index + 6].Visible == true)
                    {
                        _knowledgeBase7.KnowledgeBase_Visible = Visibility.Collapsed;
                    }


                    // Row 8 reads offset 7, the eighth entry of the padded window.
                    DataCenter._stKnowledgeBase[index + 7].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 7].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 7].title);
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Row 8 receives the flattened title.
                            _knowledgeBase8.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase8.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 7].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase8.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 7].title);
                    }

                    // The same ten-character prefix rule applies.
                    _knowledgeBase8.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 7].publishdate.Substring(0, 10);
                    // Row 8 is collapsed only when the entry is flagged.
                    if (DataCenter._stKnowledgeBase[index + 7].Visible == true)
                    {
                        _knowledgeBase8.KnowledgeBase_Visible = Visibility.Collapsed;
                    }


                    // Row 9 reads offset 8; after padding this entry always exists when index is
                    // below Count.
                    DataCenter._stKnowledgeBase[index + 8].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 8].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 8].title);
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // The flattened title goes to row 9.
                            _knowledgeBase9.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase9.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 8].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase9.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 8].title);
                    }

                    // Row 9's date is the first ten characters of the entry's publishdate.
                    _knowledgeBase9.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 8].publishdate.Substring(0, 10);
                    // Flagged entries, including all padding, collapse row 9.
                    if (DataCenter._stKnowledgeBase[index + 8].Visible == true)
                    {
                        _knowledgeBase9.KnowledgeBase_Visible = Visibility.Collapsed;
                    }


                    // Row 10 reads offset 9, the last slot of the padded window, which always
                    // falls on an entry added by padding unless the list already ended on a
                    // multiple of ten.
                    DataCenter._stKnowledgeBase[index + 9].title = RemoveHttp(DataCenter._stKnowledgeBase[index + 9].title);
                    sTitle = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 9].title);
                    if (sTitle.IndexOf("\r\n") != -1)
                    {
                        try
                        {
                            string sChange = string.Empty;
                            foreach (string value in sTitle.Split('\r', '\n'))
                            {
                                if (value == "")
                                {
                                    sChange = sChange + " ";
                                }
                                else
                                {
                                    sChange = sChange + value;
                                }
                            }
                            // Row 10 gets the one-line title.
                            _knowledgeBase10.KnowledgeBase_Title = sChange;
                        }
                        catch
                        {
                            _knowledgeBase10.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 9].title);
                        }
                    }
                    else
                    {
                        _knowledgeBase10.KnowledgeBase_Title = System.Web.HttpUtility.HtmlDecode(DataCenter._stKnowledgeBase[index + 9].title);
                    }

                    // The last date cut; once it succeeds, all ten rows have been written for this
                    // page.
                    _knowledgeBase10.KnowledgeBase_Date = DataCenter._stKnowledgeBase[index + 9].publishdate.Substring(0, 10);
                    // As in the other rows of this branch, only a true flag changes row 10's
                    // visibility.
                    if (DataCenter._stKnowledgeBase[index + 9].Visible == true)
                    {
                        _knowledgeBase10.KnowledgeBase_Visible = Visibility.Collapsed;
                    }
                }
            }
            catch
            {

            }
        }
    }
}
