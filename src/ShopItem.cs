/*
 * Attaches a public integer ID to a game object and stores nothing else.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public int ID;
}
