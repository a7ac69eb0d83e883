/*
 * Renders one hotline entry as a card: the country always shows, and the title, phone, email,
 * working-hours and note panels appear only when their source text is not blank. Phone and note
 * text is flattened from angle-bracket markup to plain text, with line-break tags turned into
 * newlines. The email is cut out of a mailto tag and shown as a hyperlink that the system opens.
 * All instances share counters and a height list in DataCenter: measuring counts components,
 * arranging collects their heights, and once both match, paired entries get the taller height of
 * each pair.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Diagnostics;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Hotline_Component.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Hotline_Component : UserControl
    {
        public UC_Hotline_Component(cs_Struct.HotLine_Store _hotline)
        {
            InitializeComponent();
            this._Country.Text = _hotline.CountryName;
            this.stack_Country.Visibility = Visibility.Visible;

            // Because IsNullOrWhiteSpace also covers empty strings, this only requires text other
            // than whitespace.
            if (!string.IsNullOrEmpty(_hotline.title) && !(string.IsNullOrWhiteSpace(_hotline.title)))
            {
                this._Title.Text = _hotline.title;
                this.stack_Title.Visibility = Visibility.Visible;
            }

            if (!string.IsNullOrEmpty(_hotline.tel) && !(string.IsNullOrWhiteSpace(_hotline.tel)))
            {
                try
                {
                    string _tel = _hotline.tel;
                    string _strtel = string.Empty;
                    if (_tel.IndexOf("<") != -1)
                    {
                        // Splitting on both brackets leaves tag names as their own tokens, so
                        // "12<br>34" becomes ["12","br","34"] and then "12\n34".
                        string[] _tels = _tel.Split(new char[] { '<', '>' });
                        if (_tels.Count() > 0)
                        {
                            foreach (string _xtel in _tels)
                            {
                                // Both "br" and the self-closing "br /" become newlines; every
                                // other token, including other tag names, is appended as it is.
                                if (_xtel == "br" || _xtel == "br /")
                                {
                                    _strtel += "\n";
                                }
                                else
                                {
                                    _strtel += _xtel;
                                }
                            }
                        }
                        this._Tel.Text = _strtel;
                    }
                    else
                    {
                        this._Tel.Text = _hotline.tel;
                    }
                }
                catch (Exception)
                {
                }

                // The phone panel is shown even when parsing threw, in which case the text is left
                // unset.
                this.stack_Tel.Visibility = Visibility.Visible;
            }

            if (!string.IsNullOrEmpty(_hotline.email) && !(string.IsNullOrWhiteSpace(_hotline.email)))
            {
                try
                {
                    string _email = _hotline.email;

                    if (_email.IndexOf("mailto:") != -1)
                    {
                        int _indexof = _email.IndexOf(":");
                        int _length = _email.IndexOf(">") - _indexof - 2;

                        string _demail = _email.Substring(_indexof + 1, _length);
                        string _url = "mailto:" + _demail;
                        // The link text is the "strmailto" resource followed by the address.
                        var linkemail = new Hyperlink(new Run(this.TryFindResource("strmailto") as string)) { NavigateUri = new Uri(_url) };
                        linkemail.Inlines.Add(_demail);
                        linkemail.RequestNavigate += Hyperlink_RequestNavigate;

                        this._Email.Inlines.Add(linkemail);
                        // Without "mailto:" the email panel stays hidden.
                        this.stack_Email.Visibility = Visibility.Visible;
                    }
                }
                catch
                {
                }

            }

            if (!string.IsNullOrEmpty(_hotline.working_hours) && !(string.IsNullOrWhiteSpace(_hotline.working_hours)))
            {
                this._WorkingHours.Text = _hotline.working_hours;
                this.stack_workinghours.Visibility = Visibility.Visible;
            }

            if (!string.IsNullOrEmpty(_hotline.note) && !(string.IsNullOrWhiteSpace(_hotline.note)))
            {
                try
                {
                    string _note = _hotline.note;
                    string _strnote = string.Empty;
                    if (_note.IndexOf("<") != -1)
                    {
                        string[] _notes = _note.Split(new char[] { '<', '>' });
                        if (_notes.Count() > 0)
                        {
                            foreach (string _xnote in _notes)
                            {
                                // Tokens that hold href, /a or span are dropped, so anchor and
                                // span tags vanish while their inner text stays. Here only an
                                // exact "br" becomes a newline.
                                if (_xnote.IndexOf("href") == -1 && _xnote.IndexOf("/a") == -1 && _xnote.IndexOf("span") == -1)
                                {
                                    if (_xnote == "br")
                                    {
                                        _strnote += "\n";
                                    }
                                    else
                                    {
                                        _strnote += _xnote;
                                    }
                                }
                            }
                        }
                        this._Note.Text = _strnote;
                    }
                    else
                    {
                        this._Note.Text = _hotline.note;
                    }

                    this.stack_note.Visibility = Visibility.Visible;
                }
                catch
                {
                }
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // The URI is parsed again and its absolute form handed to Process.Start, so the
                // system's default handler opens it. Any failure is silently ignored.
                var uri = new Uri(e.Uri.ToString());

                Process.Start(new ProcessStartInfo(uri.AbsoluteUri));
            }
            catch
            {
            }
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Each arrange pass appends this component's height to the shared list.
            DataCenter.PreStack_Hotline_ListHeight.Add((double)arrangeBounds.Height);
            // Equalizing waits until heights have been collected for as many components as have
            // been measured.
            if (DataCenter.Hotline_List_Count == DataCenter.PreStack_Hotline_ListHeight.Count)
            {
                // Pairs (0,1), (2,3) and so on each take the larger height, and an odd last entry
                // is left unchanged. For example, [80,120,90] becomes [120,120,90].
                for (int i = 0; i + 1 < DataCenter.Hotline_List_Count; i += 2)
                {
                    if (DataCenter.PreStack_Hotline_ListHeight[i] > DataCenter.PreStack_Hotline_ListHeight[i + 1])
                    {
                        DataCenter.PreStack_Hotline_ListHeight[i + 1] = DataCenter.PreStack_Hotline_ListHeight[i];
                    }
                    else
                    {
                        DataCenter.PreStack_Hotline_ListHeight[i] = DataCenter.PreStack_Hotline_ListHeight[i + 1];
                    }
                }

                if (DataCenter.PreStack_Hotline_ListHeight.Count > 1)
                {
                    int k = 0;
                    // Every child of Grid_Hotline is cast to StackPanel and each of its children
                    // to this control. Heights are assigned in list order through the running
                    // index k.
                    foreach (StackPanel stackPanel in DataCenter._Hotline.Grid_Hotline.Children)
                    {
                        foreach (UC_Hotline_Component hotline in stackPanel.Children)
                        {
                            hotline.Height = DataCenter.PreStack_Hotline_ListHeight[k++];
                        }
                    }
                }
            }
            return base.ArrangeOverride(arrangeBounds);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Every measure pass adds one to the shared component count used by ArrangeOverride.
            DataCenter.Hotline_List_Count++;
            return base.MeasureOverride(constraint);
        }
    }
}
