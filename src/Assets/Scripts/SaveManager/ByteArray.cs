/*
 * Collects bytes in a memory stream through a BinaryWriter. GetAllBytes copies everything written
 * so far by reading from position zero to the end.
 */
using System.IO;

public class ByteArray
{
    public ByteArray()
    {
        stream = new MemoryStream();
        writer = new BinaryWriter(stream);
    }

    public void writeByte(byte value)
    {
        writer.Write(value);
    }

    public byte[] GetAllBytes()
    {
        byte[] bin = new byte[stream.Length];
        stream.Position = 0;
        stream.Read(bin, 0, bin.Length);
        return bin;
    }

    private MemoryStream stream;
    private BinaryWriter writer;
}
