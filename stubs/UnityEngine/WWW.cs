// Stand-in for the Unity engine: WWW and WWWForm. file:// addresses read the file; http(s) goes out through
// HttpClient when the device is online. A request is done when it is made. Not Unity's code.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();
		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
		}
		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		byte[] data = new byte[0];
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		WWW(string url, byte[] post)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://"))
				{
					string path = url.Substring(7);
					int q = path.IndexOf('?');
					if (q >= 0) path = path.Substring(0, q);
					data = File.ReadAllBytes(Uri.UnescapeDataString(path));
				}
				else if (Application.internetReachability == NetworkReachability.NotReachable)
					error = "Could not resolve host: no internet connection";
				else
				{
					// Posts the form bytes with no Content-Type header, whereas Unity's WWW sends
					// a form as application/x-www-form-urlencoded.
					HttpResponseMessage r = post == null ? client.GetAsync(url).Result : client.PostAsync(url, new ByteArrayContent(post)).Result;
					data = r.Content.ReadAsByteArrayAsync().Result;
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}

		public string text { get { return error == null ? new UTF8Encoding(false).GetString(data) : ""; } }
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				if (error == null) t.LoadImage(data);
				return t;
			}
		}
		public void Dispose() { }
	}
}
