/*
 * One static table maps message keys to display texts, and a collection initializer fills it when
 * the class is first used.
 */
using System.Collections.Generic;

/// <summary>
/// The texts the scripts show, by key.
/// </summary>
public class Lang {
	/// <summary>
	/// Reading a key that is not listed with the indexer throws KeyNotFoundException. A duplicate
	/// key makes the initializer's Add throw, which fails the type's initialization.
	/// </summary>
	public static Dictionary<string, string> mess = new Dictionary<string, string> {
		{"error3_no_account_title", "No account"},
		{"error3_no_account_text", "Sign in to Google Play Games to see your achievements."},
		{"i_understand", "I understand"},
		{"warning_none_db_code", "There is no such code."},
		{"warning_rewrite_code", "This code has already been used."},
		{"error_4", "The code could not be checked."},
		{"unknown_error", "Unknown error."},
		{"attention", "Attention"},
		{"you_will_be_credited", "You will be credited"},
		{"money", "Money"},
		{"information", "Information"},
		{"none_fuel_car", "You are out of fuel"},
		{"on2", "on"},
		{"off2", "off"},
		{"volume_in_game", "Sound"},
		{"change_control", "Control"},
		{"control0", "buttons"},
		{"control1", "steering wheel"},
		{"control2", "tilt"},
	};
}
