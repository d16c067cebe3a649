/*
 * Reads the logging details settings by deserializing an XML file from the shared configuration
 * location, or returns an instance with both folders empty when that file does not exist.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Sage.Configuration;

namespace Sage.Logging.Internal
{
	public class DetailsInformationSettings
	{
		public string DetailsFolder;
		public string StyleSheetFolder;

		/// <summary>
		/// Both folders start empty, which DetailsInfo treats as unset and replaces with its own
		/// defaults.
		/// </summary>
		private DetailsInformationSettings()
		{
			DetailsFolder = string.Empty;
			StyleSheetFolder = string.Empty;
		}

		public static DetailsInformationSettings DetailsInformation
		{
			get
			{
				// Every read of this property resolves the path and deserializes the file again;
				// nothing is cached here.
				string path = DetailsInformationFilePath;
				if (File.Exists(path))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(DetailsInformationSettings));
					using XmlTextReader reader = new XmlTextReader(path);
					DetailsInformationSettings settings = (DetailsInformationSettings)serializer.Deserialize(reader);
					reader.Close();
					return settings;
				}
				else
				{
					return new DetailsInformationSettings();
				}
			}
		}

		private static string DetailsInformationFilePath
		{
			get { return PathRegistrar.ResolveUrl("specialpath://librarymanager.SharedConfigLocation/LS1/LoggingService/DetailsInformation.xml"); }
		}
	}
}
