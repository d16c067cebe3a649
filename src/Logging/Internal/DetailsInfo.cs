/*
 * Exposes the logging details and style-sheet folders, loading settings once on first access and
 * resolving configured values through PathRegistrar; an empty setting falls back to a fixed
 * default.
 */
using Sage.Configuration;

namespace Sage.Logging.Internal
{
	internal static class DetailsInfo
	{
		static DetailsInformationSettings _settings;

		public static string DetailsFolder
		{
			get
			{
				Init();

				string detailsFolder = @"\LEDF";

				if (!string.IsNullOrEmpty(_settings.DetailsFolder))
				{
					detailsFolder = PathRegistrar.ResolveUrl(_settings.DetailsFolder);
				}

				return detailsFolder;
			}
		}

		public static string StyleSheetFolder
		{
			get
			{
				Init();

				string folder = string.Empty;

				if (!string.IsNullOrEmpty(_settings.StyleSheetFolder))
				{
					folder = PathRegistrar.ResolveUrl(_settings.StyleSheetFolder);
				}

				return folder;
			}
		}

		/// <summary>
		/// Settings are cached for the rest of the process, so later edits to the settings file are
		/// not seen.
		/// </summary>
		private static void Init()
		{
			if (_settings == null)
			{
				_settings = DetailsInformationSettings.DetailsInformation;
			}
		}
	}
}
