// Engine stand-in (not Unity): inspector attributes, web requests, analytics, assertions and the
// Social (sign-in and achievements) API, which answers plainly and records what is reported.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute () { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu (string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField (string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>A real HTTP request (POST with a form); yield on it waits for the answer. The http_proxy
	/// variable, read at each request, sends it through a proxy (the tracking server stand-in).</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly Task task;

		public string url { get; private set; }
		public string error { get; private set; }
		public string text { get; private set; }
		public override bool keepWaiting { get { return !task.IsCompleted; } }

		public WWW (string url, WWWForm form)
		{
			this.url = url;
			task = Send(form);
		}

		static HttpClient Client ()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
			HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
			if (handler.UseProxy)
			{
				handler.Proxy = new System.Net.WebProxy(proxy);
			}
			return new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
		}

		async Task Send (WWWForm form)
		{
			HttpClient client = Client();
			try
			{
				HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
				text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
				{
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			client.Dispose();
		}

		public void Dispose () { }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	/// <summary>Logs each custom event with its data.</summary>
	public static class Analytics
	{
		public static AnalyticsResult CustomEvent (string customEventName, IDictionary<string, object> eventData)
		{
			List<string> parts = new List<string>();
			if (eventData != null)
			{
				foreach (KeyValuePair<string, object> pair in eventData)
				{
					parts.Add(pair.Key + "=" + pair.Value);
				}
			}
			Debug.Log("Analytics.CustomEvent: " + customEventName + " {" + string.Join(", ", parts) + "}");
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Assertions
{
	// Holds the namespace that a script names in a using; nothing in it is called.
	internal static class AssertionsStandIn { }
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate (Action<bool> callback);
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	/// <summary>The platform's social API: signs in at once and records each achievement reported.</summary>
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public void Authenticate (Action<bool> callback)
			{
				Debug.Log("Social.localUser.Authenticate");
				callback(true);
			}
		}

		static readonly LocalUser user = new LocalUser();

		/// <summary>Achievement ids with the progress reported, in the order reported.</summary>
		public static readonly Dictionary<string, double> reported = new Dictionary<string, double>();

		/// <summary>How many times the achievements were shown.</summary>
		public static int achievementsShown;

		public static ILocalUser localUser { get { return user; } }

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			reported[achievementID] = progress;
			Debug.Log("Social.ReportProgress: " + achievementID + " " + progress);
			callback(true);
		}

		public static void ShowAchievementsUI ()
		{
			achievementsShown++;
			Debug.Log("Social.ShowAchievementsUI: " + string.Join(", ", reported.Keys));
		}
	}
}
