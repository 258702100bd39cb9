/*
 * Makes a UI element clickable as a chat channel button. SetChannel stores the name and shows it
 * in a child Text, and a click asks the scene's ChatGui to show that channel.
 */
using Photon.Chat;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Photon.Realtime;
using ExitGames.Client.Photon;

namespace Photon.Chat.Demo
{
    public class ChannelSelector : MonoBehaviour, IPointerClickHandler    // the IPointerKlickHandler enables a component to be clickable
    {
        public string Channel;

        public void SetChannel(string channel)
        {
            this.Channel = channel;
            this.GetComponentInChildren<Text>().text = this.Channel;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            FindObjectOfType<ChatGui>().ShowChannel(this.Channel);
        }
    }
}
