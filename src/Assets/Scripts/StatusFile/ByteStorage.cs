using UnityEngine;
using System;
using System.IO;

public class ByteStorage {
	private byte[] buffer;
    private int pos = 0;
    private int size = 65536;

	public ByteStorage() {
		buffer = new byte[size];
	}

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
        byte[] l = BitConverter.GetBytes(pos);
        output.Write(l, 0, l.Length);
        uint cc = CRC32.Compute(buffer, 0, pos);
        byte[] ccb = BitConverter.GetBytes(cc);
        output.Write(ccb, 0, ccb.Length);

        Encrypt();
        output.Write(buffer, 0, pos);
        Decrypt();
	}

    public void Read(FileStream input) {
        byte[] l = new byte[4];
        int read = input.Read(l, 0, 4);
        if (read != 4)
            throw new Exception("invalid file format: read size:" + read);
        int bufferLen = BitConverter.ToInt32(l, 0);
        buffer = new byte[bufferLen];

        byte[] crcbuffer = new byte[4];
        read = input.Read(crcbuffer, 0, 4);
        if (read != 4)
            throw new System.Exception("invalid CRC position: read size:" + read);
        uint crc = BitConverter.ToUInt32(crcbuffer, 0);

        input.Read(buffer, 0, bufferLen);
        Decrypt();

        uint crc2 = CRC32.Compute(buffer);
        if (crc != crc2)
            throw new System.Exception(string.Format("invalid CRC {0} vs {1}", crc, crc2));
        pos = 0; size = bufferLen;
    }

    public void Store(bool i) {
        var src = BitConverter.GetBytes(i);
        if (size < src.Length + pos) doubler();
        Array.Copy(src, 0, buffer, pos, src.Length);
        pos += src.Length;
    }
    public bool LoadBool() {
        var ret = BitConverter.ToBoolean(buffer, pos);
        pos += 1;
        return ret;
    }
    public void Store(bool[] bs){
        foreach (var b in bs) {
            Store(b);
        }
    }
    public bool[] LoadBoolArray(int size) {
        bool[] ret = new bool[size];
        for (int i = 0; i < size; i++) {
            ret[i] = LoadBool();
        }
        return ret;
    }

    public void Store(long i) {
        var src = BitConverter.GetBytes(i);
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
    public void Store(long[] ls, int size) {
        for (int i = 0; i < size; i++) {
            Store(ls[i]);
        }
    }
    public long[] LoadLongArray(int size) {
        long[] ret = new long[size];
        for (int i = 0; i < size; i++) {
            ret[i] = LoadLong();
        }
        return ret;
    }

    public void Store(int i) {
		var src = BitConverter.GetBytes(i);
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
    public void Store(int[] ints, int size) {
        for (int i = 0; i < size; i++) {
            Store(ints[i]);
        }
    }
    public int[] LoadIntArray(int size) {
        int[] ret = new int[size];
        for (int i = 0; i < size; i++) {
            ret[i] = LoadInt();
        }
        return ret;
    }
    public void Store(int[][] intss, int size) {
        for (int i = 0; i < size; i++) {
            Store(intss[i].Length);
            Store(intss[i], intss[i].Length);
        }
    }
    public int[][] LoadIntArrayOfArray(int size) {
        int[][] ret = new int[size][];
        for (int i = 0; i < size; i++) {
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
