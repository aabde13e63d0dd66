// Stand-in for the add-in core library (ICSharpCode.Core): written from the project's calls only.
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Looks strings and images up in the resource managers the program and its add-ins register,
    /// in the order they were registered, for the culture named by Language.
    /// </summary>
    public static class ResourceService
    {
        static readonly List<ResourceManager> strings = new List<ResourceManager>();
        static readonly List<ResourceManager> images = new List<ResourceManager>();

        /// <summary>
        /// Culture name for the lookups ("" or null: the thread's UI culture).
        /// </summary>
        public static string Language { get; set; }

        public static void RegisterNeutralStrings(ResourceManager stringManager)
        {
            strings.Add(stringManager);
        }

        public static void RegisterNeutralImages(ResourceManager imageManager)
        {
            images.Add(imageManager);
        }

        /// <summary>
        /// The string of the first registered manager that has the key; a key no manager has comes
        /// back as the key itself, so the gap shows where the text would be.
        /// </summary>
        public static string GetString(string name)
        {
            foreach (ResourceManager manager in strings)
            {
                string s = manager.GetString(name, Culture);
                if (s != null)
                {
                    return s;
                }
            }
            return name;
        }

        /// <summary>
        /// The bitmap of the first registered image manager that has the key, or null.
        /// </summary>
        public static Bitmap GetBitmap(string name)
        {
            foreach (ResourceManager manager in images)
            {
                Bitmap b = manager.GetObject(name, Culture) as Bitmap;
                if (b != null)
                {
                    return b;
                }
            }
            return null;
        }

        static CultureInfo Culture
        {
            get { return string.IsNullOrEmpty(Language) ? null : CultureInfo.GetCultureInfo(Language); }
        }
    }
}
