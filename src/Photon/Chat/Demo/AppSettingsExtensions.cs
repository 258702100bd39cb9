/*
 * Converts the Realtime connection settings into a ChatAppSettings so the chat client can reuse
 * them. The best-region and default-name-server flags turn into a null region and a null server.
 */
using Photon.Chat;

using UnityEngine;
using UnityEngine.UI;

namespace Photon.Chat.Demo
{
    public static class AppSettingsExtensions
    {
        public static ChatAppSettings GetChatSettings(this Photon.Realtime.AppSettings appSettings)
        {
            // The int port is narrowed to ushort, so a value above 65535 would be truncated, e.g.
            // 65536 becomes 0.
            return new ChatAppSettings
            {
                AppIdChat = appSettings.AppIdChat,
                AppVersion = appSettings.AppVersion,
                FixedRegion = appSettings.IsBestRegion ? null : appSettings.FixedRegion,
                NetworkLogging = appSettings.NetworkLogging,
                Protocol = appSettings.Protocol,
                EnableProtocolFallback = appSettings.EnableProtocolFallback,
                Server = appSettings.IsDefaultNameServer ? null : appSettings.Server,
                Port = (ushort) appSettings.Port,
                ProxyServer = appSettings.ProxyServer
            };
        }
    }
}
