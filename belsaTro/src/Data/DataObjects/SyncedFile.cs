using System;
using System.IO;

namespace Vellalor.belsaTro.Data.DataObjects
{
    /// <summary>
    /// A file sent to the web server, and its description in the server's answer.
    /// </summary>
    public class SyncedFile : IEquatable<SyncedFile>
    {
        public SyncedFile()
        {
        }

        public SyncedFile(FileInfo file, string targetPath)
        {
            Path = file.DirectoryName;
            Name = file.Name;
            TargetPath = targetPath;
            Size = (int)file.Length;
        }

        /// <summary>
        /// Gets or sets the folder of the file.
        /// </summary>
        public string Path { get; set; }
        public string Name { get; set; }
        public string TargetPath { get; set; }
        public int Size { get; set; }

        /// <summary>
        /// Gets or sets the file's bytes on their way to the server.
        /// </summary>
        public byte[] Content { get; set; }

        public bool Equals(SyncedFile other)
        {
            return other != null && Path == other.Path && Name == other.Name && TargetPath == other.TargetPath && Size == other.Size;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SyncedFile);
        }

        public override int GetHashCode()
        {
            return (Path + "|" + Name + "|" + TargetPath).GetHashCode() ^ Size;
        }
    }
}
