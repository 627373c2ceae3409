// Stand-in for the house-ad, ad-setting and Christmas-flag servers: serves the files of a folder over HTTP on
// 127.0.0.1 (the URL's path names the file; the query is not read; a missing file answers 404).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityHost
{
	public class AdServer
	{
		public readonly string root;
		public readonly string url;
		HttpListener listener = new HttpListener();

		public AdServer(string folder)
		{
			root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder)) + Path.DirectorySeparatorChar;
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(url);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch (Exception) { return; }
				try
				{
					string path = Path.GetFullPath(root + Uri.UnescapeDataString(c.Request.Url.AbsolutePath.TrimStart('/')));
					if (path.StartsWith(root, StringComparison.Ordinal) && File.Exists(path))
					{
						byte[] body = File.ReadAllBytes(path);
						c.Response.ContentLength64 = body.Length;
						c.Response.OutputStream.Write(body, 0, body.Length);
					}
					else
						c.Response.StatusCode = 404;
					c.Response.Close();
				}
				catch (Exception) { } // stopped while answering
			}
		}

		public void Stop()
		{
			listener.Close();
		}
	}
}
