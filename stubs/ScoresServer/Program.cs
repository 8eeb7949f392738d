// Stands in for the game's web server (the scores table page top10.php and the stats pages).
//
//   dotnet run --project stubs/ScoresServer -- PORT TABLEFILE LOGFILE
//
// Listens on http://127.0.0.1:PORT/. A request (POST or GET) whose path ends in "top10.php" is answered
// with TABLEFILE's text exactly as it is in the file. Any other request appends one line
//   <path> <fields as key=value&key=value...>
// to LOGFILE (the posted form fields, then the URL's query fields) and is answered "ok".
//
// TABLEFILE format (what GoToTop10.parseTop10 reads): one line (line breaks at its end are not sent: they
// would become part of the last skin name):
//   track|track|track|track          4 tracks split by '|' (fewer than 2 tracks: the table stays empty)
//   track = row+row+...               up to 10 rows per track split by '+', best first
//   row   = name~time~skin            driver name, race time in seconds (e.g. 83.45 is shown 01'23"45),
//                                     vehicle skin sprite "<vehicle>_<skin>" (optional; "clear" for none)
// A name "Driver 1" is shown as "Anonymous Dude", an empty name as "No Longer Active"; a time of 0 shows
// as no time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

static class Program
{
	static int Main(string[] args)
	{
		if (args.Length < 3)
		{
			Console.Error.WriteLine("usage: ScoresServer PORT TABLEFILE LOGFILE");
			return 2;
		}
		string prefix = "http://127.0.0.1:" + int.Parse(args[0]) + "/";
		string tableFile = args[1];
		string logFile = args[2];

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Console.WriteLine("listening on " + prefix);

		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			try
			{
				Handle(context, tableFile, logFile);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				try { context.Response.StatusCode = 500; context.Response.Close(); } catch { }
			}
		}
	}

	static void Handle(HttpListenerContext context, string tableFile, string logFile)
	{
		HttpListenerRequest request = context.Request;
		string path = request.Url.AbsolutePath;
		string answer;
		if (path.EndsWith("top10.php", StringComparison.OrdinalIgnoreCase))
		{
			answer = File.ReadAllText(tableFile).TrimEnd('\r', '\n');
		}
		else
		{
			List<string> fields = ReadForm(request);
			foreach (string pair in request.Url.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
				fields.Add(Uri.UnescapeDataString(pair.Replace('+', ' ')));
			lock (logFile) File.AppendAllText(logFile, path + " " + string.Join("&", fields) + Environment.NewLine);
			answer = "ok";
		}
		Console.WriteLine(request.HttpMethod + " " + request.RawUrl);
		byte[] body = Encoding.UTF8.GetBytes(answer);
		context.Response.ContentType = "text/plain; charset=utf-8";
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	// The posted form as "key=value" strings: url-encoded or multipart form data.
	static List<string> ReadForm(HttpListenerRequest request)
	{
		List<string> fields = new List<string>();
		if (!request.HasEntityBody) return fields;
		string body;
		using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
		string type = request.ContentType ?? "";
		int b = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
		if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && b >= 0)
		{
			string boundary = "--" + type.Substring(b + 9).Trim('"', ' ');
			foreach (string part in body.Split(boundary))
			{
				int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				int n = part.IndexOf("name=", StringComparison.OrdinalIgnoreCase);
				if (headerEnd < 0 || n < 0 || n > headerEnd) continue;
				string name = part.Substring(n + 5).Split(';', '\r')[0].Trim('"');
				string value = part.Substring(headerEnd + 4);
				if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
				fields.Add(name + "=" + value);
			}
		}
		else
		{
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
				fields.Add(Uri.UnescapeDataString(pair.Replace('+', ' ')));
		}
		return fields;
	}
}
