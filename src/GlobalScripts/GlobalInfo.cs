/*
 * Static state shared by all scripts and kept across scene loads: mission number, shot requests
 * from buttons, and pause, camera and sound flags.
 */
using UnityEngine;


namespace GlobalScripts {
	public static class GlobalInfo
	{
		public static bool cameraFlag,cameraTrans;
		public static int levelnumber;
		public static bool istankshell,isgunshell,ismshell,aaaa,bbbb,isStartlauch;
		public static bool isPause;
		public static bool targetposdefault = true; 
		public static bool istankaim = true;
		public static bool isSound = true,isMusic=true,isLeadBolt = true;
	}
}
