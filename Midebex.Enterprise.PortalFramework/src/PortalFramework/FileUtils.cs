/*
 * Reads files by path as bytes or UTF-8 text and takes the extension from a path. ReadText wraps
 * ReadBytes, so a missing file comes back as the formatted not-found text rather than an
 * exception, with isMissingFile set to true.
 */
using System;
using System.IO;
using System.Text;


namespace Midebex.Enterprise.PortalFramework
{
	public class FileUtils
	{
		/// <summary>
		/// Returns the file extension without the leading dot.
		/// </summary>
		public string GetExtension( string filePath )
		{
			filePath = ( filePath == null ) ? ( string.Empty ) : ( filePath );
			string fileName = Path.GetFileName( filePath );
			// For "scripts/app.min.js" the file name is "app.min.js" and the name without
			// extension is "app.min", leaving ".js", which becomes "js" once dots are removed.
			string extension = fileName.Replace( Path.GetFileNameWithoutExtension( filePath ), string.Empty ).Replace( ".", string.Empty );
			return extension;
		}

		public byte[] ReadBytes( string filePath, string fileNotFoundExceptionFormat, out bool isMissingFile )
		{
			byte[] result = new byte[ 0 ] ;
			isMissingFile = false;
			filePath = ( filePath == null ) ? ( string.Empty ) : ( filePath );
			if ( filePath.Length <= 0 )
				return result;

			// The assignment sets the out flag and chooses the branch in one step. An empty path
			// returns earlier with the flag left false.
			if ( isMissingFile = !File.Exists( filePath ) )
			{
				// The file does not exist; return the formatted exception text instead of throwing.
				string exception = string.Format( fileNotFoundExceptionFormat, new FileNotFoundException( filePath ).ToString() );
				return result = Encoding.UTF8.GetBytes( exception );
			}

			using ( FileStream fileStream = new FileStream( filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
			{
				result = new byte[ fileStream.Length ];
				fileStream.Read( result, 0, result.Length );
				fileStream.Close();
			}
			return result;
		}

		public string ReadText( string filePath, string fileNotFoundExceptionFormat, out bool isMissingFile )
		{
			byte[] bytes = ReadBytes( filePath, fileNotFoundExceptionFormat, out isMissingFile );
			// Zero bytes, from an empty path or an empty file, give an empty string.
			return ( bytes != null && bytes.Length > 0 ) ? ( Encoding.UTF8.GetString( bytes ) ) : ( string.Empty );
		}
	}
}
