// Stand-in for the game's world-score web server, which can't be had: a tiny HTTP server on
// localhost. A POST of the form fields name, score and n keeps a score; a GET answers the best
// ten kept, highest first, one "score TAB name" line each.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public static class HiscoreServer
{
    public const string DefaultAddress = "http://localhost:5080/";

    public static void Main(string[] args)
    {
        string address = args.Length > 0 ? args[0] : DefaultAddress;
        Start(address);
        Console.WriteLine("World-score server listening on " + address);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(string address)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        List<KeyValuePair<int, string>> scores = new List<KeyValuePair<int, string>>();
        new Thread(() => Serve(listener, scores)) { IsBackground = true }.Start();
        return listener;
    }

    static void Serve(HttpListener listener, List<KeyValuePair<int, string>> scores)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (HttpListenerException) { return; }
            catch (ObjectDisposedException) { return; }
            string answer;
            int score;
            if (context.Request.HttpMethod == "POST")
            {
                NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                if (int.TryParse(form["score"], out score))
                {
                    scores.Add(new KeyValuePair<int, string>(score, form["name"] ?? ""));
                    answer = "OK";
                }
                else
                {
                    context.Response.StatusCode = 400;
                    answer = "score must be a whole number";
                }
            }
            else
                answer = string.Concat(scores.OrderByDescending(s => s.Key).Take(10).Select(s => s.Key + "\t" + s.Value + "\n"));
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
