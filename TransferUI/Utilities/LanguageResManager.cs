/*
 * Looks up the program's texts by key in the assembly's Strings resources, using the current UI
 * culture.
 */
using System.Resources;

namespace TransferUI.Utilities
{
    /// <summary>
    /// The program's texts, from Resources/Strings.resx.
    /// </summary>
    public static class LanguageResManager
    {
        private static readonly ResourceManager _resourceManager = new ResourceManager("TransferUI.Resources.Strings", typeof(LanguageResManager).Assembly);

        public static string GetResourceValue(string key)
        {
            // GetString returns null for a key the resources lack.
            return _resourceManager.GetString(key);
        }
    }
}
