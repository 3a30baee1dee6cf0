// Stand-in for the game's tracking server (not the real one): a small HTTP server on this machine
// that takes the move histories the game posts as a form (data, token), keeps each one, appends it
// to tracking-forms.txt in its working folder, and answers 200. It serves any path, so it can be
// reached as the HTTP proxy of the game's tracking URL.
//   dotnet run --project stubs/TrackingServer -- [PORT]     (default 8099, on 127.0.0.1)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class TrackingServer : IDisposable
{
	readonly TcpListener listener;
	readonly Thread thread;
	readonly List<Dictionary<string, string>> forms = new List<Dictionary<string, string>>();

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	/// <summary>The forms received so far, oldest first.</summary>
	public List<Dictionary<string, string>> Forms
	{
		get { lock (forms) { return new List<Dictionary<string, string>>(forms); } }
	}

	/// <summary>Starts listening on 127.0.0.1; port 0 takes a free one.</summary>
	public TrackingServer (int port)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true };
		thread.Start();
	}

	void Serve ()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = listener.AcceptTcpClient();
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				// stopped, possibly before the first accept
				return;
			}
			using (client)
			{
				Answer(client.GetStream());
			}
		}
	}

	void Answer (NetworkStream stream)
	{
		string head = ReadHead(stream);
		int length = 0;
		foreach (string line in head.Split(new[] { "\r\n" }, StringSplitOptions.None))
		{
			if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
			{
				length = int.Parse(line.Substring(15).Trim());
			}
		}
		byte[] body = new byte[length];
		for (int read = 0; read < length;)
		{
			int n = stream.Read(body, read, length - read);
			if (n == 0)
			{
				break;
			}
			read += n;
		}
		string text = Encoding.UTF8.GetString(body);
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in text.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
			{
				form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}
		lock (forms)
		{
			forms.Add(form);
			File.AppendAllText("tracking-forms.txt", text + "\n");
		}
		Console.WriteLine("tracking form received: " + string.Join(", ", form.Keys));
		byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
		stream.Write(answer, 0, answer.Length);
	}

	static string ReadHead (NetworkStream stream)
	{
		StringBuilder head = new StringBuilder();
		int b;
		while ((b = stream.ReadByte()) != -1)
		{
			head.Append((char)b);
			if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
			{
				break;
			}
		}
		return head.ToString();
	}

	public void Dispose ()
	{
		listener.Stop();
	}

	public static int Main (string[] args)
	{
		TrackingServer server = new TrackingServer(args.Length > 0 ? int.Parse(args[0]) : 8099);
		Console.WriteLine("tracking server on 127.0.0.1:" + server.Port + " (point http_proxy here)");
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
}
