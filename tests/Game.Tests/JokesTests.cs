/*
 * Checks the menu's jokes download against a real HTTP server on the loopback address. Each test
 * points GAME_JOKES_URL at its own port before starting the game. A good reply is written to the
 * data directory and sets ZombiezJokesDownloaded, while a refused connection leaves neither.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class JokesTests : GameTest
{
    /// <summary>
    /// Binding port 0 lets the OS pick a free port, and the listener is stopped at once so the
    /// server can take the port or it stays closed.
    /// </summary>
    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds of real time, as
    /// the download is a real request.</summary>
    static void RunUntil(Func<bool> condition, double seconds = 5)
    {
        // Wall-clock time bounds the loop because the reply arrives in real time, not in simulated
        // frames.
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition() && clock.Elapsed < TimeSpan.FromSeconds(seconds)) Run("wait 0.05");
    }

    [Fact]
    public void MenuDownloadsTheJokesOncePerRun()
    {
        const string xml = "<jokes><joke>Why did the zombie skip lunch? He was fed up with brains.</joke></jokes>";
        int port = FreePort(), requests = 0;
        using HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // Serves on a worker thread. GetContext blocks until a request arrives, and Stop at the
        // end makes it throw HttpListenerException, which ends the loop. Every request is counted,
        // and any path other than /jokes.xml gets an empty 404.
        Task serving = Task.Run(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext context;
                try { context = server.GetContext(); } catch (HttpListenerException) { return; }
                requests++;
                byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/jokes.xml" ? xml : "");
                context.Response.StatusCode = context.Request.Url.AbsolutePath == "/jokes.xml" ? 200 : 404;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
        Environment.SetEnvironmentVariable("GAME_JOKES_URL", "http://127.0.0.1:" + port + "/jokes.xml");

        StartReturning();
        RunUntil(() => Constants.WebServiceParameters.ZombiezJokesDownloaded);
        string path = Path.Combine(DataDir, Constants.WebServiceParameters.DOWNLOADED_XML_NAME);
        Assert.Equal(xml, File.ReadAllText(path));
        Assert.Equal(path, Constants.WebServiceParameters.ZOMBIEZ_XML_DATA_PATH);

        // A trip into level 1 and back to the menu must leave a single ServerActions and make no
        // second request.
        Run("click Play", "click StoryMode", "click Level1", "wait 0.5", "key Cancel", "click Menu", "wait 1");
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ServerActions>());
        Assert.Equal(1, requests);
        server.Stop();
    }

    [Fact]
    public void FailedDownloadWritesNothingAndTheMenuStillWorks()
    {
        // Nothing listens on this freshly freed port, so the connection is refused.
        Environment.SetEnvironmentVariable("GAME_JOKES_URL", "http://127.0.0.1:" + FreePort() + "/jokes.xml");
        StartReturning();
        // A refused connection fails at once; the frames run on a little while it does.
        RunUntil(() => false, 0.5);
        Assert.False(Constants.WebServiceParameters.ZombiezJokesDownloaded);
        Assert.False(File.Exists(Path.Combine(DataDir, Constants.WebServiceParameters.DOWNLOADED_XML_NAME)));
        Run("click Play", "click StoryMode");
        Assert.NotNull(Active("World1"));
    }
}
