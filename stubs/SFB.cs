// Stand-in for StandaloneFileBrowser, a Unity plug-in over the system's save dialog. The user's answer
// comes from the setting SFB_SAVE_DIR, the folder the user picks; with no setting the user cancels.
using System;
using System.IO;

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        /// <summary>The chosen path: the folder, the default name and the first filter's extension; "" when cancelled.</summary>
        public static string SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions)
        {
            var folder = Environment.GetEnvironmentVariable("SFB_SAVE_DIR");
            if (string.IsNullOrEmpty(folder)) return "";
            Directory.CreateDirectory(folder);
            var extension = extensions != null && extensions.Length > 0 && extensions[0].Extensions.Length > 0 ? "." + extensions[0].Extensions[0] : "";
            return Path.Combine(folder, defaultName + extension);
        }
    }
}
