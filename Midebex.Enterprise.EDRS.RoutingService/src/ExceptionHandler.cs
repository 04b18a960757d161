/*
 * Saves a message that could not be submitted so it can be resubmitted later. It creates a new
 * GUID-named folder under "Project Area\EDRSResubmit\<application>" on the drive root of the
 * application's base directory. It writes the message XML there as RSDDocument.xml and copies each
 * attachment beside it. The folder and every attachment target must resolve inside their expected
 * parent before anything is written.
 */
using System;
using System.IO;

namespace Midebex.Enterprise.EDRS.RoutingService
{
    internal sealed class ExceptionHandler
    {
        internal static string GetUniqueExceptionFolderLocation(string applicationName)
        {
            // A null or empty name falls back to "UnknownApplication", so every message still gets
            // its own folder under the resubmit root.
            if (applicationName == null || applicationName.Length <= 0)
            {
                applicationName = "UnknownApplication";
            }
            // The resubmit root is on the root (drive) of the application's base directory.
            string path1 = Path.Combine(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory), "Project Area", "EDRSResubmit");
            string path2 = Path.Combine(path1, applicationName);
            string resolvedPath = Path.Combine(path2, Guid.NewGuid().ToString());
            // Path.Combine discards earlier parts when a later part is rooted, and ".." segments
            // climb upward. Comparing the fully resolved path with the resubmit root therefore
            // rejects a name such as "..\..\Temp" with an IOException.
            if (!IsWithin(path1, resolvedPath))
                throw new IOException("Application name is outside the resubmit folder.");
            if (!Directory.Exists(resolvedPath))
                Directory.CreateDirectory(resolvedPath);
            return resolvedPath;
        }

        public static void WriteToDisk(string edrsDocument)
        {
            EDRSDocument edrsDoc = EDRSDocument.Deserialize(edrsDocument);
            string applicationName = String.Empty;

            // The document may have no AppInfo. The failed read is swallowed and the name stays
            // empty, which GetUniqueExceptionFolderLocation turns into "UnknownApplication".
            try
            {
                applicationName = edrsDoc.AppInfo.AppName;
            }
            catch
            {
            }

            string folderLocation = GetUniqueExceptionFolderLocation(applicationName);

            string destinationName = Path.Combine(folderLocation, "RSDDocument.xml");

            // CreateNew throws if the file already exists. The folder was just created with a new
            // GUID, so it holds no earlier copy.
            var fs = new FileStream(destinationName, FileMode.CreateNew, FileAccess.Write, FileShare.None);
            var m_streamWriter = new StreamWriter(fs);
            m_streamWriter.Write(edrsDocument);
            m_streamWriter.Close();

            if (edrsDoc.Attachments.Count > 0)
            {
                foreach (EDRSAttachment att in edrsDoc.Attachments)
                {
                    string attachmentDestination = Path.Combine(folderLocation, att.Name);
                    if (!IsWithin(folderLocation, attachmentDestination))
                        throw new IOException("Attachment name is outside the resubmit folder.");
                    // File.Copy is called without overwrite, so a second attachment with the same
                    // name in one message throws here.
                    System.IO.File.Copy(att.OriginalLocation, attachmentDestination);
                }
            }
        }

        private static bool IsWithin(string baseFolder, string path)
        {
            // A trailing separator is added so that prefix matching stops at a folder boundary.
            // For example, "C:\Base2\x" does not match the root "C:\Base\".
            string root = Path.GetFullPath(baseFolder)
                              .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
