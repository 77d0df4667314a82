/*
 * Writes an object to a file as JSON text with Newtonsoft.Json and reads such a file back into a
 * typed object; each method closes its stream in a finally block, even when a step throws.
 */
using System.IO;
using Newtonsoft.Json;

namespace ViewRenumbering.Settings
{
    public static class JsonSerialization
    {
        public static void WriteToJsonFile<T>(string filePath, T objectToWrite, bool append = false) where T : new()
        {
            TextWriter writer = null;
            try
            {
                // Serialized before the file is opened, so a serialization error leaves an
                // existing file untouched.
                var contentsToWriteToFile = JsonConvert.SerializeObject(objectToWrite);
                writer = new StreamWriter(filePath, append);
                writer.Write(contentsToWriteToFile);
            }
            finally
            {
                writer?.Close();
            }
        }

        public static T ReadFromJsonFile<T>(string filePath) where T : new()
        {
            TextReader reader = null;
            try
            {
                reader = new StreamReader(filePath);
                var fileContents = reader.ReadToEnd();
                return JsonConvert.DeserializeObject<T>(fileContents);
            }
            finally
            {
                reader?.Close();
            }
        }
    }
}
