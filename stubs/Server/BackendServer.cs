// Stand-in for the game's backend and score table (the surfatron.example and scores.example URLs): answers in process.
using System.Collections.Generic;

public static class BackendServer
{
    // Answers one request handed over by the web-request stand-in; responseCode 0 and a null body mean no connection.
    public static string Handle(string method, string url, Dictionary<string, string> headers, byte[] body, out long responseCode)
    {
        responseCode = 0;
        return null;
    }
}
