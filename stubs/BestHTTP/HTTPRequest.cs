// Stand-in for BestHTTP's HTTPRequest: sends the request with System.Net.Http.HttpClient off the
// main thread and calls the callback once, on the main thread (EngineHost.Post), in its final state.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
	public class HTTPRequest
	{
		// BestHTTP's defaults: 20 s to connect, 60 s for the whole request.
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(20) }) { Timeout = Timeout.InfiniteTimeSpan };
		static readonly TimeSpan requestTimeout = TimeSpan.FromSeconds(60);

		readonly Uri uri;
		readonly HTTPMethods method;
		readonly OnRequestFinishedDelegate callback;
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		readonly object gate = new object();
		CancellationTokenSource abortSource;
		bool done;

		public byte[] RawData { get; set; }
		/// <summary>
		/// Only held: nothing here reads it, so the 60 s limit applies to every request, while in
		/// BestHTTP it turns that timeout on for streamed requests.
		/// </summary>
		public bool EnableTimoutForStreaming { get; set; }
		public object Tag { get; set; }
		public HTTPRequestStates State { get; private set; }
		public Exception Exception { get; private set; }

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			this.uri = uri;
			this.method = methodType;
			this.callback = callback;
		}

		public void SetHeader(string name, string value)
		{
			headers[name] = value;
		}

		public HTTPRequest Send()
		{
			State = HTTPRequestStates.Processing;
			abortSource = new CancellationTokenSource();
			Task.Run(() => Run(abortSource.Token));
			return this;
		}

		public void Abort()
		{
			lock (gate)
			{
				if (done)
					return;
				done = true;
			}
			abortSource?.Cancel();
			Deliver(HTTPRequestStates.Aborted, null, null);
		}

		async Task Run(CancellationToken abortToken)
		{
			HTTPRequestStates state;
			HTTPResponse response = null;
			Exception error = null;
			using (var timeout = new CancellationTokenSource(requestTimeout))
			using (var linked = CancellationTokenSource.CreateLinkedTokenSource(abortToken, timeout.Token))
			{
				try
				{
					var message = new HttpRequestMessage(new HttpMethod(method.ToString().ToUpperInvariant()), uri);
					if (RawData != null)
						message.Content = new ByteArrayContent(RawData);
					// Headers that HttpRequestHeaders refuses, such as Content-Type, go on the
					// body's headers, so without RawData they are not sent; BestHTTP writes every
					// set header into the request.
					foreach (var header in headers)
						if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
							message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);

					using (HttpResponseMessage answer = await client.SendAsync(message, linked.Token))
					{
						byte[] data = await answer.Content.ReadAsByteArrayAsync(linked.Token);
						response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, data);
					}
					state = HTTPRequestStates.Finished;
				}
				catch (Exception e)
				{
					if (abortToken.IsCancellationRequested)
						return;
					if (timeout.IsCancellationRequested)
						state = HTTPRequestStates.TimedOut;
					else if (e is OperationCanceledException || e.InnerException is OperationCanceledException || e.InnerException is TimeoutException)
						state = HTTPRequestStates.ConnectionTimedOut;
					else
						state = HTTPRequestStates.Error;
					error = e;
				}
			}

			lock (gate)
			{
				if (done)
					return;
				done = true;
			}
			Deliver(state, response, error);
		}

		void Deliver(HTTPRequestStates state, HTTPResponse response, Exception error)
		{
			UnityEngine.EngineHost.Post(() =>
			{
				State = state;
				Exception = error;
				if (callback != null)
					callback(this, response);
			});
		}
	}
}
