// Stands in for UnifiedIO (the cross-platform file library): a small replacement written from the
// client's calls. Paths are relative to the engine's persistent data path ("/games/x.gam" is
// Application.persistentDataPath + "/games/x.gam").
using UnityEngine;

namespace UnifiedIO
{
    /// <summary>Directories below the persistent data path.</summary>
    public static class Directory
    {
        /// <summary>Creates the directory (and its parents) if missing.</summary>
        public static void Create(string path)
        {
            System.IO.Directory.CreateDirectory(Directory.FullPath(path));
        }

        /// <summary>Gets the paths of the files in the directory, each as path + "/" + its name.</summary>
        public static string[] GetFiles(string path)
        {
            return System.Array.ConvertAll(System.IO.Directory.GetFiles(Directory.FullPath(path)), file => path + "/" + System.IO.Path.GetFileName(file));
        }

        /// <summary>Gets the file system path of a path below the persistent data path.</summary>
        internal static string FullPath(string path)
        {
            return System.IO.Path.Combine(Application.persistentDataPath, path.TrimStart('/', '\\'));
        }
    }

    /// <summary>Files below the persistent data path.</summary>
    public static class File
    {
        /// <summary>Writes the text to the file, replacing it.</summary>
        public static void WriteText(string path, string text)
        {
            System.IO.File.WriteAllText(Directory.FullPath(path), text);
        }

        /// <summary>Reads the text of the file.</summary>
        public static string ReadText(string path)
        {
            return System.IO.File.ReadAllText(Directory.FullPath(path));
        }
    }
}
