/*
 * Holds one bonus entry read from JSON, with its "day" and "gift" fields. Its state comes from the
 * time elapsed since first launch and a string recording the taken days.
 */
using System;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Controllers.GiveawaySystem
{
public class DailyBonusModel
{
	public int Day { get; private set; }
	public int Gift { get; private set; }
	public DailyBonusState State { get; set; }

	public DailyBonusModel(JSONObject json, TimeSpan? timeFromFirstLaunch, string takedBonuses)
	{
		Day = MyJsonHelper.GetIntField(json, "day");
		Gift = MyJsonHelper.GetIntField(json, "gift");

		UpdateState(timeFromFirstLaunch, takedBonuses);
	}

	/// <summary>
	/// The bonus is current when the elapsed time falls in [Day, Day+1) days. For Day 2, an elapsed
	/// time of 2.5 days gives Now, or Taked if takedBonuses contains "2". An elapsed time of 3.5
	/// days gives Past, and 1 day gives Future.
	/// </summary>
	public void UpdateState(TimeSpan? time, string takedBonuses)
	{
		var dateInterval = TimeSpan.FromDays(Day);
		if (time != null && time.Value >= dateInterval && time.Value < dateInterval + TimeSpan.FromDays(1))
		{
			State = !takedBonuses.Contains(Day.ToString()) ? DailyBonusState.Now : DailyBonusState.Taked;
			return;
		}

		// A null time fails both checks and ends as Future.
		if (time != null && dateInterval < time.Value)
		{
			State = DailyBonusState.Past;
		}
		else
		{
			State = DailyBonusState.Future;
		}
	}
}
}
