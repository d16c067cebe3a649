using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;
using System.Text;
using Sage.Diagnostics;
using Sage.Logging.Internal;

namespace Sage.Logging
{
	/// <summary> 
	/// Provides a set of helper methods to transform xml data using xsl style sheets.
	/// </summary>
	public static class XmlXslHelper
	{
        /// <summary>
        /// Transforms the string using an existing XslCompiledTransform object and returns a string.
        /// </summary>
        /// <param name="xmlData">string of xml data to transform</param>
        /// <param name="transform">XslCompiledTransform object containing a style sheet already loaded.</param>
        /// <returns></returns>
        public static string TransformStringWithCompiledTransformToString(string xmlData, XslCompiledTransform transform)
        {
            // Only the stylesheet is checked here; a null xmlData is rejected by the StringReader
            // constructor.
            ArgumentValidator.ValidateNonNullReference(transform, "transform", "XslHelper.TransformInMemory");

            StringBuilder outputResult = new StringBuilder();
            StringReader xmlDataReader = new StringReader(xmlData);
            XmlReader reader = XmlReader.Create(xmlDataReader);
            XmlWriter writer = XmlWriter.Create(outputResult);
            transform.Transform(reader, writer);
            xmlDataReader.Close();

            return outputResult.ToString();
        }

        /// <summary>
        /// Transforms an xml string using a xsl style sheet.
        /// </summary>
        /// <param name="xmlData">string of xml data to transform</param>
        /// <param name="xslTransform">Xsl style sheet</param>
        /// <returns></returns>
        public static string TransformStringWithStringToString(string xmlData, string xslTransform)
        {
            // The stylesheet is compiled from the string, and the transform then runs through the
            // same path as a caller-supplied XslCompiledTransform.
            XslCompiledTransform t = new XslCompiledTransform();
            StringReader styleSheetStringReader = new StringReader(xslTransform);
            t.Load(XmlReader.Create(styleSheetStringReader));
            string results = TransformStringWithCompiledTransformToString(xmlData, t);
            styleSheetStringReader.Close();

            return results;
        }

        /// <summary>
        /// Performs an xsl transformation and returns the file contents as a string
        /// </summary>
        /// <param name="xmlData">string of xml data to transform</param>
        /// <param name="xslFilePath">The xsl that will be transformed with this xml</param>
        /// <returns></returns>
        public static string TransformStringWithFileToString(string xmlData, string xslFilePath)
        {
            string method = Internal.Constants.MethodXmlXslHelperTransformStringWithFileToString;
            // Both strings are checked before anything is loaded, so a missing argument fails with
            // the validator's message and not inside Load.
            ArgumentValidator.ValidateNonEmptyString(xmlData, Internal.Constants.ParamXmlData, method);
            ArgumentValidator.ValidateNonEmptyString(xslFilePath, Internal.Constants.ParamXslStyleSheet, method);

            XslCompiledTransform t = new XslCompiledTransform();
            t.Load(xslFilePath);

            return TransformStringWithCompiledTransformToString(xmlData, t);    
        }

        /// <summary>
        /// Performs an xsl transformation and saves the specified file name with the output to the file specified.
        /// The output file is currently forced to be an xml file.
        /// </summary>
        /// <param name="xmlData">string of xml data to transform</param>
        /// <param name="xslFilePath">The xsl that will be transformed with this xml</param>
        /// <param name="outputFilePath">The xml output file</param>
		public static void TransformStringWithFileToFile(string xmlData, string xslFilePath, string outputFilePath)
		{
            string method = Internal.Constants.MethodXmlXslHelperTransformStringWithFileToFile;
            ArgumentValidator.ValidateNonEmptyString(xmlData, Internal.Constants.ParamXmlData, method);
            ArgumentValidator.ValidateNonEmptyString(xslFilePath, Internal.Constants.ParamXslStyleSheet, method);
            ArgumentValidator.ValidateNonEmptyString(outputFilePath, Internal.Constants.ParamOutputFileName, method);

            StringReader xmlDataReader = new StringReader(xmlData);

			// The input is parsed into a read-only XPathDocument, which is the store XSLT
			// navigates.
			XPathDocument myXPathDoc = new XPathDocument(XmlReader.Create(xmlDataReader));
            
			XslCompiledTransform myXslTrans = new XslCompiledTransform();
            
            myXslTrans.Load(xslFilePath);
				
			// The writer takes its settings from the stylesheet's xsl:output element, so encoding,
			// indentation and output method follow the stylesheet.
			XmlWriterSettings outputSettings = myXslTrans.OutputSettings;
				
			// An existing file at this path is overwritten.
			using XmlWriter myWriter = XmlWriter.Create(outputFilePath, outputSettings);
			
			myXslTrans.Transform(myXPathDoc, myWriter);

			// Closing flushes the buffered output; until then the file may be incomplete.
			myWriter.Close();
		}
	

		/// <summary>
		/// Executes an XSL Transformation on an xml data
		/// </summary>
		/// <param name="xmlData">The xml data string to be transformed</param> 
		/// <param name="xslStyleSheet">The xslstylesheet string</param>
		/// <param name="outputFileName">The output file name</param>
		public static void TransformToFile(string xmlData, string xslStyleSheet, string outputFileName)
		{
            string method = Internal.Constants.MethodXmlXslHelperTransformToFile;
            ArgumentValidator.ValidateNonEmptyString(xmlData, Internal.Constants.ParamXmlData, method);
            ArgumentValidator.ValidateNonEmptyString(xslStyleSheet, Internal.Constants.ParamXslStyleSheet, method);
            ArgumentValidator.ValidateNonEmptyString(outputFileName, Internal.Constants.ParamOutputFileName, method);

            StringReader xmlDataReader = new StringReader(xmlData);
            XPathDocument myXPathDoc = new XPathDocument(XmlReader.Create(xmlDataReader));
            StringReader styleSheetStringReader = new StringReader(xslStyleSheet);
            XmlTextReader styleSheetReader = new XmlTextReader(styleSheetStringReader);
            // With no resolver, external DTDs and entities referenced in the stylesheet text are
            // not fetched while it is read.
            styleSheetReader.XmlResolver = null;
            XslCompiledTransform myXslTrans = new XslCompiledTransform();
            
            myXslTrans.Load(styleSheetReader);
				
			XmlWriterSettings outputSettings = myXslTrans.OutputSettings;
				
			using XmlWriter myWriter = XmlWriter.Create(outputFileName, outputSettings);
			
			myXslTrans.Transform(myXPathDoc, myWriter);

			myWriter.Close();
		}

		/// <summary>
		/// Executes an XSL Transformation on an xml data and returns string
		/// </summary>
		/// <param name="xmlData">The xml data string to be transformed</param> 
		/// <param name="xslStyleSheet">The xslstylesheet string</param>
		public static string TransformToString(string xmlData, string xslStyleSheet)
		{
            string method = Internal.Constants.MethodXmlXslHelperTransformToFile;
            ArgumentValidator.ValidateNonEmptyString(xmlData, Internal.Constants.ParamXmlData, method);
            ArgumentValidator.ValidateNonEmptyString(xslStyleSheet, Internal.Constants.ParamXslStyleSheet, method);

            StringReader xmlDataReader = new StringReader(xmlData);
            XPathDocument myXPathDoc = new XPathDocument(XmlReader.Create(xmlDataReader));
            StringReader styleSheetStringReader = new StringReader(xslStyleSheet);
            XmlTextReader styleSheetReader = new XmlTextReader(styleSheetStringReader);
            styleSheetReader.XmlResolver = null;
            XslCompiledTransform myXslTrans = new XslCompiledTransform();

			myXslTrans.Load(styleSheetReader);
			
			// The text writer is created with the current culture as its format provider.
			StringWriter myWriter = new StringWriter(System.Globalization.CultureInfo.CurrentCulture);
			// Passing a null argument list means stylesheet parameters take their declared
			// defaults and no extension objects are available.
			myXslTrans.Transform(myXPathDoc, null, myWriter);
            string result = myWriter.ToString();

            myWriter.Dispose();

            return result;
		}

        /// <summary>
        /// Determines if the passed in string is valid xml.
        /// </summary>
        /// <param name="xml">The xml string to be checked</param>
        /// <returns>True if valid xml, false otherwise</returns>
        public static bool StringIsValidXml(string xml)
        {
            bool valid = false;
            // Null or empty input returns false without attempting a parse.
            if (!string.IsNullOrEmpty(xml))
            {
                try
                {
                    StringReader reader = new StringReader(xml);
                    
                    XmlDocument doc = new XmlDocument();
                    // External references are not resolved, so the document is judged only on its
                    // own text.
                    doc.XmlResolver = null;
                    doc.Load(reader);
                    valid = true;
                }

                catch (System.Xml.XmlException)
                {
                    valid = false;
                }
            }

            return valid;
        }
    }
}
