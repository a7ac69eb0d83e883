using CS_CommonAPI.Class;
using CS_CommonAPI.Manager;
using Microsoft.Win32;
using System.Windows;

namespace UC_Dynamic
{
    public partial class MainWindow
    {

    }
}
