/*
 * Tests the converter end to end by calling its real entry point through reflection with culture,
 * source folder and target folder arguments. Each test writes XML reports into a temporary source
 * folder and reads back the UTF-16 HTML files that appear in the target folder. The constructor
 * creates the source folder, the program creates the target, and Dispose removes the whole tree.
 * xUnit builds a new instance for every test, so each test gets its own folder.
 */
namespace EllaTro.Tests
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using Xunit;

    /// <summary>
    /// Runs the program's own Main, as "EllaTro.exe culture source target" does, on reports
    /// written to a temporary folder.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" format is 32 hex digits without hyphens, so every instance gets a
        /// separate folder and parallel runs cannot share files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "EllaTro.Tests." + Guid.NewGuid().ToString("N"));

        private string Source => Path.Combine(this.root, "source");

        /// <summary>
        /// Only a path is built here; the folder itself is created by the program's run, so
        /// TargetFiles throws if no run has created it.
        /// </summary>
        private string Target => Path.Combine(this.root, "target");

        public ProgramTests()
        {
            Directory.CreateDirectory(this.Source);
        }

        public void Dispose()
        {
            // Deletes recursively, including the target and any other folder a test created under
            // root.
            Directory.Delete(this.root, true);
        }

        /// <summary>
        /// The args array is wrapped in an object[] so it reaches Main as its one string[]
        /// parameter instead of being spread into separate arguments. Any exception from Main comes
        /// back wrapped in a TargetInvocationException.
        /// </summary>
        private static void Main(params string[] args)
        {
            typeof(XmlReport).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        /// <summary>
        /// The actions markup goes between ProductName and StatusString, and the flag is written as
        /// lowercase "true" or "false". Every other field has the same fixed value in every report.
        /// </summary>
        private void WriteReport(string fileName, bool showLocationAndSignature, string actions)
        {
            File.WriteAllText(Path.Combine(this.Source, fileName),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<XmlReport xmlns=\"http://www.vendor.example/\">"
                + "<ProductVersion>4.2</ProductVersion><Username>jdoe</Username><DeleteMethod>Wipe</DeleteMethod>"
                + "<DeleteMethodBriefDescription>3 passes</DeleteMethodBriefDescription><StartTime>10:00</StartTime>"
                + "<EndTime>10:05</EndTime><Status>Warning</Status><ProductName>Eraser</ProductName>" + actions
                + "<StatusString>Done with warnings</StatusString><ShowLocationAndSignature>"
                + (showLocationAndSignature ? "true" : "false") + "</ShowLocationAndSignature><ComputerName>PC-1</ComputerName></XmlReport>");
        }

        private string[] TargetFiles()
        {
            // GetFiles returns full paths in no guaranteed order, so the paths are reduced to
            // names and sorted ordinally to make array comparisons stable.
            string[] names = Array.ConvertAll(Directory.GetFiles(this.Target), Path.GetFileName);
            Array.Sort(names, StringComparer.Ordinal);
            return names;
        }

        private string ReadHtml(string name)
        {
            // Decodes as UTF-16 little-endian, which is the encoding the output is expected to
            // use.
            return File.ReadAllText(Path.Combine(this.Target, name + ".html"), Encoding.Unicode);
        }

        /// <summary>
        /// Action A has two deleted objects, and the second is a sub-action with a message. Action
        /// B has none, which tests the empty-table case.
        /// </summary>
        private const string TwoActions =
            "<XmlReportAction><Name>A</Name>"
            + "<XmlReportDeletedObject><ObjectName>cache</ObjectName><ObjectSize>12 MB</ObjectSize><ObjectTime>10:01</ObjectTime><IsSubAction>false</IsSubAction></XmlReportDeletedObject>"
            + "<XmlReportDeletedObject><ObjectName>index.dat</ObjectName><ObjectSize>1 MB</ObjectSize><AdditionalMessage>File in use</AdditionalMessage><ObjectTime>10:02</ObjectTime><IsSubAction>true</IsSubAction></XmlReportDeletedObject>"
            + "</XmlReportAction><XmlReportAction><Name>B</Name></XmlReportAction>";

        [Fact]
        public void ConvertsEveryReportToUtf16HtmlWithMetaData()
        {
            this.WriteReport("one.xml", false, TwoActions);
            // Only the object name changes, which shows that each HTML file is built from its own
            // source file.
            this.WriteReport("two.xml", false, TwoActions.Replace("cache", "other"));

            Main("en", this.Source, this.Target);

            Assert.Equal(new[] { "one.html", "two.html" }, this.TargetFiles());
            Assert.Contains(">cache<", this.ReadHtml("one"));
            byte[] bytes = File.ReadAllBytes(Path.Combine(this.Target, "one.html"));
            // FF FE is the UTF-16 little-endian byte order mark.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, new[] { bytes[0], bytes[1] });
            string[] lines = this.ReadHtml("two").Split('\n');
            // The first three lines are metadata comments that come before the html tag. TrimEnd
            // removes a carriage return in case lines end in CRLF.
            Assert.Equal("<!-- $StatusWarning -->", lines[0].TrimEnd('\r'));
            Assert.Equal("<!-- $IsAnalysefalse -->", lines[1].TrimEnd('\r'));
            Assert.Equal("<!-- $TasksA,B-->", lines[2].TrimEnd('\r'));
            Assert.StartsWith("<html>", lines[3]);
            Assert.Contains(">other<", this.ReadHtml("two"));
            Assert.DoesNotContain(">cache<", this.ReadHtml("two"));
        }

        [Fact]
        public void CulturePicksTheLabels()
        {
            this.WriteReport("report.xml", false, TwoActions);

            // Both runs write report.html to the same target, so the German text must be read
            // before the second run overwrites it.
            Main("de", this.Source, this.Target);
            string german = this.ReadHtml("report");
            Main("en", this.Source, this.Target);
            string english = this.ReadHtml("report");

            Assert.Contains("<th>Größe</th>", german);
            Assert.Contains("<th>Löschmethode</th>", german);
            Assert.Contains("<th>Size</th>", english);
            Assert.Contains("<th>Delete method</th>", english);
        }

        [Fact]
        public void ErrorPaths()
        {
            // A broken file is reported and skipped while the others convert.
            this.WriteReport("good.xml", false, TwoActions);
            // The file ends inside an open element, which makes the XML unreadable.
            File.WriteAllText(Path.Combine(this.Source, "broken.xml"), "<XmlReport><Status>");
            // One that transforms but does not deserialize (no vendor namespace) gets its real error.
            File.WriteAllText(Path.Combine(this.Source, "plain.xml"), "<XmlReport><Status>Success</Status></XmlReport>");
            // Console output is captured to check the error messages. The finally block restores
            // the console even if Main throws, so later tests do not write into this StringWriter.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Main("en", this.Source, this.Target);
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("broken.xml" + Environment.NewLine + "Unexpected end of file", output.ToString());
            Assert.Contains("plain.xml" + Environment.NewLine + "There is an error in XML document", output.ToString());
            // Neither failing file leaves an HTML file behind.
            Assert.Equal(new[] { "good.html" }, this.TargetFiles());

            // A missing source folder ends the run before the target is created.
            string otherTarget = Path.Combine(this.root, "other");
            Main("en", Path.Combine(this.root, "missing"), otherTarget);
            Assert.False(Directory.Exists(otherTarget));

            // Any argument count other than three does nothing.
            Main("en", this.Source);
            Main("en", this.Source, otherTarget, "extra");
            Assert.False(Directory.Exists(otherTarget));

            // An unknown culture name throws.
            TargetInvocationException thrown = Assert.Throws<TargetInvocationException>(() => Main("xx-nope", this.Source, otherTarget));
            Assert.IsType<CultureNotFoundException>(thrown.InnerException);
        }

        [Fact]
        public void ReportShowsItsDataTotalsActionsAndStatusPicture()
        {
            this.WriteReport("report.xml", false, TwoActions);

            Main("en", this.Source, this.Target);
            // Carriage returns are removed so that the multi-line expectations below, written with
            // \n, match whatever line ending the output uses.
            string html = this.ReadHtml("report").Replace("\r", string.Empty);

            // The picture is chosen by the Status value, so Warning gives Warning.png under
            // ReportPics.
            Assert.Matches("<img src=\"file://[^\"]*ReportPics/Warning\\.png\"", html);
            Assert.Contains("Eraser</h1>", html);
            Assert.Contains("<th>Product version</th>\n        <td>4.2</td>", html);
            // The method name is followed by its brief description in parentheses.
            Assert.Contains("<th>Delete method</th>\n        <td>Wipe (3 passes)</td>", html);
            Assert.Contains("<th>Status</th>\n        <td>Done with warnings</td>", html);
            Assert.Contains("<th>Total objects</th>\n        <td>2</td>", html);
            Assert.Contains("<th>Errors</th>\n        <td>1</td>", html);
            Assert.Contains("<tr>\n        <td class=\"name\">cache</td>\n        <td>12 MB</td>\n        <td>10:01</td>", html);
            Assert.Contains("<tr class=\"subaction\">\n        <td class=\"name\">index.dat</td>", html);
            Assert.Contains("<td colspan=\"3\" class=\"message\">File in use</td>", html);
            // Action B has no objects but still gets its heading and a header-only table.
            Assert.Matches("<h2>B</h2>\\s*<table>\\s*<tr>\\s*<th>Name</th>\\s*<th>Size</th>\\s*<th>Time</th>\\s*</tr>\\s*</table>", html);
            // Any "$VAR:(" text left in the output would be a placeholder that was never filled
            // in.
            Assert.DoesNotContain("$VAR:(", html);
        }

        [Fact]
        public void LocationAndSignatureOnlyWhenAsked()
        {
            this.WriteReport("with.xml", true, TwoActions);
            this.WriteReport("without.xml", false, TwoActions);

            Main("en", this.Source, this.Target);

            Assert.Contains("Location:", this.ReadHtml("with"));
            Assert.Contains("Signature:", this.ReadHtml("with"));
            // The signature block is expected to contain today's date in the current culture's
            // short format.
            Assert.Contains(DateTime.Now.ToShortDateString(), this.ReadHtml("with"));
            Assert.DoesNotContain("Signature:", this.ReadHtml("without"));
        }
    }
}
