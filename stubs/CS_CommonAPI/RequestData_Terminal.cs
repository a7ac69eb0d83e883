// Stand-in for the host SDK's RequestData_Terminal: one request (a type name and its text
// content) sent to the terminal server through EX_TerminalClient.
namespace CS_CommonAPI
{
    public class RequestData_Terminal
    {
        public string Type;
        public string Content;
    }
}
