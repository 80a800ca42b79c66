/*
 * Declares a lookup that turns a key into translated text.
 */
namespace Tobii.ISConfig.Common.LocalizedResources
{
    public interface ILocalizedResources
    {
        string GetTranslation(string key);
    }
}
