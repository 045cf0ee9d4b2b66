// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): real downloads of http(s):// and file:// URLs on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		readonly Task m_Task;
		byte[] m_Bytes;
		string m_Error;
		Texture2D m_Texture;

		public WWW(string url)
			: this(url, (byte[])null, null)
		{
		}

		public WWW(string url, WWWForm form)
			: this(url, form != null ? form.data : null, form != null ? form.headers : null)
		{
		}

		public WWW(string url, byte[] postData)
			: this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			m_Task = Task.Run(() => Fetch(url, postData, headers));
		}

		// A coroutine that yields this waits for the fetch to end (up to 10 s), so each run sees the answer one frame later.
		internal bool WaitDone()
		{
			if (!m_Done) m_Task.Wait(TimeSpan.FromSeconds(10));
			return m_Done;
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
				}
				else
				{
					using (HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri))
					{
						if (postData != null)
						{
							request.Content = new ByteArrayContent(postData);
						}
						if (headers != null)
						{
							foreach (KeyValuePair<string, string> h in headers)
							{
								if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
								{
									request.Content.Headers.Remove(h.Key);
									request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
								}
							}
						}
						using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token).ConfigureAwait(false))
						{
							m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
							if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e is UriFormatException ? "Malformed URL: " + url : e.Message;
				if (m_Bytes == null) m_Bytes = new byte[0];
			}
			finally
			{
				if (m_Bytes == null) m_Bytes = new byte[0];
				m_Done = true;
			}
		}

		public string url
		{
			get { return m_Url; }
		}

		public bool isDone
		{
			get { return m_Done; }
		}

		/// <summary>
		/// Progress is only ever 0 before the fetch ends and 1 after it, unlike Unity, whose WWW
		/// reports fractional values while a download is under way.
		/// </summary>
		public float progress
		{
			get { return m_Done ? 1f : 0f; }
		}

		public string error
		{
			get { return m_Done ? m_Error : null; }
		}

		public byte[] bytes
		{
			get { return m_Done ? m_Bytes : new byte[0]; }
		}

		public string text
		{
			get
			{
				if (!m_Done) return string.Empty;
				byte[] b = m_Bytes;
				int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, start, b.Length - start);
			}
		}

		// Images are not decoded: a blank texture stands for the downloaded one.
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null) m_Texture = new Texture2D(2, 2);
				return m_Texture;
			}
		}

		public void Dispose()
		{
			if (!m_Done) m_Cancel.Cancel();
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
		readonly List<string[]> m_FileInfo = new List<string[]>();
		readonly string m_Boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");
		bool m_Multipart;

		public void AddField(string fieldName, string value)
		{
			AddField(fieldName, value, Encoding.UTF8);
		}

		public void AddField(string fieldName, string value, Encoding e)
		{
			m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? string.Empty)));
			m_FileInfo.Add(null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			AddBinaryData(fieldName, contents, fileName, null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Multipart = true;
			m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
			m_FileInfo.Add(new string[] { fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream" });
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				if (!m_Multipart)
				{
					StringBuilder sb = new StringBuilder();
					for (int i = 0; i < m_Fields.Count; i++)
					{
						if (i > 0) sb.Append('&');
						sb.Append(Uri.EscapeDataString(m_Fields[i].Key)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(m_Fields[i].Value)));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				MemoryStream ms = new MemoryStream();
				for (int i = 0; i < m_Fields.Count; i++)
				{
					StringBuilder head = new StringBuilder();
					head.Append("--").Append(m_Boundary).Append("\r\n");
					if (m_FileInfo[i] == null)
					{
						head.Append("Content-Disposition: form-data; name=\"").Append(m_Fields[i].Key).Append("\"\r\n");
						head.Append("Content-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
					}
					else
					{
						head.Append("Content-Disposition: form-data; name=\"").Append(m_Fields[i].Key).Append("\"; filename=\"").Append(m_FileInfo[i][0]).Append("\"\r\n");
						head.Append("Content-Type: ").Append(m_FileInfo[i][1]).Append("\r\n\r\n");
					}
					byte[] hb = Encoding.UTF8.GetBytes(head.ToString());
					ms.Write(hb, 0, hb.Length);
					ms.Write(m_Fields[i].Value, 0, m_Fields[i].Value.Length);
					ms.Write(Encoding.UTF8.GetBytes("\r\n"), 0, 2);
				}
				byte[] tail = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
				ms.Write(tail, 0, tail.Length);
				return ms.ToArray();
			}
		}
	}
}
