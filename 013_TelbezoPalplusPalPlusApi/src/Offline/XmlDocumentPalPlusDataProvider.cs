using System;
using System.IO;
using System.Xml;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
	public class XmlDocumentPalPlusDataProvider : IPalPlusDataProvider
	{
		#region Fields

		/// <summary>
		/// Saved configuration of the data provider.
		/// </summary>
		private XmlDocument configuration = null;

		private MemoryStream configurationStream = null;

		/// <summary>
		/// Specifies if the configurationStream was written 
		/// since the last store of configuration.
		/// </summary>
		private bool dirty = false;

		#endregion Fields

		#region Constructors

		public XmlDocumentPalPlusDataProvider()
		{
		}

		public XmlDocumentPalPlusDataProvider(XmlDocument configuration)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}

			this.configuration = configuration;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Gets the stream for reading.
		/// </summary>
		/// <returns>Stream.</returns>
		public Stream GetStreamForReading()
		{
			// Data written through GetStreamForWriting has to be parsed into the document before
			// it can be read back.
			if (configuration == null || dirty)
			{
				ReloadConfiguration();
			}

			MemoryStream inputStream = new MemoryStream();
			if (configuration != null)
			{
				XmlWriterSettings xmlWriter = new XmlWriterSettings();
				xmlWriter.Encoding = System.Text.Encoding.UTF8;
				xmlWriter.Indent = true;

				XmlWriter writer = XmlWriter.Create(inputStream, xmlWriter);
				if (writer != null)
				{
					configuration.Save(writer);
				}
				// ToArray copies only the written data, without the unused part of the buffer.
				inputStream = new MemoryStream(inputStream.ToArray());
			}

			return inputStream;
		}

		/// <summary>
		/// Gets the stream for writing.
		/// </summary>
		/// <returns>Stream.</returns>
		public Stream GetStreamForWriting()
		{
			// Each write starts a fresh stream, so a new document replaces the previous one.
			configurationStream = new MemoryStream();

			// Marks that the document must be rebuilt from the stream on the next read.
			dirty = true;

			return configurationStream;
		}

		/// <summary>
		/// Gets the <see cref="XmlDocument"/> configuration.
		/// </summary>
		/// <returns>Configuration of data provider.</returns>
		public XmlDocument GetConfiguration()
		{
			if (dirty)
			{
				ReloadConfiguration();
			}

			return configuration;
		}

		/// <summary>
		/// Sets the <see cref="XmlDocument"/> configuration.
		/// </summary>
		/// <param name="newConfiguration">Configuration of data provider.</param>
		public void SetConfiguration(XmlDocument newConfiguration)
		{
			if (newConfiguration == null)
			{
				throw new ArgumentNullException("newConfiguration");
			}

			configuration = newConfiguration;
			dirty = false;
		}

		/// <summary>
		/// Reloads the <see cref="XmlDocument"/> configuration.
		/// </summary>
		private void ReloadConfiguration()
		{
			if (configurationStream != null)
			{
				// The written stream is positioned at its end, so a new stream over its buffer is
				// needed to read from the start.
				configurationStream = new MemoryStream(configurationStream.ToArray());

				configuration = new XmlDocument();
				// Clearing the resolver stops the load from fetching external DTDs or entities.
				configuration.XmlResolver = null;
				configuration.Load(configurationStream);

				// The next write starts a fresh stream.
				configurationStream = null;
			}
		}

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			configurationStream = null;
			configuration = null;
		}

		#endregion Methods
	}
}
