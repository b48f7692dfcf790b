using System;

// Settings read from the environment. The addresses default to the ones the code names;
// SERVER_HOST and DOWNLOAD_HOST ("host" or "host:port") point them elsewhere.
public class GameSettings
{
    public static GameSettings Instance = new GameSettings();

    public string buildName = Environment.GetEnvironmentVariable("BUILD_NAME") ?? "Client.exe";
    public string serverHost = Environment.GetEnvironmentVariable("SERVER_HOST");
    public string downloadHost = Environment.GetEnvironmentVariable("DOWNLOAD_HOST");

    public string Server(string address) { return Point(address, serverHost); }

    public string Download(string address) { return Point(address, downloadHost); }

    static string Point(string address, string host)
    {
        if (string.IsNullOrEmpty(host)) return address;
        if (!address.Contains("://")) return host;
        UriBuilder uri = new UriBuilder(address);
        string[] hostPort = host.Split(':');
        uri.Host = hostPort[0];
        if (hostPort.Length > 1) uri.Port = int.Parse(hostPort[1]);
        return uri.Uri.ToString();
    }
}
