/*
 * Abstract base for the manager script of each level scene. Start reports the level start to
 * CoreManager, which updates and saves the profile. It then hides and confines the cursor, builds
 * ManagerTools from a new AudioSource plus the speakers and music controller found in the scene,
 * and publishes itself as instance. Subclasses supply EventAdd and LoadNextLevel; an overriding
 * Start must call base.Start to keep this setup.
 */
using DorvoTec;
using I2.Loc;
using UnityEngine;

namespace DorvoTec.Scripting
{
    public abstract class ManagerLvlBase : MonoBehaviour
    {
        [SerializeField] protected int lvlNumber = 1;
        [SerializeField] protected int sceneNumber = 1;
        
        protected ManagerTools hv;

				private static ManagerLvlBase _instance;
				public static ManagerLvlBase instance { get { return _instance; } private set { _instance = value; } }

        public abstract void EventAdd(int id);
				public abstract void LoadNextLevel();
    
        protected virtual void Start()
        {
            CoreManager.OnStartLevel(lvlNumber, sceneNumber);
            Cursor.visible = false;
            hv = new ManagerTools(this, gameObject.AddComponent<AudioSource>(), FindObjectsOfType<Speaker>(), FindObjectOfType<MusicController>());
            hv.Start();

						instance = this;
            Cursor.lockState = CursorLockMode.Confined;
        }

        private void Update()
        {
        }

        public ManagerTools GetManagerTools() { return hv; }

        public static string GetString(string key)
        {
            return ScriptLocalization.Get(key);
        }
    }
}
