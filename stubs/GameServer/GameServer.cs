// Stand-in for the game's web server: name check, score post and purchase-log check, in memory over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

// Any path answers; the posted form fields say which request it is:
// name -> IDMaker's check ("0" free, "1" taken); id + score -> ScoreManager's post ("done");
// productId, orderId, signature, market, hash -> LogManager.InAppLog ("done" when hash = md5(productId + orderId + key)).
public class GameServer : IDisposable
{
    readonly int Port;
    readonly string Key;
    // Turns a posted (encrypted) id or score back into plain text; null keeps them as posted.
    readonly Func<string, string> Decode;
    public readonly Dictionary<string, string> Scores = new Dictionary<string, string>();
    public readonly List<string> Orders = new List<string>();
    readonly HttpListener listener = new HttpListener();

    GameServer(int port, string key, Func<string, string> decode)
    {
        Port = port;
        Key = key;
        Decode = decode ?? (s => s);
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

    public static GameServer Start(int port, string key = "", Func<string, string> decode = null)
    {
        return new GameServer(port, key, decode);
    }

    // Command line: port [key]; serves until the process ends.
    public static void Run(string[] args, Func<string, string> decode)
    {
        GameServer server = Start(int.Parse(args[0]), args.Length > 1 ? args[1] : "", decode);
        Console.WriteLine("Game server stand-in at " + server.Url + " (Ctrl+C stops it)");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Stop()
    {
        if (listener.IsListening) listener.Stop();
    }

    public void Dispose() { Stop(); }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            byte[] answer = Encoding.UTF8.GetBytes(Answer(HttpUtility.ParseQueryString(body)));
            context.Response.ContentLength64 = answer.Length;
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
    }

    string Answer(NameValueCollection form)
    {
        lock (Scores)
        {
            if (form["hash"] != null)
            {
                string expected = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(form["productId"] + form["orderId"] + Key))).ToLower();
                if (form["hash"] != expected) return "fail";
                Orders.Add(form["orderId"]);
                return "done";
            }
            if (form["id"] != null && form["score"] != null)
            {
                Scores[Decode(form["id"])] = Decode(form["score"]);
                return "done";
            }
            if (form["name"] != null)
                return Scores.ContainsKey(form["name"]) ? "1" : "0";
            return "fail";
        }
    }
}
