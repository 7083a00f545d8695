/*
 * Builds language-specific file names from the device's system language, and reports that language
 * by its enum name.
 */
using System;
using UnityEngine;

public class LocalizationUtility
{
    public static int LANGUAGE_JP = 0;
    public static int LANGUAGE_EN = 1;
    public static int LANGUAGE_MAX = 2;

    /// <summary>
    /// 言語別のファイル名を返す
    /// _jp や、_enを付けて返す
    /// </summary>
    /// <param name="fileName">言語関係なく基本となるファイル名</param>
    /// <returns>言語別のファイル名</returns>
    public static string GetLocalizeName( string fileName )
    {
        string localeStr = string.Empty;

        // switchで出来なくはないけど可読性は向上しなさそう
        if( Application.systemLanguage.ToString().Equals( "Japanese" ) )
        {
            localeStr = "_jp";
        }
        else
        {
            localeStr = "_en";
        }

        return fileName + localeStr;
    }

    /// <summary>
    /// 現時点での言語を取得
    /// </summary>
    /// <returns>現在の言語</returns>
    public static string GetLocalizeLanguage()
    {
        // Returns the enum name, such as "Japanese", not one of the int constants above.
        return Application.systemLanguage.ToString();
    }
}
