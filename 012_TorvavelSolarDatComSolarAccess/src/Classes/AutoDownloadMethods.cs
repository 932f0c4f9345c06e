/*
 * Works out, from the current clock and a stored schedule, when the latest automatic download
 * should have started and when the one before it should have started. Hourly schedules come as a
 * 24-entry array from MakeArrayOf24Hours, and multi-day schedules as a Monday-first 7-entry array
 * from MakeArrayOfWeekdays. Each array is searched backwards from the current slot, wrapping past
 * its start, until a selected entry turns up. Each "Been" method first calls its "Be" counterpart,
 * starts one slot before that result and runs the search again, so it depends on that result. The
 * overloads that take only the stored record use its single Weekday and fixed day offsets instead
 * of a search. All the date methods read DateTime.Now, so their results are local clock times that
 * move as the clock moves.
 */
using System;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// This Class works out when the most recent automatic download should have been
	/// initiated, based on the hours or weekdays the auto download process is set to use.
	/// Even if there are multiple hours or days that can be set for autodownload, the result
	/// always falls on the latest scheduled time that has already passed.
	/// </summary>
	public class AutoDownloadMethods
	{
		/// <summary>
		/// This Method Returns the last hour in which an Automatic Download should have been initiated for the "Hourly" setup. 
		/// </summary>
		/// <param name="hours">the array of hours in which the schedule is to follow, and of which cycle to follow for the previous day.</param>
		public static DateTime WhenShouldLastDownloadBeHourly(bool[] hours)
		{
			DateTime initiate;

			// The current hour's own entry is checked first, so if it is selected the result is
			// the start of this hour, even if only seconds have passed since it began.
			int hourOfDay = DateTime.Now.Hour;  // set the hour to "Now"

			// totalHours is how many hours back from now the search has moved. The loop below
			// stops only on a true entry, so at least one hour must be selected for it to end.
			// Example: at 11:20 with hours 9 and 14 selected, entries 11 and 10 are false and 9 is
			// true, so totalHours ends at 2 and the result is 09:00.
			int totalHours = 0;

			// Loop through until you find the first trueValue
			while(hours[hourOfDay] == false)
			{
				// count the amount of counts you have to reduce the current hour by.
				hourOfDay--;
				// Stepping back past index 0 wraps to the last entry, hour 23 of a 24-entry array,
				// which stands for the previous day. The change of date is handled by subtracting
				// hours from DateTime.Now below, not by tracking dates here.
				if(hourOfDay < 0)
					hourOfDay = hours.Length - 1;

				// With at least one hour selected the loop takes at most 23 steps, so the result
				// is never more than 23 hours before the current hour.
				totalHours ++;
			}

			// Subtracting whole hours from the current time, rather than building a date from
			// hourOfDay, lets the calendar roll back across midnight and month and year ends.
			// Example: at 02:10 with only hour 22 selected, totalHours is 4 and initiate is 22:10
			// on the previous day.
			initiate = DateTime.Now.AddHours(-totalHours);

			// Only the hour is kept from initiate, so the 22:10 above becomes 22:00. This
			// constructor gives a DateTime whose Kind is Unspecified.
			return new DateTime(initiate.Year, initiate.Month, initiate.Day,
				initiate.Hour, // the time falls exactly on the hour, 0 mins, 0 secs, no matter the minutes that the person sets
				0,
				0);
		}

		/// <summary>
		/// This method returns the scheduled hour before the last one for the "Hourly" setup.
		/// </summary>
		/// <param name="hours">the array of hours in which the schedule is to follow, and of which cycle to follow for the previous day.</param>
		public static DateTime WhenShouldLastDownloadBeenHourly(bool[] hours)
		{
			// This finds the scheduled hour before the last one. It uses the same search as
			// WhenShouldLastDownloadBeHourly but starts one hour before the last scheduled hour.
			DateTime initiate;

			// hourOfDay starts at the current hour, but the line below replaces it with the slot
			// one hour before the last scheduled hour.
			int hourOfDay = DateTime.Now.Hour;  // set the hour to "Now"

			// The count starts one hour before the last scheduled hour, and the search begins
			// there. Example: at 14:37 with hours 9 and 14 selected, WhenShouldLastDownloadBeHourly
			// returns 14:00 and this one returns 09:00.
			int totalHours = (int)(DateTime.Now - WhenShouldLastDownloadBeHourly(hours)).TotalHours + 1;
			// totalHours is the whole hours since the last scheduled hour, plus one. The cast
			// drops the fraction, so at 14:37 after a 14:00 run, 0.62 hours becomes 0 and then 1.
			// Subtracting it from the current hour can go negative, and C#'s % keeps the sign, so
			// adding hours.Length and taking % again maps it into 0 to Length-1. Example: at 02:10
			// with only hour 22, totalHours is 5 and 2 - 5 becomes 21.
			hourOfDay = ((hourOfDay - totalHours) % hours.Length + hours.Length) % hours.Length;

			// Loop through until you find the first trueValue
			while(hours[hourOfDay] == false)
			{
				// count the amount of counts you have to reduce the current hour by.
				hourOfDay--;
				// As in the first search, moving back past index 0 wraps to the last entry, and
				// the hour subtraction below takes care of the date.
				if(hourOfDay < 0)
					hourOfDay = hours.Length - 1;

				// Here the count goes on from the starting offset rather than from zero, so the
				// final totalHours is the full distance from now. With a single selected hour the
				// search walks all the way round. Example: only hour 14 at 14:37 starts at 13 with
				// totalHours 1, takes 23 steps to reach 14 again, ends at 24, and gives 14:00
				// yesterday.
				totalHours ++;
			}

			// Example: at 02:10 with only hour 22 selected, totalHours ends at 28, and the result
			// is 22:00 two days earlier.
			initiate = DateTime.Now.AddHours(-totalHours);

			// Truncated to the hour in the same way as WhenShouldLastDownloadBeHourly, so 09:37 in
			// the 14:37 example becomes 09:00.
			return new DateTime(initiate.Year, initiate.Month, initiate.Day,
				initiate.Hour, // the time falls exactly on the hour, 0 mins, 0 secs, no matter the minutes that the person sets
				0,
				0);
		}

		/// <summary>
		/// Returns the latest selected weekday, at DownloadTime, that is not after now. weekdays
		/// must be the Monday-first array from MakeArrayOfWeekdays with at least one true entry, or
		/// the search never stops. Only the hour, minute and second of autoDownlaod.DownloadTime
		/// are read; its date part plays no role.
		/// </summary>
		public static DateTime WhenShouldLastDownloadBe(Torvavel.Solar.DatCom.Database.DBAutoDownload autoDownlaod, bool[] weekdays)
		{
			DateTime aTime;

			// The 0 set here is always replaced, since DateTime.Now.DayOfWeek is one of the seven
			// values tested below.
			int dayOfWeek = 0;

			// Indices run from Monday 0 to Sunday 6 to match MakeArrayOfWeekdays. Casting
			// DayOfWeek to int would give Sunday 0 and Monday 1, so the explicit chain is needed.
			if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				dayOfWeek = 0;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
					dayOfWeek = 1;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
					dayOfWeek = 2;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
					dayOfWeek = 3;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
					dayOfWeek = 4;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
					dayOfWeek = 5;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
					dayOfWeek = 6;

			// The current day counts as a match only once DownloadTime has passed today. Before
			// that, the search moves on to the previous selected day.
			int totalCounts = 0;

			// The second condition applies only while totalCounts is 0, so it can only push the
			// search off today. Once the search has moved back, any earlier selected day counts
			// whatever the time. The TimeSpan built from DownloadTime drops its milliseconds.
			// Example: Thursday 08:00, DownloadTime 10:30, Monday and Thursday selected. Thursday
			// is skipped because 10:30 is later than 08:00, Wednesday and Tuesday are false, and
			// the loop stops on Monday with totalCounts 3.
			while(weekdays[dayOfWeek] == false || (totalCounts == 0 &&
				new TimeSpan(autoDownlaod.DownloadTime.Hour, autoDownlaod.DownloadTime.Minute, autoDownlaod.DownloadTime.Second) > DateTime.Now.TimeOfDay))
			{
				// count the amount of counts you have to reduce the current day by.
				dayOfWeek--;
				// Moving back from Monday wraps to Sunday, index 6. If only today is selected and
				// DownloadTime has not passed, the search goes round all seven days and stops on
				// today's index with totalCounts 7, which is the same weekday last week.
				if(dayOfWeek < 0)
					dayOfWeek = weekdays.Length - 1;

				// With at least one day selected, totalCounts ends between 0 and 7, and it reaches
				// 7 only in the case just described.
				totalCounts ++;
			}

			// Subtracting days from now moves the date back across month and year ends. The time
			// of day carried in aTime is dropped in the next step.
			aTime = DateTime.Now.AddDays(-totalCounts);

			// The date comes from aTime and the time from DownloadTime, so in the Thursday example
			// the result is Monday at 10:30:00.
			return new DateTime(aTime.Year, aTime.Month, aTime.Day,
				autoDownlaod.DownloadTime.Hour,
				autoDownlaod.DownloadTime.Minute,
				autoDownlaod.DownloadTime.Second);
		}

		/// <summary>
		/// Returns the selected weekday before the one WhenShouldLastDownloadBe returns, at
		/// DownloadTime. It has the same requirements on weekdays and autoDownlaod, and it calls
		/// that method once to find its starting point.
		/// </summary>
		public static DateTime WhenShouldLastDownloadBeen(Torvavel.Solar.DatCom.Database.DBAutoDownload autoDownlaod, bool[] weekdays)
		{
			DateTime aTime;

			int dayOfWeek = 0;

			// This is the same Monday-first mapping as in WhenShouldLastDownloadBe; the starting
			// index is shifted back by totalCounts below.
			if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				dayOfWeek = 0;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
					dayOfWeek = 1;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
					dayOfWeek = 2;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
					dayOfWeek = 3;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
					dayOfWeek = 4;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
					dayOfWeek = 5;
			else
				if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
					dayOfWeek = 6;

			// The count starts one day before the day WhenShouldLastDownloadBe returns, and the
			// search begins there. Example: on a Thursday with Monday and Thursday selected, once
			// DownloadTime has passed that method returns today and this one returns Monday, both
			// at DownloadTime.
			int totalCounts = (DateTime.Now.Date - WhenShouldLastDownloadBe(autoDownlaod, weekdays).Date).Days + 1;
			// Comparing .Date values counts calendar days only, so the time of day cannot change
			// the count. Example: on a Tuesday with only Saturday selected, the last run was
			// Saturday, 3 days back, so totalCounts is 4 and (1 - 4) becomes 4, Friday. The double
			// % keeps a negative difference within 0 to 6.
			dayOfWeek = ((dayOfWeek - totalCounts) % weekdays.Length + weekdays.Length) % weekdays.Length;

			// No time-of-day check is needed here, because the search starts on a day before the
			// last run's date, so any selected day it finds is wholly in the past.
			while(weekdays[dayOfWeek] == false)
			{
				// count the amount of counts you have to reduce the current day by.
				dayOfWeek--;
				// This wraps from Monday back to Sunday as in the other searches. In the Tuesday
				// example the walk goes Friday, Thursday, Wednesday, Tuesday, Monday, Sunday and
				// stops on Saturday.
				if(dayOfWeek < 0)
					dayOfWeek = weekdays.Length - 1;

				// The count keeps the starting offset, so it is the full number of days back from
				// today. With a single selected day, the result is 7 days before the last run.
				totalCounts ++;
			}

			// Example: on a Tuesday with only Saturday selected, totalCounts ends at 10, and the
			// result is the Saturday before the previous one, at DownloadTime.
			aTime = DateTime.Now.AddDays(-totalCounts);

			// As in WhenShouldLastDownloadBe, the date comes from aTime and the time of day from
			// DownloadTime, to the second.
			return new DateTime(aTime.Year, aTime.Month, aTime.Day,
				autoDownlaod.DownloadTime.Hour,
				autoDownlaod.DownloadTime.Minute,
				autoDownlaod.DownloadTime.Second);
		}

		/// <summary>
		/// Method to return an array of bool[24], each one being true, or false, depending what hours are to be used for the auto download feature.
		/// </summary>
		/// <param name="autodownload">the variable that contains all of the database values for the bools of the hours selected to start the autodownload.</param>
		public static bool[] MakeArrayOf24Hours(Torvavel.Solar.DatCom.Database.DBAutoDownload autodownload)
		{
			// Index i holds the flag for the hour that starts at i:00, from 0 for midnight to 23
			// for 11 PM. This is the same numbering as DateTime.Hour, which the hourly methods use
			// as an index into this array.
			bool[] allHours = new bool[24];

			for(int i = 0; i < allHours.Length; i++)
			{
				// Each index from 0 to 23 has its own case, so every entry is set from the record.
				// There is no default because i never leaves that range.
				switch(i)
				{
					// Entry 0 is the hour that starts at midnight, so a run selected here belongs
					// to the new day, not the one before.
					case 0:
						allHours[i] = autodownload.Midnight;
						break;
					case 1:
						allHours[i] = autodownload.OneOClockAM;
						break;
					case 2:
						allHours[i] = autodownload.TwoOClockAM;
						break;
					case 3:
						allHours[i] = autodownload.ThreeClockAM;
						break;
					case 4:
						allHours[i] = autodownload.FourClockAM;
						break;
					case 5:
						allHours[i] = autodownload.FiveOClockAM;
						break;
					case 6:
						allHours[i] = autodownload.SixOClockAM;
						break;
					case 7:
						allHours[i] = autodownload.SevenOClockAM;
						break;
					case 8:
						allHours[i] = autodownload.EightOClockAM;
						break;
					case 9:
						allHours[i] = autodownload.NineOClockAM;
						break;
					case 10:
						allHours[i] = autodownload.TenOClockAM;
						break;
					case 11:
						allHours[i] = autodownload.ElevenOClockAM;
						break;
					case 12:
						// Entry 12 is noon, and entries 13 to 23 are the afternoon and evening
						// hours, in order.
						allHours[i] = autodownload.Noon;
						break;
					case 13:
						allHours[i] = autodownload.OneOClockPM;
						break;
					case 14:
						allHours[i] = autodownload.TwoOClockPM;
						break;
					case 15:
						allHours[i] = autodownload.ThreeOClockPM;
						break;
					case 16:
						allHours[i] = autodownload.FourOClockPM;
						break;
					case 17:
						allHours[i] = autodownload.FiveOClockPM;
						break;
					case 18:
						allHours[i] = autodownload.SixOClockPM;
						break;
					case 19:
						allHours[i] = autodownload.SevenOClockPM;
						break;
					case 20:
						allHours[i] = autodownload.EightOClockPM;
						break;
					case 21:
						allHours[i] = autodownload.NineOClockPM;
						break;
					case 22:
						allHours[i] = autodownload.TenOClockPM;
						break;
					case 23:
						allHours[i] = autodownload.ElevenOClockPM;
						break;
				}
			}

			// A new array is built on each call, so callers can change its entries without
			// changing the record's flags.
			return allHours;
		}

		/// <summary>
		/// Returns when the last download should have started for a schedule with a single weekday,
		/// autodownload.Weekday, at DownloadTime. Instead of searching an array, it picks a fixed
		/// day offset for each pair of stored weekday and current weekday.
		/// </summary>
		public static DateTime WhenShouldLastDownloadBe(Torvavel.Solar.DatCom.Database.DBAutoDownload autodownload)
		{
			// Before DownloadTime on the stored weekday, the last run is the one a week ago.
			if(autodownload.Weekday == DateTime.Now.DayOfWeek && new TimeSpan(autodownload.DownloadTime.Hour, autodownload.DownloadTime.Minute, autodownload.DownloadTime.Second) > DateTime.Now.TimeOfDay)
				return WhenShouldLastDownloadBeen(autodownload);

			#region MONDAY
			// From here on, if today is the stored weekday then DownloadTime has already passed.
			// In each region the offset is the number of days from the stored weekday forward to
			// today, 0 to 6, counting the week from Monday. Example: stored Monday, today Thursday
			// gives 3 days back.
			if(autodownload.Weekday == DayOfWeek.Monday)
			{
				// When today is the stored weekday and DownloadTime has passed, the result is today
				// at DownloadTime.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					return new DateTime(DateTime.Now.Year, 
						DateTime.Now.Month, 
						DateTime.Now.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					// Tuesday is one day after Monday, so the result is one day back. AddDays
					// moves across month and year ends before the date parts are taken.
					DateTime aDate = DateTime.Now.AddDays(-1);
					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-2);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-3);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-4);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-5);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDate;

					// Sunday is the last day before the next Monday, so it gets the largest
					// offset, 6 days.
					aDate = DateTime.Now.AddDays(-6);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
				#endregion

				#region TUESDAY
			else if(autodownload.Weekday == DayOfWeek.Tuesday)
			{
				// Today is Monday and the stored day is Tuesday, which comes later in the week.
				// The last Tuesday was therefore 6 days ago, not tomorrow.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDate = DateTime.Now.AddDays(-6);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					// Today is the stored weekday and the early return above has ruled out a
					// DownloadTime still ahead, so the result is today.
					return new DateTime(DateTime.Now.Year,
						DateTime.Now.Month,
						DateTime.Now.Day,
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-1);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-2);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-3);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-4);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-5);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
				#endregion

				#region WEDNESDAY
			else if(autodownload.Weekday == DayOfWeek.Wednesday)
			{
				// For a Wednesday schedule, Monday and Tuesday reach back into the previous week
				// (5 and 6 days), and Wednesday to Sunday count 0 to 4 days back.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-5);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-6);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDate;

					// AddDays(-0) leaves the date unchanged. This branch is reached only after
					// DownloadTime has passed today.
					aDate = DateTime.Now.AddDays(-0);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-1);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-2);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-3);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-4);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
				#endregion

				#region THURSDAY
			else if(autodownload.Weekday == DayOfWeek.Thursday)
			{
				// For a Thursday schedule, Monday to Wednesday reach back 4 to 6 days to the
				// previous week's Thursday, and Friday to Sunday count 1 to 3.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-4);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-5);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-6);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-0);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-1);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-2);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-3);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
				#endregion

				#region FRIDAY
			else if(autodownload.Weekday == DayOfWeek.Friday)
			{
				// For a Friday schedule, offsets run from 3 to 6 for Monday to Thursday, 0 for
				// Friday, and 1 and 2 for the weekend.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-3);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-4);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-5);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-6);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-0);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-1);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-2);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
				#endregion

				#region SATURDAY
			else if(autodownload.Weekday == DayOfWeek.Saturday)
			{
				// For a Saturday schedule, Monday gives 2 days back, the Saturday just past, and
				// the offset grows by one each later day up to Friday's 6.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-2);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-3);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-4);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-5);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-6);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDate;

					// On Saturday itself the date is taken straight from DateTime.Now, which gives
					// the same date as AddDays(-0) in the other regions.
					aDate = DateTime.Now;

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-1);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
				#endregion

				#region SUNDAY
			else if(autodownload.Weekday == DayOfWeek.Sunday)
			{
				// Sunday is the last day of the Monday-first week, so Monday is 1 day after it and
				// Saturday is 6.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-1);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-2);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-3);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-4);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-5);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDate;

					aDate = DateTime.Now.AddDays(-6);

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDate;

					aDate = DateTime.Now;

					return new DateTime(aDate.Year, 
						aDate.Month, 
						aDate.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
			#endregion
			
			// Reached only if Weekday matches none of the seven named DayOfWeek values, such as an
			// out-of-range number cast to the enum. The current time is then returned as it is,
			// not aligned to DownloadTime.
			return DateTime.Now;
		}

		/// <summary>
		/// Returns the run one week before the one WhenShouldLastDownloadBe gives for the
		/// single-weekday schedule. Every offset here is 7 more than the matching offset there, so
		/// they range from 7 to 13 days. DownloadTime is not checked, so on the stored weekday this
		/// always returns seven days back, and WhenShouldLastDownloadBe uses that for its
		/// before-DownloadTime case.
		/// </summary>
		public static DateTime WhenShouldLastDownloadBeen(Torvavel.Solar.DatCom.Database.DBAutoDownload autodownload)
		{
			#region MONDAY
			// For a Monday schedule, today Monday gives 7 days back, and each later day adds one,
			// up to 13 on Sunday.
			if(autodownload.Weekday == DayOfWeek.Monday)
			{
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDateT = DateTime.Now.AddDays(-7);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					// On Tuesday the last Monday run was 1 day back, so the one before it is 1 + 7
					// = 8 days back.
					DateTime aDateT = DateTime.Now.AddDays(-8);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-9);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-10);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-11);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-12);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-13);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
            #endregion
                    #region TUESDAY
			else if(autodownload.Weekday == DayOfWeek.Tuesday)
			{
				// For a Tuesday schedule on a Monday, the last run was 6 days back, so the
				// previous one is 13 days back, the largest offset.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDateT = DateTime.Now.AddDays(-13);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					// On the stored weekday itself the offset is 7, whatever the time of day.
					DateTime aDateT = DateTime.Now.AddDays(-7);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-8);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-9);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-10);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-11);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-12);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
			#endregion

			#region WEDNESDAY
			else if(autodownload.Weekday == DayOfWeek.Wednesday)
			{
				// For a Wednesday schedule, Monday and Tuesday take 12 and 13 days, Wednesday 7,
				// and Thursday to Sunday 8 to 11.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-12);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-13);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-7);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-8);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-9);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-10);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-11);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
			#endregion

			#region THURSDAY
			else if(autodownload.Weekday == DayOfWeek.Thursday)
			{
				// For a Thursday schedule, Monday to Wednesday take 11 to 13 days, Thursday 7, and
				// Friday to Sunday 8 to 10.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-11);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-12);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-13);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-7);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-8);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-9);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-10);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
			#endregion

			#region FRIDAY
			else if(autodownload.Weekday == DayOfWeek.Friday)
			{
				// For a Friday schedule, Monday to Thursday take 10 to 13 days, Friday 7, Saturday
				// 8 and Sunday 9.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-10);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-11);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-12);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-13);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-7);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-8);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-9);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
			#endregion

			#region SATURDAY
			else if(autodownload.Weekday == DayOfWeek.Saturday)
			{
				// For a Saturday schedule, Monday is 9 days back: the last Saturday was 2 days
				// back and the one before it 7 days earlier.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-9);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-10);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDateT = DateTime.Now.AddDays(-11);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-12);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-13);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-7);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-8);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
			#endregion

			#region SUNDAY
			else if(autodownload.Weekday == DayOfWeek.Sunday)
			{
				// For a Sunday schedule, Monday gives 8 days back, which is the last Sunday one
				// day ago plus a week. The offset rises to 13 on Saturday, and Sunday itself gives
				// 7.
				if(DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-8);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-9);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-10);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-11);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-12);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-13);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
				else if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
				{
					DateTime aDateT;

					aDateT = DateTime.Now.AddDays(-7);

					return new DateTime(aDateT.Year, 
						aDateT.Month, 
						aDateT.Day, 
						autodownload.DownloadTime.Hour,
						autodownload.DownloadTime.Minute,
						autodownload.DownloadTime.Second);
				}
			}
			#endregion

			// As in WhenShouldLastDownloadBe, this is reached only when Weekday is none of the
			// seven named values, and the current time is then returned as it is.
			return DateTime.Now;
		}

		/// <summary>
		/// Builds the Monday-first weekday array that the two weekday search methods read: index 0
		/// is Monday and 6 is Sunday. This is not the order of the DayOfWeek enum, where Sunday is
		/// 0.
		/// </summary>
		public static bool[] MakeArrayOfWeekdays(Torvavel.Solar.DatCom.Database.DBAutoDownload autodownload)
		{
			// There are seven entries, one per day. The search methods wrap using weekdays.Length,
			// so the length has to stay 7 to match their day numbering.
			bool[] aBool = new bool[7];

			for(int i = 0; i < aBool.Length; i++)
			{
				// Each index from 0 to 6 gets exactly one flag from the record, because the
				// else-if chain covers that range with no gaps.
				if(i == 0)
					aBool[i] = autodownload.Monday;
				else if(i == 1)
					aBool[i] = autodownload.Tuesday;
				else if(i == 2)
					aBool[i] = autodownload.Wednesday;
				else if(i == 3)
					aBool[i] = autodownload.Thursday;
				else if(i == 4)
					aBool[i] = autodownload.Friday;
				else if(i == 5)
					aBool[i] = autodownload.Saturday;
				else if(i == 6)
					aBool[i] = autodownload.Sunday;
			}

			// A new array is built on each call, so changing its entries does not change the
			// record's flags.
			return aBool;
		}
	}
}
