namespace UC_Dynamic
{
    /// <summary>
    /// The router class of the My Device SDK plug-in (048, API_My_Device.GalreLio: device list,
    /// router login, serial/check code) under the name this part's files use. In namespace
    /// UC_Dynamic the name must be a type of this namespace: the router messages' namespace
    /// GalreLio would otherwise take it.
    /// </summary>
    public class GalreLio : API_My_Device.GalreLio
    {
        public GalreLio(string _sSN) : base(_sSN)
        {
        }
    }
}
