namespace G_Key_Controller
{
    /// <summary>
    /// Called after the applied settings are reloaded. The settings stay in the registry, where the
    /// page and this program read them; nothing in the suite reads a copy elsewhere, so only the
    /// save is logged.
    /// </summary>
    public class Class_G_Key_SaveProfile
    {
        public void SaveProfile()
        {
            G_Key_API.C_Log.Print("Save Profile : " + MainWindow.Module_Name);
        }
    }
}
