/*
 * Chooses a platform-specific file handler from Application.platform and forwards open or copy
 * requests to it. CreateInstance opens the named file read-write with no sharing through the
 * Android or OSX subclass, and returns null on any other platform, so callers must check for null.
 * CopyInstance dispatches the same way and does nothing elsewhere.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// ファイル書き込みクラス
/// </summary>
public abstract class FileIO
{
    public static FileStream CreateInstance(string filename)
    {
        FileStream fs = null;

        if (Application.platform == RuntimePlatform.Android)
        {
            fs = new Platforms.Android.AndroidFileIO().Open(filename, FileAccess.ReadWrite, FileShare.None);
        }
        else if (Application.platform == RuntimePlatform.OSXEditor ||
                 Application.platform == RuntimePlatform.OSXPlayer ||
                 Application.platform == RuntimePlatform.OSXWebPlayer  ||
                 Application.platform == RuntimePlatform.OSXDashboardPlayer )
        {
            fs = new Platforms.OSX.OSXFileIO().Open(filename, FileAccess.ReadWrite, FileShare.None);
        }

        return fs;
    }

    public static void CopyInstance(string src, string dst)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            new Platforms.Android.AndroidFileIO().Copy(src, dst);
        }
        else if (Application.platform == RuntimePlatform.OSXEditor ||
                 Application.platform == RuntimePlatform.OSXPlayer ||
                 Application.platform == RuntimePlatform.OSXWebPlayer  ||
                 Application.platform == RuntimePlatform.OSXDashboardPlayer )
        {
            new Platforms.OSX.OSXFileIO().Copy(src, dst);
        }
    }

    /// <summary>
    /// Subclasses get the access and share modes from the caller, and CreateInstance always passes
    /// ReadWrite and None.
    /// </summary>
    public abstract FileStream Open(string filename, FileAccess fa, FileShare fs);

    public abstract void Copy(string sourceFilename, string dstFilename);
}
