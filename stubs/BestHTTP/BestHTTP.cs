// Stand-in for BestHTTP: real HTTP through HttpClient; Send() performs the request at once and the
// callback is delivered on the next frame, on the main loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }

	public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public class HTTPRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(20) }) { Timeout = TimeSpan.FromSeconds(60) };

		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public Uri Uri { get; private set; }
		public HTTPMethods MethodType { get; set; }
		public OnRequestFinishedDelegate Callback { get; set; }
		public HTTPRequestStates State { get; private set; }
		public HTTPResponse Response { get; private set; }
		public Exception Exception { get; private set; }
		public object Tag { get; set; }

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			Callback = callback;
		}

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		// Fields go as an application/x-www-form-urlencoded POST body; without fields the method is kept.
		public HTTPRequest Send()
		{
			HttpMethod method = new HttpMethod(MethodType.ToString().ToUpperInvariant());
			HttpContent content = null;
			if (fields.Count > 0)
			{
				method = HttpMethod.Post;
				content = new FormUrlEncodedContent(fields);
			}
			try
			{
				// This machine's stand-ins only: other hosts fail as unreachable, but the Graph API's
				// pictures are answered by the Facebook sign-in stand-in.
				bool picture = Uri.Host == "graph.facebook.com" && Uri.AbsolutePath.EndsWith("/picture");
				if (!Uri.IsLoopback && !picture) throw new HttpRequestException("host not reachable here: " + Uri.Host);
				if (Application.internetReachability == NetworkReachability.NotReachable) throw new HttpRequestException("the device's network is off");
				if (picture)
					Response = new HTTPResponse(200, "OK", Facebook.Unity.FB.Picture(Uri.AbsolutePath.Split('/')[1]));
				else
					using (HttpResponseMessage res = client.Send(new HttpRequestMessage(method, Uri) { Content = content }))
						Response = new HTTPResponse((int)res.StatusCode, res.ReasonPhrase, res.Content.ReadAsByteArrayAsync().Result);
				State = HTTPRequestStates.Finished;
			}
			catch (Exception e)
			{
				// No Response then, as in BestHTTP.
				Exception = e;
				State = e is TaskCanceledException ? HTTPRequestStates.TimedOut
					: e.InnerException is TimeoutException ? HTTPRequestStates.ConnectionTimedOut : HTTPRequestStates.Error;
			}
			EngineLoop.Post(() => { if (Callback != null) Callback(this, Response); });
			return this;
		}

		/// <summary>
		/// Does nothing here; BestHTTP's Dispose releases the request's resources.
		/// </summary>
		public void Dispose() { }
	}

	public class HTTPResponse
	{
		public int StatusCode { get; private set; }
		public string Message { get; private set; }
		public byte[] Data { get; private set; }

		public HTTPResponse(int statusCode, string message, byte[] data)
		{
			StatusCode = statusCode;
			Message = message;
			Data = data;
		}

		public bool IsSuccess { get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; } }

		public string DataAsText { get { return Data == null ? string.Empty : Encoding.UTF8.GetString(Data); } }

		public Texture2D DataAsTexture2D
		{
			get
			{
				Texture2D tex = new Texture2D(0, 0);
				tex.LoadImage(Data);
				return tex;
			}
		}
	}
}
