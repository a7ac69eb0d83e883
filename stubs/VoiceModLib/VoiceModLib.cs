// Stand-in for the voice-changer client library (namespace PELRAVEL_VoiceModLib), which is not in
// the repo: the client class and the message types that 039's voice tab uses. Compiled into 039.
// The client talks JSON over a WebSocket to the voice-changer program on this machine, at the
// address in the environment variable VOICECHANGER_URL (for example ws://127.0.0.1:PORT/). Each
// request is {"action", "id", "payload"}, named after the client's method; each message received is
// raised as voicemodUpdateEvent, typed by its "action" (or "actionType"). With no address set or no
// program listening, Connect reports false.
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PELRAVEL_VoiceModLib
{
    public class PELRAVELxVoiceMod
    {
        public event EventHandler<bool> voicemodConnectStatusEvent;
        public event EventHandler<voiceModRootObj> voicemodUpdateEvent;
        public event EventHandler<string> voicemodErrorEvent;
        /// <summary>Each message sent ("OutputUIUpdate" as sender) and received ("InputUIUpdate").</summary>
        public event EventHandler<string> voicemodDebugInOutputEvent;

        private ClientWebSocket socket;
        private bool voiceChangerOn = true;

        public static string Address
        {
            get { return Environment.GetEnvironmentVariable("VOICECHANGER_URL") ?? ""; }
        }

        /// <summary>
        /// Connects and, once connected, raises a "Connected" update with the program's version
        /// (taken from the first message it sends, when that carries one).
        /// </summary>
        public void Connect()
        {
            try
            {
                socket = new ClientWebSocket();
                if (Address.Length > 0)
                    socket.ConnectAsync(new Uri(Address), CancellationToken.None).Wait(3000);
            }
            catch (Exception ex)
            {
                voicemodErrorEvent?.Invoke(this, ex.Message);
            }
            bool connected = socket != null && socket.State == WebSocketState.Open;
            voicemodConnectStatusEvent?.Invoke(this, connected);
            if (!connected)
                return;
            Task.Run(() => Receive(socket));
        }

        public void registerClient(string ClientKey)
        {
            Send("registerClient", new JObject { ["clientKey"] = ClientKey });
        }

        public void getVoices()
        {
            Send("getVoices", new JObject());
        }

        public void getBitmap(string VoiceID)
        {
            Send("getBitmap", new JObject { ["voiceID"] = VoiceID });
        }

        public void selectVoice(string VoiceID)
        {
            Send("selectVoice", new JObject { ["voiceID"] = VoiceID });
        }

        /// <summary>Switches the voice changer on when it was off, and off when it was on.</summary>
        public void voiceChanger_OnOff()
        {
            voiceChangerOn = !voiceChangerOn;
            Send("toggleVoiceChanger", new JObject { ["value"] = voiceChangerOn });
        }

        private void Send(string Action, JObject Payload)
        {
            if (socket == null || socket.State != WebSocketState.Open)
            {
                voicemodErrorEvent?.Invoke(this, "not connected");
                return;
            }
            string text = new JObject { ["action"] = Action, ["id"] = Guid.NewGuid().ToString(), ["payload"] = Payload }.ToString(Formatting.None);
            voicemodDebugInOutputEvent?.Invoke("OutputUIUpdate", text);
            try
            {
                socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None).Wait(3000);
            }
            catch (Exception ex)
            {
                voicemodErrorEvent?.Invoke(this, ex.Message);
            }
        }

        private async Task Receive(ClientWebSocket ws)
        {
            byte[] buffer = new byte[64 * 1024];
            bool first = true;
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    StringBuilder message = new StringBuilder();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            voicemodConnectStatusEvent?.Invoke(this, false);
                            return;
                        }
                        message.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    }
                    while (!result.EndOfMessage);
                    string text = message.ToString();
                    voicemodDebugInOutputEvent?.Invoke("InputUIUpdate", text);
                    if (first)
                    {
                        first = false;
                        voicemodUpdateEvent?.Invoke(this, Parse(text, "Connected"));
                    }
                    voiceModRootObj update = Parse(text, null);
                    if (update != null)
                        voicemodUpdateEvent?.Invoke(this, update);
                }
            }
            catch (Exception ex)
            {
                voicemodErrorEvent?.Invoke(this, ex.Message);
            }
        }

        /// <summary>
        /// The message as the type its action names (voiceModRootObj for the others); null when it
        /// is not JSON or names no action.
        /// </summary>
        public static voiceModRootObj Parse(string Text, string Action)
        {
            JObject json;
            try
            {
                json = JObject.Parse(Text);
            }
            catch (JsonException)
            {
                return null;
            }
            string action = Action ?? (string)(json["actionType"] ?? json["action"]);
            if (string.IsNullOrEmpty(action))
                return null;
            Type type;
            switch (action)
            {
                case "Connected": type = typeof(voiceModConnectionObj); break;
                case "registerClient": type = typeof(voiceModregisterClientObj); break;
                case "toggleVoiceChanger": type = typeof(toggleVoiceChangerRootObj); break;
                case "getVoices": type = typeof(getVoicesRootObj); break;
                case "getBitmap": type = typeof(getBitmapRootObj); break;
                case "getCurrentVoice":
                case "voiceChangedEvent":
                case "voiceLoadedEvent": type = typeof(getCurrentVoiceRootObj); break;
                default: type = typeof(voiceModRootObj); break;
            }
            voiceModRootObj obj = (voiceModRootObj)json.ToObject(type);
            obj.actionType = action;
            return obj;
        }
    }

    public class voiceModRootObj
    {
        public string actionType { get; set; }
        public string id { get; set; }
    }

    public class voiceModConnectionObj : voiceModRootObj
    {
        public string appVersion { get; set; }
    }

    public class voiceModregisterClientObj : voiceModRootObj
    {
        public registerClientPayload payload { get; set; }

        public class registerClientPayload
        {
            public registerClientStatus status { get; set; }
        }

        public class registerClientStatus
        {
            public string code { get; set; }
        }
    }

    public class toggleVoiceChangerRootObj : voiceModRootObj
    {
        public toggleVoiceChangerObj actionObject { get; set; }

        public class toggleVoiceChangerObj
        {
            public bool value { get; set; }
        }
    }

    public class getVoicesRootObj : voiceModRootObj
    {
        public getVoicesObj actionObject { get; set; }

        public class getVoicesObj
        {
            public List<VoicesObj> voices { get; set; }
            public string currentVoice { get; set; }
        }
    }

    public class VoicesObj
    {
        public string id { get; set; }
        public string friendlyName { get; set; }
        public bool enabled { get; set; }
        public bool favorited { get; set; }
        public bool isCustom { get; set; }
        public bool isNew { get; set; }
    }

    public class getBitmapRootObj : voiceModRootObj
    {
        public getBitmapObj actionObject { get; set; }

        public class getBitmapObj
        {
            public string voiceID { get; set; }
            public bitmapResult result { get; set; }
        }

        public class bitmapResult
        {
            /// <summary>The voice's picture with a transparent background, Base64.</summary>
            public string transparent { get; set; }
        }
    }

    public class getCurrentVoiceRootObj : voiceModRootObj
    {
        public currentVoiceObj actionObject { get; set; }

        public class currentVoiceObj
        {
            public string voiceID { get; set; }
        }
    }
}
