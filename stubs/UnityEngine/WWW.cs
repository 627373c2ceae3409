// Engine stand-in: Unity's WWW, real HTTP through HttpClient (asynchronous; isDone flips when the answer is in)
// and file:// URLs.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> task;
		string m_Error;
		internal static Task all = Task.CompletedTask; // every request since the host's reset, for Host.AwaitWWW
		public WWW(string url) { task = Task.Run(() => Fetch(url)); all = Task.WhenAll(all, task); }
		async Task<byte[]> Fetch(string u)
		{
			try
			{
				if (u.StartsWith("file://")) return File.ReadAllBytes(u.Substring(7));
				using (HttpResponseMessage r = await client.GetAsync(u))
				{
					if (!r.IsSuccessStatusCode) { m_Error = (int)r.StatusCode + " " + r.ReasonPhrase; return new byte[0]; }
					return await r.Content.ReadAsByteArrayAsync();
				}
			}
			catch (Exception e) { m_Error = e.Message; return new byte[0]; }
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? m_Error : null; } }
		/// <summary>
		/// Empty before isDone, where Unity throws that the WWW is not ready yet.
		/// </summary>
		public byte[] bytes { get { return isDone ? task.Result : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(task.Result) : ""; } }
		public Texture2D texture { get { Texture2D t = new Texture2D(8, 8); t.LoadImage(bytes); return t; } }
	}
}
