// Stand-in for the Java.Lang and Java.IO members of Mono.Android that the head calls:
// Java.IO.File (Mkdir, Exists, Delete, ToString) and FileOutputStream (Write, Flush, Close),
// over real files on the stand-in phone's disk, with Java's semantics.
using System.IO;

namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public void Dispose() { Dispose(true); System.GC.SuppressFinalize(this); }
        /// <summary>
        /// Empty here; Mono.Android's Dispose releases the handle to the Java peer.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message) : base(message) { }
    }
    public class Exception : Throwable { public Exception(string message) : base(message) { } }
    public class RuntimeException : Exception { public RuntimeException(string message) : base(message) { } }
    public class IllegalArgumentException : RuntimeException { public IllegalArgumentException(string message) : base(message) { } }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception { public IOException(string message) : base(message) { } }
    public class FileNotFoundException : IOException { public FileNotFoundException(string message) : base(message) { } }

    /// <summary>A path; as in Java, creating one touches nothing on disk.</summary>
    public class File : Java.Lang.Object
    {
        public File(string pathname) => Path = pathname;
        public File(File parent, string child) => Path = parent.Path.TrimEnd('/') + "/" + child;

        public string Path { get; }
        /// <summary>
        /// GetFullPath also resolves . and .. segments, while Java's getAbsolutePath keeps them and
        /// only prefixes the working folder.
        /// </summary>
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

        /// <summary>False when it exists already or its parent folder is missing.</summary>
        public bool Mkdir()
        {
            if (Exists() || !Directory.Exists(System.IO.Path.GetDirectoryName(AbsolutePath))) return false;
            Directory.CreateDirectory(Path);
            return true;
        }

        public bool Delete()
        {
            if (System.IO.File.Exists(Path)) System.IO.File.Delete(Path);
            else if (Directory.Exists(Path) && Directory.GetFileSystemEntries(Path).Length == 0) Directory.Delete(Path);
            else return false;
            return true;
        }

        public override string ToString() => Path;
    }

    public class FileOutputStream : Java.Lang.Object
    {
        readonly FileStream stream;

        public FileOutputStream(File file)
        {
            // A denied access also gets the ENOENT message here, where Android reports EACCES
            // (Permission denied).
            try { stream = new FileStream(file.Path, FileMode.Create, FileAccess.Write); }
            catch (System.Exception e) when (e is DirectoryNotFoundException || e is System.UnauthorizedAccessException)
            { throw new FileNotFoundException(file.Path + ": open failed: ENOENT (No such file or directory)"); }
        }

        public void Write(byte[] buffer) => stream.Write(buffer, 0, buffer.Length);
        public void Flush() => stream.Flush();
        public void Close() => stream.Dispose();
        protected override void Dispose(bool disposing) { if (disposing) stream.Dispose(); }
    }
}
