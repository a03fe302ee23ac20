/*
 * Builds relative resource paths by joining a fixed folder prefix with a name. Texture paths also
 * pick a folder according to the configured language.
 */
using UnityEngine;

public class UrlHelp
{
    public const string uiRoot = "UIRoot";
    private const string TextureUrl = "UI/Simple/Texture/Dynamic/";
    private const string EnTextureUrl = "UI/English/Texture/Dynamic/";
    private const string TexTrandtureUrl = "UI/Traditional/Texture/Dynamic/";
    public static string GetMapUrl(string mapId)
    {
        return string.Format("scene/{0}", mapId);
    }

    public static string GetConfigUrl(string name)
    {
        return string.Format("config/{0}", name);
    }

    public static string GetViewUrl(string name)
    {
        return string.Format("view/{0}", name);
    }

    public static string GetXMLUrl(string name)
    {
        // LanguageData loads its table from this path, as GetXMLUrl("LanguageData").
        return string.Format("XML/{0}", name);
    }

    public static string GetMapDataUrl(string name)
    {
        return string.Format("XML/mapdata/{0}", name);
    }

    public static string GetAtlasUrl(string name)
    {
        return string.Format("UI/Atlas/{0}", name);
    }

    public static string GetTextureUrl(string name)
    {
        // For example, "bg" with LanguageVersion English gives "UI/English/Texture/Dynamic/bg".
        return string.Format("{0}{1}", GetTexturePath(), name);
    }

    public static string GetTexturePath()
    {
        // Traditional Chinese and English get their own folders; any other language falls back to
        // the Simple folder.
        if (DebugConsts.LanguageVersion == LanguageConsts.Traditional_Chinese)
        {
            return TexTrandtureUrl;
        }
        if (DebugConsts.LanguageVersion == LanguageConsts.English)
        {
            return EnTextureUrl;
        }
        return TextureUrl;
    }
}
