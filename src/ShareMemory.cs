/*
 * Passes one string between calls or processes through a fixed-size memory-mapped file; each write
 * replaces the previous string and each read returns the latest.
 */
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;

namespace QuaviVex
{
    // Named memory maps need Windows, so every process maps one temp file: a 4-byte length, then UTF-8.
    public static class ShareMemory
    {
        /// <summary>
        /// 1 &lt;&lt; 20 is 1,048,576 bytes, so after the 4-byte header a string can take at most
        /// 1,048,572 UTF-8 bytes.
        /// </summary>
        private const int Capacity = 1 << 20;
        private static readonly string MapFile = Path.Combine(Path.GetTempPath(), "LocalMethods.ShareMemory");

        private static MemoryMappedViewAccessor Open()
        {
            using var map = MemoryMappedFile.CreateFromFile(MapFile, FileMode.OpenOrCreate, null, Capacity);
            return map.CreateViewAccessor();
        }

        public static bool WriteNew(string data)
        {
            var bytes = Encoding.UTF8.GetBytes(data);
            using var view = Open();
            view.WriteArray(4, bytes, 0, bytes.Length);
            // The length is written after the bytes, so it changes only once the new text is in
            // place.
            view.Write(0, bytes.Length);
            return true;
        }

        public static string ReadNew()
        {
            using var view = Open();
            var bytes = new byte[view.ReadInt32(0)];
            view.ReadArray(4, bytes, 0, bytes.Length);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
