/*
 * Player save data that CoreManager converts to and from JSON; the public fields are what
 * JsonUtility writes.
 */
using System;
using System.Collections.Generic;
using DorvoTec;
using UnityEngine;

namespace DorvoTec {
	[System.Serializable]
	public class Profile {
		public List<int> openLevels;
		public int lastLevel;
	    public int lastScene;
		public List<int> openAchieves;
		public bool firstLaunch;

		public int testResult;

		public bool subsOn, vsync;

        public bool isOver;
        public float savedAudioClipPosition;
        public float volume;

		/// <summary>
		/// Defaults for a new player: levels 0, 1 and 2 open, scene 1, first launch set, subtitles
		/// and vsync on, volume 100.
		/// </summary>
		public Profile() {
			openLevels = new List<int>();
			openLevels.Add (0);
            openLevels.Add(1);
            openLevels.Add(2);
		    lastScene = 1;

			openAchieves = new List<int> ();

			firstLaunch = true;

			subsOn = true;
			vsync = true;

            volume = 100f;
		}
	}
}
