/*
 * Shows one service location record in WPF: the constructor copies the record's fields into text
 * blocks, shows or collapses each row's panel depending on which fields have text, and strips
 * simple HTML markup from the telephone, working hours and note strings. The layout overrides work
 * together through static DataCenter state. MeasureOverride counts controls as they are measured,
 * and ArrangeOverride collects the height each one is arranged at. Once the number of collected
 * heights matches that count, each adjacent pair of heights is raised to the larger of the two and
 * applied to the controls in grid_Store, and then the shared list and counter are cleared.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System;
using System.Linq;

namespace UC_Dynamic
{
	/// <summary>
	/// UC_ServiceLocation_Component.xaml 的互動邏輯
	/// </summary>
	public partial class UC_ServiceLocation_Component : UserControl
    {
        public UC_ServiceLocation_Component(cs_Struct.ServiceLocation_Store _store)
        {
            this.InitializeComponent();

            // A record with no title, City or WTBAddress (each null or empty) is shown as a note
            // only. A title of only spaces counts as present here, so such a record takes the else
            // branch.
            if (string.IsNullOrEmpty(_store.title) && string.IsNullOrEmpty(_store.City) && string.IsNullOrEmpty(_store.WTBAddress))
            {
                stack_title.Visibility = Visibility.Collapsed;
                stack_address.Visibility = Visibility.Collapsed;
                stack_city.Visibility = Visibility.Collapsed;
                stack_tel.Visibility = Visibility.Collapsed;
                stack_hour.Visibility = Visibility.Collapsed;

                stack_note.Visibility = Visibility.Visible;
                _Note.Text = _store.Note;
            }
            else
            { 
                // These are raw assignments, and the blocks below overwrite the telephone and
                // hours text with a stripped version when it has content.
                _Title.Text = _store.title;
                _City.Text = _store.City;
                _Address.Text = _store.WTBAddress;            
                _Tel.Text = _store.support_service_TEL;
                _WorkingHours.Text = _store.support_service_WorkingHours;

                if (!string.IsNullOrWhiteSpace(_store.WTBEMail))
                {
                    _email.Text = _store.WTBEMail;
                    stack_email.Visibility = Visibility.Visible;
                }
                else
                {
                    stack_email.Visibility = Visibility.Collapsed;
                }
                // A note of only whitespace still makes this panel visible with its raw text,
                // because the stripping block below skips whitespace-only notes.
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

            // 有內容才顯示
            if (!string.IsNullOrEmpty(_store.title) && !string.IsNullOrWhiteSpace(_store.title))
            {
                // The blocks from here on run after either branch and only ever make panels
                // visible. So in the note-only case the telephone and hours rows reappear if those
                // fields have text.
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
                try
                {
                    string _Original = _store.support_service_TEL;
                    string _NewStr = string.Empty;

                    // Only strings with a '<' are rewritten, and anything else is shown unchanged.
                    if (_Original.IndexOf("<") != -1)
                    {
                        string[] _SP = _Original.Split('<', '>');
                        if (_SP.Count()>0)
                        {
                            foreach (var item in _SP)
                            {
                                // A piece is dropped if it contains "href", "/a" or "span"
                                // anywhere, and this includes plain text such as "24/all". Only an
                                // exact "br" is replaced, so "br/" and other tags such as "p" stay
                                // as literal text.
                                if (item.IndexOf("href") == -1 && item.IndexOf("/a") == -1 && item.IndexOf("span") == -1)
                                {
                                    if (item == "br")
                                    {
                                        _NewStr += " ";
                                    }
                                    else
                                    {
                                        _NewStr += item;
                                    }
                                }
                                else if (item.IndexOf("href") >= 0)
                                {
                                    // Splitting on backslash and quote isolates the URL whether
                                    // the quotes are escaped or not. Each piece containing "http"
                                    // is added with a space on each side.
                                    string[] _Inner = item.Split('\\', '"');
                                    foreach (var inneritem in _Inner)
                                    {
                                        if (inneritem.IndexOf("http")>=0)
                                        {
                                            _NewStr = _NewStr + " " + inneritem + " ";
                                        }
                                    }
                                }
                            }
                        }
                        _Tel.Text = _NewStr;
                    }
                    else
                    {
                        _Tel.Text = _store.support_service_TEL;
                    }

                    // An exception skips this line, and the empty catch leaves the text and
                    // visibility as they were set earlier.
                    stack_tel.Visibility = Visibility.Visible;
                }
                catch
                {

                }

            }
            // This is the same stripping as for the telephone, and here too "br" becomes a space.
            if (!string.IsNullOrEmpty(_store.support_service_WorkingHours) && !string.IsNullOrWhiteSpace(_store.support_service_WorkingHours))
            {
                try
                {
                    string _Original = _store.support_service_WorkingHours;
                    string _NewStr = string.Empty;

                    if (_Original.IndexOf("<") != -1)
                    {
                        string[] _SP = _Original.Split('<', '>');
                        if (_SP.Count() > 0)
                        {
                            foreach (var item in _SP)
                            {
                                if (item.IndexOf("href") == -1 && item.IndexOf("/a") == -1 && item.IndexOf("span") == -1)
                                {
                                    if (item == "br")
                                    {
                                        _NewStr += " ";
                                    }
                                    else
                                    {
                                        _NewStr += item;
                                    }
                                }
                                else if (item.IndexOf("href") >= 0)
                                {
                                    string[] _Inner = item.Split('\\', '"');
                                    foreach (var inneritem in _Inner)
                                    {
                                        if (inneritem.IndexOf("http") >= 0)
                                        {
                                            _NewStr = _NewStr + " " + inneritem + " ";
                                        }
                                    }
                                }
                            }
                        }
                        _WorkingHours.Text = _NewStr;
                    }
                    else
                    {
                        _WorkingHours.Text = _store.support_service_WorkingHours;
                    }

                    stack_hour.Visibility = Visibility.Visible;
                }
                catch
                {

                }
            }
            if (!string.IsNullOrEmpty(_store.Note) && !string.IsNullOrWhiteSpace(_store.Note))
            {
                try
                {
                    string _Original = _store.Note;
                    string _NewStr = string.Empty;

                    if (_Original.IndexOf("<") != -1)
                    {
                        string[] _SP = _Original.Split('<', '>');
                        if (_SP.Count() > 0)
                        {
                            foreach (var item in _SP)
                            {
                                if (item.IndexOf("href") == -1 && item.IndexOf("/a") == -1 && item.IndexOf("span") == -1)
                                {
                                    if (item == "br")
                                    {
                                        // Unlike the telephone and hours text, the note turns "br"
                                        // into a newline, so its line breaks are kept.
                                        _NewStr += $"\n";
                                    }
                                    else
                                    {
                                        _NewStr += item;
                                    }
                                }
                                else if (item.IndexOf("href") >= 0)
                                {
                                    string[] _Inner = item.Split('\\', '"');
                                    foreach (var inneritem in _Inner)
                                    {
                                        if (inneritem.IndexOf("http") >= 0)
                                        {
                                            _NewStr = _NewStr + " " + inneritem + " ";
                                        }
                                    }
                                }
                            }
                        }
                        _Note.Text = _NewStr;
                    }
                    else
                    {
                        _Note.Text = _store.Note;
                    }

                    stack_note.Visibility = Visibility.Visible;
                }
                catch
                {

                }
            }

            // Country is filled in every case and has no panel toggle.
            _Country.Text = _store.Country;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Each instance adds the height it is arranged at to the shared list, so the list
            // follows arrange order.
            DataCenter.PreStack_ServiceLocation_ListHeight.Add(arrangeBounds.Height);
            // Equalizing waits until as many heights have arrived as MeasureOverride counted
            // controls.
            if (DataCenter.ServiceLocation_List_Count == DataCenter.PreStack_ServiceLocation_ListHeight.Count)
            {
                // Heights are paired as (0,1), (2,3) and so on, and both entries of a pair take
                // the larger value, while an unpaired last entry keeps its own. For example, [120,
                // 90, 80, 150, 60] becomes [120, 120, 150, 150, 60].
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
                // 同高
                if (DataCenter.PreStack_ServiceLocation_ListHeight.Count > 1)
                {
                    // With only one height nothing is reassigned. Otherwise each child of
                    // grid_Store must be a StackPanel holding only these controls, or the cast
                    // throws.
                    var _Index = 0;
                    foreach (StackPanel _g in DataCenter._ServiceLocation.grid_Store.Children)
                    {
                        foreach (var _ch in _g.Children)
                        {
                            var item = (UC_ServiceLocation_Component)_ch;
                            // Heights are handed out in traversal order, which must match the
                            // order in which the controls were arranged. Each list entry is used
                            // once, so more controls than entries runs past the end of the list.
                            item.Height = DataCenter.PreStack_ServiceLocation_ListHeight[_Index++];
                        }
                    }
                }
                // The next layout round collects and counts its heights afresh.
                DataCenter.PreStack_ServiceLocation_ListHeight.Clear();
                DataCenter.ServiceLocation_List_Count = 0;
            }
            return base.ArrangeOverride(arrangeBounds);
        }
        protected override Size MeasureOverride(Size constraint)
        {          
            // The count of measured instances is the number of heights ArrangeOverride waits for
            // before it equalizes them.
            DataCenter.ServiceLocation_List_Count++;         
            return base.MeasureOverride(constraint);
        }
    }
}
