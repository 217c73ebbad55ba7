// Stands in for the web server that the game's e-mail unlock (Email.SendMail) posts to: a local
// HTTP server on 127.0.0.1. A POST to .../submitemail.php with the form fields email and hash is
// answered 200 "OK" when hash is the hex MD5 of the salt followed by the address, else 403.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace MailServerStub
{
	public static class LocalMailServer
	{
		static HttpListener listener;

		// Starts the server on a free port and gives its base address, e.g. "http://127.0.0.1:40123",
		// for UnityHost.HostNet.Redirect. salt is the secret the game puts before the address.
		public static string Start(string salt = "SALT_PLACEHOLDER")
		{
			Stop();
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string address = "http://127.0.0.1:" + port;
			HttpListener server = new HttpListener();
			server.Prefixes.Add(address + "/");
			server.Start();
			listener = server;
			Task.Run(() => Serve(server, salt));
			return address;
		}

		public static void Stop()
		{
			if (listener != null)
				listener.Close();
			listener = null;
		}

		static void Serve(HttpListener server, string salt)
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = server.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				Answer(context, salt);
			}
		}

		static void Answer(HttpListenerContext context, string salt)
		{
			HttpListenerRequest request = context.Request;
			int status = 404;
			string text = "Not Found";
			if (request.HttpMethod == "POST" && request.Url.AbsolutePath.EndsWith("/submitemail.php"))
			{
				string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
				NameValueCollection form = HttpUtility.ParseQueryString(body);
				string email = form["email"];
				string hash = form["hash"];
				bool valid = !string.IsNullOrEmpty(email) && hash != null && string.Equals(hash, Md5Hex(salt + email), StringComparison.OrdinalIgnoreCase);
				status = valid ? 200 : 403;
				text = valid ? "OK" : "Forbidden";
			}
			byte[] answer = Encoding.UTF8.GetBytes(text);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain";
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}

		static string Md5Hex(string value)
		{
			return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(value)));
		}
	}
}
