/*
 * Holds the display values for one analysis view and announces each change through
 * INotifyPropertyChanged so that bound UI elements refresh. All state is private fields behind
 * public properties: text, two Visibility flags, twelve Style references, integer values plus one
 * double, two image strings, one StackPanel and one string array. Values arrive only from outside
 * callers assigning the properties, and no member computes or derives anything. Each setter except
 * the one for Labels stores the value and raises PropertyChanged only when it differs from the
 * stored value, and every setter routes through one private NotifyPropertyChanged helper. No call
 * order is required.
 */
using LiveCharts;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;

namespace UC_Analysis
{
    /// <summary>
    /// Consumers such as WPF bindings subscribe to PropertyChanged and, on each event, read back
    /// the property whose name it carries; the event carries no old or new value. There is no
    /// constructor, so each string, Style, the StackPanel and the Labels array start as null. Each
    /// int starts at 0 and Width_10 at 0.0. Both Visibility properties start as Visible, because
    /// Visible is the zero value of that enum.
    /// </summary>
    public class SystemAnalysis_Type1 : INotifyPropertyChanged
    {

        /// <summary>
        /// Title texts start as null, so a binding that reads them before the first assignment
        /// receives null, and assigning null at that point raises nothing because null equals null.
        /// </summary>
        private string _Main_Title;
        private string _Sub_Title;
        private string _Sub_Title_2;
        /// <summary>
        /// Backs Sub_Title_2_Visible and starts as Visible. Assigning Visibility.Visible as the
        /// first value therefore raises no event, while Hidden or Collapsed raises one.
        /// </summary>
        private Visibility _Sub_Title_2_Visible;

        /// <summary>
        /// Content_1_1 is the only content slot with a matching Visibility property in this class;
        /// no other Content field has one.
        /// </summary>
        private Visibility _Content_1_1_Visible;
        /// <summary>
        /// The Content and Title fields are independent slots. The class checks no length, format
        /// or relation among them, so any string, including empty or null, is stored as given.
        /// </summary>
        private string _Content_1_1;
        private string _Content_1_2;
        private string _Content_1_3;
        private string _Content_1_4;
        private string _Content_2_1;
        private string _Content_2_2;
        private string _Content_2_3;
        private string _Content_2_4;
        private string _Title_1;
        private string _Content_1_5;
        private string _Content_1_6;
        private string _Title_2;
        private string _Title_3;
        private string _Content_3_1;
        private string _Content_3_2;
        private string _Content_3_3;
        private string _Content_3_4;
        private string _Content_3_5;
        private string _Content_3_6;
        private string _Title_4;
        private string _Content_4_1;
        private string _Content_4_2;
        private string _Content_4_3;
        private string _Title_5;
        private string _Content_5_1;
        private string _Content_5_2;
        private string _Content_5_3;
        private string _Title_6;
        private string _Content_6_1;
        private string _Content_6_2;
        private string _Content_6_3;

        /// <summary>
        /// These three fields are declared apart from the rest of their series but are handled
        /// exactly like the others, with one field and one notifying property each.
        /// </summary>
        private string _Content_1_0;
        private string _Content_2_0;
        private string _Content_2_5;

        /// <summary>
        /// Fields with a third number part follow the same pattern. Nothing in the class ties
        /// Content_1_1_2 or Content_1_1_3 to Content_1_1, so assigning one never raises an event
        /// for the others.
        /// </summary>
        private string _Content_1_1_2;
        private string _Content_1_1_3;
        private string _Content_1_2_2;
        private string _Content_1_2_3;
        private string _Content_1_3_2;
        private string _Content_1_3_3;
        private string _Content_2_1_2;
        private string _Content_2_2_2;
        private string _Content_2_3_2;
        private string _Content_2_1_3;
        private string _Content_2_2_3;
        private string _Content_2_3_3;

        /// <summary>
        /// Series 3 has one suffixed entry per middle number here, ending in _2. Series 5 runs from
        /// _2 to _5 and series 6 from _2 to _4. These suffixes are only names, and nothing parses
        /// them.
        /// </summary>
        private string _Content_3_1_2;
        private string _Content_3_2_2;
        private string _Content_3_3_2;
        private string _Content_5_1_2;
        private string _Content_5_1_3;
        private string _Content_5_1_4;
        private string _Content_5_1_5;
        private string _Content_5_2_2;
        private string _Content_5_2_3;
        private string _Content_5_2_4;
        private string _Content_5_2_5;
        private string _Content_5_3_2;
        private string _Content_5_3_3;
        private string _Content_5_3_4;
        private string _Content_5_3_5;
        private string _Content_6_1_2;
        private string _Content_6_1_3;
        private string _Content_6_1_4;
        private string _Content_6_2_2;
        private string _Content_6_2_3;
        private string _Content_6_2_4;
        private string _Content_6_3_2;
        private string _Content_6_3_3;
        private string _Content_6_3_4;


        /// <summary>
        /// Twelve Style fields, numbered 0 to 11. Style is a reference type without an equality
        /// operator overload, so the setters' inequality test compares references, and a new Style
        /// with identical setters still counts as a change.
        /// </summary>
        private Style  _Style_Content_1;
        private Style  _Style_Content_2;
        private Style  _Style_Content_3;
        private Style  _Style_Content_4;
        private Style  _Style_Content_5;
        private Style  _Style_Content_6;
        private Style  _Style_Content_7;
        private Style  _Style_Content_8;
        private Style  _Style_Content_9;
        private Style  _Style_Content_0;
        private Style _Style_Content_10;
        private Style _Style_Content_11;

        /// <summary>
        /// Integer fields start at 0. The class keeps no relation between the used and available
        /// values, or among the read, write and idle values; each is set and announced on its own.
        /// </summary>
        private int _Width_RamSize_Used;
        private int _Width_RamSize_Available;

        private int _Width_Disk1_Read;
        private int _Width_Disk1_Write;
        private int _Width_Disk1_Idle;
        private int _Width_Disk2_Read;
        private int _Width_Disk2_Write;
        private int _Width_Disk2_Idle;

        /// <summary>
        /// Width_1 to Width_9 are int, while Width_10 is the only double-typed field, and that
        /// changes how its inequality test behaves.
        /// </summary>
        private int _Width_1;
        private int _Width_2;
        private int _Width_3;
        private int _Width_4;
        private int _Width_5;
        private int _Width_6;
        private int _Width_7;
        private int _Width_8;
        private int _Width_9;
        private double _Width_10;

        /// <summary>
        /// Two independent integers; nothing here makes them exclusive or derives one from the
        /// other.
        /// </summary>
        private int _rt_Power_AC;
        private int _rt_Power_DC;

        /// <summary>
        /// Nine integer fields numbered 1 to 9 with identical handling. There is no collection
        /// behind them, so adding a tenth needs a new field, a new property and a matching name
        /// string.
        /// </summary>
        private int _Width_CPU_U_1;
        private int _Width_CPU_U_2;
        private int _Width_CPU_U_3;
        private int _Width_CPU_U_4;
        private int _Width_CPU_U_5;
        private int _Width_CPU_U_6;
        private int _Width_CPU_U_7;
        private int _Width_CPU_U_8;
        private int _Width_CPU_U_9;

        /// <summary>
        /// Image_1 and Image_2 are kept as plain strings. The class does not load, resolve or check
        /// them, so a wrong value shows up only where the string is consumed.
        /// </summary>
        private string _Image_1;
        private string _Image_2;

        /// <summary>
        /// Holds a reference to a live StackPanel rather than data. The getter hands out that same
        /// object, so changes to its children are visible to every holder without any
        /// PropertyChanged event.
        /// </summary>
        private StackPanel _SP_core;
        /// <summary>
        /// Each notifying property has the same shape: the getter returns the backing field
        /// unchanged, and the setter guards, assigns, then notifies. Anyone adding a property must
        /// copy all three steps, because dropping the notify leaves bound elements showing the old
        /// value.
        /// </summary>
        public string Content_2_5
        {
            get
            {
                return _Content_2_5;
            }

            set
            {
                // String inequality compares contents ordinally, not references. Assigning a
                // different string instance with the same characters raises nothing, whereas
                // "Ready" and "ready" differ and raise one event.
                if (_Content_2_5 != value)
                {
                    // The field is written before notifying so that a handler reading Content_2_5
                    // during the event already sees the new value; in the reverse order the
                    // handler would read the stale text.
                    _Content_2_5 = value;
                    // The string must match the property name exactly, including case and
                    // underscores. A binding to Content_2_5 reacts only to the event name
                    // Content_2_5, so a typo leaves the value stored but never displayed.
                    NotifyPropertyChanged("Content_2_5");
                }
            }
        }

        /// <summary>
        /// Null and empty are different here. From the starting null, assigning "" raises an event,
        /// and a second "" raises nothing.
        /// </summary>
        public string Content_1_0
        {
            get
            {
                return _Content_1_0;
            }

            set
            {
                if (_Content_1_0 != value)
                {
                    _Content_1_0 = value;
                    NotifyPropertyChanged("Content_1_0");
                }
            }
        }

        /// <summary>
        /// Assigning A, then B, then A again raises three events, because each assignment is
        /// compared only with the value stored just before it, not with any earlier one.
        /// </summary>
        public string Content_2_0
        {
            get
            {
                return _Content_2_0;
            }

            set
            {
                if (_Content_2_0 != value)
                {
                    _Content_2_0 = value;
                    NotifyPropertyChanged("Content_2_0");
                }
            }
        }

        /// <summary>
        /// Getters do nothing beyond returning the field, so reading a property any number of times
        /// has no side effects and raises no events.
        /// </summary>
        public string Content_1_1_2
        {
            get
            {
                return _Content_1_1_2;
            }

            set
            {
                if (_Content_1_1_2 != value)
                {
                    _Content_1_1_2 = value;
                    // If a handler throws, the exception reaches the code that assigned
                    // Content_1_1_2. The field already holds the new value, and subscribers later
                    // in the invocation list are not called.
                    NotifyPropertyChanged("Content_1_1_2");
                }
            }
        }

        /// <summary>
        /// Whitespace counts: " 12" and "12" differ, so whether a caller trims or pads a value
        /// before assigning it decides whether an event is raised.
        /// </summary>
        public string Content_1_1_3
        {
            get
            {
                return _Content_1_1_3;
            }

            set
            {
                if (_Content_1_1_3 != value)
                {
                    _Content_1_1_3 = value;
                    NotifyPropertyChanged("Content_1_1_3");
                }
            }
        }

        /// <summary>
        /// A handler that assigns Content_1_2_2 the value it already holds returns at the guard
        /// without raising again, so echoing a value back cannot loop. Assigning a different value
        /// raises a nested event before the outer call finishes.
        /// </summary>
        public string Content_1_2_2
        {
            get
            {
                return _Content_1_2_2;
            }

            set
            {
                if (_Content_1_2_2 != value)
                {
                    _Content_1_2_2 = value;
                    NotifyPropertyChanged("Content_1_2_2");
                }
            }
        }

        /// <summary>
        /// Because the comparison is ordinal, a letter written as one precomposed character and the
        /// same letter built from a base character plus a combining mark are unequal. They raise an
        /// event even though they render the same.
        /// </summary>
        public string Content_1_2_3
        {
            get
            {
                return _Content_1_2_3;
            }

            set
            {
                if (_Content_1_2_3 != value)
                {
                    _Content_1_2_3 = value;
                    NotifyPropertyChanged("Content_1_2_3");
                }
            }
        }

        /// <summary>
        /// Each setter announces only its own name, so anything computed elsewhere from several of
        /// these properties must react to each relevant name.
        /// </summary>
        public string Content_1_3_2
        {
            get
            {
                return _Content_1_3_2;
            }

            set
            {
                if (_Content_1_3_2 != value)
                {
                    _Content_1_3_2 = value;
                    NotifyPropertyChanged("Content_1_3_2");
                }
            }
        }

        /// <summary>
        /// Setting the property to null clears it and raises one event if text was stored. The
        /// getter never substitutes an empty string for null.
        /// </summary>
        public string Content_1_3_3
        {
            get
            {
                return _Content_1_3_3;
            }

            set
            {
                if (_Content_1_3_3 != value)
                {
                    _Content_1_3_3 = value;
                    NotifyPropertyChanged("Content_1_3_3");
                }
            }
        }



        /// <summary>
        /// Repeating an unchanged value, as when the same text is assigned on every update, raises
        /// no event, so bound targets are not updated for non-changes.
        /// </summary>
        public string Content_2_1_2
        {
            get
            {
                return _Content_2_1_2;
            }

            set
            {
                if (_Content_2_1_2 != value)
                {
                    _Content_2_1_2 = value;
                    NotifyPropertyChanged("Content_2_1_2");
                }
            }
        }

        /// <summary>
        /// Content_2_2_2 and Content_2_3_2 below repeat this pattern with their own backing fields.
        /// When lines are copied, each name string must stay paired with its own field, because the
        /// compiler cannot catch a property that notifies under a neighbour's name.
        /// </summary>
        public string Content_2_2_2
        {
            get
            {
                return _Content_2_2_2;
            }

            set
            {
                if (_Content_2_2_2 != value)
                {
                    _Content_2_2_2 = value;
                    NotifyPropertyChanged("Content_2_2_2");
                }
            }
        }

        public string Content_2_3_2
        {
            get
            {
                return _Content_2_3_2;
            }

            set
            {
                if (_Content_2_3_2 != value)
                {
                    _Content_2_3_2 = value;
                    NotifyPropertyChanged("Content_2_3_2");
                }
            }
        }

        /// <summary>
        /// Content_2_1_3 through Content_2_3_3 form the third-suffix set for series 2. Nothing
        /// requires them to be assigned together or in order, and a caller that sets only some
        /// leaves the rest at their previous values, null at first.
        /// </summary>
        public string Content_2_1_3
        {
            get
            {
                return _Content_2_1_3;
            }

            set
            {
                if (_Content_2_1_3 != value)
                {
                    _Content_2_1_3 = value;
                    NotifyPropertyChanged("Content_2_1_3");
                }
            }
        }

        public string Content_2_2_3
        {
            get
            {
                return _Content_2_2_3;
            }

            set
            {
                if (_Content_2_2_3 != value)
                {
                    _Content_2_2_3 = value;
                    NotifyPropertyChanged("Content_2_2_3");
                }
            }
        }

        public string Content_2_3_3
        {
            get
            {
                return _Content_2_3_3;
            }

            set
            {
                if (_Content_2_3_3 != value)
                {
                    _Content_2_3_3 = value;
                    NotifyPropertyChanged("Content_2_3_3");
                }
            }
        }

        /// <summary>
        /// Values are never formatted here. Any number must already be text before assignment, so
        /// units, decimals and culture-specific separators are decided outside this class.
        /// </summary>
        public string Content_3_1_2
        {
            get
            {
                return _Content_3_1_2;
            }

            set
            {
                if (_Content_3_1_2 != value)
                {
                    _Content_3_1_2 = value;
                    NotifyPropertyChanged("Content_3_1_2");
                }
            }
        }

        public string Content_3_2_2
        {
            get
            {
                return _Content_3_2_2;
            }

            set
            {
                if (_Content_3_2_2 != value)
                {
                    _Content_3_2_2 = value;
                    NotifyPropertyChanged("Content_3_2_2");
                }
            }
        }

        public string Content_3_3_2
        {
            get
            {
                return _Content_3_3_2;
            }

            set
            {
                if (_Content_3_3_2 != value)
                {
                    _Content_3_3_2 = value;
                    NotifyPropertyChanged("Content_3_3_2");
                }
            }
        }



        /// <summary>
        /// Series 5 entries run from _2 to _5 for each middle number 1 to 3. Each of the twelve is
        /// a separate property, so clearing the set for one middle number means assigning each of
        /// its four.
        /// </summary>
        public string Content_5_1_2
        {
            get
            {
                return _Content_5_1_2;
            }

            set
            {
                if (_Content_5_1_2 != value)
                {
                    _Content_5_1_2 = value;
                    NotifyPropertyChanged("Content_5_1_2");
                }
            }
        }

        public string Content_5_1_3
        {
            get
            {
                return _Content_5_1_3;
            }

            set
            {
                if (_Content_5_1_3 != value)
                {
                    _Content_5_1_3 = value;
                    NotifyPropertyChanged("Content_5_1_3");
                }
            }
        }

        public string Content_5_1_4
        {
            get
            {
                return _Content_5_1_4;
            }

            set
            {
                if (_Content_5_1_4 != value)
                {
                    _Content_5_1_4 = value;
                    NotifyPropertyChanged("Content_5_1_4");
                }
            }
        }

        public string Content_5_1_5
        {
            get
            {
                return _Content_5_1_5;
            }

            set
            {
                if (_Content_5_1_5 != value)
                {
                    _Content_5_1_5 = value;
                    NotifyPropertyChanged("Content_5_1_5");
                }
            }
        }


        /// <summary>
        /// The event args are created fresh for each change and hold only the name Content_5_2_2. A
        /// handler that needs the previous text must have kept it itself, because the setter
        /// overwrites the field before notifying.
        /// </summary>
        public string Content_5_2_2
        {
            get
            {
                return _Content_5_2_2;
            }

            set
            {
                if (_Content_5_2_2 != value)
                {
                    _Content_5_2_2 = value;
                    NotifyPropertyChanged("Content_5_2_2");
                }
            }
        }

        public string Content_5_2_3
        {
            get
            {
                return _Content_5_2_3;
            }

            set
            {
                if (_Content_5_2_3 != value)
                {
                    _Content_5_2_3 = value;
                    NotifyPropertyChanged("Content_5_2_3");
                }
            }
        }

        public string Content_5_2_4
        {
            get
            {
                return _Content_5_2_4;
            }

            set
            {
                if (_Content_5_2_4 != value)
                {
                    _Content_5_2_4 = value;
                    NotifyPropertyChanged("Content_5_2_4");
                }
            }
        }

        public string Content_5_2_5
        {
            get
            {
                return _Content_5_2_5;
            }

            set
            {
                if (_Content_5_2_5 != value)
                {
                    _Content_5_2_5 = value;
                    NotifyPropertyChanged("Content_5_2_5");
                }
            }
        }


        /// <summary>
        /// The setter does no thread dispatching: PropertyChanged is raised on whichever thread
        /// performs the assignment.
        /// </summary>
        public string Content_5_3_2
        {
            get
            {
                return _Content_5_3_2;
            }

            set
            {
                if (_Content_5_3_2 != value)
                {
                    _Content_5_3_2 = value;
                    NotifyPropertyChanged("Content_5_3_2");
                }
            }
        }

        public string Content_5_3_3
        {
            get
            {
                return _Content_5_3_3;
            }

            set
            {
                if (_Content_5_3_3 != value)
                {
                    _Content_5_3_3 = value;
                    NotifyPropertyChanged("Content_5_3_3");
                }
            }
        }

        public string Content_5_3_4
        {
            get
            {
                return _Content_5_3_4;
            }

            set
            {
                if (_Content_5_3_4 != value)
                {
                    _Content_5_3_4 = value;
                    NotifyPropertyChanged("Content_5_3_4");
                }
            }
        }

        public string Content_5_3_5
        {
            get
            {
                return _Content_5_3_5;
            }

            set
            {
                if (_Content_5_3_5 != value)
                {
                    _Content_5_3_5 = value;
                    NotifyPropertyChanged("Content_5_3_5");
                }
            }
        }



        /// <summary>
        /// Series 6 entries run from _2 to _4 per middle number, nine properties in all, and like
        /// the other string setters they accept any length.
        /// </summary>
        public string Content_6_1_2
        {
            get
            {
                return _Content_6_1_2;
            }

            set
            {
                if (_Content_6_1_2 != value)
                {
                    _Content_6_1_2 = value;
                    NotifyPropertyChanged("Content_6_1_2");
                }
            }
        }

        public string Content_6_1_3
        {
            get
            {
                return _Content_6_1_3;
            }

            set
            {
                if (_Content_6_1_3 != value)
                {
                    _Content_6_1_3 = value;
                    NotifyPropertyChanged("Content_6_1_3");
                }
            }
        }

        public string Content_6_1_4
        {
            get
            {
                return _Content_6_1_4;
            }

            set
            {
                if (_Content_6_1_4 != value)
                {
                    _Content_6_1_4 = value;
                    NotifyPropertyChanged("Content_6_1_4");
                }
            }
        }


        public string Content_6_2_2
        {
            get
            {
                return _Content_6_2_2;
            }

            set
            {
                if (_Content_6_2_2 != value)
                {
                    _Content_6_2_2 = value;
                    NotifyPropertyChanged("Content_6_2_2");
                }
            }
        }

        public string Content_6_2_3
        {
            get
            {
                return _Content_6_2_3;
            }

            set
            {
                if (_Content_6_2_3 != value)
                {
                    _Content_6_2_3 = value;
                    NotifyPropertyChanged("Content_6_2_3");
                }
            }
        }

        public string Content_6_2_4
        {
            get
            {
                return _Content_6_2_4;
            }

            set
            {
                if (_Content_6_2_4 != value)
                {
                    _Content_6_2_4 = value;
                    NotifyPropertyChanged("Content_6_2_4");
                }
            }
        }


        public string Content_6_3_2
        {
            get
            {
                return _Content_6_3_2;
            }

            set
            {
                if (_Content_6_3_2 != value)
                {
                    _Content_6_3_2 = value;
                    NotifyPropertyChanged("Content_6_3_2");
                }
            }
        }

        public string Content_6_3_3
        {
            get
            {
                return _Content_6_3_3;
            }

            set
            {
                if (_Content_6_3_3 != value)
                {
                    _Content_6_3_3 = value;
                    NotifyPropertyChanged("Content_6_3_3");
                }
            }
        }

        public string Content_6_3_4
        {
            get
            {
                return _Content_6_3_4;
            }

            set
            {
                if (_Content_6_3_4 != value)
                {
                    _Content_6_3_4 = value;
                    NotifyPropertyChanged("Content_6_3_4");
                }
            }
        }





        /// <summary>
        /// Because the comparison is by reference, assigning the same Style object twice raises one
        /// event, not two. Assigning null while a Style is held also raises one event, and
        /// assigning null to null raises nothing.
        /// </summary>
        public Style Style_Content_10
        {
            get
            {
                return _Style_Content_10;
            }

            set
            {
                if (_Style_Content_10 != value)
                {
                    _Style_Content_10 = value;
                    NotifyPropertyChanged("Style_Content_10");
                }
            }
        }

        /// <summary>
        /// The property hands out the stored Style object itself, not a copy, so anyone holding it
        /// shares that exact object.
        /// </summary>
        public Style Style_Content_11
        {
            get
            {
                return _Style_Content_11;
            }

            set
            {
                if (_Style_Content_11 != value)
                {
                    _Style_Content_11 = value;
                    NotifyPropertyChanged("Style_Content_11");
                }
            }
        }

        /// <summary>
        /// The twelve Style properties are independent, and switching one never resets another. A
        /// caller that changes styles for a new state must assign each one it wants changed.
        /// </summary>
        public Style Style_Content_0
        {
            get
            {
                return _Style_Content_0;
            }

            set
            {
                if (_Style_Content_0 != value)
                {
                    _Style_Content_0 = value;
                    NotifyPropertyChanged("Style_Content_0");
                }
            }
        }

        public Style Style_Content_9
        {
            get
            {
                return _Style_Content_9;
            }

            set
            {
                if (_Style_Content_9 != value)
                {
                    _Style_Content_9 = value;
                    NotifyPropertyChanged("Style_Content_9");
                }
            }
        }

        public Style Style_Content_1
        {
            get
            {
                return _Style_Content_1;
            }

            set
            {
                if (_Style_Content_1 != value)
                {
                    _Style_Content_1 = value;
                    NotifyPropertyChanged("Style_Content_1");
                }
            }
        }

        public Style Style_Content_2
        {
            get
            {
                return _Style_Content_2;
            }

            set
            {
                if (_Style_Content_2 != value)
                {
                    _Style_Content_2 = value;
                    NotifyPropertyChanged("Style_Content_2");
                }
            }
        }

        public Style Style_Content_3
        {
            get
            {
                return _Style_Content_3;
            }

            set
            {
                if (_Style_Content_3 != value)
                {
                    _Style_Content_3 = value;
                    NotifyPropertyChanged("Style_Content_3");
                }
            }
        }

        public Style Style_Content_4
        {
            get
            {
                return _Style_Content_4;
            }

            set
            {
                if (_Style_Content_4 != value)
                {
                    _Style_Content_4 = value;
                    NotifyPropertyChanged("Style_Content_4");
                }
            }
        }

        public Style Style_Content_5
        {
            get
            {
                return _Style_Content_5;
            }

            set
            {
                if (_Style_Content_5 != value)
                {
                    _Style_Content_5 = value;
                    NotifyPropertyChanged("Style_Content_5");
                }
            }
        }

        public Style Style_Content_6
        {
            get
            {
                return _Style_Content_6;
            }

            set
            {
                if (_Style_Content_6 != value)
                {
                    _Style_Content_6 = value;
                    NotifyPropertyChanged("Style_Content_6");
                }
            }
        }

        public Style Style_Content_7
        {
            get
            {
                return _Style_Content_7;
            }

            set
            {
                if (_Style_Content_7 != value)
                {
                    _Style_Content_7 = value;
                    NotifyPropertyChanged("Style_Content_7");
                }
            }
        }

        public Style Style_Content_8
        {
            get
            {
                return _Style_Content_8;
            }

            set
            {
                if (_Style_Content_8 != value)
                {
                    _Style_Content_8 = value;
                    NotifyPropertyChanged("Style_Content_8");
                }
            }
        }

        /// <summary>
        /// Main_Title, Sub_Title and Sub_Title_2 are plain text with the same guard. Sub_Title_2's
        /// visibility is a separate property, so hiding it leaves its text in place, and showing it
        /// again displays whatever text was last stored.
        /// </summary>
        public string Main_Title
        {
            get
            {
                return _Main_Title;
            }

            set
            {
                if (_Main_Title != value)
                {
                    _Main_Title = value;
                    NotifyPropertyChanged("Main_Title");
                }
            }
        }

        public string Sub_Title
        {
            get
            {
                return _Sub_Title;
            }

            set
            {
                if (_Sub_Title != value)
                {
                    _Sub_Title = value;
                    NotifyPropertyChanged("Sub_Title");
                }
            }
        }

        public string Sub_Title_2
        {
            get
            {
                return _Sub_Title_2;
            }

            set
            {
                if (_Sub_Title_2 != value)
                {
                    _Sub_Title_2 = value;
                    NotifyPropertyChanged("Sub_Title_2");
                }
            }
        }

        /// <summary>
        /// Hidden and Collapsed are distinct values, so switching between them raises an event even
        /// though both hide the element. In WPF, Collapsed also gives up the element's layout
        /// space, while Hidden keeps it.
        /// </summary>
        public Visibility Sub_Title_2_Visible
        {
            get
            {
                return _Sub_Title_2_Visible;
            }

            set
            {
                // Enum comparison uses the underlying number, so an out-of-range cast such as
                // (Visibility)7 passes the guard, is stored and is announced. The setter does not
                // check that the value is a defined member.
                if (_Sub_Title_2_Visible != value)
                {
                    _Sub_Title_2_Visible = value;
                    NotifyPropertyChanged("Sub_Title_2_Visible");
                }
            }
        }

        

       

        /// <summary>
        /// The flag and Content_1_1 are set separately. Setting the text to null hides nothing, and
        /// hiding does not clear the text.
        /// </summary>
        public Visibility Content_1_1_Visible
        {
            get
            {
                return _Content_1_1_Visible;
            }

            set
            {
                if (_Content_1_1_Visible != value)
                {
                    _Content_1_1_Visible = value;
                    NotifyPropertyChanged("Content_1_1_Visible");
                }
            }
        }

        public string Content_1_1
        {
            get
            {
                return _Content_1_1;
            }

            set
            {
                if (_Content_1_1 != value)
                {
                    _Content_1_1 = value;
                    NotifyPropertyChanged("Content_1_1");
                }
            }
        }

        public string Content_1_2
        {
            get
            {
                return _Content_1_2;
            }

            set
            {
                if (_Content_1_2 != value)
                {
                    _Content_1_2 = value;
                    NotifyPropertyChanged("Content_1_2");
                }
            }
        }

        public string Content_1_3
        {
            get
            {
                return _Content_1_3;
            }

            set
            {
                if (_Content_1_3 != value)
                {
                    _Content_1_3 = value;
                    NotifyPropertyChanged("Content_1_3");
                }
            }
        }

        public string Content_1_4
        {
            get
            {
                return _Content_1_4;
            }

            set
            {
                if (_Content_1_4 != value)
                {
                    _Content_1_4 = value;
                    NotifyPropertyChanged("Content_1_4");
                }
            }
        }

        public string Content_2_1
        {
            get
            {
                return _Content_2_1;
            }

            set
            {
                if (_Content_2_1 != value)
                {
                    _Content_2_1 = value;
                    NotifyPropertyChanged("Content_2_1");
                }
            }
        }

        public string Content_2_2
        {
            get
            {
                return _Content_2_2;
            }

            set
            {
                if (_Content_2_2 != value)
                {
                    _Content_2_2 = value;
                    NotifyPropertyChanged("Content_2_2");
                }
            }
        }

        public string Content_2_3
        {
            get
            {
                return _Content_2_3;
            }

            set
            {
                if (_Content_2_3 != value)
                {
                    _Content_2_3 = value;
                    NotifyPropertyChanged("Content_2_3");
                }
            }
        }

        public string Content_2_4
        {
            get
            {
                return _Content_2_4;
            }

            set
            {
                if (_Content_2_4 != value)
                {
                    _Content_2_4 = value;
                    NotifyPropertyChanged("Content_2_4");
                }
            }
        }

        /// <summary>
        /// Title_1 to Title_6 are independent of their numbered Content fields. The shared number
        /// in the names creates no link in code, so a title and its contents can be updated in any
        /// order.
        /// </summary>
        public string Title_1
        {
            get
            {
                return _Title_1;
            }

            set
            {
                if (_Title_1 != value)
                {
                    _Title_1 = value;
                    NotifyPropertyChanged("Title_1");
                }
            }
        }

        /// <summary>
        /// Listeners can see the order of assignments across properties. Each setter raises its
        /// event at once, so a view may briefly show a new Content_1_5 next to an old Content_1_6
        /// until the second assignment runs.
        /// </summary>
        public string Content_1_5
        {
            get
            {
                return _Content_1_5;
            }

            set
            {
                if (_Content_1_5 != value)
                {
                    _Content_1_5 = value;
                    NotifyPropertyChanged("Content_1_5");
                }
            }
        }

        public string Content_1_6
        {
            get
            {
                return _Content_1_6;
            }

            set
            {
                if (_Content_1_6 != value)
                {
                    _Content_1_6 = value;
                    NotifyPropertyChanged("Content_1_6");
                }
            }
        }

        public string Title_2
        {
            get
            {
                return _Title_2;
            }

            set
            {
                if (_Title_2 != value)
                {
                    _Title_2 = value;
                    NotifyPropertyChanged("Title_2");
                }
            }
        }

        public string Title_3
        {
            get
            {
                return _Title_3;
            }

            set
            {
                if (_Title_3 != value)
                {
                    _Title_3 = value;
                    NotifyPropertyChanged("Title_3");
                }
            }
        }

        public string Content_3_1
        {
            get
            {
                return _Content_3_1;
            }

            set
            {
                if (_Content_3_1 != value)
                {
                    _Content_3_1 = value;
                    NotifyPropertyChanged("Content_3_1");
                }
            }
        }

        public string Content_3_2
        {
            get
            {
                return _Content_3_2;
            }

            set
            {
                if (_Content_3_2 != value)
                {
                    _Content_3_2 = value;
                    NotifyPropertyChanged("Content_3_2");
                }
            }
        }

        public string Content_3_3
        {
            get
            {
                return _Content_3_3;
            }

            set
            {
                if (_Content_3_3 != value)
                {
                    _Content_3_3 = value;
                    NotifyPropertyChanged("Content_3_3");
                }
            }
        }

        public string Content_3_4
        {
            get
            {
                return _Content_3_4;
            }

            set
            {
                if (_Content_3_4 != value)
                {
                    _Content_3_4 = value;
                    NotifyPropertyChanged("Content_3_4");
                }
            }
        }

        /// <summary>
        /// There is no batch update. Filling all six Content_3 slots raises up to six separate
        /// events, one per changed value.
        /// </summary>
        public string Content_3_5
        {
            get
            {
                return _Content_3_5;
            }

            set
            {
                if (_Content_3_5 != value)
                {
                    _Content_3_5 = value;
                    NotifyPropertyChanged("Content_3_5");
                }
            }
        }

        public string Content_3_6
        {
            get
            {
                return _Content_3_6;
            }

            set
            {
                if (_Content_3_6 != value)
                {
                    _Content_3_6 = value;
                    NotifyPropertyChanged("Content_3_6");
                }
            }
        }

        public string Title_4
        {
            get
            {
                return _Title_4;
            }

            set
            {
                if (_Title_4 != value)
                {
                    _Title_4 = value;
                    NotifyPropertyChanged("Title_4");
                }
            }
        }

        /// <summary>
        /// Series 4 has only three plain slots and no suffixed variants in this class, so any added
        /// detail for it needs new members.
        /// </summary>
        public string Content_4_1
        {
            get
            {
                return _Content_4_1;
            }

            set
            {
                if (_Content_4_1 != value)
                {
                    _Content_4_1 = value;
                    NotifyPropertyChanged("Content_4_1");
                }
            }
        }

        public string Content_4_2
        {
            get
            {
                return _Content_4_2;
            }

            set
            {
                if (_Content_4_2 != value)
                {
                    _Content_4_2 = value;
                    NotifyPropertyChanged("Content_4_2");
                }
            }
        }

        public string Content_4_3
        {
            get
            {
                return _Content_4_3;
            }

            set
            {
                if (_Content_4_3 != value)
                {
                    _Content_4_3 = value;
                    NotifyPropertyChanged("Content_4_3");
                }
            }
        }

        public string Title_5
        {
            get
            {
                return _Title_5;
            }

            set
            {
                if (_Title_5 != value)
                {
                    _Title_5 = value;
                    NotifyPropertyChanged("Title_5");
                }
            }
        }

        public string Content_5_1
        {
            get
            {
                return _Content_5_1;
            }

            set
            {
                if (_Content_5_1 != value)
                {
                    _Content_5_1 = value;
                    NotifyPropertyChanged("Content_5_1");
                }
            }
        }

        public string Content_5_2
        {
            get
            {
                return _Content_5_2;
            }

            set
            {
                if (_Content_5_2 != value)
                {
                    _Content_5_2 = value;
                    NotifyPropertyChanged("Content_5_2");
                }
            }
        }

        public string Content_5_3
        {
            get
            {
                return _Content_5_3;
            }

            set
            {
                if (_Content_5_3 != value)
                {
                    _Content_5_3 = value;
                    NotifyPropertyChanged("Content_5_3");
                }
            }
        }

        public string Title_6
        {
            get
            {
                return _Title_6;
            }

            set
            {
                if (_Title_6 != value)
                {
                    _Title_6 = value;
                    NotifyPropertyChanged("Title_6");
                }
            }
        }

        public string Content_6_1
        {
            get
            {
                return _Content_6_1;
            }

            set
            {
                if (_Content_6_1 != value)
                {
                    _Content_6_1 = value;
                    NotifyPropertyChanged("Content_6_1");
                }
            }
        }

        public string Content_6_2
        {
            get
            {
                return _Content_6_2;
            }

            set
            {
                if (_Content_6_2 != value)
                {
                    _Content_6_2 = value;
                    NotifyPropertyChanged("Content_6_2");
                }
            }
        }

        public string Content_6_3
        {
            get
            {
                return _Content_6_3;
            }

            set
            {
                if (_Content_6_3 != value)
                {
                    _Content_6_3 = value;
                    NotifyPropertyChanged("Content_6_3");
                }
            }
        }
        /// <summary>
        /// Int comparison is by value. From the starting 0, assigning 0 raises nothing, and a
        /// binding reading it sees 0. Negative numbers are not rejected, and the setter stores and
        /// announces any int.
        /// </summary>
        public int Width_RamSize_Used
        {
            get
            {
                return _Width_RamSize_Used;
            }

            set
            {
                if (_Width_RamSize_Used != value)
                {
                    _Width_RamSize_Used = value;
                    NotifyPropertyChanged("Width_RamSize_Used");
                }
            }
        }

        public int Width_RamSize_Available
        {
            get
            {
                return _Width_RamSize_Available;
            }

            set
            {
                if (_Width_RamSize_Available != value)
                {
                    _Width_RamSize_Available = value;
                    NotifyPropertyChanged("Width_RamSize_Available");
                }
            }
        }




        /// <summary>
        /// Disk1 and Disk2 each have their own read, write and idle properties, six in all, with no
        /// shared code, so a change to one disk's handling must be repeated for the other.
        /// </summary>
        public int Width_Disk1_Read
        {
            get
            {
                return _Width_Disk1_Read;
            }

            set
            {
                if (_Width_Disk1_Read != value)
                {
                    _Width_Disk1_Read = value;
                    NotifyPropertyChanged("Width_Disk1_Read");
                }
            }
        }

        public int Width_Disk1_Write
        {
            get
            {
                return _Width_Disk1_Write;
            }

            set
            {
                if (_Width_Disk1_Write != value)
                {
                    _Width_Disk1_Write = value;
                    NotifyPropertyChanged("Width_Disk1_Write");
                }
            }
        }

        public int Width_Disk1_Idle
        {
            get
            {
                return _Width_Disk1_Idle;
            }

            set
            {
                if (_Width_Disk1_Idle != value)
                {
                    _Width_Disk1_Idle = value;
                    NotifyPropertyChanged("Width_Disk1_Idle");
                }
            }
        }

        public int Width_Disk2_Read
        {
            get
            {
                return _Width_Disk2_Read;
            }

            set
            {
                if (_Width_Disk2_Read != value)
                {
                    _Width_Disk2_Read = value;
                    NotifyPropertyChanged("Width_Disk2_Read");
                }
            }
        }

        public int Width_Disk2_Write
        {
            get
            {
                return _Width_Disk2_Write;
            }

            set
            {
                if (_Width_Disk2_Write != value)
                {
                    _Width_Disk2_Write = value;
                    NotifyPropertyChanged("Width_Disk2_Write");
                }
            }
        }

        public int Width_Disk2_Idle
        {
            get
            {
                return _Width_Disk2_Idle;
            }

            set
            {
                if (_Width_Disk2_Idle != value)
                {
                    _Width_Disk2_Idle = value;
                    NotifyPropertyChanged("Width_Disk2_Idle");
                }
            }
        }

        /// <summary>
        /// Width_1 to Width_9 carry ints. If one is bound to a double-typed target such as an
        /// element's Width, the binding converts it, but fractional sizes cannot be expressed
        /// through these nine.
        /// </summary>
        public int Width_1
        {
            get
            {
                return _Width_1;
            }

            set
            {
                if (_Width_1 != value)
                {
                    _Width_1 = value;
                    NotifyPropertyChanged("Width_1");
                }
            }
        }

        public int Width_2
        {
            get
            {
                return _Width_2;
            }

            set
            {
                if (_Width_2 != value)
                {
                    _Width_2 = value;
                    NotifyPropertyChanged("Width_2");
                }
            }
        }

        public int Width_3
        {
            get
            {
                return _Width_3;
            }

            set
            {
                if (_Width_3 != value)
                {
                    _Width_3 = value;
                    NotifyPropertyChanged("Width_3");
                }
            }
        }

        public int Width_4
        {
            get
            {
                return _Width_4;
            }

            set
            {
                if (_Width_4 != value)
                {
                    _Width_4 = value;
                    NotifyPropertyChanged("Width_4");
                }
            }
        }

        public int Width_5
        {
            get
            {
                return _Width_5;
            }

            set
            {
                if (_Width_5 != value)
                {
                    _Width_5 = value;
                    NotifyPropertyChanged("Width_5");
                }
            }
        }

        public int Width_6
        {
            get
            {
                return _Width_6;
            }

            set
            {
                if (_Width_6 != value)
                {
                    _Width_6 = value;
                    NotifyPropertyChanged("Width_6");
                }
            }
        }

        public int Width_7
        {
            get
            {
                return _Width_7;
            }

            set
            {
                if (_Width_7 != value)
                {
                    _Width_7 = value;
                    NotifyPropertyChanged("Width_7");
                }
            }
        }

        public int Width_8
        {
            get
            {
                return _Width_8;
            }

            set
            {
                if (_Width_8 != value)
                {
                    _Width_8 = value;
                    NotifyPropertyChanged("Width_8");
                }
            }
        }

        public int Width_9
        {
            get
            {
                return _Width_9;
            }

            set
            {
                if (_Width_9 != value)
                {
                    _Width_9 = value;
                    NotifyPropertyChanged("Width_9");
                }
            }
        }

        /// <summary>
        /// Double inequality follows IEEE rules. 0.0 and -0.0 compare equal, so switching between
        /// them raises nothing. NaN is unequal even to itself, so assigning double.NaN raises an
        /// event every time, even when NaN is already stored.
        /// </summary>
        public double Width_10
        {
            get
            {
                return _Width_10;
            }

            set
            {
                if (_Width_10 != value)
                {
                    _Width_10 = value;
                    NotifyPropertyChanged("Width_10");
                }
            }
        }

        /// <summary>
        /// rt_Power_AC and rt_Power_DC are plain ints with the same guard. Setting both to the same
        /// number, or both to nonzero values, is accepted without any check.
        /// </summary>
        public int rt_Power_AC
        {
            get
            {
                return _rt_Power_AC;
            }

            set
            {
                if (_rt_Power_AC != value)
                {
                    _rt_Power_AC = value;
                    NotifyPropertyChanged("rt_Power_AC");
                }
            }
        }

        public int rt_Power_DC
        {
            get
            {
                return _rt_Power_DC;
            }

            set
            {
                if (_rt_Power_DC != value)
                {
                    _rt_Power_DC = value;
                    NotifyPropertyChanged("rt_Power_DC");
                }
            }
        }

        /// <summary>
        /// Each of the nine CPU_U values is set by its own call, and only values that change raise
        /// an event. For example, going from 10, 20, 30 to 10, 25, 30 across the first three raises
        /// an event only for Width_CPU_U_2.
        /// </summary>
        public int Width_CPU_U_1
        {
            get
            {
                return _Width_CPU_U_1;
            }

            set
            {
                if (_Width_CPU_U_1 != value)
                {
                    _Width_CPU_U_1 = value;
                    NotifyPropertyChanged("Width_CPU_U_1");
                }
            }
        }

        public int Width_CPU_U_2
        {
            get
            {
                return _Width_CPU_U_2;
            }

            set
            {
                if (_Width_CPU_U_2 != value)
                {
                    _Width_CPU_U_2 = value;
                    NotifyPropertyChanged("Width_CPU_U_2");
                }
            }
        }

        public int Width_CPU_U_3
        {
            get
            {
                return _Width_CPU_U_3;
            }

            set
            {
                if (_Width_CPU_U_3 != value)
                {
                    _Width_CPU_U_3 = value;
                    NotifyPropertyChanged("Width_CPU_U_3");
                }
            }
        }

        public int Width_CPU_U_4
        {
            get
            {
                return _Width_CPU_U_4;
            }

            set
            {
                if (_Width_CPU_U_4 != value)
                {
                    _Width_CPU_U_4 = value;
                    NotifyPropertyChanged("Width_CPU_U_4");
                }
            }
        }

        public int Width_CPU_U_5
        {
            get
            {
                return _Width_CPU_U_5;
            }

            set
            {
                if (_Width_CPU_U_5 != value)
                {
                    _Width_CPU_U_5 = value;
                    NotifyPropertyChanged("Width_CPU_U_5");
                }
            }
        }

        public int Width_CPU_U_6
        {
            get
            {
                return _Width_CPU_U_6;
            }

            set
            {
                if (_Width_CPU_U_6 != value)
                {
                    _Width_CPU_U_6 = value;
                    NotifyPropertyChanged("Width_CPU_U_6");
                }
            }
        }

        public int Width_CPU_U_7
        {
            get
            {
                return _Width_CPU_U_7;
            }

            set
            {
                if (_Width_CPU_U_7 != value)
                {
                    _Width_CPU_U_7 = value;
                    NotifyPropertyChanged("Width_CPU_U_7");
                }
            }
        }

        public int Width_CPU_U_8
        {
            get
            {
                return _Width_CPU_U_8;
            }

            set
            {
                if (_Width_CPU_U_8 != value)
                {
                    _Width_CPU_U_8 = value;
                    NotifyPropertyChanged("Width_CPU_U_8");
                }
            }
        }

        public int Width_CPU_U_9
        {
            get
            {
                return _Width_CPU_U_9;
            }

            set
            {
                if (_Width_CPU_U_9 != value)
                {
                    _Width_CPU_U_9 = value;
                    NotifyPropertyChanged("Width_CPU_U_9");
                }
            }
        }



        /// <summary>
        /// Only the characters are compared, so changing Image_1 to a string that differs only in
        /// letter case still counts as a change and raises an event.
        /// </summary>
        public string Image_1
        {
            get
            {
                return _Image_1;
            }

            set
            {
                if (_Image_1 != value)
                {
                    _Image_1 = value;
                    NotifyPropertyChanged("Image_1");
                }
            }
        }

        public string Image_2
        {
            get
            {
                return _Image_2;
            }

            set
            {
                if (_Image_2 != value)
                {
                    _Image_2 = value;
                    NotifyPropertyChanged("Image_2");
                }
            }
        }

        /// <summary>
        /// The guard compares object references, so assigning the same StackPanel again raises
        /// nothing, while a different panel raises one event. This class does nothing to the
        /// previous panel beyond dropping its reference.
        /// </summary>
        public StackPanel SP_core
        {
            get
            {
                return _SP_core;
            }

            set
            {
                if (_SP_core != value)
                {
                    _SP_core = value;
                    NotifyPropertyChanged("SP_core");
                }
            }
        }

        /// <summary>
        /// Declared here next to its property rather than with the other fields. It starts null, so
        /// a consumer reading Labels before any assignment gets null.
        /// </summary>
        private string[] _Labels;

        /// <summary>
        /// Exposes the array itself, not a copy, so the getter returns the same object the caller
        /// assigned, and both sides share it.
        /// </summary>
        public string[] Labels
        {
            get { return _Labels; }
            // Unlike every other setter, this one has no equality guard, so reassigning the same
            // array still raises Labels. Changing elements in place through the shared reference
            // raises nothing, so a caller that edits entries must assign the array again for
            // listeners to re-read it.
            set { _Labels = value; NotifyPropertyChanged("Labels"); }
        }
        //The event that will be fired whenever the property is changed in the VM
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Raises PropertyChanged with this object as sender and a new PropertyChangedEventArgs for
        /// the given name. The event is initialized with an empty delegate, outside code can only
        /// add or remove handlers, and nothing in the class sets it to null. Invoking it with no
        /// subscribers therefore does nothing, and the null test is an extra guard. The helper is
        /// private, so only this class's own setters raise the event.
        /// </summary>
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                // Subscribers are called one after another on the current thread, in the order
                // they were added, and the setter that called this helper resumes only after the
                // last one returns.
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}
