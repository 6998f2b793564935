using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;

/// <summary>
/// Runs a scene of the example host as a player would: a new process, PlayerPrefs in a new file,
/// the game server stand-in on a free 127.0.0.1 port, commands on standard input.
/// </summary>
public class Play {
	static readonly string server = StartServer();
	public readonly string output;
	readonly string prefs_file = Path.GetTempFileName();

	public Play (string scene, string commands, Dictionary<string, object> prefs = null) {
		File.WriteAllText(prefs_file, JsonSerializer.Serialize(prefs ?? new Dictionary<string, object>()));
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.ArgumentList.Add(scene);
		start.Environment["PLAYERPREFS_FILE"] = prefs_file;
		start.Environment["WWW_SERVER"] = server;
		using Process host = Process.Start(start);
		host.StandardInput.Write(commands.Replace(";", "\n") + "\n");
		host.StandardInput.Close();
		output = host.StandardOutput.ReadToEnd();
		host.WaitForExit();
		Assert.DoesNotContain("error:", output);
	}

	/// <summary>Loads a scene in this process, for a test that calls the game or a stand-in itself; the output collects what is printed.</summary>
	public static StringWriter InProcess (string scene) {
		StringWriter output = new StringWriter { NewLine = "\n" };
		Console.SetOut(output);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
		Environment.SetEnvironmentVariable("WWW_SERVER", server);
		Host.Load(scene);
		return output;
	}

	static string StartServer () {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Server.Start(port);
		return "http://127.0.0.1:" + port;
	}

	/// <summary>Every value that show printed for KEY ("Text.text", "daybonus active"), in order.</summary>
	public List<string> Shown (string key) =>
		Regex.Matches(output, "^ *" + Regex.Escape(key) + "(?: =)? (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToList();

	public string Last (string key) => Shown(key).Last();

	public int Count (string text) => Regex.Matches(output, Regex.Escape(text)).Count;

	public Dictionary<string, JsonElement> Saved => JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(prefs_file));

	public JSONObject SavedJson (string key) => new JSONObject(Saved[key].GetString());

	public static string Prefs_Settings (string money = "0", string control = "0", string volume = "True") =>
		Settings.default_settings.Replace("\"money\":\"0\"", "\"money\":\"" + money + "\"").Replace("\"control\":\"0\"", "\"control\":\"" + control + "\"").Replace("True", volume);
}
