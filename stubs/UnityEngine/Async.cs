// Stand-in for the Unity engine (not Unity): yield instructions, AsyncOperation, WWW (real HTTP GET on a background task).
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;          // what it waits on; null = next frame
        internal float resumeAt;
        internal Coroutine waiter;     // a coroutine waiting for this one
        internal int lastFrame = -1;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>
    /// Has no completed event and no priority, unlike Unity's AsyncOperation; progress and isDone
    /// are set only by Host.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
        internal string sceneName;
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        volatile bool done;
        volatile float prog;
        byte[] data = new byte[0];
        string err;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            Task.Run(Fetch);
        }

        async Task Fetch()
        {
            try
            {
                using var resp = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cts.Token);
                long? total = resp.Content.Headers.ContentLength;
                using var stream = await resp.Content.ReadAsStreamAsync(cts.Token);
                var ms = new MemoryStream();
                var buf = new byte[16384];
                int n;
                while ((n = await stream.ReadAsync(buf, 0, buf.Length, cts.Token)) > 0)
                {
                    ms.Write(buf, 0, n);
                    if (total > 0) prog = Math.Min(0.99f, (float)ms.Length / total.Value);
                }
                data = ms.ToArray();
                if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e)
            {
                err = e.Message;
            }
            prog = 1f;
            done = true;
        }

        public bool isDone { get { return done; } }
        public float progress { get { return prog; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { return done ? System.Text.Encoding.UTF8.GetString(data) : ""; } }
        public override bool keepWaiting { get { return !done; } }
        public void Dispose() { if (!done) cts.Cancel(); }
    }
}
