/*
 * Checks that a debug session posts a level's move history as a form when solved under the first
 * threshold, and only logs a failed post. Each test points the process-wide http_proxy at a local
 * TrackingServer, plays two moves, then waits on received forms or captured console output.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The debug build posts the move history of a level solved under its first threshold.</summary>
public class TrackingTests
{
	// Chapter 1, level 3: a lever and energy fields, solved in 2 moves against a first threshold of 3.
	static void Solve (Session s)
	{
		s.Do("wait 3");
		s.TapRoom(1, 1);
		s.Do("wait 4");
		s.TapRoom(2, 1);
		s.Do("wait 6");
	}

	/// <summary>
	/// Polls for up to 5 seconds, advancing the game 0.1 each turn so the post can be sent. It
	/// returns quietly on timeout, so the next assertion reports the failure.
	/// </summary>
	static void WaitFor (Session s, Func<bool> done)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed < TimeSpan.FromSeconds(5))
		{
			s.Do("wait 0.1");
			System.Threading.Thread.Sleep(10);
		}
	}

	[Fact]
	public void ASolveUnderTheFirstThresholdPostsItsHistoryAndOneAtItPostsNothing ()
	{
		using (TrackingServer server = new TrackingServer(0))
		{
			// Port 0 lets the server choose a free port, which is read back here.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
			try
			{
				using (Session s = new Session(debug: true, before: Session.Level(0, 2)))
				{
					Solve(s);
					WaitFor(s, () => server.Forms.Count > 0);
					Assert.Single(server.Forms);
					Assert.Equal("YOUR_UPLOAD_TOKEN", server.Forms[0]["token"]);
					Assert.StartsWith("Character moved from room :: row : 1 :: col : 0 to room :: row : 1 :: col : 1. ", server.Forms[0]["data"]);
					Assert.EndsWith("Exit level :: Requried moves : 3 :: Total moves : 2 :: Level ID : Levels/Chapter1/Level03", server.Forms[0]["data"]);
				}
				using (Session s = new Session(debug: true, before: Session.Level(0, 1)))
				{
					Solve(s);
					s.Do("wait 1");
					// Nothing is awaited here, so the fixed pause gives a stray post time to
					// arrive before the count is checked.
					System.Threading.Thread.Sleep(200);
					Assert.Single(server.Forms);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("http_proxy", null);
			}
		}
	}

	[Fact]
	public void WithTheServerDownTheErrorIsLoggedAndTheGameGoesOn ()
	{
		int port;
		// Disposing the server leaves its port with no listener, so the post is refused.
		using (TrackingServer closed = new TrackingServer(0))
		{
			port = closed.Port;
		}
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			using (Session s = new Session(debug: true, before: Session.Level(0, 2)))
			{
				Solve(s);
				WaitFor(s, () => log.ToString().Contains("refused"));
				Assert.Contains("Connection refused", log.ToString());
				// The game must still advance to the next level after the failed post.
				s.Do("wait 6");
				Assert.Contains("text CurrentLevel: 1-3", s.Screen);
			}
		}
		finally
		{
			Console.SetOut(console);
			Environment.SetEnvironmentVariable("http_proxy", null);
		}
	}
}
