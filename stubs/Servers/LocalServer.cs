// TEMP placeholder, B replaces
public static class LocalServer
{
    public static string Handle(string url, string postBody) { return null; }
}
