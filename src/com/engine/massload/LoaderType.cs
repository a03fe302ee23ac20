/*
 * Kinds of load request; build ignores this value.
 */
namespace com.engine.massload
{
    public enum LoaderType
    {
        AssetBundle
    }
}
