namespace UC_Dynamic
{
    /// <summary>
    /// The account service's reply to ask-quick-login (MainWindow.getUserTokenQuickLogin, read with
    /// JavaScriptSerializer): return_code "00" and the sign-in link in data.redirect_url.
    /// The same reply as the member-centre page reads it (037's PelravelMemberCenterApi).
    /// </summary>
    public class pelravel_quickLogin
    {
        public string return_status { get; set; }
        public string return_code { get; set; }
        public string[] return_message { get; set; }
        public pelravel_quickLogin_data data { get; set; }
    }

    public class pelravel_quickLogin_data
    {
        public string redirect_url { get; set; }
    }
}
