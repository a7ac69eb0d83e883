/*
 * Builds one hotline card from a HotLine_Store record and evens out card heights across the whole
 * hotline list. The constructor fills each section in a fixed order: country, title, phone,
 * e-mail, working hours, note and product line. A field's text may hold small HTML fragments,
 * which are cut apart with string splits and read at fixed positions to build WPF runs, bold text
 * and hyperlinks. A section's stack panel is made visible only when that section has content.
 * Every hyperlink goes to one navigation handler. The measure and arrange overrides share static
 * counters in DataCenter, and these decide when every card's height is known.
 */
using CommonAPI;
using cs_Struct;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Hotline_Component.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Hotline_Component : UserControl
    {
        /// <summary>
        /// Every optional section is wrapped in its own try/catch, so markup that doesn't match the
        /// expected shape stops only that section and the rest of the card is still built. The
        /// order of sections doesn't matter, because each writes only to its own TextBlock and
        /// stack panel.
        /// </summary>
        public UC_Hotline_Component(HotLine_Store _hotline)
        {
            InitializeComponent();

            #region Country
            // The country section is the only one that needs no content check. It is always shown,
            // even when CountryName is empty.
            _Country.Text = _hotline.CountryName;

            stack_Country.Visibility = Visibility.Visible;
            #endregion

            #region Title
            // IsNullOrWhiteSpace already covers the null and empty cases. Together the two checks
            // mean that a null, empty or blank title leaves the title stack as it was.
            if (!string.IsNullOrEmpty(_hotline.title) && !string.IsNullOrWhiteSpace(_hotline.title))
            {
                // The visibility line comes after this try block, so the title stack is shown even
                // when parsing throws part way. In that case the title may be left empty.
                try
                {
                    var title = _hotline.title;

                    string title_first = string.Empty;
                    string title_last = string.Empty;

                    // Title양식체크(a tag)
                    if (title.IndexOf("&nbsp;") != -1)
                    {
                        // Any "&nbsp;" sends the title to the anchor layout. For lead&nbsp;<a
                        // href="URL">text</a>, splitting on '&' gives "lead" and "nbsp;<a
                        // href="URL">text</a>". Only those first two pieces are read.
                        var title_str = title.Split('&');

                        if (title_str.Count() >= 2)
                        {
                            title_first = title_str[0];
                            // When the part after '&' holds no "https", or it splits into fewer
                            // than five pieces, no title text is set at all.
                            if (title_str[1].IndexOf("https") != -1)
                            {
                                // Splitting nbsp;<a href="URL">text</a> on '<', '>' and '"' gives
                                // nbsp;, "a href=", URL, empty, text, "/a", empty. That puts the
                                // URL at [2] and the link text at [4].
                                var title_link = title_str[1].Split('<', '>', '\"');

                                if (title_link.Count() >= 5)
                                {
                                    Hyperlink title_hyperl = new Hyperlink(new Run(title_link[4]))
                                    {
                                        NavigateUri = new Uri(title_link[2])
                                    };
                                    title_hyperl.RequestNavigate += Hyperlink_RequestNavigate;

                                    // Setting Text replaces the whole inline collection, so the
                                    // lead and a single space come first and the hyperlink is
                                    // appended after them.
                                    _Title.Inlines.Clear();
                                    _Title.Text = title_first + " ";
                                    _Title.Inlines.Add(title_hyperl);
                                }
                            }

                        }


                    }
                    else if (title.IndexOf("<b>") != -1)
                    {
                        // For "<b>Name</b>" the split gives empty, "b", "Name", "/b", empty, so
                        // [2] is the bold text. Any text before the tag lands at [0] and is not
                        // shown.
                        var title_str = title.Split('<', '>');
                        if (title_str.Count() >= 2)
                        {
                            _Title.Text = title_str[2] + " ";
                            // FindResource throws when the style key can't be found. The catch
                            // below then leaves the text that was set, but with the default style.
                            _Title.Style = this.FindResource("Style_CSS_TextBlock_Bold_28") as Style;
                        }
                    }
                    else
                    {
                        // A title with neither marker is shown exactly as stored.
                        _Title.Text = _hotline.title;
                    }
                }
                catch (Exception)
                {

                }

                // This runs for any title that is not blank, whether or not parsing succeeded.
                stack_Title.Visibility = Visibility.Visible;
            }
            #endregion

            #region Tel
            if (!string.IsNullOrEmpty(_hotline.tel) && !string.IsNullOrWhiteSpace(_hotline.tel))
            {
                try
                {
                    var tel = _hotline.tel;
                    var tel_string = string.Empty;
                    // Phone text with any '<' is treated as markup. Text without it is shown
                    // unchanged.
                    if (tel.IndexOf("<") != -1)
                    {
                        // For "A<br>B<br />C" the split gives A, br, B, "br /", C, and the loop
                        // below builds "A\nB\nC". Only the pieces "br" and "br /" become line
                        // breaks. Every other piece, tag names included, is appended as it is.
                        var tel_ = tel.Split('<', '>');
                        if (tel_.Count() > 0)
                        {
                            foreach (var item in tel_)
                            {
                                if (item == "br" || item == "br /")
                                {
                                    tel_string += "\n";
                                    continue;
                                }
                                tel_string += item;
                            }
                        }
                        // The result is assigned once, after the loop, so the TextBlock is not
                        // rebuilt for each piece.
                        _Tel.Text = tel_string;
                    }
                    else
                    {
                        _Tel.Text = _hotline.tel;
                    }
                }
                catch (Exception)
                {

                }

                stack_Tel.Visibility = Visibility.Visible;
            }
            #endregion

            #region Email
            // The e-mail branches are tried in order: mailto or "through" first, then "&nbsp;",
            // then "href". An address that has none of these markers adds nothing, and the e-mail
            // stack is not made visible in that case.
            if (!string.IsNullOrEmpty(_hotline.email) && !string.IsNullOrWhiteSpace(_hotline.email))
            {
                try
                {
                    var _email = _hotline.email;

                    // When the text holds both "mailto:" and "through", the mailto branch wins.
                    if (_email.IndexOf("mailto:") != -1 || _email.IndexOf("through") != -1)
                    {
                        if (_email.IndexOf("mailto:") != -1)
                        {
                            // The address runs from just after the first ':' up to two characters
                            // before the first '>'. For <a href="mailto:ADDR">, ':' sits at p, the
                            // closing quote at p+len+1 and '>' at p+len+2. The length is therefore
                            // (p+len+2) - p - 2 = len. This relies on the first ':' being the
                            // mailto one and on a quote coming directly before '>'.
                            int first = _email.IndexOf(":");
                            int length = _email.IndexOf(">") - first - 2;
                            var str = _email.Substring(first + 1, length);

                            var mailurl = "mailto:" + str;

                            // The link shows the "strmailto" resource string followed by the
                            // address, and it opens a mailto URI that is rebuilt from the
                            // extracted address.
                            Hyperlink email_hyperlink = new Hyperlink(new Run(this.TryFindResource("strmailto") as string))
                            {
                                NavigateUri = new Uri(mailurl)
                            };

                            email_hyperlink.Inlines.Add(str);

                            email_hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                            _Email.Inlines.Add(email_hyperlink);

                            // After the mailto link, at most one extra part is added, and it is
                            // chosen by the first marker found among "Service Request", "<b>" and
                            // "Web Ticket".
                            if (_email.IndexOf("Service Request") != -1)
                            {
                                // The text is cut so that it starts at "Service Request". The
                                // split positions below are counted from that phrase, so any
                                // markup before it can't shift them.
                                _email = _email.Substring(_email.IndexOf("Service Request"));

                                var email_first = string.Empty;
                                var email_last = string.Empty;

                                // Splitting on '&', '<', '>' and '"' gives [0] the lead phrase and
                                // [1] "nbsp;" when an &nbsp; follows it. The link URL is expected
                                // at [3] and its text at [5].
                                var email_string = _email.Split('&', '<', '>', '\"');
                                // With fewer than ten pieces, or no "https" at [3], nothing is
                                // added after the mailto link.
                                if (email_string.Count() >= 10)
                                {
                                    email_first = email_string[0];
                                    if (email_string[3].IndexOf("https") != -1)
                                    {
                                        Hyperlink email_ticket_hyperlink = new Hyperlink(new Run(email_string[5]))
                                        {
                                            NavigateUri = new Uri(email_string[3])
                                        };

                                        email_ticket_hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                                        _Email.Inlines.Add(new Run("\n"));
                                        _Email.Inlines.Add(email_first);
                                        // A space is inserted only when an &nbsp; separated the
                                        // lead text from the link.
                                        if (email_string[1] == "nbsp;")
                                        {
                                            _Email.Inlines.Add(new Run(" "));
                                        }

                                        _Email.Inlines.Add(email_ticket_hyperlink);
                                    }
                                }
                            }
                            else if (_email.IndexOf("<b>") != -1)
                            {
                                // The cut starts at "<b>", so the split gives empty, "b", the bold
                                // text, "/b" and so on. [2] is written in bold after a space.
                                var strBlod = _email.Substring(_email.IndexOf("<b>")).Split('<', '>');

                                _Email.Inlines.Add(new Run(" "));
                                _Email.Inlines.Add(new Bold(new Run(strBlod[2])));
                            }
                            else if (_email.IndexOf("Web Ticket") != -1)
                            {
                                var email_first = string.Empty;
                                // The cut starts at the first "href", and the text is split on
                                // '=', '>', '<' and '"'. The link URL is expected at [17] and its
                                // text at [19], with leading spaces trimmed from the text. The
                                // pieces in between come from the markup that sits before that
                                // link.
                                var email_link = _email.Substring(_email.IndexOf("href")).Split('=', '>', '<', '\"');


                                var count = email_link.Count();

                                if (email_link.Count() >= 19)
                                {
                                    Hyperlink email_ticket_hyperlink = new Hyperlink(new Run(email_link[19].TrimStart()))
                                    {
                                        NavigateUri = new Uri(email_link[17])
                                    };

                                    email_ticket_hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                                    _Email.Inlines.Add(new Run("\n"));
                                    _Email.Inlines.Add(email_ticket_hyperlink);
                                    // The line at the end of the mailto/through branch sets the
                                    // same visibility again, so the stack is visible here whether
                                    // or not this inner branch adds a link.
                                    stack_Email.Visibility = Visibility.Visible;
                                }
                            }

                        }
                        else if (_email.IndexOf("through") != -1)
                        {
                            // Split on '<', '>' and '"'. [0] is the lead text and [6] is used both
                            // as the link text and as the URL.
                            var email_str = _email.Split('<', '>', '\"');
                            var count = email_str.Count();

                            Hyperlink email_hyperlink = new Hyperlink(new Run(email_str[6]))
                            {
                                NavigateUri = new Uri(email_str[6])
                            };

                            email_hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                            // Clearing first means this branch replaces anything already in the
                            // e-mail TextBlock instead of adding to it.
                            _Email.Inlines.Clear();
                            _Email.Inlines.Add(email_str[0]);
                            _Email.Inlines.Add(email_hyperlink);
                        }
                        stack_Email.Visibility = Visibility.Visible;
                    }
                    else if (_email.IndexOf("&nbsp;") != -1)
                    {
                        var email_first = string.Empty;
                        var email_last = string.Empty;

                        // This is the same "&nbsp;" layout as the title. The text before '&' is
                        // the lead, and the anchor after it is split so that the URL is at [2] and
                        // the link text is at [4].
                        var email_str = _email.Split('&');

                        // With no "https" after the '&', or fewer than five anchor pieces, nothing
                        // is shown and the stack stays as it was.
                        if (email_str.Count() >= 2)
                        {
                            email_first = email_str[0];
                            if (email_str[1].IndexOf("https") != -1)
                            {
                                var email_link = email_str[1].Split('<', '>', '\"');
                                if (email_link.Count() >= 5)
                                {
                                    Hyperlink email_hyperlink = new Hyperlink(new Run(email_link[4]))
                                    {
                                        NavigateUri = new Uri(email_link[2])
                                    };

                                    email_hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                                    _Email.Inlines.Clear();
                                    _Email.Text = email_first + " ";
                                    _Email.Inlines.Add(email_hyperlink);
                                    stack_Email.Visibility = Visibility.Visible;
                                }
                            }
                        }


                    }
                    else if (_email.IndexOf("href") != -1)
                    {
                        var email_first = string.Empty;
                        // The cut starts at "href", and the text is split on '=', '>', '<' and
                        // '"'. For href="URL" target="_blank">text</a> the pieces are href, empty,
                        // URL, " target", empty, _blank, empty, text. That is why the URL is at
                        // [2] and the text at [7], and why at least eight pieces are needed.
                        var email_link = _email.Substring(_email.IndexOf("href")).Split('=', '>', '<', '\"');
                        var count = email_link.Count();

                        if (email_link.Count() >= 8)
                        {
                            Hyperlink email_hyperlink = new Hyperlink(new Run(email_link[7]))
                            {
                                NavigateUri = new Uri(email_link[2])
                            };

                            email_hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                            _Email.Inlines.Clear();
                            // email_first is never filled in this branch, so the hyperlink is
                            // preceded by a single space only.
                            _Email.Text = email_first + " ";
                            _Email.Inlines.Add(email_hyperlink);
                            stack_Email.Visibility = Visibility.Visible;

                        }

                    }

                }
                catch
                {

                }
            }
            #endregion

            #region WorkingHours
            // Working hours are shown as plain text, with no markup handling.
            if (!string.IsNullOrEmpty(_hotline.working_hours) && !string.IsNullOrWhiteSpace(_hotline.working_hours))
            {
                try
                {
                    _WorkingHours.Text = _hotline.working_hours;

                    stack_workinghours.Visibility = Visibility.Visible;
                }
                catch
                {

                }

            }
            #endregion

            #region Note
            // The note has the widest choice of branches. Any '&' is read as the anchor layout,
            // any '<' as tagged text, and anything else is appended unchanged.
            if (!string.IsNullOrEmpty(_hotline.note) && !string.IsNullOrWhiteSpace(_hotline.note))
            {
                try
                {
                    var note_first = string.Empty;
                    var note_str = _hotline.note;
                    var note_last = string.Empty;

                    // Any '&' sends the note to the anchor layout. If the second part holds no
                    // https URL, the note is shown as it is.
                    if (note_str.IndexOf("&") != -1)
                    {
                        // Only the first two pieces of the split are read. For lead&nbsp;<a
                        // href="URL">text</a> the lead is "lead" and the anchor text is parsed as
                        // in the title.
                        var note_replace = note_str.Split('&');
                        if (note_replace.Count() >= 2)
                        {
                            note_first = note_replace[0];
                            if (note_replace[1].IndexOf("https") != -1)
                            {
                                var note_link = note_replace[1].Split('<', '>', '\"');

                                if (note_link.Count() >= 5)
                                {
                                    Hyperlink note_hyperlink = new Hyperlink(new Run(note_link[4]))
                                    {
                                        NavigateUri = new Uri(note_link[2])
                                    };

                                    note_hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                                    _Note.Inlines.Clear();
                                    _Note.Text = note_first + " ";
                                    _Note.Inlines.Add(note_hyperlink);
                                    stack_note.Visibility = Visibility.Visible;
                                }
                            }
                            else
                            {
                                // A '&' without "https" after it shows the whole note as stored,
                                // markup included.
                                _Note.Text = note_str;
                                stack_note.Visibility = Visibility.Visible;
                            }
                        }
                    }
                    else if (note_str.IndexOf("<") != -1)
                    {
                        if (note_str.IndexOf("<") != -1)

                        {
                            // Splitting on '<' and '>' alone makes each tag name its own piece, so
                            // the piece count shows which of the fixed layouts below the note
                            // follows. A count that matches none of these layouts adds nothing and
                            // leaves the note stack's visibility unchanged.
                            var note_test = note_str.Split('<', '>');

                            if (note_test.Count() > 0)
                            {
                                if (note_test.Count() == 1)
                                {
                                    _Note.Inlines.Clear();
                                    _Note.Inlines.Add(note_test[0]);
                                    stack_note.Visibility = Visibility.Visible;
                                }
                                // Five pieces fit lead<x> URL</x>tail. The URL at [2], with
                                // leading spaces trimmed, is used both as the link text and as the
                                // target, and only [0] is shown before it.
                                if (note_test.Count() == 5)
                                {
                                    if (note_test[2].IndexOf("https") > -1)
                                    {
                                        var url = note_test[2].TrimStart();
                                        Hyperlink hyperlink = new Hyperlink(new Run(url))
                                        {
                                            NavigateUri = new Uri(url)
                                        };

                                        hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                                        _Note.Inlines.Clear();

                                        _Note.Inlines.Add(note_test[0]);
                                        _Note.Inlines.Add(hyperlink);
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                }
                                else if (note_test.Count() == 7)
                                {
                                    // Seven pieces fit lead<x> URL</x>mid<br>tail. Pieces [0], the
                                    // link at [2], a line break when [5] is "br", and then [6] are
                                    // shown.
                                    if (note_test[2].IndexOf("https") > -1)
                                    {
                                        var url = note_test[2].TrimStart();
                                        Hyperlink hyperlink = new Hyperlink(new Run(url))
                                        {
                                            NavigateUri = new Uri(url)
                                        };

                                        hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                                        _Note.Inlines.Clear();

                                        _Note.Inlines.Add(note_test[0]);
                                        _Note.Inlines.Add(hyperlink);

                                        if (note_test[5] == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }
                                        _Note.Inlines.Add(note_test[6].TrimStart());
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        // When no link is found, every piece is shown in order and
                                        // each "br" piece becomes a line break. Other tag names
                                        // are added as plain text.
                                        for (int i = 0; i < note_test.Count(); i++)
                                        {
                                            if (note_test[i] == "br")
                                            {
                                                _Note.Inlines.Add(new Run("\n"));
                                            }
                                            else
                                                _Note.Inlines.Add(note_test[i]);
                                        }

                                        stack_note.Visibility = Visibility.Visible;
                                    }

                                }
                                else if (note_test.Count() == 9)
                                {
                                    // Nine pieces fit a layout whose link is at [4]. It is
                                    // preceded by [0], an optional break at [1] and the trimmed
                                    // [2].
                                    if (note_test[4].IndexOf("https") > -1)
                                    {
                                        var url = note_test[4].TrimStart();
                                        Hyperlink hyperlink = new Hyperlink(new Run(url))
                                        {
                                            NavigateUri = new Uri(url)
                                        };

                                        hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                                        _Note.Inlines.Clear();

                                        _Note.Inlines.Add(note_test[0]);

                                        if (note_test[1] == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }

                                        _Note.Inlines.Add(note_test[2].TrimStart());
                                        _Note.Inlines.Add(hyperlink);
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        for (int i = 0; i < note_test.Count(); i++)
                                        {
                                            if (note_test[i] == "br")
                                            {
                                                _Note.Inlines.Add(new Run("\n"));
                                            }
                                            else
                                                _Note.Inlines.Add(note_test[i]);
                                        }

                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                }
                                else if (note_test.Count() == 11)
                                {
                                    // Eleven pieces hold two links, at [2] and [8]. The first is
                                    // preceded by [0] and followed by a break when [5] is "br".
                                    if (note_test[2].IndexOf("https") > -1)
                                    {

                                        var url = note_test[2].TrimStart();
                                        Hyperlink hyperlink = new Hyperlink(new Run(url))
                                        {
                                            NavigateUri = new Uri(url)
                                        };

                                        hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                                        _Note.Inlines.Clear();

                                        _Note.Inlines.Add(note_test[0]);
                                        _Note.Inlines.Add(hyperlink);
                                        stack_note.Visibility = Visibility.Visible;

                                        if (note_test[5] == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }



                                    }
                                    // The second link is checked on its own, so it is still added,
                                    // after the trimmed [6], when the first one was not found.
                                    if (note_test[8].IndexOf("https") > -1)
                                    {
                                        var url = note_test[8].TrimStart();
                                        Hyperlink hyperlink = new Hyperlink(new Run(url))
                                        {
                                            NavigateUri = new Uri(url)
                                        };

                                        hyperlink.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Note.Inlines.Add(note_test[6].TrimStart());
                                        _Note.Inlines.Add(hyperlink);
                                        stack_note.Visibility = Visibility.Visible;

                                    }
                                }
                                else if (note_test.Count() == 13)
                                {
                                    // Thirteen pieces follow the eleven-piece layout, with a
                                    // further break at [11] and the trailing text at [12].
                                    if (note_test[2].IndexOf("https") > -1)
                                    {
                                        var url = note_test[2].TrimStart();
                                        Hyperlink hyperlink = new Hyperlink(new Run(url))
                                        {
                                            NavigateUri = new Uri(url)
                                        };

                                        hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                                        _Note.Inlines.Clear();

                                        _Note.Inlines.Add(note_test[0]);
                                        _Note.Inlines.Add(hyperlink);
                                        stack_note.Visibility = Visibility.Visible;

                                        if (note_test[5] == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }



                                    }
                                    if (note_test[8].IndexOf("https") > -1)

                                    {
                                        var url = note_test[8].TrimStart();
                                        Hyperlink hyperlink = new Hyperlink(new Run(url))
                                        {
                                            NavigateUri = new Uri(url)
                                        };

                                        hyperlink.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Note.Inlines.Add(note_test[6].TrimStart());
                                        _Note.Inlines.Add(hyperlink);

                                        // This break and the trailing [12] are added only when the
                                        // second link at [8] was found.
                                        if (note_test[11] == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }

                                        _Note.Inlines.Add(note_test[12].TrimStart());

                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                }
                                else if (note_test.Count() == 15)
                                {
                                    // Fifteen pieces start like the thirteen-piece layout: a link
                                    // at [2], a break at [5] and the text at [6].
                                    if (note_test[2].IndexOf("https") > -1)
                                    {

                                        var url = note_test[2].TrimStart();
                                        Hyperlink hyperlink = new Hyperlink(new Run(url))
                                        {
                                            NavigateUri = new Uri(url)
                                        };

                                        hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
                                        _Note.Inlines.Clear();

                                        _Note.Inlines.Add(note_test[0]);
                                        _Note.Inlines.Add(hyperlink);


                                        if (note_test[5] == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }

                                        _Note.Inlines.Add(note_test[6].TrimStart());

                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                    // Any piece [10] containing '@' becomes a mailto link whose
                                    // text is that piece. It is added even when the link at [2]
                                    // was not found.
                                    if (note_test[10].IndexOf("@") > -1)
                                    {
                                        var url = "mailto:" + note_test[10];

                                        Hyperlink hyperlink = new Hyperlink(new Run(note_test[10]))
                                        {
                                            NavigateUri = new Uri(url)
                                        };

                                        hyperlink.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Note.Inlines.Add(hyperlink);
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                }
                                else if (note_test.Count() == 17)
                                {
                                    // Seventeen pieces have no link parsing. Each piece is shown
                                    // with its leading spaces trimmed, and "br" pieces become line
                                    // breaks.
                                    foreach (var item in note_test)
                                    {
                                        if (item == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }
                                        else
                                            _Note.Inlines.Add(item.TrimStart());
                                    }

                                    stack_note.Visibility = Visibility.Visible;

                                }
                            }

                        }
                    }
                    else
                    {
                        // "+=" adds to whatever the TextBlock already holds, so the note text is
                        // appended rather than replacing existing content.
                        _Note.Text += _hotline.note;

                        stack_note.Visibility = Visibility.Visible;
                    }
                }
                catch
                {

                }

            }
            #endregion

            #region ProductLine
            // The product line is shown as stored. The only value it suppresses is the literal
            // "0".
            if (!string.IsNullOrEmpty(_hotline.Product_line_id) && !string.IsNullOrWhiteSpace(_hotline.Product_line_id))
            {
                try
                {
                    if (_hotline.Product_line_id != "" && _hotline.Product_line_id != "0")
                    {
                        _ProductLine.Text = _hotline.Product_line_id;

                        stack_productLine.Visibility = Visibility.Visible;
                    }
                }
                catch
                {

                }

            }
            #endregion
        }

        /// <summary>
        /// Every hyperlink built above routes its RequestNavigate event here.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Building a new Uri from the event's URI means an unparseable value throws into
                // the empty catch, and nothing is opened.
                Uri uri = new Uri(e.Uri.ToString());
                // Only http, https and mailto links are handed on. Any other scheme returns
                // without starting anything.
                if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeMailto)
                {
                    return;
                }
                // The absolute URI is passed to Process.Start, and any failure to start it is
                // swallowed by the catch.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri.AbsoluteUri));
            }

            catch { }


        }

        /// <summary>
        /// Each card adds its arranged height to a static list that all cards share. Once the list
        /// holds one entry per measured card, the last card to arrange applies the evened-out
        /// heights to every card.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The entry is added on every arrange pass. The list and the counter line up only when
            // each card gets exactly one measure pass and one arrange pass, in the same order as
            // the grid's children.
            DataCenter.PreStack_Hotline_ListHeight.Add(arrangeBounds.Height);

            // Hotline_List_Count is raised in MeasureOverride. Reaching equality means every card
            // that was measured has now reported a height.
            if (DataCenter.Hotline_List_Count == DataCenter.PreStack_Hotline_ListHeight.Count)
            {
                // This walks pairs (0,1), (2,3) and so on while both items of the pair exist.
                // Both items of a pair are then set to the taller of the two, so that cards placed
                // side by side end up the same height. For example, with 8 cards, i takes 0, 2, 4
                // and 6 and evens out all four pairs. With an odd count the last card has no
                // partner and keeps its own height.
                for (int i = 0; i + 1 < DataCenter.Hotline_List_Count; i += 2)
                {
                    if (DataCenter.PreStack_Hotline_ListHeight[i] > DataCenter.PreStack_Hotline_ListHeight[i + 1])
                    {
                        DataCenter.PreStack_Hotline_ListHeight[(i + 1)] = DataCenter.PreStack_Hotline_ListHeight[i];
                    }
                    else
                    {
                        DataCenter.PreStack_Hotline_ListHeight[i] = DataCenter.PreStack_Hotline_ListHeight[(i + 1)];
                    }
                }

                // With a single card there is no pair, and no heights are assigned.
                if (DataCenter.PreStack_Hotline_ListHeight.Count > 1)
                {
                    int i = 0;
                    // Each child of Grid_Hotline is cast to a StackPanel, and each child of those
                    // panels is cast to this control. Heights are handed out in the order the list
                    // was filled, so child order has to match arrange order.
                    foreach (var item in DataCenter._Hotline.Grid_Hotline.Children)
                    {
                        foreach (var item2 in (item as StackPanel).Children)
                        {
                            (item2 as UC_Hotline_Component).Height = DataCenter.PreStack_Hotline_ListHeight[i++];
                        }
                    }
                }
            }


            return base.ArrangeOverride(arrangeBounds);
        }

        /// <summary>
        /// Each measure pass raises the shared card counter that ArrangeOverride compares against
        /// its list of heights.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            DataCenter.Hotline_List_Count++;
            return base.MeasureOverride(constraint);
        }
    }
}
