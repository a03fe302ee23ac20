// Stands in for BestHTTP's HTTPRequest: a GET sent through System.Net.Http, finished before Send returns.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest : IEnumerator
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly OnRequestFinishedDelegate callback;

        public Uri Uri { get; private set; }
        public HTTPResponse Response { get; private set; }
        public HTTPRequestStates State { get; private set; }

        public HTTPRequest(Uri uri, HTTPMethods methodType) : this(uri, methodType, null)
        {
        }

        /// <summary>
        /// methodType is ignored here and every request is a GET, unlike BestHTTP, which sends the
        /// given method.
        /// </summary>
        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            this.callback = callback;
        }

        public void Send()
        {
            try
            {
                using (HttpResponseMessage msg = client.Send(new HttpRequestMessage(HttpMethod.Get, Uri)))
                {
                    MemoryStream body = new MemoryStream();
                    msg.Content.ReadAsStream().CopyTo(body);
                    Response = new HTTPResponse((int)msg.StatusCode, body.ToArray());
                    State = HTTPRequestStates.Finished;
                }
            }
            catch (TaskCanceledException)
            {
                State = HTTPRequestStates.TimedOut;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("HTTPRequest " + Uri + ": " + e.Message);
                State = HTTPRequestStates.Error;
            }
            if (callback != null)
            {
                // The callback runs inside Send on the caller's thread, whereas BestHTTP calls it
                // later from its own update.
                callback(this, Response);
            }
        }

        // A coroutine yielding the request waits until it has finished.
        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return State == HTTPRequestStates.Initial;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
}
