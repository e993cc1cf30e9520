// Stand-in for Unity's engine (UnityEngine.WWW, WWWForm, AssetBundle): file:// reads the file,
// http:// uses HttpClient; error is set on failure. isDone turns true when the request ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		byte[] result = new byte[0];

		/// <summary>Not Unity's: requests still under way; a frame waits a little for them, as a real frame takes time.</summary>
		internal static int inFlight;

		public string url { get; private set; }
		public string error { get; private set; }

		public WWW(string url) : this(url, (byte[])null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			System.Threading.Interlocked.Increment(ref inFlight);
			task = Task.Run(() => Fetch(postData, headers));
		}

		void Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					result = File.ReadAllBytes(new Uri(url).LocalPath);
					return;
				}
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
					request.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers)
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				HttpResponseMessage response = client.Send(request);
				result = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
			finally
			{
				System.Threading.Interlocked.Decrement(ref inFlight);
			}
		}

		public int bytesDownloaded
		{
			get { return isDone ? result.Length : 0; }
		}

		public bool isDone
		{
			get { return task.IsCompleted; }
		}

		public float progress
		{
			// Only 0 or 1 in this stub; Unity reports fractions in between while the download
			// runs.
			get { return isDone ? 1f : 0f; }
		}

		public byte[] bytes
		{
			get { task.Wait(); return result; }
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}

		public AssetBundle assetBundle
		{
			get { return error == null ? AssetBundle.CreateFromMemoryImmediate(bytes) : null; }
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			// version is ignored and nothing is cached, so every call starts a fresh request.
			// Unity keeps downloaded bundles in its cache by version.
			return new WWW(url);
		}

		public void Dispose()
		{
		}
	}

	public class WWWForm
	{
		readonly List<string> fields = new List<string>();
		public Dictionary<string, string> headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

		public void AddField(string fieldName, string value)
		{
			fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public byte[] data
		{
			get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields)); }
		}
	}

	/// <summary>An asset bundle: its content is missing art, so it holds no named asset.</summary>
	public class AssetBundle : Object
	{
		public Object mainAsset;
		/// <summary>Not Unity's: the bundle's assets by name (the asset-bundle stand-in fills it).</summary>
		internal Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			// binary is ignored and the bundle starts empty; Unity builds the bundle from these
			// bytes.
			return new AssetBundle();
		}

		public Object Load(string name)
		{
			return assets.TryGetValue(name, out Object asset) ? asset : null;
		}

		public Object Load(string name, Type type)
		{
			Object asset = Load(name);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
