/*
 * Opens and copies files inside Unity's persistent data folder, but only when running on Android;
 * elsewhere Open returns null and Copy does nothing. Each path joins
 * Application.persistentDataPath, a slash and the given name, and writeTest separately writes one
 * byte to test.txt there.
 */
using System;
using System.IO;
using UnityEngine;

namespace Platforms.Android
{
	public class AndroidFileIO : FileIO {

		public AndroidFileIO (){
		}

		public override FileStream Open( string filename, FileAccess fa, FileShare fs  )
		{
			if( Application.platform != RuntimePlatform.Android ){return null;}

			var fi = new FileInfo( Application.persistentDataPath + "/" + filename );
			// OpenOrCreate creates the file when it is missing instead of throwing, so a first
			// open of a new name still yields a stream.
			return fi.Open( FileMode.OpenOrCreate, fa, fs );
		}

		public override void Copy( string sourceFilename, string dstFilename )
		{
			if( Application.platform != RuntimePlatform.Android ){return;}

			var source = new FileInfo( Application.persistentDataPath + "/" + sourceFilename );
			var dst = new FileInfo( Application.persistentDataPath + "/" + dstFilename );

			source.CopyTo( dst.FullName, true );
		}

		/// アプリ領域にテスト用のファイルを書き込んでみる
		public static void writeTest()
		{
			if( Application.platform == RuntimePlatform.Android )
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
