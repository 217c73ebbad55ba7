// Stand-in for the engine's web requests (UnityEngine.WWW, WWWForm): real HTTP through
// System.Net.Http, completing in the background; a coroutine that yields it waits until it is done.
// Game time runs faster than the clock, so a frame that finds the request pending holds up to 10 s
// for the answer.
// UnityHost.HostNet.Redirect may send every request to another host.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IEngineYield
	{
		static readonly HttpClient client = new HttpClient();

		volatile bool done;
		byte[] body = new byte[0];
		string failure;
		readonly Task sending;

		public WWW(string url, WWWForm form)
		{
			var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, UnityHost.HostNet.Target(url));
			if (form != null)
				request.Content = new FormUrlEncodedContent(form.fields);
			sending = Task.Run(() => Send(request));
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (var response = await client.SendAsync(request))
				{
					body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			done = true;
		}

		public string error => done ? failure : null;
		public string text => done ? Encoding.UTF8.GetString(body) : "";

		bool IEngineYield.keepWaiting => !sending.Wait(TimeSpan.FromSeconds(10)) || !done;
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
