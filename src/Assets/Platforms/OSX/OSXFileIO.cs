/*
 * Opens and copies files inside Unity's persistent data folder, but only on the macOS editor and
 * player platforms listed in each switch; anywhere else Open returns null and Copy does nothing.
 * Both methods join Application.persistentDataPath, a slash and the given name, and writeTest
 * separately writes a single byte to test.txt there.
 */
using System;
using System.IO;
using UnityEngine;

namespace Platforms.OSX
{
	public class OSXFileIO : FileIO {

		public OSXFileIO()
		{
		}

		public override FileStream Open( string filename, FileAccess fa, FileShare fs  )
		{
			switch( Application.platform )
			{
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.OSXWebPlayer:
			case RuntimePlatform.OSXDashboardPlayer:
				var fi = new FileInfo( Application.persistentDataPath + "/" + filename );
				return fi.Open( FileMode.OpenOrCreate, fa, fs );
			}
			return null;
		}

		public override void Copy( string sourceFilename, string dstFilename )
		{
			switch( Application.platform )
			{
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.OSXWebPlayer:
			case RuntimePlatform.OSXDashboardPlayer:
				var source = new FileInfo( Application.persistentDataPath + "/" + sourceFilename );
				var dst = new FileInfo( Application.persistentDataPath + "/" + dstFilename );

				// The true argument overwrites an existing destination file, while a missing
				// source makes CopyTo throw FileNotFoundException.
				source.CopyTo( dst.FullName, true );
				break;

			}
		}

		/// アプリ領域にテスト用のファイルを書き込んでみる
		public static void writeTest()
		{
			// Unlike the switches in Open and Copy, this check leaves out OSXWebPlayer.
			if( Application.platform == RuntimePlatform.OSXEditor ||
			   Application.platform == RuntimePlatform.OSXPlayer ||
			   Application.platform == RuntimePlatform.OSXDashboardPlayer )
			{
				Debug.Log( Application.persistentDataPath );

				var persistentPath = Application.persistentDataPath;
				var file = new FileInfo( persistentPath + "/test.txt" );

				using( var stream = file.Create() )
				{
					stream.WriteByte( 18 );
					stream.Flush();
					stream.Close();
				}
			}
		}
	}
}
