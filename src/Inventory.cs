/*
 * Tracks which collectibles the player has found, as a list of unique names. AddItem unlocks a
 * mapped platform achievement, shows the pickup notification, then adds the name if it is new;
 * RemoveItem, Clear and IsItemExists work on the same list. Awake loads the list from PlayerPrefs
 * as a comma-separated string, and SaveLocal and GetItemsForCloud write it out in that same
 * format.
 */
using System;
using System.Collections.Generic;
using DorvoTec;
using UnityEngine;

/// <summary>
/// Сейчас инвентарь можно обновлять в 3 местах. Сам в себе, по интерналу и через облако от платформы
/// </summary>
public class Inventory : Singleton<Inventory>
{
    public const string KEY_ITEMS = "items";

    /// <summary>
    /// Each name is held at most once, and any serialized starting contents are merged with the
    /// saved ones on load.
    /// </summary>
    [SerializeField] private List<string> items = new List<string>();


    void Awake()
    {
        // Loading here fills the list before any Start method runs.
        Initialize();
    }

    public void Clear()
    {
        items.Clear();
    }

    /// <summary>
    /// Добавляем что-либо в инвентарь. Любой предмет.
    /// </summary>
    public void AddItem(ItemDTO itemDto)
    {
        // A name with a case below unlocks the achievement named in it, e.g. "zenit" unlocks
        // "camera". Other names, or a missing client, skip this step. Achievements fire even for
        // items already held.
        if (CoreManager.platformClient != null)
            switch (itemDto.name)
            {
                case "badge":
                    CoreManager.platformClient.Achieve("badge");
                    break;
                case "game":
                    CoreManager.platformClient.Achieve("disc");
                    break;
                case "dogTag":
                    CoreManager.platformClient.Achieve("dogtag");
                    break;
                case "cassette":
                    CoreManager.platformClient.Achieve("cassette");
                    break;
                case "shell":
                    CoreManager.platformClient.Achieve("shell");
                    break;
                case "lighter":
                    CoreManager.platformClient.Achieve("lighter");
                    break;
                case "horse":
                    CoreManager.platformClient.Achieve("horse");
                    break;
                case "flask":
                    CoreManager.platformClient.Achieve("flask");
                    break;
                case "photo":
                    CoreManager.platformClient.Achieve("photo");
                    break;
                case "dadNote":
                    CoreManager.platformClient.Achieve("note");
                    break;
                case "solChibi":
                    CoreManager.platformClient.Achieve("chibi");
                    break;
                case "zenit":
                    CoreManager.platformClient.Achieve("camera");
                    break;
            }

        // The notification shows for every pickup, duplicates included; only the add below is
        // skipped for them.
        FindObjectOfType<ItemNotification>().ItemReceived(itemDto.image, itemDto.name);
        if (items.Contains(itemDto.name))
        {
            return;
        }

        items.Add(itemDto.name);
    }

    public bool IsItemExists(string itemName)
    {
        // Find returns null when no name matches, so this is an ordinal equality test, and a null
        // name gives false.
        return items.Find(item => item.Equals(itemName)) != null;
    }

    /// <summary>
    /// Удаляем что-либо в инвентарe. Любой предмет.
    /// </summary>
    public bool RemoveItem(ItemDTO itemDto)
    {
        if (!items.Contains(itemDto.name))
        {
            return false;
        }

        items.Remove(itemDto.name);
        return true;
    }

    public List<string> GetItems()
    {
        // Returns the live list, so changes a caller makes alter the inventory itself.
        return items;
    }

    public string GetItemsForCloud()
    {
        // Joins names with commas in list order, e.g. [badge, shell] gives "badge,shell". The
        // trailing comma is trimmed, and an empty list gives an empty string.
        string itemsString = string.Empty;
        foreach (string item in items)
        {
            itemsString += item + ",";
        }

        if (itemsString.Length > 0)
        {
            itemsString = itemsString.Remove(itemsString.Length - 1);
        }

        return itemsString;
    }

    /// <summary>
    /// Загружаем данные из файла
    /// </summary>
    public void Initialize()
    {
        // A missing key yields an empty string, which takes the else branch.
        string itemsFromString = PlayerPrefs.GetString(KEY_ITEMS);
        Debug.Log("Local inventory loaded: " + itemsFromString);
        try
        {
            if (!string.IsNullOrEmpty(itemsFromString))
            {
                string[] arr = itemsFromString.Split(',');
                foreach (string i in arr)
                {
                    if (string.IsNullOrEmpty(i))
                    {
                        continue;
                    }

                    // Skips names already present, so serialized and saved names merge without
                    // duplicates.
                    if (items.Contains(i))
                    {
                        continue;
                    }

                    Debug.Log(i);
                    items.Add(i);
                }
            }
            else
            {
                // With nothing stored, the current list is written out at once so the key exists.
                SaveLocal();
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            // Any failure leaves an empty inventory rather than a partly loaded one.
            items = new List<string>();
        }
    }


    /// <summary>
    /// Сохраняем инвентарь в файл
    /// </summary>
    public void SaveLocal()
    {
        // Uses the same format as GetItemsForCloud, so Initialize can split it back.
        string itemsString = string.Empty;
        foreach (string item in items)
        {
            itemsString += item + ",";
        }

        if (itemsString.Length > 0)
        {
            itemsString = itemsString.Remove(itemsString.Length - 1);
        }

        // Only this write persists; AddItem, RemoveItem and Clear change memory alone.
        PlayerPrefs.SetString(KEY_ITEMS, itemsString);
    }
}
