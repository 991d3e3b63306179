/*
 * The plugin's identity as the mod loader reads it from Plugin's attribute; the panel shows the
 * version.
 */
public static class PluginInfo
{
    public const string GUID = "com.obvevex.menu";
    public const string Name = "ObveVex";
    public const string Version = "1.0.0";
}
