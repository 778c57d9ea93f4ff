// Stand-in for Unity's WWW: a real GET through HttpClient (which honours the http_proxy setting) and
// `file:` addresses read from disk.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum ThreadPriority { Low, Normal }

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> task;
		readonly string url;
		Texture2D _texture;
		public ThreadPriority threadPriority = ThreadPriority.Normal;

		public WWW(string url)
		{
			this.url = url;
			task = url.StartsWith("file:") ? Task.Run(() => File.ReadAllBytes(url.Substring(url.StartsWith("file://") ? 7 : 5))) : Get(url);
		}

		static async Task<byte[]> Get(string url)
		{
			HttpResponseMessage reply = await client.GetAsync(url);
			if(!reply.IsSuccessStatusCode) throw new Exception((int)reply.StatusCode + " " + reply.ReasonPhrase);
			return await reply.Content.ReadAsByteArrayAsync();
		}

		internal void Wait() { try { task.Wait(); } catch(AggregateException) { } }

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : null; } }
		public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				if(_texture == null)
				{
					// Data that does not decode as an image gives a blank 8×8 texture in this
					// stub, unlike Unity, which returns a small question-mark image.
					try { _texture = Texture2D.Decode(bytes); }
					catch(Exception) { _texture = new Texture2D(8, 8); }
					_texture.name = Path.GetFileName(url);
				}
				return _texture;
			}
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
