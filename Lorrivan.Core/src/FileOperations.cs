namespace Lorrivan.Core
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Provides extension methods in order to streamline various file operations.
    /// </summary>
    public static class FileOperations
    {
        /// <summary>
        /// Determines whether the file within the System.IOFileInfo is locked.
        /// </summary>
        /// <param name="fi">The FileInfo object to use to get the file path.</param>
        /// <returns></returns>
        public static bool IsLocked(this FileInfo fi)
        {
            try
            {
                if (fi.Exists)
                {
                    // OpenOrCreate with write access fails when another process holds the file,
                    // which is the lock test; a missing file reports unlocked.
                    FileStream fs = fi.Open(FileMode.OpenOrCreate, FileAccess.Write);
                    fs.Close();
                }

                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a list of all files contained in the directory that are recursively contained in it's sub-directories.
        /// </summary>
        /// <param name="di">The DirectoryInfo object to use to get the directory path.</param>
        /// <returns></returns>
        public static List<FileInfo> GetFilesInDirectory(this DirectoryInfo di)
        {
            return di.GetFilesInDirectory("*.*");
        }

        /// <summary>
        /// Gets a list of all files contained in the directory that are recursively contained in it's sub-directories, after a file name pattern has been applied.
        /// </summary>
        /// <param name="di">The DirectoryInfo object to use to get the directory path.</param>
        /// <param name="pattern">The string pattern for the file name or extension, e.g. *.txt.</param>
        /// <returns></returns>
        public static List<FileInfo> GetFilesInDirectory(this DirectoryInfo di, string pattern)
        {
            List<FileInfo> files = new List<FileInfo>();
            Stack<string> directories = new Stack<string>();
            // A stack gives depth-first traversal, so file order follows directory pop order, not
            // alphabetical order.
            directories.Push(di.FullName);

            while (directories.Count > 0)
            {
                string directory = directories.Pop();

                // An unreadable subdirectory throws here and aborts the whole listing.
                foreach (string currentFile in Directory.GetFiles(directory, pattern))
                {
                    files.Add(new FileInfo(currentFile));
                }

                foreach (string currentDirectory in Directory.GetDirectories(directory))
                {
                    // Subdirectories are not followed by symbolic link checks, so a junction loop
                    // would repeat forever.
                    directories.Push(currentDirectory);
                }
            }

            return files;
        }

        /// <summary>
        /// Gets a list of all file paths contained in the directory that are recursively contained in it's sub-directories, after a file name pattern has been applied.
        /// </summary>
        /// <param name="di">The DirectoryInfo object to use to get the directory path.</param>
        /// <param name="pattern">The string pattern for the file name or extension, e.g. *.txt.</param>
        /// <returns></returns>
        public static List<string> GetFileNamesInDirectory(this DirectoryInfo di, string pattern)
        {
            List<string> files = new List<string>();
            Stack<string> directories = new Stack<string>();
            directories.Push(di.FullName);

            while (directories.Count > 0)
            {
                string directory = directories.Pop();

                // Same traversal as GetFilesInDirectory, returning full path strings instead of
                // FileInfo objects.
                foreach (string currentFile in Directory.GetFiles(directory, pattern))
                {
                    files.Add(currentFile);
                }

                foreach (string currentDirectory in Directory.GetDirectories(directory))
                {
                    directories.Push(currentDirectory);
                }
            }

            return files;
        }

        /// <summary>
        /// Gets the name of the file after stripping off the extension.
        /// </summary>
        /// <param name="fi">The FileInfo object to use to get the file path.</param>
        /// <returns></returns>
        public static string GetFileNameWithoutExtension(this FileInfo fi)
        {
            string fileName = fi.Name;
            string extension = fi.Extension;

            // Removes the extension including its dot; "data.csv" gives "data", and a name without
            // extension is returned whole.
            return fileName.Substring(0, (fileName.Length - extension.Length));
        }

        /// <summary>
        /// Converts a string of the filename of a file and returns a valid FileInfo object.
        /// </summary>
        /// <param name="fileName">The file name string to use to get the file path.</param>
        /// <returns></returns>
        public static FileInfo GetValidFile(this string fileName)
        {
            FileInfo file = null;
            // Null or empty input yields the root of the temp file volume, e.g. "C:\".
            if (string.IsNullOrEmpty(fileName))
            {
                //someone passed us an empty string
                return new FileInfo(Path.GetPathRoot(Path.GetTempPath()));
            }

            try
            {
                file = new FileInfo(fileName);
            }
            catch
            {
                //file caused issues, so lets return a Fileinfo for the the temp file the volume which may always be valid
                file = new FileInfo(Path.GetPathRoot(Path.GetTempPath()));
            }

            return file;
        }
    }
}
