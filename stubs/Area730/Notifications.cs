// Stand-in for Area730 Android notifications (Area730.Notifications): records what is scheduled.
using System;
using System.Collections.Generic;

namespace Area730.Notifications
{
	public class Notification
	{
		public int Id;
		public string Title, Body, SmallIcon, LargeIcon;
		public TimeSpan Delay;
		public long[] Vibrate;
	}

	public class NotificationBuilder
	{
		readonly Notification n = new Notification();

		public NotificationBuilder(int id, string title, string body) { n.Id = id; n.Title = title; n.Body = body; }
		public NotificationBuilder setDelay(TimeSpan delay) { n.Delay = delay; return this; }
		public NotificationBuilder setVibrate(long[] pattern) { n.Vibrate = pattern; return this; }
		public NotificationBuilder setSmallIcon(string icon) { n.SmallIcon = icon; return this; }
		public NotificationBuilder setLargeIcon(string icon) { n.LargeIcon = icon; return this; }
		public Notification build() { return n; }
	}

	public class AndroidNotifications
	{
		public static List<Notification> Scheduled = new List<Notification>();
		public static int ClearCount;

		public static void scheduleNotification(Notification notification) { Scheduled.Add(notification); }
		public static void cancelAll() { Scheduled.Clear(); }
		/// <summary>
		/// Only counts calls here; the plugin removes notifications already shown.
		/// </summary>
		public static void clearAll() { ClearCount++; }
	}
}
