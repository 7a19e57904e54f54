/*
 * Serializable item data, a name and a sprite, handed to Inventory.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemDTO
{
    public string name;
    public Sprite image;
}
