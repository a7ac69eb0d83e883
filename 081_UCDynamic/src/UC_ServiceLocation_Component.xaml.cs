/*
 * Builds one service-location card from a ServiceLocation_Store record and keeps the cards in
 * side-by-side pairs at equal height. The constructor fills text blocks for title, city, address,
 * telephone, working hours, e-mail, note and country. It then parses the telephone, hours, e-mail
 * and note values, which may hold HTML fragments, into plain text or clickable Hyperlink inlines
 * that all go through Hyperlink_RequestNavigate. MeasureOverride and ArrangeOverride share a
 * counter and a height list in DataCenter across every card instance. Once each measured card has
 * reported its arranged height, paired heights are made equal and written back to the cards under
 * DataCenter._ServiceLocation.grid_Store.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Security.Policy;
using static UC_Dynamic.cs_Struct;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_ServiceLocation_Component.xaml 的交互逻辑
    /// </summary>
    public partial class UC_ServiceLocation_Component : UserControl
    {
        /// <summary>
        /// Fields are handled in a fixed order. A first pass sets plain text and visibility. Then
        /// each non-blank field is handled again on its own, and those later blocks overwrite what
        /// the first pass set. Each later block runs inside its own try with an empty catch. A
        /// malformed value therefore stops only that field's parsing and keeps whatever text and
        /// visibility it had reached when it failed.
        /// </summary>
        public UC_ServiceLocation_Component(ServiceLocation_Store _store)
        {
            InitializeComponent();

            //連線狀態提示
            if (string.IsNullOrEmpty(_store.title) && string.IsNullOrEmpty(_store.City) && string.IsNullOrEmpty(_store.WTBAddress))
            {
                // Reached only when title, City and WTBAddress are all null or empty, and the card
                // then shows just the note. The telephone and hours rows can still be made visible
                // again by their own blocks further down, since those blocks check only their own
                // fields.
                this.stack_title.Visibility = Visibility.Collapsed;
                this.stack_address.Visibility = Visibility.Collapsed;
                this.stack_city.Visibility = Visibility.Collapsed;
                this.stack_tel.Visibility = Visibility.Collapsed;
                this.stack_hour.Visibility = Visibility.Collapsed;
                this.stack_note.Visibility = Visibility.Visible;
                _Note.Text = _store.Note;
            }
            else
            {
                // Raw values are copied first. Telephone, hours and e-mail may still contain
                // markup here and are replaced below when their own blocks succeed. This branch
                // leaves the visibility of the title, city, address, telephone and hours rows as
                // declared in the XAML.
                _Title.Text = _store.title;
                _City.Text = _store.City;
                _Address.Text = _store.WTBAddress;
                _Tel.Text = _store.support_service_TEL;
                _WorkingHours.Text = _store.support_service_WorkingHours;

                // The e-mail row is shown only when the value has at least one non-whitespace
                // character. The e-mail block below may later replace this plain text with links.
                if (!string.IsNullOrWhiteSpace(_store.WTBEMail))
                {
                    _Email.Text = _store.WTBEMail;
                    stack_Email.Visibility = Visibility.Visible;
                }
                else
                {
                    stack_Email.Visibility = Visibility.Collapsed;
                }


                // This check uses IsNullOrEmpty, so a whitespace-only note is still shown here.
                // The later note block skips such a value and does not hide it again.
                if (!string.IsNullOrEmpty(_store.Note))
                {
                    _Note.Text = _store.Note;
                    stack_note.Visibility = Visibility.Visible;
                }
                else
                {
                    stack_note.Visibility = Visibility.Collapsed;
                }


            }

            // From here on, each field is shown only when it has a non-whitespace character. These
            // blocks only ever set rows to Visible, never Collapsed, so a row hidden above stays
            // hidden unless its own field is non-blank.
            if (!string.IsNullOrEmpty(_store.title) && !string.IsNullOrWhiteSpace(_store.title))
            {
                _Title.Text = _store.title;
                stack_title.Visibility = Visibility.Visible;
            }
            if (!string.IsNullOrEmpty(_store.City) && !string.IsNullOrWhiteSpace(_store.City))
            {
                _City.Text = _store.City;
                stack_city.Visibility = Visibility.Visible;
            }
            if (!string.IsNullOrEmpty(_store.WTBAddress) && !string.IsNullOrWhiteSpace(_store.WTBAddress))
            {
                _Address.Text = _store.WTBAddress;
                stack_address.Visibility = Visibility.Visible;
            }
            if (!string.IsNullOrEmpty(_store.support_service_TEL) && !string.IsNullOrWhiteSpace(_store.support_service_TEL))
            {
                #region "support_service_TEL欄位處理"
                try
                {
                    string tel = _store.support_service_TEL;
                    string new_tel = string.Empty;
                    if (tel.IndexOf("<") != -1)
                    {
                        string[] split_tel = tel.Split('<', '>');
                        if (split_tel.Count() > 0)
                        {
                            foreach (var t in split_tel)
                            {
                                if (t.IndexOf("href") == -1 && t.IndexOf("/a") == -1 && t.IndexOf("span") == -1)
                                {
                                    if (t == "br")
                                    {
                                        new_tel = new_tel + " ";
                                    }
                                    else
                                    {
                                        new_tel = new_tel + t;
                                    }
                                }
                                else if (t.IndexOf("href") >= 0)
                                {
                                    // Splitting on backslash as well as on the quote character
                                    // separates the URL whether or not backslashes stand before
                                    // its quotes.
                                    string[] split_t = t.Split('\\', '"');
                                    foreach (var s in split_t)
                                    {
                                        if (s.IndexOf("http") >= 0)
                                        {
                                            new_tel += " " + s + " ";
                                        }
                                    }
                                }
                            }
                        }
                        // The row is made visible only after the text is set. An exception during
                        // the parsing above leaves the row's earlier visibility unchanged.
                        _Tel.Text = new_tel;
                    }
                    else
                    {
                        _Tel.Text = _store.support_service_TEL;
                    }
                    stack_tel.Visibility = Visibility.Visible;
                }
                catch
                {
                }
                #endregion
            }
            if (!string.IsNullOrEmpty(_store.WTBEMail) && !string.IsNullOrWhiteSpace(_store.WTBEMail))
            {
                #region "WTBEMail欄位處理"
                try
                {
                    #region "撰寫第一種規格判斷"
                    string sEmail = _store.WTBEMail;
                    // E-mail layouts are tried in this order: a mailto anchor, a "through"
                    // sentence with a link, text then &nbsp; and a link, a bare anchor, then a
                    // plain address. A value matching none is left as set above.
                    if (sEmail.IndexOf("mailto:") != -1 || sEmail.IndexOf("through") != -1)
                    {
                        if (sEmail.IndexOf("mailto:") != -1)
                        {
                            int i_start = sEmail.IndexOf(":");
                            int i_end = sEmail.IndexOf(">") - i_start - 2;

                            string sEmailDetail = sEmail.Substring(i_start + 1, i_end);
                            string sEmailContent = "mailto:" + sEmailDetail;
                            // The link shows the strmailto resource text followed by the address,
                            // and replaces the text already in the block.
                            Hyperlink hyper = new Hyperlink(new System.Windows.Documents.Run(this.TryFindResource("strmailto") as string));
                            hyper.NavigateUri = new Uri(sEmailContent);
                            hyper.Inlines.Add(sEmailDetail);
                            hyper.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                            _Email.Inlines.Clear();
                            _Email.Inlines.Add(hyper);

                            // After the mail link, at most one extra item is added, depending on
                            // what follows in the value: a Service Request sentence with a link, a
                            // bold fragment, or a Web Ticket link. These are checked in that
                            // order, and only the first match is used.
                            if (sEmail.IndexOf("Service Request") != -1)
                            {
                                sEmail = sEmail.Substring(sEmail.IndexOf("Service Request"));
                                string new_Service_Request = string.Empty;
                                // The text from Service Request onward is split on &, <, > and
                                // quote, and the pieces are read by position. Piece 0 is the lead
                                // text, piece 1 equal to nbsp; asks for a space before the link,
                                // piece 3 is the URL and must contain https, and piece 5 is the
                                // link text. At least 10 pieces are required, otherwise nothing is
                                // added.
                                string[] Split_Email = sEmail.Split('&', '<', '>', '"');
                                if (Split_Email.Count() >= 10)
                                {
                                    new_Service_Request = Split_Email[0];
                                    if (Split_Email[3].IndexOf("https") != -1)
                                    {
                                        Hyperlink hyper1 = new Hyperlink(new System.Windows.Documents.Run(Split_Email[5]));
                                        hyper1.NavigateUri = new Uri(Split_Email[3]);
                                        hyper1.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                                        _Email.Inlines.Add(new System.Windows.Documents.Run("\n"));
                                        _Email.Inlines.Add(new_Service_Request);
                                        if (Split_Email[1] == "nbsp;")
                                        {
                                            _Email.Inlines.Add(new System.Windows.Documents.Run(" "));
                                        }
                                        _Email.Inlines.Add(hyper1);
                                    }
                                }
                            }
                            else if (sEmail.IndexOf("<b>") != -1)
                            {
                                // Splitting from the first <b> on '<' and '>' gives an empty
                                // piece, then b, then the bold text at index 2. That text is added
                                // in bold after a space.
                                string[] split_t = sEmail.Substring(sEmail.IndexOf("<b>")).Split('<', '>');
                                _Email.Inlines.Add(new System.Windows.Documents.Run(" "));
                                _Email.Inlines.Add(new System.Windows.Documents.Bold(new System.Windows.Documents.Run(split_t[2])));
                            }
                            else if (sEmail.IndexOf("Web Ticket") != -1)
                            {
                                // The text from the first href is split on =, >, < and quote.
                                // Piece 17 is the link target and piece 19, with leading spaces
                                // trimmed, is the link text. The link goes on a new line below the
                                // mail link.
                                string[] Split_Email = sEmail.Substring(sEmail.IndexOf("href")).Split('=', '>', '<', '"');
                                if (Split_Email.Count() >= 19)
                                {
                                    Hyperlink hyper1 = new Hyperlink(new System.Windows.Documents.Run(Split_Email[19].TrimStart()));
                                    hyper1.NavigateUri = new Uri(Split_Email[17]);
                                    hyper1.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                                    _Email.Inlines.Add(new System.Windows.Documents.Run("\n"));
                                    _Email.Inlines.Add(hyper1);
                                    stack_Email.Visibility = Visibility.Visible;
                                }
                            }
                        }
                        else if (sEmail.IndexOf("through") != -1)
                        {
                            // The whole value is split on <, > and quote. Piece 0 is the sentence
                            // before the anchor, and piece 6, trimmed, is used as both the visible
                            // text and the target. If piece 6 is not an absolute URI, the Uri
                            // constructor throws before Clear runs, so the earlier e-mail text
                            // stays in place.
                            string[] Split_Email = sEmail.Split('<', '>', '"');
                            Hyperlink hyper1 = new Hyperlink(new System.Windows.Documents.Run(Split_Email[6].Trim()));
                            hyper1.NavigateUri = new Uri(Split_Email[6].Trim());
                            hyper1.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                            _Email.Inlines.Clear();
                            _Email.Inlines.Add(Split_Email[0]);
                            _Email.Inlines.Add(hyper1);
                        }
                        // The row is shown for either the mailto or the through layout, even when
                        // none of the follow-up patterns added anything.
                        stack_Email.Visibility = Visibility.Visible;
                    }
                    else if (sEmail.IndexOf("&nbsp;") != -1)
                    {
                        string new_StartLink = string.Empty;
                        string[] Split_Email = sEmail.Split('&');
                        if (Split_Email.Count()>=2)
                        {
                            new_StartLink = Split_Email[0];
                            if (Split_Email[1].IndexOf("https") != -1)
                            {
                                string[] Split_EndLink = Split_Email[1].Split('<', '>', '"');
                                if (Split_EndLink.Count() >= 5)
                                {
                                    Hyperlink hyper1 = new Hyperlink(new System.Windows.Documents.Run(Split_EndLink[4]));
                                    hyper1.NavigateUri = new Uri(Split_EndLink[2]);
                                    hyper1.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                                    _Email.Inlines.Clear();
                                    // Setting Text replaces the block's content with a single run,
                                    // so the hyperlink added next comes after the lead-in text and
                                    // a space.
                                    _Email.Text = new_StartLink + " ";
                                    _Email.Inlines.Add(hyper1);
                                    stack_Email.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                    else if (sEmail.IndexOf("href") != -1)
                    {
                        string new_StartLink = string.Empty;
                        // The text from the first href is split on =, >, < and quote. Piece 2 is
                        // the link target and piece 7 is the link text. The lead-in stays empty
                        // here, so the block holds a space followed by the link.
                        string[] Split_Email = sEmail.Substring(sEmail.IndexOf("href")).Split('=', '>', '<', '"');
                        if (Split_Email.Count() >= 8)
                        {
                            Hyperlink hyper1 = new Hyperlink(new System.Windows.Documents.Run(Split_Email[7]));
                            hyper1.NavigateUri = new Uri(Split_Email[2]);
                            hyper1.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                            _Email.Inlines.Clear();
                            _Email.Text = new_StartLink + " ";
                            _Email.Inlines.Add(hyper1);
                            stack_Email.Visibility = Visibility.Visible;
                        }
                    }
                    else if (sEmail.IndexOf("@") != -1)
                    {
                        // A value that has an @ but matched none of the markup layouts is shown as
                        // plain text.
                        _Email.Inlines.Clear();
                        _Email.Text = sEmail;
                        stack_Email.Visibility = Visibility.Visible;
                    }
                    #endregion
                }
                catch
                {
                }
                #endregion
            }
            //工作時為
            if (!string.IsNullOrEmpty(_store.support_service_WorkingHours) && !string.IsNullOrWhiteSpace(_store.support_service_WorkingHours))
            {
                #region "support_service_WorkingHours欄位處理"
                try
                {
                    // Working hours are flattened the same way as the telephone value: br becomes
                    // a space, anchor URLs containing http are inserted with spaces around them,
                    // and /a and span pieces are dropped.
                    string hour = _store.support_service_WorkingHours;
                    string new_hour = string.Empty;
                    if (hour.IndexOf("<") != -1)
                    {
                        string[] split_hour = hour.Split('<', '>');
                        if (split_hour.Count() > 0)
                        {
                            foreach (var h in split_hour)
                            {
                                if (h.IndexOf("href") == -1 && h.IndexOf("/a") == -1 && h.IndexOf("span") == -1)
                                {
                                    if (h == "br")
                                    {
                                        new_hour = new_hour + " ";
                                    }
                                    else
                                    {
                                        new_hour = new_hour + h;
                                    }
                                }
                                else if (h.IndexOf("href") >= 0)
                                {
                                    string[] split_h = h.Split('\\', '"');
                                    foreach (var s in split_h)
                                    {
                                        if (s.IndexOf("http") >= 0)
                                        {
                                            new_hour += " " + s + " ";
                                        }
                                    }
                                }
                            }
                        }
                        _WorkingHours.Text = new_hour;
                    }
                    else
                    {
                        _WorkingHours.Text = _store.support_service_WorkingHours;
                    }
                    // As with the telephone row, this row is made visible only when the parsing
                    // above finished without throwing.
                    stack_hour.Visibility = Visibility.Visible;
                }
                catch
                {
                }
                #endregion
            }
            if (!string.IsNullOrEmpty(_store.Note) && !string.IsNullOrWhiteSpace(_store.Note))
            {
                #region "Note欄位"
                try
                {
                    string note = _store.Note;
                    // A note without '<' is shown as given. Otherwise it is split on '<' and '>',
                    // and the text before the first tag decides which layout is used. The checks
                    // run in order, and only the first matching one applies.
                    if (note.IndexOf("<") != -1)
                    {
                        string[] split_note = note.Split('<', '>');
                        if (split_note.Count() > 0)
                        {
                            if (split_note[0].IndexOf("Service request") >= 0)
                            {
                                if (split_note.Count() >= 3 && split_note[1].IndexOf("href") >= 0)
                                {
                                    // Splitting the anchor piece on quote puts the third quoted
                                    // attribute value at index 5. For a href="x" target="y"
                                    // title="z" that value is z. It becomes both the text and the
                                    // target of the link, so it must be an absolute URI. The link
                                    // is added only when the piece after the anchor tag contains
                                    // http.
                                    string[] ss = split_note[1].Split('"');
                                    if (ss.Count() > 5)
                                    {
                                        if (split_note[2].IndexOf("http") >= 0)
                                        {
                                            string a = ss[5].Trim();
                                            Hyperlink hyper = new Hyperlink(new System.Windows.Documents.Run(a));
                                            hyper.NavigateUri = new Uri(a);
                                            hyper.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                                            _Note.Inlines.Clear();
                                            _Note.Inlines.Add(split_note[0]);
                                            _Note.Inlines.Add(hyper);
                                        }
                                    }
                                }
                            }
                            else if (split_note[0].IndexOf("Service Antrag") >= 0)
                            {
                                if (split_note.Count() >= 3 && split_note[1].IndexOf("href") >= 0)
                                {
                                    // Same as the branch above, except that the value at index 5
                                    // is not trimmed, so any spaces around it reach the Uri
                                    // constructor.
                                    string[] ss = split_note[1].Split('"');
                                    if (ss.Count() > 5)
                                    {
                                        if (split_note[2].IndexOf("http") >= 0)
                                        {
                                            string a = ss[5];
                                            Hyperlink hyper = new Hyperlink(new System.Windows.Documents.Run(a));
                                            hyper.NavigateUri = new Uri(a);
                                            hyper.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                                            _Note.Inlines.Clear();
                                            _Note.Inlines.Add(split_note[0]);
                                            _Note.Inlines.Add(hyper);
                                        }
                                    }
                                }
                            }
                            else if (split_note[0].IndexOf("Conmodo") >= 0)
                            {
                                // Each piece is tested in this order. A piece containing the
                                // marker word is kept as text. A piece containing br anywhere
                                // becomes a line break. A piece containing href becomes a link
                                // whose target is the third quoted attribute value and whose text
                                // is always piece 2. Pieces that match none of these, such as /a,
                                // are dropped.
                                _Note.Inlines.Clear();
                                foreach (string n in split_note)
                                {
                                    if (n.IndexOf("Conmodo") >= 0)
                                    {
                                        _Note.Inlines.Add(n);
                                    }
                                    else if (n.IndexOf("br") >= 0)
                                    {
                                        _Note.Inlines.Add(new System.Windows.Documents.Run("\n"));
                                    }
                                    else if (n.IndexOf("href") >= 0)
                                    {
                                        string[] ss = n.Split('"');
                                        if (ss.Count() > 5)
                                        {
                                            if (ss[5].IndexOf("http") >= 0)
                                            {
                                                Hyperlink hyper = new Hyperlink(new System.Windows.Documents.Run(split_note[2]));
                                                hyper.NavigateUri = new Uri(ss[5]);
                                                hyper.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                                                _Note.Inlines.Add(hyper);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (split_note[0].IndexOf("Register repair") >= 0)
                            {
                                // The same walk as the branch above, keyed on the word Register
                                // instead.
                                _Note.Inlines.Clear();
                                foreach (string n in split_note)
                                {
                                    if (n.IndexOf("Register") >= 0)
                                    {
                                        _Note.Inlines.Add(n);
                                    }
                                    else if (n.IndexOf("br") >= 0)
                                    {
                                        _Note.Inlines.Add(new System.Windows.Documents.Run("\n"));
                                    }
                                    else if (n.IndexOf("href") >= 0)
                                    {
                                        string[] ss = n.Split('"');
                                        if (ss.Count() > 5)
                                        {
                                            if (ss[5].IndexOf("http") >= 0)
                                            {
                                                Hyperlink hyper = new Hyperlink(new System.Windows.Documents.Run(split_note[2]));
                                                hyper.NavigateUri = new Uri(ss[5]);
                                                hyper.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                                                _Note.Inlines.Add(hyper);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (split_note[0].IndexOf("uksupport@pelravel.com") >= 0)
                            {
                                // Chosen when the text before the first tag contains a fixed
                                // support address. Only anchor pieces are used. Each one whose
                                // third quoted value contains http replaces the note with piece 0
                                // followed by a link, so when there are several such anchors the
                                // last one wins. If no anchor matches, the note keeps its earlier
                                // text.
                                foreach (string n in split_note)
                                {
                                    if (n.IndexOf("href") >= 0)
                                    {
                                        string[] ss = n.Split('\\', '"');
                                        if (ss.Count() > 5)
                                        {
                                            if (ss[5].IndexOf("http") >= 0)
                                            {
                                                Hyperlink hyper = new Hyperlink(new System.Windows.Documents.Run(split_note[2]));
                                                hyper.NavigateUri = new Uri(ss[5]);
                                                hyper.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                                                _Note.Inlines.Clear();
                                                _Note.Inlines.Add(split_note[0]);
                                                _Note.Inlines.Add(hyper);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Fallback: anchors are handled as in the branch above. Other
                                // pieces without "/a" or "span" are appended to the rebuilt
                                // note, with br turned into a line break.
                                _Note.Inlines.Clear();
                                // When an anchor with an http target is found, the note is cleared
                                // again and rebuilt as piece 0 plus the link. Any text added
                                // before that anchor is dropped, while pieces after it are still
                                // added.
                                foreach (var n in split_note)
                                {
                                    if (n.IndexOf("href") >= 0)
                                    {
                                        string[] ss = n.Split('\\', '"');
                                        if (ss.Count() > 5)
                                        {
                                            if (ss[5].IndexOf("http") >= 0)
                                            {
                                                Hyperlink hyper = new Hyperlink(new System.Windows.Documents.Run(split_note[2]));
                                                hyper.NavigateUri = new Uri(ss[5]);
                                                hyper.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                                                _Note.Inlines.Clear();
                                                _Note.Inlines.Add(split_note[0]);
                                                _Note.Inlines.Add(hyper);
                                            }
                                        }
                                    }
                                    else if (n.IndexOf("/a") == -1 && n.IndexOf("span") == -1)
                                    {
                                        if (n == "br")
                                        {
                                            _Note.Inlines.Add(new System.Windows.Documents.Run("\n"));
                                        }
                                        else
                                        {
                                            _Note.Inlines.Add(n);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        _Note.Text = _store.Note;
                    }

                    // Reached only if parsing did not throw. A note that ends in the catch keeps
                    // its earlier visibility and any inlines already added.
                    stack_note.Visibility = Visibility.Visible;
                }
                catch
                {
                }
                #endregion
            }
            // Country is set in every case, outside all of the try blocks, after all other fields.
            _Country.Text = _store.Country;
        }
        /// <summary>
        /// Opens the clicked link with the system's default handler by passing its absolute URI to
        /// Process.Start. Every link built above is wired to this handler. Any failure, such as a
        /// string that does not form an absolute URI, is swallowed and nothing opens.
        /// </summary>
        void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Uri uri = new Uri(e.Uri.ToString());
                Process.Start(new ProcessStartInfo(uri.AbsoluteUri));
            }
            catch
            {
            }
        }
        #region "控制項寬高實現"
        /// <summary>
        /// Each card adds its arranged height to the shared list on every arrange pass. The shared
        /// counter goes up once per measure, so when the list length equals that count every
        /// measured card has reported. The last card to arrange then sets the heights for all of
        /// them.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            DataCenter.PreStack_ServiceLocation_ListHeight.Add(arrangeBounds.Height);
            #region "將寬高設為最大值"
            if (DataCenter.ServiceLocation_List_Count == DataCenter.PreStack_ServiceLocation_ListHeight.Count)
            {
                // Cards are paired by position, 0 with 1, 2 with 3 and so on, and both cards in a
                // pair take the larger height. With heights 120, 90 and 100, the first pair
                // becomes 120 and 120, and the unpaired third card stays at 100 because the loop
                // needs i + 1 to be below the count.
                for (int i = 0; i + 1 < DataCenter.ServiceLocation_List_Count; i += 2)
                {
                    if (DataCenter.PreStack_ServiceLocation_ListHeight[i] > DataCenter.PreStack_ServiceLocation_ListHeight[i + 1])
                    {
                        DataCenter.PreStack_ServiceLocation_ListHeight[i + 1] = DataCenter.PreStack_ServiceLocation_ListHeight[i];
                    }
                    else
                    {
                        DataCenter.PreStack_ServiceLocation_ListHeight[i] = DataCenter.PreStack_ServiceLocation_ListHeight[i + 1];
                    }
                }
                // A lone card keeps its natural height.
                if (DataCenter.PreStack_ServiceLocation_ListHeight.Count > 1)
                {
                    int index = 0;
                    // Heights are written back in the order of grid_Store's children, then of each
                    // child's children, and this must match the order in which the heights were
                    // collected. Every child is cast to StackPanel and each of its children to
                    // UC_ServiceLocation_Component, so any other child type throws. Setting Height
                    // invalidates layout, and the next pass collects heights again after the reset
                    // below.
                    foreach (var li in DataCenter._ServiceLocation.grid_Store.Children)
                    {
                        foreach (UC_ServiceLocation_Component ui in ((StackPanel)li).Children)
                        {
                            if (DataCenter.PreStack_ServiceLocation_ListHeight.Count <= index)
                            {
                                break;
                            }
                            ui.Height = DataCenter.PreStack_ServiceLocation_ListHeight[index++];
                        }
                    }
                }
                // The next layout round collects and counts its heights afresh.
                DataCenter.PreStack_ServiceLocation_ListHeight.Clear();
                DataCenter.ServiceLocation_List_Count = 0;
            }
            #endregion

            return base.ArrangeOverride(arrangeBounds);
        }
        /// <summary>
        /// Counts this card toward the shared total that ArrangeOverride compares against. Every
        /// measure call is counted, so the total is the number of measure passes since the last
        /// reset, not the number of distinct cards.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            DataCenter.ServiceLocation_List_Count++;
            return base.MeasureOverride(constraint);
        }
        #endregion
    }
}
