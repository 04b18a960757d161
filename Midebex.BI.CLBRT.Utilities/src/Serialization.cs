/*
 * Writes an object to a file as XML and reads a file back into a typed object, using
 * XmlSerializer. Each method opens its own stream and closes it in a finally block, so the file
 * handle is released even when serialization throws. A file written with a given type can be read
 * back by passing that same type as T.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Midebex.BI.CLBRT.Utilities
{
    public static class Serialization
    {
        public static void SerializeToXML(Type type, object objToSerialize, string filePath)
        {
            TextWriter writer = null;
            try
            {
                // A null object writes nothing, and the file is neither created nor overwritten.
                if (objToSerialize != null)
                {
                    XmlSerializer serializer = new XmlSerializer(type);

                    // StreamWriter(path) replaces any existing file content.
                    writer = new StreamWriter(filePath);

                    serializer.Serialize(writer, objToSerialize);
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }
            }
        }

        public static T DeserializeFromXML<T>(string filePath)
        {
            TextReader reader = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                reader = new StreamReader(filePath);

                // XmlSerializer throws if the file's root element does not match T.
                return (T)serializer.Deserialize(reader);
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
                // The reader is still null when the StreamReader constructor fails, for example
                // when the file is missing.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }
    }
}
