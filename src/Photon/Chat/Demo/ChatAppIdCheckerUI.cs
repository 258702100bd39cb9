/*
 * Every frame, also in the editor, shows a red warning in the Description text when the PUN server
 * settings have no chat AppId.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;

namespace Photon.Chat.Demo
{
    // disable warning about obsolete options. we use those internally, only
    #pragma warning disable 618

    [ExecuteInEditMode]
    public class ChatAppIdCheckerUI : MonoBehaviour
    {
        public Text Description;

        public bool WizardOpenedOnce;

        public void Update()
        {
            string hint = string.Empty;
            if (string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat))
            {
                hint = "<Color=Red>WARNING:</Color>\nPlease setup a Chat AppId in the PhotonServerSettings file.";
            }
            // Assigning the empty hint each frame clears the warning once an AppId has been
            // entered.
            this.Description.text = hint;
        }
    }
    #pragma warning restore 618
}
