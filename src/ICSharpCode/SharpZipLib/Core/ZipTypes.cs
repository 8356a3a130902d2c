/*
 * Declares the callback signatures and contracts that the zip library's directory scanning and
 * archive updating are built on. It holds delegate types, interfaces and enums only, with no logic
 * of its own; the code that raises these events and implements these interfaces works against
 * them.
 */
using System.IO;

namespace ICSharpCode.SharpZipLib.Core
{
    public delegate void CompletedFileHandler(object sender, ScanEventArgs e);

    public delegate void DirectoryFailureHandler(object sender, ScanFailureEventArgs e);

    public delegate void FileFailureHandler(object sender, ScanFailureEventArgs e);

    public interface INameTransform
    {
        string TransformFile(string name);
        string TransformDirectory(string name);
    }

    public interface IScanFilter
    {
        bool IsMatch(string name);
    }

    public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);

    public delegate void ProcessFileHandler(object sender, ScanEventArgs e);

    public delegate void ProgressHandler(object sender, ProgressEventArgs e);
}

namespace ICSharpCode.SharpZipLib.Zip
{
    /// <summary>
    /// Each value is the numeric compression method code stored in a zip entry header, so the
    /// numbers must stay as they are for archives to read correctly.
    /// </summary>
    public enum CompressionMethod
    {
        Stored = 0,
        Deflated = 8,
        Deflate64 = 9,
        BZip2 = 12,
        WinZipAES = 99,
    }

    public enum FileUpdateMode
    {
        Safe,
        Direct,
    }

    public interface IArchiveStorage
    {
        FileUpdateMode UpdateMode { get; }
        Stream GetTemporaryOutput();
        Stream ConvertTemporaryToFinal();
        Stream MakeTemporaryCopy(Stream stream);
        Stream OpenForDirectUpdate(Stream stream);
        void Dispose();
    }

    public interface IDynamicDataSource
    {
        Stream GetSource(ZipEntry entry, string name);
    }
}
