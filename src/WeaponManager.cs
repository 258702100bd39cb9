/*
 * Lets the owning client switch between sword and bow with keys 1 and 2. It sends the choice by
 * RPC so every client toggles the same two objects.
 */
using UnityEngine;
using Photon.Pun;

public class WeaponManager : MonoBehaviourPun
{
    public GameObject sword;
    public GameObject bow;

    void Update()
    {
        if (photonView.IsMine)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                photonView.RPC("SwitchWeapon", RpcTarget.All, "sword");
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                photonView.RPC("SwitchWeapon", RpcTarget.All, "bow");
            }
        }
    }

    [PunRPC]
    public void SwitchWeapon(string weapon)
    {
        // Any other string leaves both weapons as they are.
        if (weapon == "sword")
        {
            sword.SetActive(true);
            bow.SetActive(false);
        }
        else if (weapon == "bow")
        {
            sword.SetActive(false);
            bow.SetActive(true);
        }
    }
}
