/*
 * Static helpers for logging and for storage paths across platforms. Logging goes to Android's
 * native log, to Unity's console, or nowhere on iPhone. Two helpers call static methods of the
 * Java class named by ACTIVITY_CLASS_NAME. The path getters compute their value on the first call
 * and keep it in static fields for later calls.
 */
using UnityEngine;
using System;

[AddComponentMenu("Framework/FrameworkUtility")]
public class FrameworkUtility : MonoBehaviour
{
    private static string cachePath;
    private static string documentsPath;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static void Log(String msg)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using AndroidJavaClass jcl = new AndroidJavaClass("android.util.Log");
            // Writes at info level with the tag "App".
            jcl.CallStatic<int>("i", "App", msg);
        }
        else if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Debug.Log(msg);
        }
    }

    public static string GetSdCardPath()
    {
        using AndroidJavaClass jcl = new AndroidJavaClass(ACTIVITY_CLASS_NAME);
        if (jcl != null)
        {
            return jcl.CallStatic<string>("getSdCardPath");
        }
        else
        {
            Log("not find class");
        }
        return null;
    }

    public static void WriteFileWithReadOption(string name, byte[] bin)
    {
        using AndroidJavaClass jcl = new AndroidJavaClass(ACTIVITY_CLASS_NAME);
        if (jcl != null)
        {
            // Passes the name and bytes to a static Java method on that class, and the Java side
            // decides how the file is written.
            jcl.CallStatic("wirteForOtherApplication", name, bin);
        }
        else
        {
            Log("not find class");
        }
    }

    public static String GetCachePath()
    {
        // Only null counts as unset, so the first result, including the empty string from the iOS
        // helper, is kept for the rest of the run.
        if (cachePath != null)
        {
            return cachePath;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            cachePath = GetCachePath_iOS();
        }
        else
        {
            cachePath = Application.temporaryCachePath;
        }

        return cachePath;
    }

    public static String GetDocumentsPath()
    {
        if (documentsPath != null)
        {
            return documentsPath;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            documentsPath = GetDocumentsPath_iOS();
        }
        else
        {
            documentsPath = Application.persistentDataPath;
        }

        return documentsPath;
    }

    private static string GetCachePath_iOS()
    {
        return string.Empty;
    }

    private static string GetDocumentsPath_iOS()
    {
        return string.Empty;
    }

    /// <summary>
    /// Public and not readonly, so assigning it before the Android helpers run changes which Java
    /// class they call.
    /// </summary>
    public static string ACTIVITY_CLASS_NAME = "sample.TestProject1.GAdMobAndroidActivity";
}
