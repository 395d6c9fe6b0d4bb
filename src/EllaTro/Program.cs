/*
 * Turns every file in a source directory into an HTML report in a target directory. Main reads
 * three arguments: a culture name, a source directory and a target directory. For each file it
 * runs the XML through the XSL resource to get HTML. The ReportVariables placeholders in that XSL
 * are replaced before loading. It also deserializes the same text into an XmlReport and builds
 * status and task lines as HTML comments. It writes those comment lines followed by the HTML to a
 * UTF-16 file. When one file fails, its error is printed and the loop goes on.
 */
namespace EllaTro
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Web;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Xsl;
    using QUALERIO.Xml;
    using Properties;

    internal class Program
    {
        /// <summary>
        /// Builds the stylesheet text on every access by replacing each placeholder key in the XSL
        /// resource with its value.
        /// </summary>
        protected static string ReportXsl
        {
            get
            {
                string returnValue = Resources.ReportXSL;

                foreach (string key in ReportVariables.Keys)
                {
                    // Values are HTML-encoded so characters such as & or < in a string don't break
                    // the stylesheet markup; for example "A & B" is inserted as "A &amp; B".
                    returnValue = returnValue.Replace(key, HttpUtility.HtmlEncode(ReportVariables[key]));
                }

                return returnValue;
            }
        }

        /// <summary>
        /// A new dictionary is built on every get, so the date and paths are read fresh each time;
        /// Add throws on a repeated key, so each placeholder may be added only once.
        /// </summary>
        public static Dictionary<string, string> ReportVariables
        {
            get
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();

                dict.Add("$VAR:(DELETEMETHOD)", ReportStrings.DeleteMethod);
                dict.Add("$VAR:(ENDTIME)", ReportStrings.End);
                dict.Add("$VAR:(STARTTIME)", ReportStrings.Start);
                dict.Add("$VAR:(ERRORCOUNT)", ReportStrings.ErrorCount);
                dict.Add("$VAR:(STATUS)", ReportStrings.Status);
                dict.Add("$VAR:(TOTALOBJECTS)", ReportStrings.TotalObjects);
                dict.Add("$VAR:(USERNAME)", ReportStrings.Username);
                dict.Add("$VAR:(PRODUCTVERSION)", ReportStrings.ProductVersion);
                dict.Add("$VAR:(NAME)", ReportStrings.Name);
                dict.Add("$VAR:(SIZE)", ReportStrings.Size);
                dict.Add("$VAR:(TIME)", ReportStrings.Time);
                dict.Add("$VAR:(COMPUTERNAME)", ReportStrings.ComputerName);
                dict.Add("$VAR:(PATHTOIMAGES)", string.Format(CultureInfo.CurrentCulture, "file://{0}", Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Resources.PathToReportPics)));
                // ToShortDateString uses CurrentCulture, not the CurrentUICulture that Main sets
                // from the first argument.
                dict.Add("$VAR:(CURRENTDATE)", DateTime.Now.ToShortDateString());
                dict.Add("$VAR:(LOCATION)", ReportStrings.Location);
                dict.Add("$VAR:(SIGNATURE)", ReportStrings.Signature);

                return dict;
            }
        }

        /// <summary>
        /// Each prefix is joined to its value with no separator inside an HTML comment, for example
        /// "&lt;!-- $StatusSuccess --&gt;".
        /// </summary>
        internal static string MetaDataStatusVariable = "$Status";
        internal static string MetaDataTasksVariable = "$Tasks";
        internal static string MetaDataAnalyseVariable = "$IsAnalyse";

        private static void Main(string[] args)
        {
            try
            {
                // Any argument count other than three does nothing and exits without a message.
                if (args.Length == 3)
                {
                    // An unknown culture name throws here, outside the per-file handler, so the
                    // outer catch rethrows it and the program stops.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(args[0]);

                    string sourceDirectory = args[1];
                    string targetDirectory = args[2];

                    Console.WriteLine("Language: " + args[0]);
                    Console.WriteLine("Source: " + sourceDirectory + Environment.NewLine);
                    Console.WriteLine("Target: " + targetDirectory + Environment.NewLine);

                    // A missing source directory ends the run quietly, after the arguments have
                    // been echoed.
                    if (!Directory.Exists(sourceDirectory))
                    {
                        return;
                    }

                    if (!Directory.Exists(targetDirectory))
                    {
                        Directory.CreateDirectory(targetDirectory);
                    }

                    // Only top-level files are taken, whatever their extension; subdirectories are
                    // not searched.
                    string[] fileNames = Directory.GetFiles(sourceDirectory);

                    foreach (string fileName in fileNames)
                    {
                        Console.WriteLine(fileName);

                        try
                        {
                            string convertedValue = GetHtmlFromXml(GetContentsOfFile(fileName));
                            // The file is read a second time because GetHtmlFromXml strips the
                            // namespace from its copy. The serializer needs the namespace to match
                            // XmlReport. If deserialization fails, its error is printed and this
                            // file is skipped.
                            string metaDataValue = GetHtmlMetaData(GetContentsOfFile(fileName));
                            FileInfo fileInfo = new FileInfo(fileName);

                            string fileToWriteTo = fileInfo.Name;
                            // Strips the extension, so "report.xml" becomes "report"; "a.xml" and
                            // "a.txt" both map to a.html, and the later one overwrites the
                            // earlier.
                            fileToWriteTo = fileToWriteTo.Remove(fileInfo.Name.Length - fileInfo.Extension.Length, fileInfo.Extension.Length);

                            // The metadata comes first, so the status and task comments sit at the
                            // top of the HTML file.
                            SaveReportStringAsFileToDisk(Path.Combine(targetDirectory, fileToWriteTo + ".html"), convertedValue, metaDataValue);
                        }
                        catch (Exception exc)
                        {
                            Console.WriteLine(exc.Message + Environment.NewLine);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rethrowing with a bare throw keeps the original stack trace.
                throw;
            }
        }

        private static string GetHtmlMetaData(string xmlString)
        {
            XmlReport report = StringToXmlReport(xmlString);

            StringBuilder sb = new StringBuilder();

            using (TextWriter sw = new StringWriter(sb))
            {
                WriteMetaData(sw, report);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes three comment lines: the status, an analyse flag that is always false, and the
        /// task names. Two actions named A and B give "&lt;!-- $TasksA,B--&gt;", and no actions
        /// give "&lt;!-- $Tasks--&gt;".
        /// </summary>
        private static void WriteMetaData(TextWriter sw, XmlReport report)
        {
            // Write out the reportstatus meta data
            string statusMetaData = "<!-- " + MetaDataStatusVariable + report.Status + " -->";
            sw.WriteLine(statusMetaData);

            // Write out the analyse variable for consistency
            string isAnalyseMetaData = "<!-- " + MetaDataAnalyseVariable + "false" + " -->";
            sw.WriteLine(isAnalyseMetaData);

            // Write out the tasks meta data
            string tasksMetaData = "<!-- " + MetaDataTasksVariable;
            if (report.XmlReportAction != null)
            {
                foreach (XmlReportAction action in report.XmlReportAction)
                {
                    tasksMetaData = tasksMetaData + action.Name + ",";
                }

                // Removes the trailing separator from the loop, and also any commas at the end of
                // the last action name.
                tasksMetaData = tasksMetaData.TrimEnd(',');
            }

            tasksMetaData += "-->";
            sw.WriteLine(tasksMetaData);
        }

        /// <summary>
        /// Converts a string to a report.
        /// </summary>
        /// <param name="xmlString">
        /// The xml string to convert.
        /// </param>
        /// <returns>
        /// A report object.
        /// </returns>
        public static XmlReport StringToXmlReport(string xmlString)
        {
            // Declared outside the try so the finally block can close whichever readers were
            // created before a failure.
            StringReader sr = null;
            XmlTextReader xmlReader = null;

            XmlReport returnValue;

            try
            {
                // Create a new XmlSerializer instance for the report type
                XmlSerializer SerializerObj = new XmlSerializer(typeof(XmlReport));

                // Create a reader over the xml string
                sr = new StringReader(xmlString);

                xmlReader = new XmlTextReader(sr);
                // With no resolver, external DTDs and entities are not fetched while parsing.
                xmlReader.XmlResolver = null;

                // Deserialize the report
                returnValue = (XmlReport)SerializerObj.Deserialize(xmlReader);
            }
            catch (Exception)
            {
                // Any parse or type mismatch is passed on, so the caller sees the real error.
                throw;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }

                if (xmlReader != null)
                {
                    xmlReader.Close();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Saves a string to disk as a file.
        /// </summary>
        /// <param name="fileName">The file name to save as.</param>
        /// <param name="dataString">String with the html report.</param>
        /// <param name="metaData">String to write at the top of the file as html comment.</param>
        public static void SaveReportStringAsFileToDisk(string fileName, string dataString, string metaData)
        {
            try
            {
                // false overwrites any existing file; Encoding.Unicode writes UTF-16 little-endian
                // with a byte order mark.
                using (TextWriter tw = new StreamWriter(fileName, false, Encoding.Unicode))
                {
                    tw.Write(metaData);
                    tw.Write(dataString);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the contents of a file.
        /// </summary>
        /// <param name="pathToReadFrom">
        /// The path to read from.
        /// </param>
        /// <returns>
        /// A string with the content.
        /// </returns>
        public static string GetContentsOfFile(string pathToReadFrom)
        {
            string returnValue;

            try
            {
                // create a reader and open the file
                using (TextReader tr = new StreamReader(pathToReadFrom, Encoding.Default))
                {
                    returnValue = tr.ReadToEnd();
                    tr.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return returnValue;
        }

        public static string GetHtmlFromXml(string xmlContent)
        {
            // Removes the default namespace declaration so elements reach the stylesheet in no
            // namespace; only this exact spelling is matched, so other quoting or spacing leaves
            // the namespace in place.
            xmlContent = xmlContent.Replace("xmlns=\"http://www.vendor.example/\"", string.Empty);

            XslCompiledTransform xt = new XslCompiledTransform();
            StringBuilder output = new StringBuilder();

            using (StringReader strReader = new StringReader(ReportXsl))
            {
                XmlReader xReaderXSL = XmlReader.Create(strReader);
                using (StringReader strReader2 = new StringReader(xmlContent))
                {
                    XmlReader xReaderXML = XmlReader.Create(strReader2);
                    // The stylesheet must be loaded before the writer is created, because the
                    // writer takes its settings from the loaded transform's OutputSettings.
                    xt.Load(xReaderXSL);
                    XmlWriter xw = XmlWriter.Create(output, xt.OutputSettings);
                    if (xw != null)
                    {
                        xt.Transform(xReaderXML, xw);
                    }

                    if (xw != null)
                    {
                        // Closing the writer flushes any buffered output into the StringBuilder
                        // before it is read below.
                        xw.Close();
                    }

                    xReaderXML.Close();
                    xReaderXSL.Close();
                    strReader2.Dispose();
                }

                strReader.Dispose();
            }

            return output.ToString();
        }
    }
}
