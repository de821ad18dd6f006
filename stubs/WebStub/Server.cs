// Stand-in for the web services the game's scripts call (geoplugin geolocation, the session statistics
// endpoint and the connectivity probe). Reached as an HTTP proxy, so request lines may carry absolute URIs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WebStub {
	public class Server {
		TcpListener listener;
		List<(uint first, uint last, string code, string lat, string lng)> ranges = new();
		string key, sessionsFile;
		readonly object fileLock = new object();

		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		public static Server Start(int port, string rangesFile, string key, string sessionsFile) {
			var s = new Server { key = key, sessionsFile = sessionsFile };
			foreach (string line in File.ReadAllLines(rangesFile)) {
				string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length < 5 || f[0].StartsWith("#")) continue;
				s.ranges.Add((ToUInt(IPAddress.Parse(f[0])), ToUInt(IPAddress.Parse(f[1])), f[2], f[3], f[4]));
			}
			s.listener = new TcpListener(IPAddress.Loopback, port);
			s.listener.Start();
			Task.Run(s.AcceptLoop);
			return s;
		}

		public void Stop() {
			listener.Stop();
		}

		static uint ToUInt(IPAddress ip) {
			byte[] b = ip.MapToIPv4().GetAddressBytes();
			return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
		}

		async Task AcceptLoop() {
			while (true) {
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Handle(client));
			}
		}

		void Handle(TcpClient client) {
			using (client) {
				try {
					NetworkStream stream = client.GetStream();
					var reader = new StreamReader(stream, Encoding.ASCII);
					string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
					if (requestLine.Length < 2) return;
					while (!string.IsNullOrEmpty(reader.ReadLine())) { }
					string method = requestLine[0], url = requestLine[1];
					IPAddress caller = ((IPEndPoint)client.Client.RemoteEndPoint).Address.MapToIPv4();
					(int status, string type, string body, string note) = Route(url, caller);
					Console.WriteLine(method + " " + url + " -> " + status + " " + note);
					byte[] bytes = Encoding.UTF8.GetBytes(body);
					string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Forbidden") + "\r\nContent-Type: " + type
						+ "\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
					stream.Write(Encoding.ASCII.GetBytes(head));
					stream.Write(bytes);
				}
				catch (Exception e) {
					Console.WriteLine("error: " + e.Message);
				}
			}
		}

		(int, string, string, string) Route(string url, IPAddress caller) {
			string target = url;
			int scheme = target.IndexOf("://");
			if (scheme >= 0) {
				int slash = target.IndexOf('/', scheme + 3);
				target = slash < 0 ? "/" : target.Substring(slash);
			}
			int q = target.IndexOf('?');
			string path = q < 0 ? target : target.Substring(0, q);
			string query = q < 0 ? "" : target.Substring(q + 1);

			if (path.EndsWith("json.gp", StringComparison.OrdinalIgnoreCase)) {
				string json = Geolocate(caller, out string code);
				return (200, "application/json", json, code);
			}
			if (path.EndsWith("addscore", StringComparison.OrdinalIgnoreCase)) {
				return AddScore(query);
			}
			return (200, "text/html", "<html><head><title>OK</title></head><body>OK</body></html>", "probe");
		}

		/// <summary>
		/// Unlike geoplugin's json.gp, which also returns fields such as city, region and country
		/// name and accepts an ip query parameter, this stub always locates the connecting address
		/// and answers with only the six fields built below.
		/// </summary>
		string Geolocate(IPAddress caller, out string code) {
			uint ip = ToUInt(caller);
			code = "XX";
			string lat = "0", lng = "0";
			foreach (var r in ranges) {
				if (ip >= r.first && ip <= r.last) { code = r.code; lat = r.lat; lng = r.lng; break; }
			}
			// The request field comes first, and every value is a quoted string followed by a comma,
			// as the game's offset-based reader expects.
			return "{\"geoplugin_request\":\"" + caller + "\",\"geoplugin_status\":" + (code == "XX" ? 404 : 200)
				+ ",\"geoplugin_countryCode\":\"" + code + "\",\"geoplugin_latitude\":\"" + lat
				+ "\",\"geoplugin_longitude\":\"" + lng + "\",\"geoplugin_currencyCode\":\"\"}";
		}

		static readonly string[] fields = { "AppName", "OS", "Country", "IP", "Marker", "Timer", "Counter", "Device", "Date", "Shared" };

		(int, string, string, string) AddScore(string query) {
			var values = new Dictionary<string, string>();
			foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int eq = pair.IndexOf('=');
				string name = eq < 0 ? pair : pair.Substring(0, eq);
				values[name] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			var row = new List<string>();
			foreach (string f in fields) row.Add(values.TryGetValue(f, out string v) ? v : "");
			string expected = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(string.Concat(row) + key)));
			if (!values.TryGetValue("hash", out string hash) || hash != expected) {
				return (403, "text/plain", "Forbidden", "bad hash");
			}
			lock (fileLock) {
				File.AppendAllText(sessionsFile, string.Join("\t", row) + "\n");
			}
			return (200, "text/plain", "OK", "session saved");
		}
	}

	public static class Program {
		public static void Main(string[] args) {
			int port = 8080;
			string ranges = Path.Combine(AppContext.BaseDirectory, "ranges.txt");
			string key = "YOUR_SECRET_KEY", sessions = "sessions.txt";
			for (int i = 0; i + 1 < args.Length; i += 2) {
				switch (args[i]) {
					case "--port": port = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
					case "--ranges": ranges = args[i + 1]; break;
					case "--key": key = args[i + 1]; break;
					case "--sessions": sessions = args[i + 1]; break;
				}
			}
			Server server = Server.Start(port, ranges, key, sessions);
			Console.WriteLine("WebStub listening on 127.0.0.1:" + server.Port);
			var quit = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			quit.Wait();
			server.Stop();
		}
	}
}
