using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Utilities.Internal.Shared
{
	/// <summary>
	/// A simpler interface to using <see cref="XmlSerializer"/>.
	/// </summary>
	internal static class SimpleXmlSerializer
	{
		/// <summary>
		/// One lock is shared by every Load and Save on every file, so all of them run one at a
		/// time.
		/// </summary>
		private static object syncLock = new object();

		/// <summary>
		/// Loads a value programatically from the specified XML file.
		/// This is a helper function around <see cref="System.Xml.Serialization.XmlSerializer.Deserialize(Stream)"/>.
		/// It is documented that this method can throw exceptions
		/// if the stream or file is not formatted correctly.  This
		/// method will handle those cases and simply return null.
		/// </summary>
		/// <param name="file">The XML file to load the value from.</param>
		/// <param name="expectedType">The type that's expected to be returned.</param>
		/// <returns>The object deserialized from the XML file, or null if the file name does not exist or
		/// if there was a format issue.</returns>
		public static object Load(string file, Type expectedType)
		{
			if (expectedType == null)
			{
				throw new ArgumentNullException("expectedType");
			}

			if (String.IsNullOrEmpty(file))
			{
				throw new ArgumentException("string is null or empty", "file");
			}

			FileInfo fi = new FileInfo(file);
			// A missing file returns null without attempting to read.
			if (fi.Exists)
			{
				object value = null;
				lock (syncLock)
				{
					try
					{
						using (XmlTextReader xmlReader = new XmlTextReader(file))
						{
							// With DTDs prohibited and no resolver, a document that declares a DTD
							// raises XmlException and returns null. No external resources are
							// fetched.
							xmlReader.DtdProcessing = DtdProcessing.Prohibit;
							xmlReader.XmlResolver = null;
							XmlSerializer x = new XmlSerializer(expectedType);
							value = x.Deserialize(xmlReader);
						}
					}
					catch (Exception e) when (e is XmlException || e is InvalidOperationException)
					{
						// The file is invalid or something bad happened when deserializing
						// Just return null as we don't know what the format of the file is (or maybe its empty)
					}
				}

				return value;
			}

			return null;
		}

		/// <summary>
		/// Loads a value programatically from the given stream.
		/// This is a helper function around XmlSerializer.Deserialize.
		/// It is documented that this method can throw exceptions
		/// if the stream or file is not formatted correctly.  This
		/// method will handle those cases and simply return null.
		/// </summary>
		/// <param name="stream">The stream to load the value from.</param>
		/// <param name="expectedType">The type that's expected to be returned.</param>
		/// <returns>The object deserialized from the stream, or null if there was a format issue.</returns>
		public static object Load(Stream stream, Type expectedType)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}

			if (expectedType == null)
			{
				throw new ArgumentNullException("expectedType");
			}

			object value = null;
			lock (syncLock)
			{
				try
				{
					using (XmlTextReader xmlReader = new XmlTextReader(stream))
					{
						xmlReader.DtdProcessing = DtdProcessing.Prohibit;
						xmlReader.XmlResolver = null;
						XmlSerializer x = new XmlSerializer(expectedType);
						value = x.Deserialize(xmlReader);
					}
				}
				catch (Exception e) when (e is XmlException || e is InvalidOperationException)
				{
					// The file is invalid or something bad happened when deserializing
					// Just return null as we don't know what the format of the file is (or maybe its empty)
				}
			}

			return value;
		}

		/// <summary>
		/// Saves the specified value to an XML file.
		/// Save expects the type that is "valueToSave" to have a default constructor, values are written out as follows.
		/// <code>
		/// <![CDATA[
		///	public string MyStringValue = "Some random string";
		///	public bool MyBooleanValue = true;
		///	]]>
		/// </code>
		/// This is a helper function around XmlSerializer.Serialize.
		/// This method also turns on a bit more formatting for the XML file and overwrites
		/// an existing file (no append).
		/// </summary>
		/// <param name="valueToSave">The object to save</param>
		/// <param name="file">The filename to save as</param>
		public static void Save(object valueToSave, string file)
		{
			if (valueToSave == null)
			{
				throw new ArgumentNullException("valueToSave");
			}

			if (String.IsNullOrEmpty(file))
			{
				throw new ArgumentException("string is null or empty", "file");
			}

			lock (syncLock)
			{
				FileInfo fileInfo = new FileInfo(file);

				XmlWriterSettings xmlSettings = new XmlWriterSettings();
				xmlSettings.Encoding = Encoding.UTF8;
				xmlSettings.Indent = true;
				// Each attribute is written on its own line, using the platform newline.
				xmlSettings.NewLineOnAttributes = true;
				xmlSettings.NewLineHandling = NewLineHandling.Replace;
				xmlSettings.NewLineChars = Environment.NewLine;

				XmlWriter writer = null;
				// Serialising into memory first means the existing file is deleted and rewritten
				// only after Serialize has succeeded. A serialisation error leaves the file
				// unchanged.
				MemoryStream buffer = new MemoryStream();
				try
				{
					writer = XmlWriter.Create(buffer, xmlSettings);
					XmlSerializer x = new XmlSerializer(valueToSave.GetType());
					x.Serialize(writer, valueToSave);
					writer.Flush();

					// Check if we're overwriting
					if (fileInfo.Exists)
					{
						fileInfo.Delete();
					}

					File.WriteAllBytes(file, buffer.ToArray());
				}
				finally
				{
					// We must close the writer or it'll keep the lock!
					if (writer != null)
					{
						writer.Close();
					}
				}
			}
		}
	}
}
