using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

namespace UnityShared.Analytics
{
	/// <summary>
	/// The whole object, including private fields and eventMetaData, is written by BinaryFormatter,
	/// so renaming or retyping fields can break loading of existing save files.
	/// </summary>
	[Serializable] // make sure this is serializable so that will be able to save it locally
	public class AnalyticsData
	{
	    //  Time of the beginning of the session
	    public double 		timeSessionStart;
	    //  Time the last session started.
	    public double 		lastSessionTime;
	    //  Time the player started their first session using unity analytics
	    public TimeSpan 	firstDayPlayed;
	    //  Time the player last started a session
	    private TimeSpan 	lastDayPlayed;
	    //  Number of sessions over the course of the day
	    public int			sessionsToday;
	    //  Seconds since the last session
	    public double		timeSinceLastSession;
	    //  What version the device was on last session
	    private float		lastGameVersion;
	    //  Number of sessions since the last app update
	    public int			sessionsSinceUpdate;
	    //  Number of days the user has played consecutively
	    public int			consecutiveDaysPlaying;
	    //  The player was brought to be active after at least 7 days
	    public TimeSpan		reactivationDay;
	    //  This user has been reactivated since in the course of their usage
	    private bool		playerReactivated;
	    //  Number of days played since reactivation
	    public int			daysPlayedSinceReactivation;
	    //  Number of sessions since first date of reactivation
	    public int			sessionCountSinceRactivation;
	    //  Total number of sessions this user has played of the game at start of session
	    public int 			sessionCount;
	    //  First version of the game the player played
	    public String		firstVersion;
	    //  New User 'n', Reactivated User 'r'
	    public char 		userType;
	    //  Total Game Time
	    public int 			totalGameTime;
		//  Meta data for custom event types
		public AnalyticEventMetadata eventMetaData;
		//  Number of times that the player spent
		public int 			spentCount;
		//  Lifetime amount spent by the player
		public float 			lifeTimeSpent;
		
		public AnalyticsData()
		{
			timeSessionStart = 0;
			firstDayPlayed = HelperUtils.UnixTimeSpan();
			lastDayPlayed = HelperUtils.UnixTimeSpan();
			sessionsToday = 0;
			timeSinceLastSession = 0;
			lastSessionTime = 0;
			// A value of -1 makes the first version check always count as an update.
			lastGameVersion = -1;
			sessionsSinceUpdate = 0;
			consecutiveDaysPlaying = 0;
			reactivationDay = HelperUtils.UnixTimeSpan();
			playerReactivated = false;
			// -1 means the player has not been reactivated yet; the first day played after
			// reactivation brings these counts to 0.
			daysPlayedSinceReactivation = -1;
			sessionCountSinceRactivation = -1;
			sessionCount = 0;
			firstVersion = null;
			userType = 'x';
			totalGameTime = 0;
			eventMetaData = new AnalyticEventMetadata();
			spentCount = 0;
			lifeTimeSpent = 0.0f;
		}

		public bool PlayerReactivated
		{
			get { return playerReactivated; }
		}

		/// <summary>
		/// Called once per session start, after loading. It compares now with lastDayPlayed, which
		/// only moves forward once more than 24 hours have passed.
		/// </summary>
		public void 		Init()
		{
			if (timeSessionStart != 0)
				lastSessionTime = timeSessionStart;

			timeSessionStart = HelperUtils.UnixTimeStamp();
			
			TimeSpan t = HelperUtils.UnixTimeSpan();
			TimeSpan tDiff = t - lastDayPlayed;
			
			// The day resets after more than 24 hours measured from the stored time, not at
			// midnight. For example, sessions 20 and 30 hours after lastDayPlayed give 20 and 30
			// hours, and only the second resets the count.
			if (tDiff.TotalHours > 24)
			{
				sessionsToday = 0;
				lastDayPlayed = t;
			}

			// This measures from lastDayPlayed rather than from the previous session, so it grows
			// until the 24-hour reset.
			timeSinceLastSession = tDiff.TotalSeconds;
			
			if (firstVersion == null)
				firstVersion = Application.version;
			//  if version has changed reset sessions since update
			// Only the major and minor numbers are compared, read alike in every locale: for
			// example, "1.2.3" is read as 1.2.
			string[] versionParts = (Application.version + ".0").Split('.');
			float curVersion = float.Parse(versionParts[0] + "." + versionParts[1], CultureInfo.InvariantCulture);
			if (curVersion > lastGameVersion)
			{
				sessionsSinceUpdate = 0;
				lastGameVersion = curVersion;
            }
            
            
			// tDiff.Days truncates, so any gap under 48 hours, for example 47 hours giving 1 day,
			// still counts as a consecutive day.
			if (tDiff.Days < 2)
			{
				// Only the day's first session adds a day.
				if (sessionsToday == 0)
					consecutiveDaysPlaying = consecutiveDaysPlaying + 1;
			}
			else
			{
				consecutiveDaysPlaying = 0;
			}
			
			// A gap of 8 or more whole days, for example 8 days 2 hours, starts a new reactivation
			// and resets its counters.
			if (tDiff.Days > 7)
			{
				reactivationDay = t;
				playerReactivated = true;
				daysPlayedSinceReactivation = -1;
				sessionCountSinceRactivation = -1;
			}
			else if (tDiff.TotalHours > 24)
			{
				//  if reactivated count the days they've been playing since reactivation
				if (true == playerReactivated)
				{
					daysPlayedSinceReactivation = daysPlayedSinceReactivation + 1;
				}
			}

			userType = 'x';
			// A player counts as new for their first 7 whole days, and this takes precedence over
			// reactivation.
			if ((t - firstDayPlayed).Days <= 7)
			{
				userType = 'n';
			}
			else if (true == playerReactivated)
			{
				if ((t - reactivationDay).Days <= 7)
				{
					userType = 'r';
				}
				else
				{
					userType = 'x';
				}
			}
		}

		public AnalyticEventMetadata GetAnalyticEventMetadata()
		{
			return eventMetaData;
		}
		/// <summary>
		/// utility functions used to save and load data (in this case the serialized Analytics Data class) to local storage
		/// </summary>
		/// <param name="data"></param>
		public static void 	SaveAnalyticsData(AnalyticsData data)
		{
			BinaryFormatter bf = new BinaryFormatter(); // used to serialize and deserialize binary files
			String filePath = Application.persistentDataPath + "/Analytics"; // persistent data path of the application
			if (!Directory.Exists(filePath))
			{
				Directory.CreateDirectory(filePath);
			}
			// File.Create overwrites any earlier save. If Serialize throws, the stream is not
			// closed.
			FileStream file = File.Create(filePath + "/analyticsData.dat");
			bf.Serialize(file, data); // binary serialize the Analytics Data Class instance data and save to disk
			file.Close();
		}
		
		public static void 	LoadAnalyticsData(out AnalyticsData data)
		{
			// A fresh object is returned when the file is missing or when reading fails, so
			// callers never receive null.
			data = new AnalyticsData();
			bool exists = File.Exists(Application.persistentDataPath + "/Analytics/analyticsData.dat");
			if (exists)
			{
				try
				{
					BinaryFormatter bf = new BinaryFormatter(); // utilities to binary serialize and deserialize your data
					// The file is closed whatever happens, so the save that follows can write it.
					using (FileStream file = File.Open(Application.persistentDataPath + "/Analytics/analyticsData.dat", FileMode.Open))
					{
						data = (AnalyticsData)bf.Deserialize(file); // deserialize your file from file system into memory
					}
				}
				catch( Exception e)
				{
					// catch your exceptions so you can find bugs
					Debug.LogError(e.Message);
				}
			}
			// Every session's data is initialised, whether it was loaded or fresh.
			data.Init();
		}
    }
}
