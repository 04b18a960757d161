/*
 * Static helpers for reading, writing and appending text files, creating directories and listing
 * files recursively. Each writing method first calls MakeTargetDirectory on the file's folder, so
 * missing folders are created before the file is opened. ExtractFileListFromDirectory gathers
 * paths through the recursive GetFiles and then turns each one into a full path. No state is kept
 * between calls.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;


namespace Midebex.Enterprise.Portal.Utilities {
	[ComVisible(false)]
	public class FileSystemServices {
		

		/// <summary>
		/// A missing file gives null rather than an exception. FileShare.Read lets other readers
		/// keep the file open at the same time.
		/// </summary>
		public static string  ReadAllText (string fn1) {
			if (!File.Exists(fn1)) {
				return null;
			}
			FileStream fs = new FileStream  (fn1, FileMode.Open, FileAccess.Read, FileShare.Read);
			StreamReader sr = new StreamReader (fs);
			string contents = sr.ReadToEnd();
			sr.Close();
			return contents;
		}


		/// <summary>
		/// The trailing separator is added only when absent. Directory.CreateDirectory also builds
		/// any missing parent folders, so a deep path works in one call.
		/// </summary>
		public static void MakeTargetDirectory (string dir) {
			if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString())) {
				dir += Path.DirectorySeparatorChar.ToString();
			}
			if (!Directory.Exists(dir)) {
				Directory.CreateDirectory (dir);
			}
		}



		public static void SaveStringToFile (string fn, string contents) {
			FileInfo f = new FileInfo (fn);
			MakeTargetDirectory (f.DirectoryName);
			// FileMode.Create truncates an existing file, so earlier contents are replaced, not
			// appended. Encoding.Default is the system's default code page.
			FileStream fs = new FileStream (fn, FileMode.Create, FileAccess.Write,FileShare.Read);
			Encoding encoding = Encoding.Default;
			StreamWriter sw = new StreamWriter (fs, encoding );
			sw.Write (contents);
			sw.Close ();
		}




		public static string SaveStringToTempFile (string contents) {
		
			// Path.GetTempFileName already creates an empty file with a unique name, which
			// SaveStringToFile then overwrites. The caller must delete it.
			string fn = Path.GetTempFileName();
			SaveStringToFile (fn, contents);
			return fn;

		}
		

		public static ArrayList ExtractFileListFromDirectory (string path, string searchExpression ) {
			
			ArrayList files = new ArrayList();
			
			GetFiles  ( ref files, path,  searchExpression, true);

			for (int i=0; i < files.Count; i++) {
				files[i] = Path.GetFullPath((string) files[i]);
			}
			return files;
		}




		/// <summary>
		/// Fills the shared list depth-first: a folder's own files come before those of its
		/// subfolders. An empty or null searchExpression matches every file, and the pattern is
		/// applied again in each subfolder.
		/// </summary>
		private static  void  GetFiles ( ref ArrayList files, string  strDir, string searchExpression, bool recurse) {
			
			// Get all files and puts them into ArrayList
			DirectoryInfo directory = new DirectoryInfo(strDir);

			FileInfo[] foundFiles;
			if (searchExpression == null || searchExpression.Length == 0) {
				foundFiles = directory.GetFiles();
			}
			else {
				foundFiles = directory.GetFiles(searchExpression);
			}
			
			for(int i=0; i< foundFiles.Length; i++) {
				files.Add(strDir + Path.DirectorySeparatorChar + foundFiles[i].Name);
			}

			
			// if recursive .. do subdirectories as well 

			if(recurse) {
				DirectoryInfo [] dirs = directory.GetDirectories();

				for(int i = 0; i < dirs.Length; i ++) {
					GetFiles( ref files, strDir + Path.DirectorySeparatorChar + dirs[i].Name, searchExpression, recurse );                
				}
			}
		}
	
		

		public static string ExtractBaseFilename (string fn) {
			FileInfo f = new FileInfo (fn );
			return StringUtility.TrimTrailing ( f.Name, ".xml");
		}



		public static bool IsFileNameUsable (string fn) {
			if ( fn == null ) {
				return false;
			}
			// A whitespace-only name counts as unusable.
			return (0 < fn.Trim().Length);
		}
		
		public static void AppendToFile (string fn, string contents) {
			FileInfo f = new FileInfo (fn);
			MakeTargetDirectory (f.DirectoryName);
			
			Encoding encoding = Encoding.Default;
			// The true flag appends, and creates the file if it does not exist.
			StreamWriter sw = new StreamWriter (fn, true, encoding);
			sw.Write (contents);
			sw.Close ();
		}

		public static void CreateTargetDirectory (string outFn) {
			FileInfo f = new FileInfo (outFn);
			MakeTargetDirectory (f.DirectoryName);
		}

		public static void DeleteFile (string fn) {
			if (File.Exists (fn)) {
				File.Delete (fn);
			}
		}

		public static string GetDirectory (string fileName) {
			FileInfo f = new FileInfo (fileName);
			return f.DirectoryName;
		}



		/// <summary>
		/// Returns false for a missing folder instead of throwing.
		/// </summary>
		public static bool DirectoryExists(string dir) {
			DirectoryInfo di = new DirectoryInfo (dir);
			return di.Exists;
		}

	}
}
