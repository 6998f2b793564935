// Stand-in for the game's server, on 127.0.0.1 at the port given as its argument (8080 by default).
// It answers the three requests the scripts make: bonus codes from codes.txt beside it (each used
// once a run), the Unix time, and the news info.
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class Server {
	public static void Main (string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		Start(port);
		Console.WriteLine("server stand-in on http://127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}

	public static void Start (int port) {
		Dictionary<string, string[]> codes = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "codes.txt"))
			.Where(line => !line.StartsWith("#") && line.Trim() != "").Select(line => line.Split(' ')).ToDictionary(words => words[0]);
		HashSet<string> used = new HashSet<string>();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() => {
			while (true) {
				HttpListenerContext context = listener.GetContext();
				string path = context.Request.Url.AbsolutePath, answer;
				if (path.EndsWith("/time.php")) {
					answer = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
				} else if (path.EndsWith("/index.php/info/get")) {
					answer = "{\"blocknews\":\"0\"}";
				} else if (path.EndsWith("/index.php/bonus/get")) {
					string code = context.Request.QueryString["code"] ?? "";
					lock (used) {
						if (!codes.TryGetValue(code, out string[] bonus)) answer = "{\"Bonus\":{\"error\":-2}}";
						else if (!used.Add(code)) answer = "{\"Bonus\":{\"error\":-3}}";
						else answer = "{\"Bonus\":{" + string.Join(",", new[] { bonus[1] != "0" ? "\"money\":" + bonus[1] : null, bonus[2] != "0" ? "\"car\":" + bonus[2] : null }.Where(field => field != null)) + "}}";
					}
				} else {
					context.Response.StatusCode = 404;
					answer = "not found";
				}
				byte[] body = Encoding.UTF8.GetBytes(answer);
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
	}
}
