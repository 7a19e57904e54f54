// Stand-in for Facepunch.Steamworks (the Steam client library), only the members src/SteamClient.cs calls.
// Not Steam: a plain local stand-in. The client is valid when appId != 0, the user is the local
// account, remote storage is the folder <persistentDataPath>/SteamCloud and achievements are
// recorded in <persistentDataPath>/SteamAchievements.txt.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facepunch.Steamworks
{
    public static class Config
    {
        // Steam's version picks platform-specific settings; there is nothing to set up here.
        public static void ForUnity(string platform)
        {
        }
    }

    public class Client : IDisposable
    {
        // Base of the individual-account SteamID64 range.
        const ulong SteamIdBase = 76561197960265728UL;

        bool valid;

        public Client(uint appId)
        {
            valid = appId != 0;
            Username = Environment.UserName;
            SteamId = SteamIdFor(Username);
            Achievements = new Achievements();
            Stats = new Stats();
            RemoteStorage = new RemoteStorage();
        }

        public bool IsValid
        {
            get { return valid; }
        }

        public string Username { get; private set; }

        // Not a real Steam id: the SteamID64 base plus a 32-bit FNV-1a hash of the user name,
        // so the same user always gets the same number.
        public ulong SteamId { get; private set; }

        public Achievements Achievements { get; private set; }

        public Stats Stats { get; private set; }

        public RemoteStorage RemoteStorage { get; private set; }

        public void Update()
        {
        }

        public void Dispose()
        {
            valid = false;
        }

        static ulong SteamIdFor(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name ?? string.Empty)
            {
                hash ^= c;
                hash *= 16777619;
            }
            return SteamIdBase + hash;
        }
    }

    public class Achievements
    {
        internal Achievements()
        {
        }

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "SteamAchievements.txt"); }
        }

        // Records the achievement once (one name a line).
        public bool Trigger(string id, bool apply = true)
        {
            string path = FilePath;
            if (File.Exists(path) && File.ReadAllLines(path).Contains(id))
            {
                return true;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.AppendAllText(path, id + Environment.NewLine);
            return true;
        }
    }

    public class Stats
    {
        internal Stats()
        {
        }

        public bool StoreStats()
        {
            return true;
        }
    }

    public class RemoteStorage
    {
        internal RemoteStorage()
        {
        }

        static string Folder
        {
            get
            {
                string folder = Path.Combine(Application.persistentDataPath, "SteamCloud");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        static string PathOf(string path)
        {
            return Path.Combine(Folder, path);
        }

        public bool FileExists(string path)
        {
            return File.Exists(PathOf(path));
        }

        public RemoteFile OpenFile(string path)
        {
            string full = PathOf(path);
            return File.Exists(full) ? new RemoteFile(full) : null;
        }

        public RemoteFile CreateFile(string path)
        {
            string full = PathOf(path);
            File.WriteAllText(full, string.Empty);
            return new RemoteFile(full);
        }

        public bool WriteString(string path, string text)
        {
            File.WriteAllText(PathOf(path), text ?? string.Empty);
            return true;
        }
    }

    public class RemoteFile
    {
        readonly string fullPath;

        internal RemoteFile(string fullPath)
        {
            this.fullPath = fullPath;
        }

        // The files are local, so they are always downloaded.
        public bool IsDownloaded
        {
            get { return true; }
        }

        public string ReadAllText()
        {
            return File.ReadAllText(fullPath);
        }

        // Nothing to fetch: calls onSuccess at once.
        public bool Download(Action onSuccess = null, Action<object> onFailure = null)
        {
            if (onSuccess != null)
            {
                onSuccess();
            }
            return true;
        }
    }
}
