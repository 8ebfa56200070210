// Part of the headless stand-in of the Unity engine: WWW. Files (file:// URLs and plain paths) are read,
// http(s) to this machine is fetched at once; any other host answers with an error and nothing is sent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		byte[] data;

		public WWW(string url) : this(url, null, null) { }

		// The request completes inside the constructor; isDone is true at once.
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			responseHeaders = new Dictionary<string, string>();
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile(new Uri(url).LocalPath);
				else if (!url.Contains("://")) ReadFile(url);
				else
				{
					Uri uri = new Uri(url);
					if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback) Fetch(uri, postData, headers);
					else error = "host not reachable in the headless run";
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			isDone = true;
		}

		void ReadFile(string path)
		{
			if (File.Exists(path)) data = File.ReadAllBytes(path);
			else error = "Couldn't open file " + path;
		}

		void Fetch(Uri uri, byte[] postData, Hashtable headers)
		{
			using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(2) })
			{
				HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (DictionaryEntry e in headers)
					{
						string k = e.Key.ToString(), v = e.Value == null ? "" : e.Value.ToString();
						if (!req.Headers.TryAddWithoutValidation(k, v) && req.Content != null) req.Content.Headers.TryAddWithoutValidation(k, v);
					}
				HttpResponseMessage resp = client.Send(req);
				data = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				foreach (var h in resp.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				foreach (var h in resp.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				responseHeaders["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
				if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
		}

		public bool isDone { get; private set; }
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }

		// The body as UTF-8 text without a byte order mark; "" when there is none.
		public string text
		{
			get
			{
				if (data == null) return "";
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		internal byte[] bytes { get { return data; } }
	}
}
