using System;
using System.Globalization;
using System.Resources;

namespace Torvavel.Solar.DatCom.Resource
{
    /// <summary>
    /// The program's text tables. InitializeResources picks the active table: the general one,
    /// or a named one such as "LocalnetErrorStrings" (Torvavel.Solar.DatCom.Resource.&lt;name&gt;.resources).
    /// The table last initialised stays active for every caller until the next call.
    /// </summary>
    public class ResourceText
    {
        private const string Namespace = "Torvavel.Solar.DatCom.Resource.";
        private const string DefaultTable = "Text";

        private static ResourceManager resourceManager;

        public static void InitializeResources()
        {
            InitializeResources(DefaultTable);
        }

        public static void InitializeResources(string baseName)
        {
            resourceManager = new ResourceManager(Namespace + baseName, typeof(ResourceText).Assembly);
        }

        /// <summary>
        /// The text for key in the current UI culture. A key the table lacks gives the key itself,
        /// so a form shows a readable caption instead of nothing.
        /// </summary>
        public static string GetString(string key)
        {
            string text = GetStringOrNull(key, null);
            return text ?? key;
        }

        /// <summary>
        /// The text for key in culture (null: current UI culture), or null when the table has no
        /// such key.
        /// </summary>
        public static string GetStringOrNull(string key, CultureInfo culture)
        {
            if (resourceManager == null)
            {
                InitializeResources();
            }
            return resourceManager.GetString(key, culture);
        }
    }
}
