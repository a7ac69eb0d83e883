using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace API_My_Device
{
    /// <summary>
    /// One SSDP search on one network adapter: sends an M-SEARCH to the SSDP multicast group from the
    /// adapter's IPv4 address and hands each parsed reply to eventFindDevice (the reply is the sender).
    /// </summary>
    public class SSDP_Obj
    {
        public EventHandler eventFindDevice;

        private Socket udpSocket;
        private bool bReceiving = false;
        private byte[] _buffer = new byte[9000];
        private IPEndPoint ssdpEndPoint = new IPEndPoint(IPAddress.Parse("239.255.255.250"), 1900);
        private string SearchString =
            "M-SEARCH * HTTP/1.1\r\n" +
            "Host: 239.255.255.250:1900\r\n" +
            "Man: \"ssdp:discover\"\r\n" +
            "MX: 3\r\n" +
            "ST: upnp:rootdevice\r\n" +
            "\r\n";

        public SSDP_Obj(NetworkInterface adapter)
        {
            IPInterfaceProperties properties = adapter.GetIPProperties();
            IPAddress address = null;
            foreach (UnicastIPAddressInformation unicast in properties.UnicastAddresses)
            {
                if (unicast.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    address = unicast.Address;
                    break;
                }
            }
            if (address == null)
            {
                throw new InvalidOperationException("No IPv4 address on " + adapter.Name);
            }

            udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            udpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            udpSocket.Bind(new IPEndPoint(address, 0));
            udpSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.HostToNetworkOrder(properties.GetIPv4Properties().Index));
            udpSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(ssdpEndPoint.Address, address));
        }

        public void startQuery()
        {
            lock (this)
            {
                try
                {
                    bReceiving = true;
                    udpSocket.SendTo(Encoding.UTF8.GetBytes(SearchString), ssdpEndPoint);
                    EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                    udpSocket.BeginReceiveFrom(_buffer, 0, _buffer.Length, SocketFlags.None, ref remote, OnReceive, null);
                }
                catch (Exception)
                {
                    bReceiving = false;
                }
            }
        }

        public void stopQuery()
        {
            lock (this)
            {
                bReceiving = false;
                if (udpSocket != null)
                {
                    udpSocket.Close();
                    udpSocket = null;
                }
            }
        }

        private void OnReceive(IAsyncResult ar)
        {
            lock (this)
            {
                try
                {
                    if (udpSocket == null || !bReceiving)
                    {
                        return;
                    }
                    EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                    int bytes = udpSocket.EndReceiveFrom(ar, ref remote);
                    SsdpResponse response = SsdpResponse.Parse(Encoding.UTF8.GetString(_buffer, 0, bytes));
                    if (response != null)
                    {
                        eventFindDevice?.Invoke(response, null);
                    }
                    remote = new IPEndPoint(IPAddress.Any, 0);
                    udpSocket.BeginReceiveFrom(_buffer, 0, _buffer.Length, SocketFlags.None, ref remote, OnReceive, null);
                }
                catch (Exception ex)
                {
                    ixleRex.C_Log.Print("SSDP receive: " + ex.Message);
                }
            }
        }
    }
}
