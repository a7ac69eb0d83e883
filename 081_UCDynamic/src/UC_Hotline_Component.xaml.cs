/*
 * Builds one hotline card. The constructor takes a HotLine_Store record and fills the country,
 * title, phone, email, working-hours, note and product-line text blocks one field at a time, and
 * shows each field's panel only when that field has usable text. Fields that hold HTML fragments
 * are cut apart with string.Split on tag and entity characters, and fixed piece indexes are turned
 * into WPF Run, Bold and Hyperlink inlines. Every Hyperlink sends clicks to
 * Hyperlink_RequestNavigate, which passes the address to Process.Start. The layout overrides share
 * a counter and a height list in DataCenter, so that once enough heights are recorded, cards are
 * given equal heights in pairs.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using static UC_Dynamic.cs_Struct;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Hotline_Component.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Hotline_Component : UserControl
    {
        /// <summary>
        /// Builds the whole visual content once from the record, and nothing is read again later,
        /// so changing a HotLine_Store field after construction does not update the card. The field
        /// blocks are independent and run in a fixed order: country, title, tel, email, working
        /// hours, note, then product line.
        /// </summary>
        public UC_Hotline_Component(HotLine_Store _hotline)
        {
            // Must run first, because the named elements such as _Country and stack_Title are
            // created by the XAML loader during this call, and touching them before it would throw
            // NullReferenceException.
            InitializeComponent();

            //국가명 입력 및 패널추가
            _Country.Text = _hotline.CountryName;
            // The country panel is shown without any check, even when CountryName is null or
            // empty.
            stack_Country.Visibility = Visibility.Visible;

            //title이 있으면 입력
            if (!string.IsNullOrEmpty(_hotline.title) && !string.IsNullOrWhiteSpace(_hotline.title))
            {
                // Any exception while splitting the title, such as an index past the end of a
                // split array or a malformed Uri, is swallowed. Whatever was already written to
                // _Title stays, and the title panel is still made visible below.
                try
                {
                    #region Link중 한국 케이스 예외처리
                    // Title formats are told apart by marker text, checked in this order: "&nbsp;"
                    // followed by an https anchor, then a "<b>" tag, then the "24/7" text, and
                    // otherwise the raw title.
                    string strTitle = _hotline.title;
                    string stringValue = string.Empty;
                    string stringValue2 = string.Empty;

                    //하이퍼링크가 포함되어 있는 경우
                    if (strTitle.IndexOf("&nbsp;") != -1)
                    {
                        // Splitting on '&' puts the plain lead-in text in piece 0 and the entity
                        // plus anchor markup in piece 1. For `Korea&nbsp;<a href="URL">label</a>`
                        // with an https URL, piece 0 is "Korea" and piece 1 starts with "nbsp;".
                        string[] SplitValue = strTitle.Split('&');
                        if (SplitValue.Count() >= 2)
                        {
                            stringValue = SplitValue[0]; //한국                                                        
                            if (SplitValue[1].IndexOf("https") != -1)
                            {
                                // For `nbsp;<a href="URL">label</a>` this split gives 0 "nbsp;", 1
                                // "a href=", 2 the URL, 3 "", 4 "label", 5 "/a", 6 "", so index 2
                                // is the address and index 4 the visible label. Without such an
                                // anchor nothing is written, and _Title stays empty.
                                string[] LinkValue = SplitValue[1].Split('<', '>', '"');
                                if (LinkValue.Count() >= 5)
                                {
                                    //URL Link 생성
                                    Hyperlink link = new Hyperlink(new Run(LinkValue[4]))
                                    {
                                        NavigateUri = new Uri(LinkValue[2])
                                    };
                                    // RequestNavigate on a Hyperlink outside a navigation host
                                    // does nothing unless a handler is attached, so every link
                                    // built in this control subscribes here.
                                    link.RequestNavigate += Hyperlink_RequestNavigate;

                                    // Setting Text replaces the inline collection with a single
                                    // Run holding the lead-in and a space. The link is then added
                                    // after it, so the text and the clickable label share one
                                    // line.
                                    _Title.Inlines.Clear();
                                    _Title.Text = stringValue + " ";
                                    _Title.Inlines.Add(link);
                                }
                            }
                        }
                    }
                    else if (strTitle.IndexOf("<b>") != -1)
                    {
                        // For `<b>Korea</b>` the split gives "", "b", "Korea", "/b", "", so piece
                        // 2 is the text inside the bold tag. Any text before or after the tag is
                        // dropped.
                        string[] SplitValue = strTitle.Split('<', '>');
                        if (SplitValue.Count() >= 2)
                        {
                            _Title.Text = SplitValue[2] + " ";
                            // FindResource throws when the style key is not found along the
                            // resource lookup chain. The catch then keeps the plain text already
                            // set.
                            _Title.Style = (Style)FindResource("Style_CSS_TextBlock_Bold_28");
                        }
                    }
                    else if (strTitle.IndexOf("24/7") != -1)
                    {
                        if (strTitle.IndexOf("<br>") == -1)
                        {
                            // Piece 0 is the text before the first '2' or '<' character. For
                            // "Customer Center 24/7 support" this gives "Customer Center ",
                            // leaving out everything from the "24/7" marker on. The extra '>'
                            // separator in the other branch does not change piece 0.
                            string[] SplitValue = strTitle.Split('2', '<');
                            _Title.Text = SplitValue[0];
                        }
                        else
                        {
                            string[] SplitValue = strTitle.Split('2', '<', '>');
                            _Title.Text = SplitValue[0];
                        }
                    }
                    else
                    {
                        // Titles with none of the markers are shown exactly as stored.
                        _Title.Text = _hotline.title;
                    }
                    #endregion
                }
                catch (Exception) { }

                //Title 패널출력                            
                stack_Title.Visibility = Visibility.Visible;
            }

            //tel 정보가 있으면 입력
            if (!string.IsNullOrEmpty(_hotline.tel) && !string.IsNullOrWhiteSpace(_hotline.tel))
            {
                // Errors are swallowed the same way as for the title, and the tel panel is shown
                // either way.
                try
                {
                    #region 텍스트 중 <br>가 있을 경우 줄바꿈 처리하는 부분(미국, 호주 지역에서 사용함)                                        
                    string strTel = _hotline.tel;
                    string telValue = string.Empty;

                    // Only the presence of '<' switches to tag handling; text without it is copied
                    // unchanged.
                    if (strTel.IndexOf("<") != -1)
                    {
                        // Splitting on '<' and '>' alternates outside text and tag contents. For
                        // "A<br>B" the pieces are "A", "br", "B", which are rebuilt as "A\nB".
                        string[] SplitValue = strTel.Split('<', '>');
                        if (SplitValue.Count() > 0)
                        {
                            foreach (string item in SplitValue)
                            {
                                // Only tag contents that are exactly "br" or "br /" become line
                                // breaks. Every other piece, including other tag names, is added
                                // as is, and the empty piece between two adjacent tags adds
                                // nothing.
                                if (item == "br" || item == "br /")
                                {
                                    telValue += "\n";
                                }
                                else
                                {
                                    telValue += item;
                                }

                            }
                        }
                        _Tel.Text = telValue;
                    }
                    else
                    {
                        _Tel.Text = _hotline.tel;
                    }
                    #endregion
                }
                catch (Exception) { }

                //Tel 패널출력
                stack_Tel.Visibility = Visibility.Visible;
            }

            //Email 정보가 있으면 입력
            if (!string.IsNullOrEmpty(_hotline.email) && !string.IsNullOrWhiteSpace(_hotline.email))
            {
                try
                {
                    // Email formats are tested in this order: the "mailto:" or "through" markers,
                    // then "&nbsp;", then "href". Unlike the other fields, stack_Email is made
                    // visible only inside the branches below.
                    string strEmail = _hotline.email;

                    //Email입력; Format NULL체크후, @앞+@+.designated부터 ~ >전까지+>+탭(Email주소)
                    if (strEmail.IndexOf("mailto:") != -1 || strEmail.IndexOf("through") != -1)
                    {
                        if (strEmail.IndexOf("mailto:") != -1)
                        {
                            // This is the first ':' in the whole string. If it falls before index
                            // 32, the single-address parsing below is used; otherwise the else
                            // branch splits the text on colons.
                            int _atIndex = strEmail.IndexOf(":");
                            if (_atIndex < 32)
                            {
                                // The address runs from just after the colon to two characters
                                // before the first '>', which skips the closing quote of the href
                                // value. For example, a colon at 20 and '>' at 27 give 27 - 20 - 2
                                // = 5, so Substring(21, 5) takes characters 21 to 25 and leaves
                                // out the quote at 26.
                                int _atValue = strEmail.IndexOf(">");
                                _atValue = _atValue - _atIndex - 2;
                                string _emailAddress = strEmail.Substring(_atIndex + 1, _atValue);
                                string _emailUriAddress = "mailto:" + _emailAddress;

                                // The link text is the "strmailto" string resource followed by the
                                // address. TryFindResource returns null when the key is missing,
                                // in which case only the address part shows.
                                Hyperlink link = new Hyperlink(new Run(TryFindResource("strmailto") as string))
                                {
                                    NavigateUri = new Uri(_emailUriAddress)
                                };
                                link.Inlines.Add(_emailAddress);
                                link.RequestNavigate += Hyperlink_RequestNavigate;
                                _Email.Inlines.Add(link);

                                #region 상세텍스트 넣는 부분(SERVICE REQUEST 와 WEB TICKET)
                                // After the mailto link, one extra detail line may be added. Only
                                // the first of the markers "Service Request", "<b>" and "Web
                                // Ticket" that is found is used.
                                if (strEmail.IndexOf("Service Request") != -1)
                                {
                                    strEmail = strEmail.Substring(strEmail.IndexOf("Service Request"));
                                    string stringValue = string.Empty;
                                    string stringValue2 = string.Empty;

                                    // The text is cut to start at "Service Request", then split on
                                    // '&', '<', '>' and '"'. For `Service Request&nbsp;<a
                                    // href="URL">label</a>` the pieces begin 0 "Service Request",
                                    // 1 "nbsp;", 2 "a href=", 3 the URL, 4 "", 5 "label", so piece
                                    // 3 is the address and piece 5 the label. At least ten pieces
                                    // are required, so more markup must follow the anchor.
                                    string[] SplitValue = strEmail.Split('&', '<', '>', '"');
                                    if (SplitValue.Count() >= 10)
                                    {
                                        stringValue = SplitValue[0]; //한국
                                        if (SplitValue[3].IndexOf("https") != -1)
                                        {
                                            //URL Link 생성
                                            Hyperlink link2 = new Hyperlink(new Run(SplitValue[5]))
                                            {
                                                NavigateUri = new Uri(SplitValue[3])
                                            };
                                            link2.RequestNavigate += Hyperlink_RequestNavigate;

                                            // Places the detail on a new line below the mailto
                                            // link.
                                            _Email.Inlines.Add(new Run("\n"));
                                            _Email.Inlines.Add(stringValue);
                                            // The space is only added when "&nbsp;" separated the
                                            // text from the link.
                                            if (SplitValue[1] == "nbsp;")
                                            {
                                                _Email.Inlines.Add(new Run(" "));
                                            }
                                            _Email.Inlines.Add(link2);
                                        }
                                    }
                                }
                                else if (strEmail.IndexOf("<b>") != -1)
                                {
                                    // Splitting from the first "<b>" on '<' and '>' makes piece 2
                                    // the text inside the tag, which is shown in bold after a
                                    // space.
                                    string[] SplitValue = strEmail.Substring(strEmail.IndexOf("<b>")).Split('<', '>');
                                    _Email.Inlines.Add(new Run(" "));
                                    _Email.Inlines.Add(new Bold(new Run(SplitValue[2])));
                                }
                                else if (strEmail.IndexOf("Web Ticket") != -1)
                                {
                                    string stringValue = string.Empty;
                                    string stringValue2 = string.Empty;
                                    // The text from the first "href" is split on '=', '>', '<' and
                                    // '"'. The URL is taken from piece 17 and the label from piece
                                    // 19, with leading spaces trimmed, and the pair is placed on a
                                    // new line.
                                    string[] SplitValue = strEmail.Substring(strEmail.IndexOf("href")).Split('=', '>', '<', '"');
                                    int _ee = SplitValue.Count();

                                    if (SplitValue.Count() >= 19)
                                    {
                                        //URL Link 생성
                                        Hyperlink link2 = new Hyperlink(new Run(SplitValue[19].TrimStart()))
                                        {
                                            NavigateUri = new Uri(SplitValue[17])
                                        };
                                        link2.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Email.Inlines.Add(new Run("\n"));
                                        _Email.Inlines.Add(link2);
                                        stack_Email.Visibility = Visibility.Visible;
                                    }
                                }

                                #endregion
                            }
                            else
                            {
                                // Runs when the first colon sits at index 32 or later. Splitting
                                // on '<', ':', '>' and newline makes piece 0 the lead-in text and
                                // piece 3 the first address, trimmed. More than eight pieces are
                                // required.
                                string[] SplitValue = strEmail.Split('<', ':', '>', '\n');
                                if (SplitValue.Count() > 8)
                                {
                                    string aa = SplitValue[0];
                                    string _emailUriAddress = "mailto:" + SplitValue[3].TrimStart();


                                    Hyperlink link = new Hyperlink(new Run(TryFindResource("strmailto") as string))
                                    {
                                        NavigateUri = new Uri(_emailUriAddress)
                                    };
                                    link.Inlines.Add(SplitValue[3].TrimStart());
                                    link.RequestNavigate += Hyperlink_RequestNavigate;
                                    _Email.Inlines.Add(aa);
                                    _Email.Inlines.Add(link);

                                    // When piece 6 contains "br", a second line is built the same
                                    // way from piece 8 as lead-in text and piece 11 as the
                                    // address.
                                    if (SplitValue[6].IndexOf("br") != -1)
                                    {
                                        aa = SplitValue[8];
                                        _emailUriAddress = "mailto:" + SplitValue[11].TrimStart();


                                        Hyperlink link2 = new Hyperlink(new Run(TryFindResource("strmailto") as string))
                                        {
                                            NavigateUri = new Uri(_emailUriAddress)
                                        };
                                        link2.Inlines.Add(SplitValue[11].TrimStart());
                                        link2.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Email.Inlines.Add(new Run("\n"));
                                        _Email.Inlines.Add(aa);
                                        _Email.Inlines.Add(link2);
                                    }
                                    stack_Email.Visibility = Visibility.Visible;
                                }
                            }
                        }
                        else if (strEmail.IndexOf("through") != -1)
                        {
                            // Splitting on '<', '>' and '"' makes piece 0 the lead-in text and
                            // piece 6 the address. The same piece is used as the URL and, trimmed,
                            // as the label, and any earlier inlines are cleared first.
                            string[] SplitValue = strEmail.Split('<', '>', '"');
                            Hyperlink link = new Hyperlink(new Run(SplitValue[6].TrimStart()))
                            {
                                NavigateUri = new Uri(SplitValue[6])
                            };
                            link.RequestNavigate += Hyperlink_RequestNavigate;

                            _Email.Inlines.Clear();
                            _Email.Inlines.Add(SplitValue[0]);
                            _Email.Inlines.Add(link);
                        }
                        // Shown for both the "mailto:" and "through" forms, even when the inner
                        // parsing added nothing.
                        stack_Email.Visibility = Visibility.Visible;
                    }
                    //하이퍼링크가 포함되어 있는 경우
                    else if (strEmail.IndexOf("&nbsp;") != -1)
                    {
                        string stringValue = string.Empty;
                        string stringValue2 = string.Empty;
                        // Uses the same lead-in plus anchor parsing as the "&nbsp;" title case:
                        // piece 0 before the first '&' is the text, and in the anchor split piece
                        // 2 is the URL and piece 4 the label.
                        string[] SplitValue = strEmail.Split('&');
                        if (SplitValue.Count() >= 2)
                        {
                            stringValue = SplitValue[0]; //한국                            
                            if (SplitValue[1].IndexOf("https") != -1)
                            {
                                string[] LinkValue = SplitValue[1].Split('<', '>', '"');
                                if (LinkValue.Count() >= 5)
                                {
                                    //URL Link 생성
                                    Hyperlink link = new Hyperlink(new Run(LinkValue[4]))
                                    {
                                        NavigateUri = new Uri(LinkValue[2])
                                    };
                                    link.RequestNavigate += Hyperlink_RequestNavigate;

                                    _Email.Inlines.Clear();
                                    _Email.Text = stringValue + " ";
                                    _Email.Inlines.Add(link);

                                    stack_Email.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                    else if (strEmail.IndexOf("href") != -1)
                    {
                        string stringValue = string.Empty;
                        // For `href="URL" target="_blank">label</a>` the split gives 0 "href", 1
                        // "", 2 the URL, 3 " target", 4 "", 5 "_blank", 6 "", 7 "label", 8 "/a", 9
                        // "". So piece 2 is the address and piece 7 the label, and any text before
                        // "href" is not shown.
                        string[] SplitValue = strEmail.Substring(strEmail.IndexOf("href")).Split('=', '>', '<', '"');
                        int _ee = SplitValue.Count();

                        if (SplitValue.Count() >= 8)
                        {
                            //URL Link 생성
                            Hyperlink link = new Hyperlink(new Run(SplitValue[7]))
                            {
                                NavigateUri = new Uri(SplitValue[2])
                            };
                            link.RequestNavigate += Hyperlink_RequestNavigate;

                            _Email.Inlines.Clear();
                            // stringValue is still empty here, so only a single space comes before
                            // the link.
                            _Email.Text = stringValue + " ";
                            _Email.Inlines.Add(link);
                            stack_Email.Visibility = Visibility.Visible;
                        }
                    }
                }
                catch
                {
                }

            }

            //working_hours 정보가 있으면 입력
            if (!string.IsNullOrEmpty(_hotline.working_hours) && !string.IsNullOrWhiteSpace(_hotline.working_hours))
            {
                try
                {
                    // Working hours are shown as plain text, with no markup handling.
                    _WorkingHours.Text = _hotline.working_hours;
                    stack_workinghours.Visibility = Visibility.Visible;
                }
                catch
                { }
            }

            //note 정보가 있으면 입력
            if (!string.IsNullOrEmpty(_hotline.note) && !string.IsNullOrWhiteSpace(_hotline.note))
            {
                try
                {
                    #region Link중 한국 케이스 예외처리
                    // Note formats are chosen this way: any '&' takes the anchor path; otherwise
                    // any '<' takes the tag path, which is keyed on the number of split pieces;
                    // otherwise the raw note is shown.
                    string strNote = _hotline.note;
                    string stringValue = string.Empty;
                    string stringValue2 = string.Empty;

                    //하이퍼링크가 포함되어 있는 경우
                    if (strNote.IndexOf("&") != -1)
                    {
                        // This branch runs for any '&', not only "&nbsp;". When a link follows,
                        // only the parts on either side of the first '&' are used.
                        string[] SplitValue = strNote.Split('&');
                        if (SplitValue.Count() >= 2)
                        {
                            stringValue = SplitValue[0]; //한국                            
                            if (SplitValue[1].IndexOf("https") != -1)
                            {
                                string[] LinkValue = SplitValue[1].Split('<', '>', '"');
                                if (LinkValue.Count() >= 5)
                                {
                                    //URL Link 생성
                                    Hyperlink link = new Hyperlink(new Run(LinkValue[4]))
                                    {
                                        NavigateUri = new Uri(LinkValue[2])
                                    };
                                    link.RequestNavigate += Hyperlink_RequestNavigate;

                                    _Note.Inlines.Clear();
                                    _Note.Text = stringValue + " ";
                                    _Note.Inlines.Add(link);
                                    stack_note.Visibility = Visibility.Visible;
                                }
                            }
                            else
                            {
                                // Without an https anchor after the first '&', the whole note is
                                // shown as plain text, entities and tags included.
                                _Note.Text = strNote;
                                stack_note.Visibility = Visibility.Visible;
                            }
                        }
                    }
                    else if (strNote.IndexOf("<") != -1)
                    {
                        //<br>의 줄내림 값이 있는 경우가 존재하여 예외처리 추가
                        if (strNote.IndexOf("<") != -1)
                        {
                            // Splitting on '<' and '>' gives 2n+1 pieces for n complete tags, with
                            // tag contents at odd indexes and the text around them at even ones.
                            // The piece count therefore picks the layout: 1 or 3, 5, 7, 9, 11, 13,
                            // 15 or 17. Any other count writes nothing and leaves the note panel
                            // hidden.
                            string[] SplitValue = strNote.Split('<', '>');
                            if (SplitValue.Count() > 0)
                            {
                                // With zero or one tag, only the text before the first tag is
                                // shown. For "Call us<br>" the pieces are "Call us", "br", "", and
                                // only "Call us" appears.
                                if (SplitValue.Count() == 1 || SplitValue.Count() == 3)
                                {
                                    _Note.Inlines.Clear();
                                    _Note.Inlines.Add(SplitValue[0]);
                                    stack_note.Visibility = Visibility.Visible;
                                }
                                if (SplitValue.Count() == 5)
                                {
                                    // Two tags around an https address, as in "See <b>URL</b>",
                                    // give "See ", "b", the URL, "/b", "". Piece 2 then becomes
                                    // both the label and the target of the link.
                                    if (SplitValue[2].IndexOf("https") > -1)
                                    {
                                        string link2value = SplitValue[2].TrimStart();
                                        //URL Link 생성
                                        Hyperlink link2 = new Hyperlink(new Run(link2value))
                                        {
                                            NavigateUri = new Uri(link2value)
                                        };
                                        link2.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Note.Inlines.Clear();
                                        _Note.Inlines.Add(SplitValue[0]);
                                        _Note.Inlines.Add(link2);
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        // Otherwise, line breaks follow the tags that contain
                                        // "br". "A<br>B<br>C" splits into "A", "br", "B", "br",
                                        // "C" and shows A, B and C on three lines. Piece 2 is
                                        // shown only when the second tag contains "br".
                                        if (SplitValue[1].IndexOf("br") > -1)
                                        {
                                            _Note.Inlines.Clear();
                                            _Note.Inlines.Add(SplitValue[0]);
                                            _Note.Inlines.Add(new Run("\n"));
                                        }
                                        if (SplitValue[3].IndexOf("br") > -1)
                                        {
                                            _Note.Inlines.Add(SplitValue[2]);
                                            _Note.Inlines.Add(new Run("\n"));
                                        }
                                        _Note.Inlines.Add(SplitValue[4]);
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                }
                                else if (SplitValue.Count() == 7)
                                {

                                    // Three tags with an https address in piece 2 give the lead-in
                                    // text, the link, a line break if the third tag is exactly
                                    // "br", and then the trimmed text from piece 6.
                                    if (SplitValue[2].IndexOf("https") > -1)
                                    {
                                        string link2value = SplitValue[2].TrimStart();
                                        //URL Link 생성
                                        Hyperlink link2 = new Hyperlink(new Run(link2value))
                                        {
                                            NavigateUri = new Uri(link2value)
                                        };
                                        link2.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Note.Inlines.Clear();
                                        _Note.Inlines.Add(SplitValue[0]);
                                        _Note.Inlines.Add(link2);
                                        if (SplitValue[5] == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }
                                        _Note.Inlines.Add(SplitValue[6].TrimStart());
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        // Without a link, every piece is added in order. Exact
                                        // "br" tags become line breaks, and all other pieces,
                                        // including other tag names, are added as text. The inline
                                        // collection is not cleared first.
                                        for (int i = 0; i < SplitValue.Count(); i++)
                                        {
                                            if (SplitValue[i] == "br")
                                            {
                                                _Note.Inlines.Add(new Run("\n"));
                                            }
                                            else
                                            {
                                                _Note.Inlines.Add(SplitValue[i]);
                                            }

                                        }
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                }
                                else if (SplitValue.Count() == 9)
                                {

                                    // With four tags the link is taken from piece 4. The output is
                                    // the lead-in text, a break if the first tag is exactly "br",
                                    // the trimmed text from piece 2, then the link.
                                    if (SplitValue[4].IndexOf("https") > -1)
                                    {
                                        string link2value = SplitValue[4].TrimStart();
                                        //URL Link 생성
                                        Hyperlink link2 = new Hyperlink(new Run(link2value))
                                        {
                                            NavigateUri = new Uri(link2value)
                                        };
                                        link2.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Note.Inlines.Clear();
                                        _Note.Inlines.Add(SplitValue[0]);

                                        if (SplitValue[1] == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }

                                        _Note.Inlines.Add(SplitValue[2].TrimStart());
                                        _Note.Inlines.Add(link2);
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        for (int i = 0; i < SplitValue.Count(); i++)
                                        {
                                            if (SplitValue[i] == "br")
                                            {
                                                _Note.Inlines.Add(new Run("\n"));
                                            }
                                            else
                                            {
                                                _Note.Inlines.Add(SplitValue[i]);
                                            }
                                        }
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                }
                                else if (SplitValue.Count() == 11)
                                {

                                    // Five tags can hold two links. Piece 2 is the first address,
                                    // followed by a break when piece 5 is "br". Piece 8 is the
                                    // second address, preceded by the trimmed text in piece 6. The
                                    // two checks are separate, so either link can appear without
                                    // the other.
                                    if (SplitValue[2].IndexOf("https") > -1)
                                    {
                                        string link2value = SplitValue[2].TrimStart();
                                        //URL Link 생성
                                        Hyperlink link2 = new Hyperlink(new Run(link2value))
                                        {
                                            NavigateUri = new Uri(link2value)
                                        };
                                        link2.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Note.Inlines.Clear();
                                        _Note.Inlines.Add(SplitValue[0]);
                                        _Note.Inlines.Add(link2);
                                        stack_note.Visibility = Visibility.Visible;

                                        if (SplitValue[5] == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }
                                    }

                                    if (SplitValue[8].IndexOf("https") > -1)
                                    {
                                        string link3value = SplitValue[8].TrimStart();
                                        //URL Link 생성

                                        Hyperlink link3 = new Hyperlink(new Run(link3value))
                                        {
                                            NavigateUri = new Uri(link3value)
                                        };

                                        link3.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Note.Inlines.Add(SplitValue[6].TrimStart());
                                        _Note.Inlines.Add(link3);
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                }
                                else if (SplitValue.Count() == 13)
                                {
                                    //세네갈 note부분 3개 하이퍼링크가 사용되어 분기처리 추가
                                    if (SplitValue[3].IndexOf("https") > -1)
                                    {
                                        // Here piece 3 holds the contents of a tag with attributes
                                        // rather than a bare address. Split on '"' and space it
                                        // must give at least twelve parts: part 10 is used as the
                                        // URL, and piece 4, the text after that tag, as the label.
                                        string stringValue3 = SplitValue[3].TrimStart();
                                        string[] SplitValue2 = stringValue3.Split('"', ' ');

                                        if (SplitValue2.Count() >= 12)
                                        {
                                            //URL Link 생성
                                            Hyperlink link2 = new Hyperlink(new Run(SplitValue[4].TrimStart()))
                                            {
                                                NavigateUri = new Uri(SplitValue2[10])
                                            };
                                            link2.RequestNavigate += Hyperlink_RequestNavigate;

                                            _Note.Inlines.Clear();
                                            _Note.Inlines.Add(SplitValue[0]);
                                            if (SplitValue[1] == "br")
                                            {
                                                _Note.Inlines.Add(new Run("\n"));
                                            }
                                            _Note.Inlines.Add(link2);
                                            stack_note.Visibility = Visibility.Visible;

                                            // Piece 9 is parsed the same way for a second anchor.
                                            // It is labelled with piece 10 and placed on a new
                                            // line when piece 7 is exactly "br".
                                            if (SplitValue[9].IndexOf("https") > -1)
                                            {
                                                string stringValue4 = SplitValue[9].TrimStart();
                                                string[] SplitValue3 = stringValue4.Split('"', ' ');

                                                if (SplitValue3.Count() >= 12)
                                                {
                                                    //URL Link 생성
                                                    Hyperlink link4 = new Hyperlink(new Run(SplitValue[10].TrimStart()))
                                                    {
                                                        NavigateUri = new Uri(SplitValue3[10])
                                                    };
                                                    link4.RequestNavigate += Hyperlink_RequestNavigate;

                                                    if (SplitValue[7] == "br")
                                                    {
                                                        _Note.Inlines.Add(new Run("\n"));
                                                    }
                                                    _Note.Inlines.Add(link4);
                                                    stack_note.Visibility = Visibility.Visible;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // When piece 3 splits into fewer than twelve parts, it
                                            // is used as a bare address for both the label and the
                                            // URL.
                                            string link2value = SplitValue[3].TrimStart();
                                            //URL Link 생성
                                            Hyperlink link2 = new Hyperlink(new Run(link2value))
                                            {
                                                NavigateUri = new Uri(link2value)
                                            };
                                            link2.RequestNavigate += Hyperlink_RequestNavigate;

                                            _Note.Inlines.Clear();
                                            _Note.Inlines.Add(SplitValue[0]);
                                            _Note.Inlines.Add(link2);
                                            stack_note.Visibility = Visibility.Visible;

                                            if (SplitValue[7] == "br")
                                            {
                                                _Note.Inlines.Add(new Run("\n"));
                                            }
                                        }
                                    }

                                    // This check runs after the block above whenever piece 9
                                    // contains "https". It adds piece 6 as text, piece 9 as a bare
                                    // link, a break if piece 11 is "br", and then piece 10
                                    // trimmed.
                                    if (SplitValue[9].IndexOf("https") > -1)
                                    {
                                        string link2value = SplitValue[9].TrimStart();
                                        //URL Link 생성
                                        Hyperlink link2 = new Hyperlink(new Run(link2value))
                                        {
                                            NavigateUri = new Uri(link2value)
                                        };
                                        link2.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Note.Inlines.Add(SplitValue[6].TrimStart());
                                        _Note.Inlines.Add(link2);

                                        if (SplitValue[11] == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }
                                        _Note.Inlines.Add(SplitValue[10].TrimStart());
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                }
                                else if (SplitValue.Count() == 15)//tel과 비슷하게 치고 어딘가를 하이퍼링크로 적용 처리
                                {
                                    // Seven tags: the first link is piece 2, followed by a break
                                    // if piece 5 is "br" and then the trimmed piece 6, as in the
                                    // smaller layouts.
                                    if (SplitValue[2].IndexOf("https") > -1)
                                    {
                                        string link2value = SplitValue[2].TrimStart();
                                        //URL Link 생성
                                        Hyperlink link2 = new Hyperlink(new Run(link2value))
                                        {
                                            NavigateUri = new Uri(link2value)
                                        };
                                        link2.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Note.Inlines.Clear();
                                        _Note.Inlines.Add(SplitValue[0]);
                                        _Note.Inlines.Add(link2);

                                        if (SplitValue[5] == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }
                                        _Note.Inlines.Add(SplitValue[6].TrimStart());
                                        stack_note.Visibility = Visibility.Visible;
                                    }


                                    //카자흐스탄 이메일 정보 있는 경우 하이퍼링크 추가
                                    if (SplitValue[10].IndexOf("@") > -1)
                                    {
                                        // Piece 10, the text between the fifth and sixth tags,
                                        // becomes a mailto link when it contains '@'. The raw text
                                        // is used both as the label and as the address after
                                        // "mailto:".
                                        string link3value = "mailto:" + SplitValue[10];
                                        //URL Link 생성

                                        Hyperlink link3 = new Hyperlink(new Run(SplitValue[10]))
                                        {
                                            NavigateUri = new Uri(link3value)
                                        };

                                        link3.RequestNavigate += Hyperlink_RequestNavigate;

                                        _Note.Inlines.Add(link3);
                                        stack_note.Visibility = Visibility.Visible;
                                    }
                                }
                                else if (SplitValue.Count() == 17)
                                {
                                    // Eight tags: every piece is added in order, with exact "br"
                                    // tags as breaks and all other pieces added with leading
                                    // spaces trimmed.
                                    foreach (string item in SplitValue)
                                    {
                                        if (item == "br")
                                        {
                                            _Note.Inlines.Add(new Run("\n"));
                                        }
                                        else
                                        {
                                            _Note.Inlines.Add(item.TrimStart());
                                        }

                                    }
                                    stack_note.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Adds to any text _Note already holds instead of replacing it.
                        _Note.Text += _hotline.note;
                        stack_note.Visibility = Visibility.Visible;
                    }
                    #endregion


                }
                catch
                { }
            }

            //product_line_id 정보가 있으면 입력
            if (!string.IsNullOrEmpty(_hotline.Product_line_id) && !string.IsNullOrWhiteSpace(_hotline.Product_line_id))
            {
                try
                {
                    // A product line id of "0" counts as absent and keeps the panel hidden.
                    if (_hotline.Product_line_id != "" && _hotline.Product_line_id != "0")
                    {
                        _ProductLine.Text = _hotline.Product_line_id;
                        stack_productLine.Visibility = Visibility.Visible;
                    }
                }
                catch
                { }
            }
        }
        #region 하이퍼 링크 사용시 파라미터로 웹페이지 전달하여 웹 표시
        /// <summary>
        /// Handles clicks on every hyperlink built in the constructor. The Uri is rebuilt from its
        /// string form, and its absolute form is passed to Process.Start. Any failure is swallowed,
        /// so a bad address does nothing.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Each Uri created in this control comes from the one-argument Uri constructor,
                // which rejects relative strings, so AbsoluteUri is available here.
                Uri uri = new Uri(e.Uri.ToString());
                Process.Start(new ProcessStartInfo(uri.AbsoluteUri));
            }
            catch
            {
            }
        }
        #endregion


        /// <summary>
        /// Runs on each arrange pass and records this card's arranged height in the shared
        /// DataCenter list. Once the list holds as many entries as the measure passes counted,
        /// heights are evened out in pairs and written back to the cards in the grid.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Every arrange call adds an entry, so repeated arrange passes of the same card add
            // more than one.
            DataCenter.PreStack_Hotline_ListHeight.Add(arrangeBounds.Height);

            if (DataCenter.Hotline_List_Count == DataCenter.PreStack_Hotline_ListHeight.Count)
            {

                // Entries are compared in pairs (0,1), (2,3) and so on, and both entries in a pair
                // are set to the larger value. Heights 120, 90, 60, 80 become 120, 120, 80, 80.
                // With an odd count, the last entry has no partner and keeps its own height.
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


                // With only one recorded height there is nothing to pair, so no card's height is
                // changed.
                if (DataCenter.PreStack_Hotline_ListHeight.Count > 1)
                {
                    int index = 0;
                    // Heights are assigned by position: the grid's StackPanels are walked in
                    // order, and their cards in order, so entry k goes to the k-th card found.
                    // Every child of Grid_Hotline must be a StackPanel and each of its children a
                    // UC_Hotline_Component, or the foreach casts throw.
                    foreach (StackPanel pp in DataCenter._Hotline.Grid_Hotline.Children)
                    {
                        foreach (UC_Hotline_Component item in pp.Children)
                        {
                            item.Height = DataCenter.PreStack_Hotline_ListHeight[index++];
                        }
                    }

                }
            }
            // The base arrange still runs with the original bounds. Setting Height invalidates
            // layout, so the new heights take effect in a later layout pass.
            return base.ArrangeOverride(arrangeBounds);


        }

        /// <summary>
        /// Each measure pass raises the shared card count, which ArrangeOverride compares with the
        /// number of recorded heights. The count and the list must start from matching values for
        /// that equality check to be reached.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            DataCenter.Hotline_List_Count++;
            return base.MeasureOverride(constraint);
        }
    }
}
