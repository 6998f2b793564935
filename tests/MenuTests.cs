/*
 * Drives the MainMenu scene: bonus codes answered by the test server, the daily bonus counted in
 * whole days, achievements before and after sign-in, and the award ad. Each Play starts from its
 * own prefs file, so the money and day counters written by one script don't reach the next.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class MenuTests {
	/// <summary>
	/// Whole days since the Unix epoch in UTC; for example, 86400 * 20000 + 5 seconds gives 20000.
	/// The tests set last_days relative to this value.
	/// </summary>
	static int Today => (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400);

	[Fact]
	public void BonusCodeCreditsMoneyUnlocksCarAndRefusesUsedOrEmptyCodes () {
		// MONEY50 adds 50 and NEWCAR unlocks car 2. The repeated NEWCAR is refused because the
		// server already marked it used, and the empty field is refused as unknown.
		Play play = new Play("MainMenu", "type InputFieldCode/Text MONEY50;send BonusCode SendCode;frames 1;show BalanceText;"
			+ "type InputFieldCode/Text NEWCAR;send BonusCode SendCode;frames 1;send BonusCode SendCode;frames 1;"
			+ "type InputFieldCode/Text;send BonusCode SendCode;frames 1",
			new Dictionary<string, object> { ["Settings"] = Play.Prefs_Settings(money: "100").Replace("\"global_money\":\"0\"", "\"global_money\":\"100\"") });
		Assert.Equal("150", play.Last("Text.text"));
		Assert.Contains("dialog: Information! | \nYou will be credited 50 money.", play.output);
		JSONObject save = play.SavedJson("Settings")["settings"]["save"];
		Assert.Equal("\"150\"", save["money"].ToString());
		Assert.Equal("\"150\"", save["global_money"].ToString());
		Assert.Equal("\"true\"", play.SavedJson("Cars")["cars"]["2"]["buy"].ToString());
		Assert.Contains("dialog: Attention! | " + Lang.mess["warning_rewrite_code"], play.output);
		Assert.Contains("dialog: Attention! | " + Lang.mess["warning_none_db_code"], play.output);
	}

	[Fact]
	public void DailyBonusPaysTheNextDayOnlyAndAGapClearsTheStreak () {
		// A last claim yesterday with a streak of 1 opens the window, and the award moves the
		// streak to 2 and the money from 100 to 3100.
		Play next_day = new Play("MainMenu", "frames 1;show daybonus;send DayBonus GetAward;show main;show BalanceText",
			new Dictionary<string, object> { ["last_days"] = Today - 1, ["days"] = 1, ["Settings"] = Play.Prefs_Settings(money: "100") });
		Assert.Equal(new List<string> { "True" }, next_day.Shown("daybonus active"));
		Assert.Equal("True", next_day.Last("main active"));
		Assert.Equal("3100", next_day.Last("Text.text"));
		Assert.Equal(2, next_day.Saved["days"].GetInt32());
		Assert.Equal("\"3100\"", next_day.SavedJson("Settings")["settings"]["save"]["money"].ToString());

		// A claim already made today shows no window, keeps the streak at 3 and adds nothing to
		// the default money of 0.
		Play same_day = new Play("MainMenu", "frames 1;show daybonus", new Dictionary<string, object> { ["last_days"] = Today, ["days"] = 3 });
		Assert.Equal("False", same_day.Last("daybonus active"));
		Assert.Equal(3, same_day.Saved["days"].GetInt32());
		Assert.Equal("\"0\"", same_day.SavedJson("Settings")["settings"]["save"]["money"].ToString());

		// Two days since the last claim remove both keys instead of paying.
		Play gap = new Play("MainMenu", "frames 1", new Dictionary<string, object> { ["last_days"] = Today - 2, ["days"] = 3 });
		Assert.False(gap.Saved.ContainsKey("last_days"));
		Assert.False(gap.Saved.ContainsKey("days"));
	}

	[Fact]
	public void AchievementsNeedSignInThenReachTheService () {
		StringWriter output = Play.InProcess("MainMenu");
		// Before sign-in, an unlock prints nothing.
		Achievements.Unlock("before");
		Assert.DoesNotContain("achievement", output.ToString());
		Host.Exec("send Achievements ShowAchievementWindow");
		Host.Exec("frames 1");
		Assert.Contains("Play Games: signed in\nachievements UI shown", output.ToString());
		Achievements.Unlock("first_drive");
		Achievements.UnlockSteps("long_road");
		// Reset with null clears all achievements.
		Host.Exec("send Achievements Reset null");
		Assert.EndsWith("achievement unlocked: first_drive\nachievement long_road +1 steps\nachievements reset: all\n", output.ToString());
	}

	[Fact]
	public void AwardShowsAnAd () {
		Assert.Equal(1, new Play("MainMenu", "send AwardButton ShowAds").Count("ad shown"));
	}
}
