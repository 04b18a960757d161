/*
 * Holds a routing request (application info, file, printer and SMTP settings, a name, a drop path,
 * attachments and recipients) as a class that XmlSerializer turns into XML text or a file and
 * reads back. Static helpers convert strings to and from Base64, byte arrays and
 * angle-bracket-escaped text. A configuration switch controls whether accented letters are folded
 * to plain ones. Attachment checks that its file exists and records the file's name and full path.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.EDRS.RoutingService
{
	[XmlType(Namespace="http://enterprise.midebex.com"), ComVisible(false)]
	public class RoutingServiceDocument
	{
		public const string ActionProcessNode = "ProcessNode";
		public const string ActionProcessNodeSecureEmail = "ProcessSecureEmail";
		public const string ActionIgnore = "Ignore";

		/// <summary>
		/// Chooses which System.Text encoding ByteArrayToString uses to turn bytes back into text.
		/// </summary>
		public enum EncodingType : int
		{
			ASCII		= 0,
			Unicode		= 1,
			UTF7		= 2,
			UTF8		= 3,
		}

		/// <summary>
		/// Picks how Deserialize treats its data argument: as XML text, or as a file path.
		/// </summary>
		[ComVisible(false)]
		public enum SerializeMode : int
		{
			FromBase64 = 0,
			FromFile = 1,
		}

		private AppInfo _appInfo;
		private File    _file;
		private Printer _printer;
		private Smtp    _smtp;

		#region Static Functions

		/// <summary>
		/// A fresh GUID makes each name unique, giving for example
		/// "3f2504e0-4f89-11d3-9a0c-0305e82c3301.rsd".
		/// </summary>
		public static string GetFileName()
		{
			return System.Guid.NewGuid() + ".rsd";
		}

		/// <summary>
		/// Decodes the bytes as ASCII, so any byte above 127 comes back as '?'. Null or empty input
		/// gives an empty string.
		/// </summary>
		public static string Base64Decode(string data)
		{
			if (string.IsNullOrEmpty(data))
			{
				return string.Empty;
			}
			else
			{
				return Encoding.ASCII.GetString(Convert.FromBase64String(data));
			}
		}

		/// <summary>
		/// Characters outside ASCII become '?' before encoding. For example, "é" is encoded as
		/// "Pw==".
		/// </summary>
		public static string Base64Encode(string data)
		{
			string encodedString = string.Empty;

			if (!string.IsNullOrEmpty(data))
			{
				try
				{
					byte[] encode = Encoding.ASCII.GetBytes(data);
					encodedString = Convert.ToBase64String(encode);
				}
				finally
				{
				}

			}
			return encodedString;
		}

		/// <summary>
		/// UTF-8 counterpart of Base64Decode, so accented text survives the round trip. Unlike
		/// Base64Decode, it does not guard against empty input, and a null argument makes
		/// Convert.FromBase64String throw.
		/// </summary>
		public static string StringDecode(string data)
		{
			System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
			return encoder.GetString(Convert.FromBase64String(data));
		}

		/// <summary>
		/// Example: "é" becomes the UTF-8 bytes C3 A9, which encode as "w6k=".
		/// </summary>
		public static string StringEncode(string data)
		{
			System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
			return Convert.ToBase64String(encoder.GetBytes(data));
		}

		public static string SafeXmlEncode(string data)
		{
			// Only angle brackets are escaped. '&' is left as it is, so SafeXmlDecode("&amp;lt;")
			// gives "&<" and not the original text.
			return data.Replace("<","&lt;").Replace(">","&gt;");
		}

		public static string SafeXmlDecode(string data)
		{
			return data.Replace("&lt;","<").Replace("&gt;",">");
		}

		public static string ByteArrayToString(byte[] bytes)
		{
			// Defaults to UTF-8, the encoding StringToByteArray produces.
			return ByteArrayToString(bytes,EncodingType.UTF8);
		}

		public static string ByteArrayToString(byte[] bytes, EncodingType encodingType)
		{
			Encoding enc = null;
			switch (encodingType)
			{
				case EncodingType.ASCII:
					enc = new ASCIIEncoding();
					break;
				// UnicodeEncoding with no arguments reads little-endian UTF-16.
				case EncodingType.Unicode:
					enc = new UnicodeEncoding();
					break;
				case EncodingType.UTF7:
					enc = new UTF7Encoding();
					break;
				case EncodingType.UTF8:
					enc = new UTF8Encoding();
					break;
			}
			return enc.GetString(bytes);
		}

		public static byte[] StringToByteArray(string str)
		{
			Encoding enc = new UTF8Encoding();
			return enc.GetBytes(str);
		}

		/// <summary>
		/// National and Translate are parallel lists matched by position, 64 entries each.
		/// Ligatures map to two letters, so the text can grow: "æ" becomes "ae".
		/// </summary>
		private const string National  = "à,è,ì,ò,ù,À,È,Ì,Ò,Ù,á,é,í,ó,ú,ý,Á,É,Í,Ó,Ú,Ý,â,ê,î,ô,û,Â,Ê,Î,Ô,Û,ã,ñ,õ,Ã,Ñ,Õ,ä,ë,ï,ö,ü,ÿ,Ä,Ë,Ï,Ö,Ü,Ÿ,å,Å,æ,Æ,œ,Œ,ç,Ç,ð,Ð,ø,Ø,¿,¡";
		private const string Translate = "a,e,i,o,u,A,E,I,O,U,a,e,i,o,u,y,A,E,I,O,U,Y,a,e,i,o,u,A,E,I,O,U,a,n,o,A,N,O,a,e,i,o,u,y,A,E,I,O,U,Y,a,A,ae,AE,oe,OE,c,C,d,D,o,O,?,!";

		private static readonly string[]  ANational = National.Split(',');
		private static readonly string[]  ATranslate = Translate.Split(',');
		/// <summary>
		/// An empty string marks "not loaded yet", so the getter reads configuration only until it
		/// has a non-empty value.
		/// </summary>
		private static string _apiConversion = string.Empty;

		public static string ApiConversion
		{
			get
			{
				if (_apiConversion.Length == 0)
				{
                    // The value is lower-cased, so "YES" or "Yes" in configuration also turns
                    // conversion on. An empty setting is stored as "no", so configuration is not
                    // read again.
                    _apiConversion = Configuration.GetValue("EDRS.Convert.International").ToLower();
					if (_apiConversion.Length == 0)
					{
						_apiConversion = "no";
					}
				}
				return _apiConversion;
			}
			set
			{
				// An empty value is refused because it would reset the cache and make the getter
				// read configuration again.
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException("value", "Drop location cannot be null.");
				}
				_apiConversion = value;
			}
		}

		/// <summary>
		/// Only the exact value "yes" turns conversion on. Each pair is replaced across the whole
		/// string in list order, so "Café ¿sí?" becomes "Cafe ?si?".
		/// </summary>
		public static string ConvertInternational(string data)
		{
			if (ApiConversion == "yes")
			{
				StringBuilder strData = new StringBuilder(data);
				for (int i = 0; i < ANational.Length; i++)
				{
					strData.Replace(ANational[i],ATranslate[i]);
				}
				return strData.ToString();
			}
			else
			{
				return data;
			}
		}

		#endregion
	
		#region Methods

		/// <summary>
		/// A StringWriter makes XmlSerializer declare encoding="utf-16" in the returned XML.
		/// </summary>
		public static string Serialize(RoutingServiceDocument serviceDocument)
		{
			if (serviceDocument == null)
			{
				throw new System.ArgumentNullException("serviceDocument", "serviceDocument cannot be null.");
			}
		
			string doc;
			StringWriter writer = null;
			try
			{
				writer = new StringWriter();
				XmlSerializer serializer = new XmlSerializer(typeof(RoutingServiceDocument));
				serializer.Serialize(writer,serviceDocument);
				doc = writer.ToString();
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}

			return doc;
		}

		public static void Serialize(RoutingServiceDocument serviceDocument, string toFileName)
		{
			if (serviceDocument == null)
			{
				throw new System.ArgumentNullException("serviceDocument", "serviceDocument cannot be null.");
			}
			if (toFileName.Length == 0)
			{
				throw new System.ArgumentNullException("toFileName", "toFileName cannot be null.");
			}
			// Any existing file at the path is removed before the new XML is written.
			if (System.IO.File.Exists(toFileName))
			{
				System.IO.File.Delete(toFileName);
			}

			StreamWriter writer = null;
			try
			{
				writer = new StreamWriter(toFileName);
				XmlSerializer serializer = new XmlSerializer(typeof(RoutingServiceDocument));
				serializer.Serialize(writer,serviceDocument);
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}
		}

		/// <summary>
		/// Throws if data is empty. A mode value other than the two named ones leaves doc null, so
		/// the method returns null.
		/// </summary>
		public static RoutingServiceDocument Deserialize(SerializeMode mode, string data)
		{
			if (data.Length == 0)
			{
				throw new System.ArgumentNullException("data", "data cannot be null.");
			}

			RoutingServiceDocument doc = null;
			StringReader strReader = null;
			StreamReader reader = null;

			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(RoutingServiceDocument));
				// In this mode data is parsed directly as XML text; no Base64 decoding happens
				// here.
				if (mode == SerializeMode.FromBase64)
				{
					strReader = new StringReader(data);
					doc = (RoutingServiceDocument) serializer.Deserialize(strReader);
				}
				else if (mode == SerializeMode.FromFile)
				{
					// Checking first turns a missing path into a FileNotFoundException that names
					// the path, before a reader is opened.
					if (!System.IO.File.Exists(data))
					{
						throw new FileNotFoundException("file does not exist. " + data);
					}
					reader = new StreamReader(data);
					doc = (RoutingServiceDocument) serializer.Deserialize(reader);
				}
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
				if (strReader != null)
				{
					strReader.Close();
				}
			}

			return doc;
		}

		#endregion

		#region Elements

		/// <summary>
		/// With IsNullable=false, a null value is left out of the XML instead of being written as a
		/// nil element. The same holds for the other elements below.
		/// </summary>
		[XmlElement(IsNullable=false)]
		public AppInfo AppInfo
		{
			get
			{
				return _appInfo;
			}
			set
			{
				_appInfo = value;
			}
		}

		[XmlElement(IsNullable=false)]
		public File File
		{
			get
			{
				return _file;
			}
			set
			{
				_file = value;
			}
		}

		[XmlElement(IsNullable=false)]
		public Printer Printer
		{
			get
			{
				return _printer;
			}
			set
			{
				_printer = value;
			}
		}

		[XmlElement(IsNullable=false)]
		public Smtp Smtp
		{
			get
			{
				return _smtp;
			}
			set
			{
				_smtp = value;
			}
		}

		#endregion

		#region Properties

		[XmlElement(IsNullable=false)]
		public string RSDName { get;set; }

		[XmlElement(IsNullable=false)]
		public string DropUNC { get;set; }

		/// <summary>
		/// Writes an "Attachments" wrapper element with one "Attachment" child per entry.
		/// </summary>
		[XmlArray("Attachments"), XmlArrayItem("Attachment",typeof(Attachment),IsNullable=false)]
		public Attachment[] Attachments { get;set; }

		[XmlArray("Recipients"), XmlArrayItem("Recipient",typeof(Recipient),IsNullable=false)]
		public Recipient[] Recipients { get;set; }

		#endregion
	}

    #region Attachment

    [ComVisible(false)]
    public class Attachment
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild attachments. It skips the
        /// file-existence check.
        /// </summary>
        public Attachment()
        {
        }

        /// <summary>
        /// Each shorter constructor passes empty strings for the missing values to the
        /// five-argument constructor, which does all the checks.
        /// </summary>
        public Attachment(string location)
            : this(location, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        public Attachment(string location, string routeToLocation)
            : this(location, string.Empty, string.Empty, string.Empty, routeToLocation)
        {
        }

        public Attachment(string location,
            string title,
            string version,
            string extendedMetaData)
            : this(location, title, version, extendedMetaData, string.Empty)
        {
        }

        public Attachment(string location,
            string title,
            string version,
            string extendedMetaData,
            string routeToLocation)
        {
            if (string.IsNullOrEmpty(location))
            {
                throw new System.ArgumentNullException("location", "location cannot be null.");
            }
            // The file must exist when the attachment is built, not only when it is later used.
            if (!System.IO.File.Exists(location))
            {
                throw new System.IO.FileNotFoundException("file does not exist. " + location);
            }

            // Example: "in\report.pdf" gives Name "report.pdf" and a Location resolved against the
            // current directory. Id is not set by any constructor.
            System.IO.FileInfo fi = new System.IO.FileInfo(location);
            Name = fi.Name;
            Location = fi.FullName;
            Title = title;
            Version = version;
            ExtendedMetaData = extendedMetaData;
            RouteToLocation = routeToLocation;
        }

        #region Properties

        public string RouteToLocation { get;set; }

        public string ExtendedMetaData { get;set; }

        public string Title { get; set; }

        public string Version { get; set; }

        public System.Guid Id { get; set; }

        public string Name { get; set; }

        public string Location { get; set; }

        #endregion
    }

    #endregion
}
