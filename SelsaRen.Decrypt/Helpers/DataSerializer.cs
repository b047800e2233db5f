/*
 * Stores an object of type T as XML in a file and reads it back with XmlSerializer. When
 * Passphrase is set, the XML goes through StringCipher on both paths; otherwise it is plain UTF-8.
 * Load therefore needs the same Passphrase that Save used.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace SelsaRen.Decrypt.Helpers
{
    internal class DataSerializer<T>
    {
        public string Passphrase
        {
            get;set;
        }
        public T Load(string filePath)
        {
            byte[] bytes = File.ReadAllBytes(filePath);
            // A null or empty Passphrase reads the bytes as plain UTF-8 text; any other value
            // hands them to StringCipher.Decrypt.
            string xml = string.IsNullOrEmpty(this.Passphrase) ? Encoding.UTF8.GetString(bytes) : StringCipher.Decrypt(bytes, this.Passphrase);
            using (StringReader stringReader = new StringReader(xml))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                return (T)xmlSerializer.Deserialize(stringReader);
            }
        }
        public void Save(T data, string filePath)
        {
            // Creates any missing directories. A bare file name yields an empty directory name:
            // the file goes to the current directory.
            string directoryName = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            StringBuilder stringBuilder = new StringBuilder();
            using (StringWriter stringWriter = new StringWriter(stringBuilder))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                xmlSerializer.Serialize(stringWriter, data);
                // The whole XML is built in memory first, and File.WriteAllBytes then replaces any
                // existing file at filePath.
                byte[] bytes = string.IsNullOrEmpty(this.Passphrase) ? Encoding.UTF8.GetBytes(stringBuilder.ToString()) : StringCipher.Encrypt(stringBuilder.ToString(), this.Passphrase);
                File.WriteAllBytes(filePath, bytes);
            }
        }
    }
}
