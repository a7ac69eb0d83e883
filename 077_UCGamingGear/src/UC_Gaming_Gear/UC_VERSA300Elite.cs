/*
 * Declares more shared state for the same partial control: two ComboData lists, a list of threads,
 * a list-timer thread, a WinForms timer and a loop counter.
 */
using CommonAPI;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA300Elite : UserControl
    {
        private List<ComboData> ListData = new List<ComboData>();
        public List<ComboData> List_MacroName = new List<ComboData>();

        private List<Thread> _ListThread = new List<Thread>();

        private Thread Thread_ListTimer;
        private System.Windows.Forms.Timer _viewClock_LOOP;
        private int IntLoop = 0;
    }
}
