/*
 * Discovers SSDP devices over UDP multicast on one chosen network interface, and declares the JSON
 * data-contract types used for update packages and recommended apps. SSDP_Obj's constructor finds
 * a usable IPv4 address on the interface, retrying on the way. It binds a UDP socket to that
 * address and joins the SSDP multicast group. startQuery sends M-SEARCH requests and starts an
 * asynchronous receive. Each datagram goes through SsdpResponse.Parse, and a successful parse
 * raises eventFindDevice before the receive is issued again. udpSocket and bReceiveLocker are
 * shared with the callback and guarded by lock(this). stopQuery ends the cycle for good, so a new
 * SSDP_Obj is needed to search again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using UC_Dynamic;
namespace UC_Support
{
    /// <summary>
    /// Property bag for one device's details; strings start empty and available starts false, while
    /// the three SSID lists have no initializer and stay null until assigned.
    /// </summary>
    public class SSDP_Device
    {
		public bool available { get; set; } = false;
		public string vender { get; set; } = "";
        public string mac { get; set; } = "";
        public string sn { get; set; } = "";
        public string model { get; set; } = "";
        public string fw_ver { get; set; } = "";
        public string pt_ver { get; set; } = "";
        public string ip { get; set; } = "";
        public string u { get; set; } = "";
        public string p { get; set; } = "";
        public string country { get; set; } = "";
        public string AuthenticationMethod { get; set; } = "";
        public string httpport { get; set; } = "";
        public string httpsport { get; set; } = "";       
        public List<SSID_Data> WerlessSSID { get; set; }
        public List<SSID_Data> MultipleSSID { get; set; }
        public List<SSID_Data> GuestSSID { get; set; }
    }
    public class SSID_Data
    {
        /// <summary>
        /// Defaults are radio off, empty strings and zero for the two integer codes.
        /// </summary>
        public bool radio { get; set; } = false;
        public string GHZ { get; set; } = "";
        public int security { get; set; } = 0;
        public int encryption { get; set; } = 0;
        public string SSID { get; set; } = "";
        public string PW { get; set; } = "";
    }
    public class SSDP_Obj
    {
        /// <summary>
        /// A public delegate field rather than an event, so any holder can replace or invoke it.
        /// OnReceive invokes it with the parsed SsdpResponse as sender and null args, on the
        /// receive callback thread and while lock(this) is held.
        /// </summary>
        public EventHandler eventFindDevice;
        private Socket udpSocket;
        private NetworkInterface nic;
        /// <summary>
        /// True while a query is active. startQuery sets it, while stopQuery and a failed
        /// startQuery clear it. The background resends and OnReceive read it to decide whether to
        /// keep sending and keep receiving.
        /// </summary>
        private bool bReceiveLocker = false;
        /// <summary>
        /// Standard SSDP search request: MX: 3 lets devices spread their replies over up to three
        /// seconds, ST limits answers to root devices, and the empty line ends the HTTP-style
        /// header block.
        /// </summary>
        private string SearchString =
        "M-SEARCH * HTTP/1.1\r\n" +
        "Host: 239.255.255.250:1900\r\n" +
        "Man: \"ssdp:discover\"\r\n" +
        "MX: 3\r\n" +
        "ST: upnp:rootdevice\r\n" +
        "\r\n";

        /// <summary>
        /// Receive buffer reused by each BeginReceiveFrom; OnReceive turns the bytes into a string
        /// before it issues the next receive into the same buffer.
        /// </summary>
        private byte[] _buffer = new byte[9000];
        private IPEndPoint ssdpEndPoint = new IPEndPoint(IPAddress.Parse("239.255.255.250"), 1900);

        /// <summary>
        /// Ethernet interfaces get 5 attempts 300 ms apart to obtain IPv4 properties and an
        /// address. Every other interface type gets a single attempt, where any failure throws at
        /// once. Binding then gets its own retry budget, and socket options must be set after the
        /// bind.
        /// </summary>
        public SSDP_Obj(NetworkInterface _nic)
        {
            nic = _nic;
            
            // Get IPv4 properties with retry logic for USB adapters
            var properties = 0;
            // For example, an Ethernet adapter that is still coming up can be polled up to five
            // times, which adds up to 4 × 300 = 1200 ms of sleeping before the last attempt
            // throws.
            var maxPropertyRetries = nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? 5 : 1;
            var propertyDelayMs = nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? 300 : 200;
            
            IPAddress ifaceIP = null;
            IPv4InterfaceProperties ipv4Properties = null;
            
            // Each of the three failure paths (no IPv4 properties, no usable address, an
            // exception) sleeps and advances the counter only while attempts remain. The loop is
            // left only by the success break or by a throw.
            while (properties < maxPropertyRetries)
            {
                try
                {
                    var adapterProperties = nic.GetIPProperties();
                    ipv4Properties = adapterProperties.GetIPv4Properties();
                    
                    if (ipv4Properties == null)
                    {
                        if (properties < maxPropertyRetries - 1)
                        {
                            Console.WriteLine($"Retry {properties + 1}/{maxPropertyRetries} getting IPv4 properties for {nic.Name} ({nic.NetworkInterfaceType})");
                            Thread.Sleep(propertyDelayMs);
                            properties++;
                            continue;
                        }
                        else
                        {
                            // This is thrown inside the try, so the catch below receives it; with
                            // the counter at its last value it re-throws the same exception
                            // unchanged. The same route applies to the throw for a missing
                            // address.
                            throw new InvalidOperationException($"No IPv4 properties found on interface {nic.Name}");
                        }
                    }
                    
                    // Find valid IPv4 address
                    ifaceIP = null;
                    foreach (var addr in adapterProperties.UnicastAddresses)
                    {
                        if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            var bytes = addr.Address.GetAddressBytes();
                            // Skip unspecified and link-local (169.254.x.x) addresses
                            if (!addr.Address.Equals(IPAddress.Any) && 
                                (bytes.Length < 2 || bytes[0] != 169 || bytes[1] != 254))
                            {
                                ifaceIP = addr.Address;
                                break;
                            }
                        }
                    }
                    
                    if (ifaceIP == null)
                    {
                        if (properties < maxPropertyRetries - 1)
                        {
                            Console.WriteLine($"Retry {properties + 1}/{maxPropertyRetries} getting valid IPv4 address for {nic.Name} ({nic.NetworkInterfaceType})");
                            Thread.Sleep(propertyDelayMs);
                            properties++;
                            continue;
                        }
                        else
                        {
                            throw new InvalidOperationException($"No valid IPv4 address found on interface {nic.Name}");
                        }
                    }
                    
                    break; // Success
                }
                catch (Exception ex)
                {
                    if (properties < maxPropertyRetries - 1)
                    {
                        Console.WriteLine($"Retry {properties + 1}/{maxPropertyRetries} getting IP for {nic.Name} ({nic.NetworkInterfaceType}): {ex.Message}");
                        Thread.Sleep(propertyDelayMs);
                        properties++;
                        continue;
                    }
                    throw; // Re-throw if all retries exhausted
                }
            }
            
            if (ifaceIP == null || ipv4Properties == null)
            {
                throw new InvalidOperationException($"Failed to get valid IPv4 address for interface {nic.Name} ({nic.NetworkInterfaceType}) after {maxPropertyRetries} retries");
            }
            
            Console.WriteLine($"SSDP_Obj initialized successfully for {nic.Name} ({nic.NetworkInterfaceType}) with IP {ifaceIP}");
            
            udpSocket = new Socket(
            AddressFamily.InterNetwork,
            SocketType.Dgram,
            ProtocolType.Udp);

            // ReuseAddress only takes effect if set before Bind, which follows.
            udpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

            var boundSuccessfully = false;
            // Ethernet gets 5 bind attempts 200 ms apart, and other types get 3 attempts 100 ms
            // apart. Only AddressAlreadyInUse and AddressNotAvailable are retried; any other
            // SocketException, or these two on the last attempt, propagates out of the
            // constructor.
            var maxRetries = nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? 5 : 3;
            var retryDelayMs = nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? 200 : 100;
            
            // Bind to interface address (actual NIC IP)
            for (int attempt = 0; attempt < maxRetries; attempt++)
            {
                try
                {
                    // Port 0 lets the OS pick an ephemeral port. SSDP devices send their search
                    // replies unicast to the sender's address and port, so replies come back on
                    // this socket without binding 1900.
                    udpSocket.Bind(new IPEndPoint(ifaceIP, port: 0)); // Bind to actual NIC IP
                    boundSuccessfully = true;
                    Console.WriteLine($"Successfully bound socket to {ifaceIP} on {nic.Name} ({nic.NetworkInterfaceType})");
                    break;
                }
                catch (SocketException ex)
                {
                    if (attempt < maxRetries - 1 && 
                        (ex.SocketErrorCode == SocketError.AddressAlreadyInUse || 
                         ex.SocketErrorCode == SocketError.AddressNotAvailable))
                    {
                        Console.WriteLine($"Bind retry {attempt + 1}/{maxRetries} for {nic.Name} ({nic.NetworkInterfaceType}): {ex.Message}");
                        Thread.Sleep(retryDelayMs);
                        continue;
                    }
                    throw; // Re-throw if all retries exhausted
                }
            }
            
            if (!boundSuccessfully)
            {
                throw new InvalidOperationException($"Failed to bind socket to {ifaceIP} on interface {nic.Name}");
            }

            // Set interface index for multicast
            udpSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface,
                IPAddress.HostToNetworkOrder(ipv4Properties.Index));

            // The option set just above passes the interface index through HostToNetworkOrder
            // because Windows reads an index given for IP_MULTICAST_IF in network byte order; this
            // sends M-SEARCH out of this NIC rather than the default route. The TTL of 4 caps how
            // many routers can forward the search.
            udpSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 4);
            // With loopback off, the host's own M-SEARCH is not echoed back here. If it were,
            // Parse would reject it anyway: its status part "*" fails int.Parse.
            udpSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastLoopback, false);

            // Join multicast group on this interface
            try
            {
                udpSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership,
                    new MulticastOption(IPAddress.Parse("239.255.255.250"), ifaceIP));
            }
            catch (Exception)
            {
                // If AddMembership fails, clean up socket before re-throwing
                try
                {
                    udpSocket.Close();
                }
                catch { }
                throw;
            }
        }

        /// <summary>
        /// Sends one M-SEARCH at once, and a pool thread repeats it about 1 s and 3 s later. It
        /// then starts the receive chain that OnReceive keeps alive. Errors are swallowed rather
        /// than reported to the caller; clearing the flag in the catch stops the delayed resends
        /// and the receive loop.
        /// </summary>
        public void startQuery()
        {
            lock (this)
            {
                try
                {
                    // stopQuery nulls the socket and only the constructor creates one, so after a
                    // stop this returns without doing anything.
                    if (udpSocket == null) return;
                    
                    bReceiveLocker = true;

                    var searchBytes = Encoding.UTF8.GetBytes(SearchString);

                    // Send 3 times for reliability
                    udpSocket.SendTo(searchBytes, SocketFlags.None, ssdpEndPoint);
                    
                    // Send additional queries with small delays
                    ThreadPool.QueueUserWorkItem(_ => 
                    {
                        try
                        {
                            Thread.Sleep(1000);
                            // The pool thread runs outside the lock and re-checks the flag and
                            // socket before each send, so a stopQuery during the waits suppresses
                            // later sends. A send that races with Close throws and is dropped by
                            // the catch.
                            if (bReceiveLocker && udpSocket != null)
                                udpSocket.SendTo(searchBytes, SocketFlags.None, ssdpEndPoint);
                            Thread.Sleep(2000);
                            if (bReceiveLocker && udpSocket != null)
                                udpSocket.SendTo(searchBytes, SocketFlags.None, ssdpEndPoint);
                        }
                        catch (Exception) { } // Ignore send errors in background queries
                    });

                    // BeginReceiveFrom needs a ref EndPoint placeholder; the actual sender is
                    // filled in later by EndReceiveFrom.
                    EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                    udpSocket.BeginReceiveFrom(_buffer, 0, _buffer.Length, SocketFlags.None, ref ep, OnReceive, null);


                    return;
                }
                catch (Exception)
                {
                    // Reached if the first SendTo or BeginReceiveFrom throws.
                    bReceiveLocker = false;
                }
            }
        }

        /// <summary>
        /// Clears the flag first, so the pending receive callback and the background resends see
        /// it. It then leaves the multicast group and closes, disposes and nulls the socket.
        /// Closing completes the pending BeginReceiveFrom, and OnReceive then returns early because
        /// udpSocket is null.
        /// </summary>
        public void stopQuery()
        {
            lock (this) 
            {            
                bReceiveLocker = false;


                if (udpSocket != null)
                {
                    try
                    {
                        // Leave multicast group on this interface
                        var ifOptions = nic.GetIPProperties();
                        // Uses the first IPv4 address listed; an error anywhere in leaving the
                        // group is only logged, and the finally block still releases the socket.
                        IPAddress ifaceIP = null;
                        foreach (var addr in ifOptions.UnicastAddresses)
                        {
                            if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                ifaceIP = addr.Address;
                                break;
                            }
                        }
                        
                        if (ifaceIP != null)
                        {
                            udpSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.DropMembership,
                                new MulticastOption(IPAddress.Parse("239.255.255.250"), ifaceIP));
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Error leaving multicast group on {nic?.Name}: {ex.Message}");
                    }
                    finally
                    {
                        try
                        {
                            udpSocket.Close();
                        }
                        catch { }
                        try
                        {
                            udpSocket.Dispose();
                        }
                        catch { }
                        // A null socket marks the object as stopped for startQuery, the resend
                        // thread and OnReceive.
                        udpSocket = null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on an I/O thread each time a receive completes, under lock(this) so it cannot
        /// interleave with startQuery or stopQuery. It decodes the datagram as UTF-8, logs it and
        /// parses it, and raises eventFindDevice on success. It then re-arms the receive only if
        /// the query is still active.
        /// </summary>
        private void OnReceive(IAsyncResult ar)
        {
            lock (this)
            {
                var bytes = 0;
                EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                bool shouldRestartReceive = false;
                
                try
                {
                    // Check if we should still be receiving
                    if (udpSocket == null || !bReceiveLocker)
                        return;
                    
                    // Fills remote with the sender, the device's own address and port for a
                    // unicast reply.
                    bytes = udpSocket.EndReceiveFrom(ar, ref remote);

                    if (bytes > 0)
                    {
                        var resp = Encoding.UTF8.GetString(_buffer, 0, bytes);
                        var remoteEP = remote as IPEndPoint;

                        // Log received response for debugging
                        DataCenter.Print($"Received SSDP response on {nic?.Name} ({nic?.NetworkInterfaceType}) from {remoteEP?.Address}:{remoteEP?.Port}, length: {bytes}");
                        // Math.Min keeps Substring in range for responses shorter than 300
                        // characters.
                        DataCenter.Print($"SSDP Response (first 300 chars): {resp.Substring(0, Math.Min(300, resp.Length))}");

                        var ssdp = SsdpResponse.Parse(resp, remoteEP);
                        if (ssdp != null)
                        {
                            DataCenter.Print($"Parsed SSDP response successfully from {remoteEP?.Address}");
                            // Handlers run with the lock held. A handler calling stopQuery on this
                            // thread re-enters the lock, closes the socket, and the check below
                            // then sees udpSocket as null, so no further receive is issued. A
                            // UI-thread call to stopQuery blocks until the handler returns.
                            eventFindDevice?.Invoke(ssdp, null);
                        }
                        else
                        {
                            DataCenter.Print($"Failed to parse SSDP response from {remoteEP?.Address}");
                        }
                    }
                    
                    // Determine if we should continue receiving
                    shouldRestartReceive = bReceiveLocker && udpSocket != null;
                }
                catch (SocketException ex)
                {
                    // Socket errors are often expected when closing
                    if (ex.SocketErrorCode != SocketError.Interrupted && 
                        ex.SocketErrorCode != SocketError.OperationAborted)
                    {
                        DataCenter.Print($"Socket error receiving on {nic?.Name}: {ex.SocketErrorCode} - {ex.Message}");
                    }
                    // Any socket error, logged or not, ends the receive chain, and nothing more is
                    // read from this socket.
                    shouldRestartReceive = false;
                }
                catch (ObjectDisposedException)
                {
                    // Socket was disposed, stop receiving
                    shouldRestartReceive = false;
                }
                catch (Exception ex)
                {
                    DataCenter.Print($"Error in OnReceive on {nic?.Name}: {ex.Message}");
                    // Other exceptions, including one thrown by an eventFindDevice handler, are
                    // logged, and the loop continues if the query is still active.
                    shouldRestartReceive = bReceiveLocker && udpSocket != null;
                }
                finally
                {
                    // Restart receiving if needed
                    if (shouldRestartReceive)
                    {
                        try
                        {
                            remote = new IPEndPoint(IPAddress.Any, 0);
                            // A fresh placeholder endpoint is needed for each receive; the
                            // completion callback will wait on lock(this) until this callback
                            // releases it.
                            udpSocket.BeginReceiveFrom(_buffer, 0, _buffer.Length, SocketFlags.None, ref remote, OnReceive, null);
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Print($"Error restarting receive on {nic?.Name}: {ex.Message}");
                        }
                    }
                }
            }
        }
    }

    // 專為 SSDP (UDP) 定制的輕量解析器
    public class SsdpResponse
    {
        /// <summary>
        /// Headers are kept in arrival order, with duplicates and the original key case preserved.
        /// </summary>
        private List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// The private constructor means instances come only from Parse.
        /// </summary>
        private SsdpResponse() { }

        public string HttpVersion { get; private set; }
        public int StatusCode { get; private set; }
        public string ReasonPhrase { get; private set; }
        public System.Collections.ObjectModel.ReadOnlyCollection<KeyValuePair<string, string>> Headers => headers.AsReadOnly();

        public IPEndPoint RemoteEndPoint { get; private set; } // 用來儲存封包來自誰

        /// <summary>
        /// Looks up the ST header case-insensitively. When it is missing, FirstOrDefault yields a
        /// default pair whose Value is null, and ?? supplies the fallback text. RemoteEndPoint is
        /// whatever Parse was given, so a null endpoint makes this throw NullReferenceException.
        /// </summary>
        public override string ToString()
        {
            // 提取重要資訊，例如目標設備或服務類型 (ST)
            var service = headers.FirstOrDefault(h => h.Key.ToLowerInvariant() == "st").Value ?? "Unknown service type";
            return $"{RemoteEndPoint.Address} -> {service}";
        }

        /// <summary>
        /// The first line, split on single spaces, must give at least three parts: version, numeric
        /// status and reason. For "HTTP/1.1 200 OK" that gives HTTP/1.1, 200 and OK. A reason
        /// containing spaces keeps only its first word, so "Not Found" becomes "Not". Any exception
        /// produces null instead of propagating.
        /// </summary>
        public static SsdpResponse Parse(string data, IPEndPoint remote)
        {
            var response = new SsdpResponse();
            try
            {
                // SSDP 的換行是 \r\n，且遵循 HTTP 格式
                var lines = new List<string>(data.Split(new[] { "\r\n" }, StringSplitOptions.None));
                if (lines.Count == 0)
                {
                    Console.WriteLine("Empty SSDP response");
                    return null;
                }

                var status = lines[0].Split(' ');
                if (status.Length < 3)
                {
                    Console.WriteLine($"Invalid SSDP status line: {lines[0]}");
                    return null;
                }

                response.HttpVersion = status[0];
                // Request lines such as "NOTIFY * HTTP/1.1" or "M-SEARCH * HTTP/1.1" put "*" here;
                // int.Parse throws FormatException, and the catch turns that into null, so only
                // responses with a numeric status are accepted.
                response.StatusCode = int.Parse(status[1]);
                response.ReasonPhrase = status[2];

                for (int i = 1; i < lines.Count; i++)
                {
                    // The first blank line ends the header block, so any body after it is ignored.
                    if (string.IsNullOrEmpty(lines[i])) break;
                    // Splitting at the first colon only keeps colons in the value: "ST:
                    // upnp:rootdevice" gives key "ST" and value "upnp:rootdevice". Lines without a
                    // colon are skipped.
                    var headerSplit = lines[i].Split(new[] { ':' }, 2);
                    if (headerSplit.Length == 2)
                    {
                        response.headers.Add(new KeyValuePair<string, string>(headerSplit[0].Trim(), headerSplit[1].Trim()));
                    }
                }

                // The endpoint is set only once the parse has succeeded; every failure path
                // returns null instead.
                response.RemoteEndPoint = remote; // 寫入標籤
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error parsing SSDP response: {ex.Message}");
                return null;
            }
            return response;
        }
    }

    /// <summary>
    /// A struct, so assignment copies it; changing an element read out of a collection does not
    /// change the stored element.
    /// </summary>
    public struct BS_UpdateData
    {
        public string Component { get; set; }
        public int Index { get; set; }
        public int iType { get; set; }
        public string TypeName { get; set; }
        public int TargetArrayIndex { get; set; }
        public int Level {get;set;}
        public string DisplayStr { get; set; }
        public string Info_Content { get; set; }
        public Visibility Info_Visibility { get; set; }
        public string LocalVer { get; set; }
        public string OnlineVer { get; set; }
        public string Size { get; set; }
    }
    

    /// <summary>
    /// Mapped from JSON by DataContract serialization, where each Name is the JSON key. DeviceID is
    /// a jagged array, meaning an array of string arrays.
    /// </summary>
    [DataContract]
    public class SupportContent
    {
        [DataMember(Name = "OnlyIntel")]
        public int OnlyIntel { get; set; }

        [DataMember(Name = "Prestige")]
        public int Prestige { get; set; }

        [DataMember(Name = "Platform")]
        public string Platform { get; set; }

        [DataMember(Name = "DeviceType")]
        public string[] DeviceType { get; set; }

         [DataMember(Name = "DeviceID")]
        public string[][] DeviceID { get; set; }

        [DataMember(Name = "Series")]
        public string[] Series {get;set;}

        [DataMember(Name = "Allow")]
        public string[] Allow { get; set; }

        [DataMember(Name = "Deny")]
        public string[] Deny { get; set; }

        [DataMember(Name = "AllowLangID")]
        public uint[] AllowLangID { get; set; }

        [DataMember(Name = "DenyLangID")]
        public uint[] DenyLangID { get; set; }

    }

    /// <summary>
    /// Members marked DataMember come from JSON, while UpdateType, IsSupport, Installed,
    /// UpdateStatus and the Array_* properties do not. The DataContract serializers create objects
    /// without running constructors or field initializers. So a version key missing from the JSON
    /// leaves its backing string and int array null rather than "" and zeros. When a version key is
    /// present, its setter parses it as it is read.
    /// </summary>
    [DataContract]
    public class Define_Package
    {
        /// <summary>
        /// Not part of the data contract, so JSON never fills it.
        /// </summary>
        public Enum_UpdateType UpdateType;

        [DataMember(Name = "Modify")]
        public string Modify { get; set; }

        [DataMember(Name = "Component")]
        public string Component { get; set; }

        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; }

		[DataMember(Name = "DisplayStr2")]
		public string DisplayStr2 { get; set; }

        [DataMember(Name = "TypeID")]        
        public int TypeID { get; set; }

        [DataMember(Name = "TypeName")]
        public string TypeName { get; set; }

        [DataMember(Name = "Level")]
        public int Level{get;set;}

        [DataMember(Name = "File")]
        public string File { get; set; }

        [DataMember(Name = "CRC")]
        public string CRC { get; set; }

        [DataMember(Name = "Parameter")]
        public string Parameter { get; set; }

        /// <summary>
        /// Version strings become four ints, with missing parts left at 0. For example, "1.2" gives
        /// [1,2,0,0]. Five or more parts, or a non-numeric part, gives [0,0,0,0], as does an empty
        /// string.
        /// </summary>
        private static int[] ParseVer4(string value)
        {
            int[] ver = new int[4];
            if (string.IsNullOrEmpty(value))
            {
                return ver;
            }
            try
            {
                var splitVer = value.Split('.');
                for (int i = 0; i < splitVer.Length; i++)
                {
                    // A fifth part indexes past the four-slot array and throws
                    // IndexOutOfRangeException, and an empty part as in "1..2" makes
                    // Convert.ToInt32 throw FormatException. Both land in the catch and give all
                    // zeros.
                    ver[i] = Convert.ToInt32(splitVer[i]);
                }
                return ver;
            }
            catch
            {
                return new int[4];
            }
        }

        private string _OnlineVer = "";
        public int[] Array_OnlineVer { get; set; }
        [DataMember(Name = "OnlineVer")]
        public string OnlineVer
        {
            get { return _OnlineVer; }
            set
            {
                this._OnlineVer = value;

                // Keeps the int form in step with the string on every assignment, including during
                // deserialization.
                this.Array_OnlineVer = ParseVer4(value);
            }
        }

        private string _LocalVer = "";
        public int[] Array_LocalVer { get; set; }
        [DataMember(Name = "LocalVer")]
        public string LocalVer
        {
            get { return _LocalVer; }
            set
            {
                this._LocalVer = value;
                this.Array_LocalVer = ParseVer4(value);
                
                // Only an empty or null local version changes UpdateStatus, to CanInstall; a
                // non-empty value leaves whatever status was there.
                if(string.IsNullOrEmpty(value) == true)
                {                    
                    this.UpdateStatus = Enum_UpdateStatus.CanInstall;
                }
                
            }
        }
        private string _UpdateMinVer = "";
        public int[] Array_UpdateMinVer { get; set; }
        /// <summary>
        /// The JSON key is the spelling given in Name, UpdateMminVer, not the property name.
        /// </summary>
        [DataMember(Name = "UpdateMminVer")]
        public string UpdateMinVer
        {
            get { return _UpdateMinVer; }
            set
            {
                this._UpdateMinVer = value;

                this.Array_UpdateMinVer = ParseVer4(value);
            }
        }

        [DataMember(Name = "Size")]
        public long Size { get; set; }

        [DataMember(Name = "Device")]
        public int Device {get;set;}

        [DataMember(Name = "WebPath")]
        public string WebPath { get; set; }

        [DataMember(Name = "LocalPath")]
        public string LocalPath { get; set; }

        [DataMember(Name = "Description")]
        public string Description { get; set; }

        [DataMember(Name = "TimeOut")]
        public int TimeOut { get; set; }

        /// <summary>
        /// Not a data member, so it is false after deserialization until code sets it; Installed
        /// likewise starts at 0.
        /// </summary>
        public bool IsSupport { get; set; }
		
        [DataMember(Name = "HardwareId")]
        public string HardwareId { get; set; }

        public int Installed { get; set; }

        [DataMember(Name = "InstallReboot")]
        public int InstallReboot { get; set; }

        [DataMember(Name = "SetupFile")]
        public string SetupFile { get; set; }

        [DataMember(Name = "SetupParm")]
        public string SetupParm { get; set; }

        [DataMember(Name = "ShowUI")]
        public int ShowUI { get; set; }

        /// <summary>
        /// Not a data member; it holds the enum's zero value unless the LocalVer setter assigned
        /// CanInstall.
        /// </summary>
        public Enum_UpdateStatus UpdateStatus { get; set; }

        [DataMember(Name = "Support")]
        public SupportContent Support { get; set; }

    }

    [DataContract()]
    public class Execution
    {
        [DataMember(Name = "Arguments")]
        public string Arguments { get; set; }

        [DataMember(Name = "CommandLine")]
        public string CommandLine { get; set; }

        [DataMember(Name = "FilePath")]
        public string FilePath { get; set; }

        [DataMember(Name = "FileName")]
        public string FileName { get; set; }

        [DataMember(Name = "RegistryKey")]
        public string RegistryKey { get; set; }

        [DataMember(Name = "RegistryValue")]
        public string RegistryValue { get; set; }

    }

    /// <summary>
    /// JSON-mapped store entry; DeviceID is a list of strings read as-is.
    /// </summary>
    [DataContract]
	public class Define_Store
	{
		[DataMember(Name = "iType")]
		public int iType { get; set; }

	    [DataMember(Name = "DisplayStr")]
		public string DisplayStr { get; set; }

		[DataMember(Name = "Url")]
		public string Url { get; set; }

	    [DataMember(Name = "Description")]
	    public string Description { get; set; }

	    [DataMember(Name = "DeviceID")]
	    public List<string> DeviceID { get; set; }
	}

	/// <summary>
	/// Root object of the recommended-app JSON, holding the list under the RecommendedApp key.
	/// </summary>
	[DataContract]
	public class RecommendAppWrapper
	{
		[DataMember(Name = "RecommendedApp")]
		public List<Define_RecommendApp> RecommendedApp {get; set;}
    }

	/// <summary>
	/// One recommended app as read from JSON. Banner images come in two JSON shapes, and
	/// GetBannerImageByRegion picks between them.
	/// </summary>
	[DataContract]
	public class Define_RecommendApp
	{
		// Basic Info
		[DataMember(Name = "LastUpdated")]
		public string LastUpdated { get; set; }

		[DataMember(Name = "Title")]
		public string Title { get; set; }

		[DataMember(Name = "Description")]
        public List<MultiLanguage> Description {  get; set; }

		[DataMember(Name = "WebsiteURL")]
		public string WebsiteURL { get; set; }

		/// <summary>
		/// The DataContract serializers also read non-public members marked DataMember, so these
		/// private properties are filled from the BannerImage and BannerImages keys.
		/// </summary>
		[DataMember(Name = "BannerImage")]
        private string _bannerImageString { get; set; } // Backward compatibility

        [DataMember(Name = "BannerImages")]
        private List<MultiLanguage> _bannerImageList { get; set; } // New multi-language format

        /// <summary>
        /// With a non-empty list, this tries an exact region match (ignoring case), then "US", then
        /// the first entry; otherwise it returns the single old-format string. For example, entries
        /// [JP, US] with region "de" return the US content. A matched entry whose Content is null
        /// returns null, while the first-entry and old-format paths turn null into an empty string.
        /// </summary>
        public string GetBannerImageByRegion(string currentRegion)
        {
            // If new format exists, use it
            if (_bannerImageList != null && _bannerImageList.Count > 0)
            {
                // Try exact region match first
                var regionMatch = _bannerImageList.FirstOrDefault(x => 
                    string.Equals(x.Region, currentRegion, StringComparison.OrdinalIgnoreCase));
                if (regionMatch != null) return regionMatch.Content;
                
                // Fallback to US
                var usMatch = _bannerImageList.FirstOrDefault(x => 
                    string.Equals(x.Region, "US", StringComparison.OrdinalIgnoreCase));
                if (usMatch != null) return usMatch.Content;
                
                // Return first available
                return _bannerImageList.FirstOrDefault()?.Content ?? string.Empty;
            }
            
            // Backward compatibility - return old single value
            return _bannerImageString ?? string.Empty;
        }

		[DataMember(Name = "MinimumComponentVersion")]
		public string MinimumComponentVersion { get; set; }		

		[DataMember(Name = "BlockedInLCID")]
		public List<string> BlockedInLCID { get; set; }

		[DataMember(Name = "BlockedInRegion")]
		public List<string> BlockedInRegion { get; set; }

		[DataMember(Name = "BlockedInOSVer")]
		public List<string> BlockedInOSVer { get; set; }

		// Requirements and Installation
		[DataMember(Name = "Requirements")]
		public List<Requirement> Requirements { get; set; }

		/// <summary>
		/// The JSON key "Installation" fills InstallationMethod; likewise "ToastServer" and
		/// "Execution" fill the two Execution properties below.
		/// </summary>
		[DataMember(Name = "Installation")]
		public Installation InstallationMethod { get; set; }

        // Execution for TOAST Server
        [DataMember(Name = "ToastServer")]
        public Execution ToastServerMethod { get; set; }

        [DataMember(Name = "Execution")]
		public Execution ExecutionMethod { get; set; }
	}

	[DataContract]
    public class MultiLanguage
    {
        /// <summary>
        /// Region is matched case-insensitively by GetBannerImageByRegion.
        /// </summary>
        [DataMember(Name = "Region")]
        public string Region { get; set; }

        [DataMember(Name = "LCID")]
        public string LCID { get; set; }

        [DataMember(Name = "Content")]
        public string Content { get; set; }
    }

    // InstallerInfo - 將 Region, LCID, CheckSum, URL 作為一個集合
    [DataContract]
    public class InstallerInfo
    {
        /// <summary>
        /// Grouped per region; the JSON key "Param" maps to InstallParam below.
        /// </summary>
        [DataMember(Name = "Region")]
        public string Region { get; set; }

        [DataMember(Name = "LCID")]
        public string LCID { get; set; }

        [DataMember(Name = "CheckSum")]
        public string CheckSum { get; set; }

        [DataMember(Name = "URL")]
        public string URL { get; set; }

        [DataMember(Name = "Param")]
        public string InstallParam { get; set; }
    }

    // Requirement - 包含 Installers 集合
    [DataContract]
    public class Requirement
    {
        // 這裡是需要被過濾的欄位
        [DataMember(Name = "Platform")]
        public string Platform { get; set; }

        [DataMember(Name = "WebsiteURL")]
        public string WebsiteURL { get; set; }

        [DataMember(Name = "DeviceID")]
        public List<string> DeviceID { get; set; }

        [DataMember(Name = "Series")]
        public List<string> Series { get; set; }

        [DataMember(Name = "Model")]
        public List<string> Model { get; set; }

        [DataMember(Name = "Installers")]
        public List<InstallerInfo> Installers { get; set; }

        // Helper method to get installer for specific region
        public InstallerInfo GetInstallerByRegion(string regionCode)
        {
            // Returns null when there is no list, the list is empty, or neither the exact region
            // nor "default" matches. For example, "TW" against entries [US, default] returns the
            // default entry. Unlike the banner lookup, there is no US fallback.
            if (Installers == null || Installers.Count == 0)
                return null;

            // Try to find exact match
            var installer = Installers.FirstOrDefault(i =>
                string.Equals(i.Region, regionCode, StringComparison.OrdinalIgnoreCase));

            if (installer != null)
                return installer;

            // Fallback to default
            return Installers.FirstOrDefault(i =>
                string.Equals(i.Region, "default", StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Installation details read from JSON: an Appx package name and a registry key/value pair,
    /// stored as plain strings.
    /// </summary>
    [DataContract]
	public class Installation
	{
		[DataMember(Name = "AppxPackage")]
		public string AppxPackage { get; set; }

		[DataMember(Name = "RegistryKey")]
		public string RegistryKey { get; set; }

		[DataMember(Name = "RegistryValue")]
		public string RegistryValue { get; set; }
	}



}
