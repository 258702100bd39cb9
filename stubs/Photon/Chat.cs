// Stand-in for Photon Chat's settings (Photon.Chat) and for the chat demo's window (Photon.Chat.Demo.ChatGui):
// the window holds each channel's messages and shows the one selected in its Text.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

namespace Photon.Chat
{
    public class ChatAppSettings
    {
        public string AppIdChat, AppVersion, FixedRegion, Server, ProxyServer;
        public DebugLevel NetworkLogging;
        public ConnectionProtocol Protocol;
        public bool EnableProtocolFallback;
        public ushort Port;
    }
}

namespace Photon.Chat.Demo
{
    public class ChatGui : MonoBehaviour
    {
        public Text channelText;
        public string shownChannel;
        // Stand-in only: the messages held for each channel.
        public Dictionary<string, List<string>> channels = new Dictionary<string, List<string>>();

        public void ShowChannel(string channelName)
        {
            if (channels.TryGetValue(channelName, out List<string> messages))
            {
                shownChannel = channelName;
                channelText.text = string.Join("\n", messages);
            }
        }
    }
}
