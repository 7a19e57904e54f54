/*
 * Keeps one Steam client across scenes, updates it each frame and uses it for achievements and
 * cloud saves. Awake removes duplicates, writes steam_appid.txt and creates the client. If the
 * client is not valid it stays null, and the public methods then fall back to local PlayerPrefs or
 * do nothing. Profile text is kept in PlayerPrefs under profile1 and items under items, mirrored
 * to the remote files Save and Items.
 */
using Facepunch.Steamworks;
using System;
using System.IO;
using UnityEngine;
using DorvoTec;

/// <summary>
/// A Steamworks client attached to a Unity object so that it
/// persists throughout all of your scenes.
/// </summary>
public class SteamClient : MonoBehaviour,IPlatformClient
{
    /// <summary>
    /// Set this to your Steam AppId before compiling
    /// </summary>
    public uint AppId;

    /// <summary>
    /// Null when Steam could not start or after OnDisable.
    /// </summary>
    Client client;

    void Awake()
    {
        // Kept across scene loads. An instance that finds a different SteamClient first destroys
        // its own GameObject.
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);

        if(FindObjectOfType<SteamClient>() != this)
        {
            Destroy(this.gameObject);
            return;
            
        }
        // An AppId of 0 throws and stops Awake before any client is created.
        if (AppId == 0) throw new Exception("You need to set the AppId to your game");

        Config.ForUnity(Application.platform.ToString());

        try
        {
            // A failed write is only logged, and initialization goes on.
            File.WriteAllText("steam_appid.txt", AppId.ToString());
        }
        catch(Exception e)
        {
            Debug.LogWarning("Couldn't write steam_appid.txt: " + e.Message);
        }

        if (client == null)
        {
            client = new Client(AppId);
        }

        if (!client.IsValid)
        {
            // Nulling the client makes every later call skip Steam.
            client = null;
            Debug.LogWarning("Couldn't initialize Steam");
            return;
        }

        Debug.Log("Steam Initialized: " + client.Username + " / " + client.SteamId);
    }
    void Update()
    {
        if (client == null) return;
        client.Update();
    }
    public void Achieve(string a)
    {
        if (client == null) return;
        client.Achievements.Trigger(a, true);
        // The achievement is set, then StoreStats is called to send it.
        client.Stats.StoreStats();
    }

    public void LoadProfile()
    {
        if (client == null)
        {
            // Without a client only the local save is read; Inventory is not initialized on this
            // path.
            CoreManager.ReadSave();
            Debug.Log("Local profile");
            return;
        }
        //Save
        if (client.RemoteStorage.FileExists("Save")&& client.RemoteStorage.FileExists("Items"))
        {

            RemoteFile saveFile = client.RemoteStorage.OpenFile("Save");

            if (saveFile.IsDownloaded)
            {
                string loadedText = saveFile.ReadAllText();
                PlayerPrefs.SetString("profile1", loadedText);
                Debug.Log("Steam cloud profile: " + loadedText);
                CoreManager.ReadSave();
            }
            else
            {                    
                Debug.Log("Steam cloud try loading... ");
                // The download finishes later, so both callbacks set the volume themselves; the
                // volume line at the end of the method runs before them.
                saveFile.Download(() => {
                    string loadedText = saveFile.ReadAllText();
                    PlayerPrefs.SetString("profile1", loadedText);
                    CoreManager.ReadSave();
                    AudioListener.volume = CoreManager.profile.volume * 0.01f;
                    Debug.Log("Steam cloud profile: " + loadedText); 
                }, 
                (fail) => {
                    CoreManager.ReadSave();
                    AudioListener.volume = CoreManager.profile.volume * 0.01f;
                    Debug.Log("Local profile");
                });
            }
            RemoteFile itemsFile  = client.RemoteStorage.OpenFile("Items");
            // Items text is copied only if the file is already downloaded; otherwise Inventory
            // initializes without it.
            if (itemsFile != null && itemsFile.IsDownloaded)
            {
                string loadedText = itemsFile.ReadAllText();
                PlayerPrefs.SetString("items", loadedText);
                Debug.Log("Steam cloud items: " + loadedText);
                Inventory.Instance.Initialize();
            }
            else
            {          
                Inventory.Instance.Initialize();
            }
        }
        else
        {
            CoreManager.ReadSave();
            Inventory.Instance.Initialize();
            Debug.Log("Local profile, because no remote file!");
        }
        // Volume is stored as a percent; for example, 80 becomes 0.8.
        AudioListener.volume = CoreManager.profile.volume * 0.01f;
    }


    public void SaveProfile(string text)
    {
        // PlayerPrefs is written first, so the profile is saved locally even without Steam.
        PlayerPrefs.SetString("profile1", text);
        if (client == null) return;
        // The remote file is created when missing, then written.
        if(client.RemoteStorage.FileExists("Save"))
        {
            client.RemoteStorage.WriteString("Save", text);
        }
        else
        {
            client.RemoteStorage.CreateFile("Save");
            client.RemoteStorage.WriteString("Save", text);
        }
        Debug.Log("Steam cloud profile: Saved!");
    }
    void OnDisable()
    {
        if (client != null)
        {
            // The client is disposed here, so Update and the save methods skip Steam afterward.
            client.Dispose();
            client = null;
        }
    }

    public void SaveItems()
    {
        // The items text is fetched again for the remote write rather than reused.
        PlayerPrefs.SetString("items", Inventory.Instance.GetItemsForCloud());
        if (client == null) return;
        if (client.RemoteStorage.FileExists("Items"))
        {
            client.RemoteStorage.WriteString("Items", Inventory.Instance.GetItemsForCloud());
        }
        else
        {
            client.RemoteStorage.CreateFile("Items");
            client.RemoteStorage.WriteString("Items", Inventory.Instance.GetItemsForCloud());
        }
        Debug.Log("Steam cloud items: Saved!");
    }
}
