// Zastępstwo (stand-in) dla REST API GitHuba: serwuje tylko to, o co pyta ten program,
// czyli GET .../repos/{owner}/{repo}/releases z tagami podanymi przy starcie.
using System;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace AI_Virtual_Assistant
{
    public static class GitHubStub
    {
        // Argumenty: adres (np. http://127.0.0.1:8765/), właściciel/repozytorium, tagi od najstarszego
        public static void Main(string[] args)
        {
            Start(args[0], args[1], args[2..]);
            Console.WriteLine("GitHubStub nasłuchuje na " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string address, string repo, params string[] tags)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            // Each release object carries only tag_name here, whereas GitHub's releases endpoint
            // returns many more fields per release, such as id, name and published_at.
            byte[] releases = JsonSerializer.SerializeToUtf8Bytes(tags.Reverse().Select(tag => new { tag_name = tag })); // Najnowsze wydanie pierwsze

            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    var response = context.Response;

                    if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath.EndsWith("/repos/" + repo + "/releases"))
                    {
                        response.ContentType = "application/json";
                        await response.OutputStream.WriteAsync(releases);
                    }
                    else
                    {
                        response.StatusCode = 404;
                    }
                    response.Close();
                }
            });
            return listener;
        }
    }
}
