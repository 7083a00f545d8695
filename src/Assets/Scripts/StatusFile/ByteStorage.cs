/*
 * Serializes primitive values and arrays into a growable byte buffer and reads them back in the
 * same order. Each Store appends at pos and each Load reads at pos, and the data carries no type
 * tags, so values must be loaded in the exact order and types they were stored. Write emits a
 * length, a CRC32 of the stored bytes and the XOR-masked payload. Read reverses this and resets
 * pos to 0 for loading.
 */
using UnityEngine;
using System;
using System.IO;

public class ByteStorage {
	/// <summary>
	/// Holds the stored bytes. While writing, only the first pos bytes are data; after Read it is
	/// exactly the file's payload.
	/// </summary>
	private byte[] buffer;
    private int pos = 0;
    /// <summary>
    /// Capacity is tracked apart from buffer.Length, and each Store compares against it before
    /// copying.
    /// </summary>
    private int size = 65536;

	public ByteStorage() {
		buffer = new byte[size];
	}

    /// <summary>
    /// XORs every byte of the whole buffer with a key that starts at 0 and grows by 7 per byte,
    /// wrapping within a byte; for example, bytes 0, 1 and 2 are XORed with 0, 7 and 14. Applying
    /// it twice restores the data, which is why Decrypt just calls it.
    /// </summary>
    public void Encrypt() {
        byte c = 0;
        for (int i = 0; i < buffer.Length; i++) {
            buffer[i] ^= c;
            c += 7;
        }
    }

    public void Decrypt() {
        Encrypt();
    }

    public void Write(FileStream output) {
        // The header is the 4-byte payload length, then the 4-byte CRC of the unmasked payload,
        // both in BitConverter's machine byte order.
        byte[] lengthBytes = BitConverter.GetBytes(pos);
        output.Write(lengthBytes, 0, lengthBytes.Length);
        uint crc = CRC32.Compute(buffer, 0, pos);
        byte[] crcBytes = BitConverter.GetBytes(crc);
        output.Write(crcBytes, 0, crcBytes.Length);

        // Masks the buffer in place, writes the first pos bytes, then unmasks it so the object can
        // still be used after saving.
        Encrypt();
        output.Write(buffer, 0, pos);
        Decrypt();
	}

    public void Read(FileStream input) {
        byte[] lengthBytes = new byte[4];
        int read = input.Read(lengthBytes, 0, 4);
        if (read != 4)
            throw new Exception("invalid file format: read size:" + read);
        int bufferLen = BitConverter.ToInt32(lengthBytes, 0);
        buffer = new byte[bufferLen];

        byte[] crcbuffer = new byte[4];
        read = input.Read(crcbuffer, 0, 4);
        if (read != 4)
            throw new System.Exception("invalid CRC position: read size:" + read);
        uint crc = BitConverter.ToUInt32(crcbuffer, 0);

        input.Read(buffer, 0, bufferLen);
        Decrypt();

        // The CRC covers the whole newly sized buffer, whose length is the payload length read
        // from the header.
        uint computedCrc = CRC32.Compute(buffer);
        if (crc != computedCrc)
            throw new System.Exception(string.Format("invalid CRC {0} vs {1}", crc, computedCrc));
        // Resets the cursor so Load calls start at the first stored value.
        pos = 0; size = bufferLen;
    }

    public void Store(bool value) {
        var src = BitConverter.GetBytes(value);
        // One doubling is enough because each value is at most 8 bytes and the new capacity is at
        // least 8.
        if (size < src.Length + pos) doubler();
        Array.Copy(src, 0, buffer, pos, src.Length);
        pos += src.Length;
    }
    public bool LoadBool() {
        var ret = BitConverter.ToBoolean(buffer, pos);
        // Booleans take one byte, which matches what BitConverter.GetBytes(bool) produces in
        // Store.
        pos += 1;
        return ret;
    }
    public void Store(bool[] bs){
        foreach (var b in bs) {
            Store(b);
        }
    }
    public bool[] LoadBoolArray(int count) {
        bool[] ret = new bool[count];
        for (int i = 0; i < count; i++) {
            ret[i] = LoadBool();
        }
        return ret;
    }

    public void Store(long value) {
        var src = BitConverter.GetBytes(value);
        if (size < src.Length + pos) doubler();
        Array.Copy(src, 0, buffer, pos, src.Length);
        pos += src.Length;
    }
    public long LoadLong() {
        var ret = BitConverter.ToInt64(buffer, pos);
        pos += 8;
        return ret;
    }
    public void Store(long[] ls) {
        Store(ls, ls.Length);
    }
    public void Store(long[] ls, int count) {
        for (int i = 0; i < count; i++) {
            Store(ls[i]);
        }
    }
    public long[] LoadLongArray(int count) {
        long[] ret = new long[count];
        for (int i = 0; i < count; i++) {
            ret[i] = LoadLong();
        }
        return ret;
    }

    public void Store(int value) {
		var src = BitConverter.GetBytes(value);
        if (size < src.Length + pos)
            doubler();
        Array.Copy(src, 0, buffer, pos, src.Length);
		pos += src.Length;
	}
	public int LoadInt() {
		var ret = BitConverter.ToInt32(buffer, pos);
		pos += 4;
		return ret;
	}
	public void Store(int[] ints) {
		Store(ints, ints.Length);
	}
    public void Store(int[] ints, int count) {
        for (int i = 0; i < count; i++) {
            Store(ints[i]);
        }
    }
    public int[] LoadIntArray(int count) {
        int[] ret = new int[count];
        for (int i = 0; i < count; i++) {
            ret[i] = LoadInt();
        }
        return ret;
    }
    public void Store(int[][] intss, int count) {
        for (int i = 0; i < count; i++) {
            // Each inner array is prefixed with its own length so LoadIntArrayOfArray can read
            // back arrays of different sizes; for example, {1,2},{} is stored as 2,1,2,0.
            Store(intss[i].Length);
            Store(intss[i], intss[i].Length);
        }
    }
    public int[][] LoadIntArrayOfArray(int count) {
        int[][] ret = new int[count][];
        for (int i = 0; i < count; i++) {
            var len = LoadInt();
            ret[i] = LoadIntArray(len);
        }
        return ret;
    }

    private void doubler() {
        byte[] newBuffer = new byte[Math.Max(buffer.Length * 2, 8)];
        Array.Copy(buffer, newBuffer, size);
        buffer = newBuffer;
        size = buffer.Length;
    }
}
