// Host side of the web stand-in (not part of the engine's API): where WWW requests go.
using System;
using UnityEngine;

namespace UnityHost
{
	public static class HostNet
	{
		// when set (e.g. "http://127.0.0.1:5077"), every WWW request goes to this scheme, host and port,
		// keeping its path; read from GAME_WWW_REDIRECT at first use
		public static string Redirect = Environment.GetEnvironmentVariable("GAME_WWW_REDIRECT");

		internal static Uri Target(string url)
		{
			var uri = new Uri(url);
			if (string.IsNullOrEmpty(Redirect)) return uri;
			var to = new Uri(Redirect);
			return new UriBuilder(uri) { Scheme = to.Scheme, Host = to.Host, Port = to.Port }.Uri;
		}
	}
}
