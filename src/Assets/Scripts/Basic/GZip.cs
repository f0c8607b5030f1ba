/*
 * Compresses and decompresses whole byte arrays in gzip format through in-memory streams, and
 * Decompress reverses Compress.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.GZip;


public class GZip 
{
    public static byte[] Compress(byte[] binary)
    {
        MemoryStream mems = new MemoryStream();
        GZipOutputStream gzst = new GZipOutputStream(mems);
        gzst.Write(binary, 0, binary.Length);
        // Closing writes the end of the gzip data into the buffer, so it must happen before
        // ToArray reads the buffer or the output is incomplete.
        gzst.Close();
        byte[] press = mems.ToArray();
        return press;
    }

    public static byte[] Decompress(byte[] press)
    {
        GZipInputStream gzst = new GZipInputStream(new MemoryStream(press));
        MemoryStream mems = new MemoryStream();
        int copy = 0;
        byte[] data = new byte[4096];
        // Copies in 4096-byte chunks until Read returns 0 at the end of the stream.
        while ((copy = gzst.Read(data, 0, data.Length)) != 0)
        {
            mems.Write(data, 0, copy);
        }
        byte[] decompress = mems.ToArray();
        return decompress;
    }
}
