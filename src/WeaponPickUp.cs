/*
 * Declares a MonoBehaviourPun subclass with no members of its own.
 */
using UnityEngine;
using Photon.Pun;

public class WeaponPickUp : MonoBehaviourPun
{
}
