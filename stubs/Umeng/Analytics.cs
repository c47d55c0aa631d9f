// Stand-in for Umeng's Analytics (analytics server client): each call only logs what it would send.
// Nothing leaves the machine.
using UnityEngine;

namespace Umeng
{
	public static class Analytics
	{
		/// <summary>Would open the analytics session for the app key and channel.</summary>
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			Debug.Log("Umeng Analytics.StartWithAppKeyAndChannelId " + appKey + " " + channelId);
		}

		/// <summary>Would count one event of that id.</summary>
		public static void Event(string eventId)
		{
			Debug.Log("Umeng Analytics.Event " + eventId);
		}
	}
}
