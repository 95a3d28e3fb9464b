/*
 * Keeps Android local notifications in step with app focus. Pending notifications are cancelled at
 * startup and whenever focus returns, and a fresh set is scheduled when focus is lost. Each
 * notification kind uses a fixed id from 1 to 5, and all are built in SheduleNotification with the
 * same title, ticker, icon and sound.
 */
using UnityEngine;
using System;

public class LocalNotifications : MonoBehaviour
{
	#region Log
	private static void Log(string msg)
	{
		if (AppSettings._ != null && AppSettings._.DEBUG)
		{
			Debug.Log("Local Notifications | " + msg);
		}
	}
	#endregion

	#region Awake
	private void Awake()
	{
		ClearNotifications();
	}
	#endregion

	#region OnApplicationFocus
	private void OnApplicationFocus(bool focusStatus)
	{
		if (!focusStatus)
			OnFocusOut();
		else
			OnFocusOn();
	}
	#endregion

	#region OnFocusOut
	private void OnFocusOut()
	{
		ClearNotifications();
		// Cancelling first means the whole set is rebuilt from current game state on every focus
		// loss.
		SheduleAllNotifications();
	}
	#endregion

	#region OnFocusOn
	private void OnFocusOn()
	{
		ClearNotifications();
	}
	#endregion

	#region ClearNotifications
	private void ClearNotifications()
	{
		Area730.Notifications.AndroidNotifications.cancelAll();
	}
	#endregion

	#region SheduleNotification
	private void SheduleNotification(int id, string msg, DateTime date)
	{
		Area730.Notifications.NotificationBuilder nb = new Area730.Notifications.NotificationBuilder(id, "CYRATIA Ultimate Rush", msg);
		// The delay is the span from now to the target date, so callers pass absolute times.
		nb.setDelay((date - DateTime.Now));
		nb.setTicker("CYRATIA Ultimate Rush");
		nb.setLargeIcon("cyratia_icon");
		nb.setSound("levelup");
		Area730.Notifications.AndroidNotifications.scheduleNotification(nb.build());

		Log("Notification Sheduled! ## Message: " + msg + " ## To date: " + date.ToString());
	}
	#endregion

	#region GetPlayerForNotification
	/// <summary>
	/// Finding purchased player with closest fitness
	/// </summary>
	private PlayerForNotification GetPlayerForNotification()
	{
		{
			// p only matters once indx is set, and by then it holds a purchased player's data.
			// Field 0 acts as current fitness and field 1 as an addition to DefaultMaxFitness.
			string[] p = DAO.GetPlayerData(0).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

			int indx = -1;
			string[] splitted = DAO.PurchasedPlayers.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string id in splitted)
			{
				string[] t = DAO.GetPlayerData(int.Parse(id)).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
				// Only players at or below half their maximum qualify. For example, default 100
				// plus 20 gives a threshold of 60, so fitness 55 qualifies. Among qualifiers, the
				// highest fitness wins.
				if (int.Parse(t[0]) <= (DAO.Settings.DefaultMaxFitness + int.Parse(t[1])) / 2)
				{
					if (indx > -1)
					{
						if (int.Parse(t[0]) > int.Parse(p[0]))
						{
							p = t;
							indx = int.Parse(id);
						}
					}
					else
					{
						p = t;
						indx = int.Parse(id);
					}
				}
			}
			if (indx < 0)
				return new PlayerForNotification();

			int fitnessToFull = (DAO.Settings.DefaultMaxFitness + int.Parse(p[1])) - int.Parse(p[0]);
			// Example: a maximum of 120 minus fitness 55 leaves 65; at 5 per minute that is 13
			// minutes, rounded before being added to now.
			float minutesToFullFitness = fitnessToFull / DAO.Settings.FitnessPerMinute;
			// The player id doubles as the index into PlayerStructures.
			return new PlayerForNotification(PrefabManager.instanse.PlayerStructures[indx].PlayerName, DateTime.Now.AddMinutes(Mathf.Round(minutesToFullFitness)));
		}
	}

	public class PlayerForNotification
	{
		public bool IsEmpty;
		public string PlayerName;
		public DateTime FullFitnessDate;

		public PlayerForNotification()
		{
			IsEmpty = true;
		}
		public PlayerForNotification(string name, DateTime fullFitnessDate)
		{
			IsEmpty = false;
			PlayerName = name;
			FullFitnessDate = fullFitnessDate;
		}
	}
	#endregion

	#region SheduleAllNotifications
	private void SheduleAllNotifications()
	{
		if (!DAO.IsNotificationsEnabled)
			return;

		string msg;

		#region first notification
		// The quick-start check excludes new users, so ids 1 and 3 are never both scheduled.
		if (UserData.Instance.userType == UserData.UserType.NEW_USER)
		{
			msg = DAO.Language.GetString("ln-fn");
			SheduleNotification(1, msg, DateTime.Now.AddHours(2));
		}
		#endregion

		#region by fitness
		PlayerForNotification player = GetPlayerForNotification();
		if (!player.IsEmpty)
		{
			msg = DAO.Language.GetString("ln-btfe").Replace("%PLAYERNAME%", player.PlayerName);
			SheduleNotification(2, msg, player.FullFitnessDate.AddMinutes(5));
		}
		#endregion

		#region quick start
		if (DAO.NumOfCompletedCups == 0 && DAO.ActiveRunID == -1 && UserData.Instance.userType != UserData.UserType.NEW_USER)
		{
			msg = DAO.Language.GetString("ln-nqs");
			SheduleNotification(3, msg, DateTime.Now.AddHours(23));
		}
		#endregion

		#region better deck every 7 days
		// Ids 4 and 5 are scheduled on every pass while notifications are enabled.
		msg = DAO.Language.GetString("ln-bd7");
		SheduleNotification(4, msg, DateTime.Now.AddDays(7));
		#endregion

		#region better deck every 2 days
		msg = DAO.Language.GetString("ln-bd2");
		SheduleNotification(5, msg, DateTime.Now.AddDays(2));
		#endregion	
	}
	#endregion
}
