// Stand-in for UnityEngine's WWW: a real HTTP request (GET, or form POST) made with HttpClient; reading it waits for the reply.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly Task request;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            request = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage reply = form == null
                        ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    data = await reply.Content.ReadAsByteArrayAsync();
                    if (!reply.IsSuccessStatusCode)
                    {
                        failure = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
            });
        }

        // waiting here keeps frame-stepped runs repeatable
        void Wait()
        {
            request.Wait();
        }

        public string error
        {
            get
            {
                Wait();
                return failure;
            }
        }

        public byte[] bytes
        {
            get
            {
                Wait();
                return data;
            }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // the picture is not decoded: a blank texture stands for it
        public Texture2D texture
        {
            get
            {
                Wait();
                return new Texture2D(8, 8);
            }
        }

        /// <summary>
        /// This blocks until the reply arrives and then returns false, so a coroutine that yields
        /// this object resumes in the same frame. Unity's WWW reports whether the download is still
        /// running and lets frames pass meanwhile.
        /// </summary>
        public override bool keepWaiting
        {
            get
            {
                Wait();
                return false;
            }
        }

        public void Dispose()
        {
        }
    }
}
