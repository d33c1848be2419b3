// Stand-in for Unity's WWW and WWWForm: real HTTP requests through System.Net.Http (GET, or a
// POST of the form's fields as application/x-www-form-urlencoded). A request starts when the WWW
// is made; EngineHost.Step waits for requests in flight before it runs a frame, so a coroutine that
// yields a WWW resumes on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A web request and its reply: text, bytes, error (null on success), isDone.
	/// </summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW (string url) : this(url, (byte[])null, null) { }

		public WWW (string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW (string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_Task = Task.Run(() => Fetch(postData, headers));
			lock (EngineHost.s_Requests) EngineHost.s_Requests.Add(this);
		}

		async Task Fetch (byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
					return;
				}
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (postData != null) request.Content = new ByteArrayContent(postData);
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content != null)
							request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
						else
							request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				using (HttpResponseMessage response = await s_Client.SendAsync(request))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
		}

		/// <summary>Waits (up to 30 s) for the requests in flight.</summary>
		internal static void WaitForRequests ()
		{
			WWW[] pending;
			lock (EngineHost.s_Requests)
			{
				EngineHost.s_Requests.RemoveAll(w => w.isDone);
				pending = EngineHost.s_Requests.ToArray();
			}
			if (pending.Length > 0) Task.WaitAll(Array.ConvertAll(pending, w => w.m_Task), TimeSpan.FromSeconds(30));
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Task.IsCompleted; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public void Dispose () { }
	}

	/// <summary>
	/// Form fields to POST with a WWW.
	/// </summary>
	public class WWWForm
	{
		const string Boundary = "WWWFormBoundary0123456789";

		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly List<Tuple<string, byte[], string>> m_Files = new List<Tuple<string, byte[], string>>();

		public void AddField (string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddBinaryData (string fieldName, byte[] contents, string fileName) { m_Files.Add(Tuple.Create(fieldName, contents, fileName)); }

		/// <summary>The fields url-encoded (name=value&amp;name=value), or multipart when binary data was added.</summary>
		public byte[] data
		{
			get
			{
				if (m_Files.Count == 0)
					return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
				MemoryStream ms = new MemoryStream();
				foreach (KeyValuePair<string, string> f in m_Fields)
					Write(ms, "--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
				foreach (Tuple<string, byte[], string> f in m_Files)
				{
					Write(ms, "--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3
						+ "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
					ms.Write(f.Item2, 0, f.Item2.Length);
					Write(ms, "\r\n");
				}
				Write(ms, "--" + Boundary + "--\r\n");
				return ms.ToArray();
			}
		}

		static void Write (MemoryStream ms, string s)
		{
			byte[] b = Encoding.UTF8.GetBytes(s);
			ms.Write(b, 0, b.Length);
		}

		public Dictionary<string, string> headers
		{
			get
			{
				string type = m_Files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + Boundary;
				return new Dictionary<string, string> { { "Content-Type", type } };
			}
		}
	}
}
