/*
 * Runs the built program as a separate Mono process, captures its standard output, and checks both
 * the printed text and the RSS file it writes. Each test makes a fresh empty temp folder with
 * NewDir, and some copy the example guide into it with CopyGuide. Run then starts the exe with
 * that folder as its working directory. Items loads a written feed and returns the item elements
 * of its first channel; NewDir and Items are internal so ReplayToRssTests can reuse them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace WiRNS_RSS.Tests
{
    /// <summary>
    /// Starts the built WiRNS-RSS.exe under Mono as a user would. The test output folder holds the
    /// exe and example-guide.xml.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// The test run's base folder, which holds the exe and example-guide.xml. It is used to
        /// find both files and as the working folder for the usage test.
        /// </summary>
        static readonly string sExeDir = AppDomain.CurrentDomain.BaseDirectory;

        internal static string NewDir()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call yields a distinct,
            // empty folder. The tests never delete these folders.
            string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            return sDir;
        }

        internal static XElement[] Items(string sFeed)
        {
            // Root.Element returns null when there is no channel, so a feed without a channel
            // fails here with a NullReferenceException.
            return XDocument.Load(sFeed).Root.Element("channel").Elements("item").ToArray();
        }

        /// <summary>
        /// Mono splits sArguments as a shell does, so each backslash is doubled to reach the exe.
        /// </summary>
        static string Run(string sWorkDir, string sArguments)
        {
            // The exe path is quoted so that spaces in it survive the split. For example, the
            // argument .\in.xml is passed as .\\in.xml, and the split turns it back into .\in.xml.
            var oStart = new ProcessStartInfo("mono", "\"" + Path.Combine(sExeDir, "WiRNS-RSS.exe") + "\" " + sArguments.Replace(@"\", @"\\"));
            oStart.WorkingDirectory = sWorkDir;
            oStart.UseShellExecute = false;
            oStart.RedirectStandardOutput = true;
            // Lets Mono resolve Windows-style paths such as .\in.xml, with backslash separators,
            // on a Unix file system.
            oStart.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process oProcess = Process.Start(oStart))
            {
                // All output is read before WaitForExit, so a full redirected pipe cannot block
                // the child while the test waits for it.
                string sOutput = oProcess.StandardOutput.ReadToEnd();
                oProcess.WaitForExit();
                return sOutput;
            }
        }

        static string CopyGuide(string sDir, string sName)
        {
            // File.Copy throws if the target already exists, which cannot happen in a new folder.
            // Returning sDir lets a call chain onto NewDir.
            File.Copy(Path.Combine(sExeDir, "example-guide.xml"), Path.Combine(sDir, sName));
            return sDir;
        }

        [Fact]
        public void NoArguments_PrintsUsage()
        {
            string sOutput = Run(sExeDir, "");
            Assert.StartsWith("WiRNS-RSS v1.1", sOutput);
            Assert.Contains("Usage:", sOutput);
            // Trim drops the trailing newline, so the last printed line must be exactly Done.
            Assert.EndsWith("Done.", sOutput.Trim());
        }

        [Fact]
        public void BareName_IsTakenFromExeFolder_AndFeedWrittenBesideIt()
        {
            string sFeed = Path.Combine(sExeDir, "example-guide-rss.xml");
            // Removes any feed left from an earlier run so the load below reads this run's file.
            // File.Delete does nothing when the file is absent.
            File.Delete(sFeed);
            // The working folder is empty, so the guide can only be found in the exe folder. The
            // feed is expected beside it under the input name plus -rss.
            string sOutput = Run(NewDir(), "example-guide.xml");
            Assert.Contains("Input  File: ", sOutput);
            Assert.Contains("Output File: ", sOutput);
            Assert.EndsWith("Done.", sOutput.Trim());

            XElement oChannel = XDocument.Load(sFeed).Root.Element("channel");
            Assert.Equal("ReplayTV Shows", oChannel.Element("title").Value);
            Assert.Equal("RSS feed of all shows found in a WiRNS ReplayTV Guide file.", oChannel.Element("description").Value);
            Assert.Equal("http://www.wirns.com/", oChannel.Element("link").Value);
            Assert.Equal("Wed, 14 Mar 2007 21:00:00 GMT", oChannel.Element("lastBuildDate").Value);
            XElement oNova = Items(sFeed).Single(o => o.Element("title").Value.StartsWith("Nova recorded "));
            // The console line for the show must carry exactly the item's title, followed by a
            // newline.
            Assert.Contains("Found show 001: " + oNova.Element("title").Value + Environment.NewLine, sOutput);
            Assert.Equal("The science of volcanoes.", oNova.Element("description").Value);
            Assert.Equal("Mon, 12 Mar 2007 20:00:00 GMT", oNova.Element("pubDate").Value);
        }

        [Fact]
        public void DotPaths_WriteTheNamedFeed()
        {
            string sDir = CopyGuide(NewDir(), "in.xml");
            Run(sDir, @".\in.xml .\out.xml");
            Assert.Equal(3, Items(Path.Combine(sDir, "out.xml")).Length);
        }

        /// <summary>
        /// In the first case the verbatim text holds two quote characters, which the split turns
        /// into an empty first argument.
        /// </summary>
        [Theory]
        [InlineData(@""""" .\out.xml", "  Error: InputFile cannot be blank.")]
        [InlineData(@".\missing.xml .\out.xml", @"  Error: InputFile not found -> .\missing.xml")]
        public void BadInput_IsReported_AndNoFeedWritten(string sArguments, string sError)
        {
            string sDir = NewDir();
            string sOutput = Run(sDir, sArguments);
            Assert.Contains(sError + Environment.NewLine, sOutput);
            Assert.DoesNotContain("Done.", sOutput);
            // The folder must stay empty, so neither a feed nor any other file was written.
            Assert.Empty(Directory.GetFiles(sDir));
        }

        [Fact]
        public void FailedConversion_IsReported_InsteadOfDone()
        {
            string sDir = NewDir();
            // The unclosed root element makes parsing throw an XmlException, whose type name must
            // appear in the printed error.
            File.WriteAllText(Path.Combine(sDir, "in.xml"), "<guide>");
            string sOutput = Run(sDir, @".\in.xml .\out.xml");
            Assert.Contains("  Error: Exception: System.Xml.XmlException", sOutput);
            Assert.DoesNotContain("Done.", sOutput);
        }

        /// <summary>
        /// With only an input given, the feed is named after it with -rss added. The switch matches
        /// in either letter case.
        /// </summary>
        [Theory]
        [InlineData(@".\in.xml /silent", "in-rss.xml")]
        [InlineData(@".\in.xml .\out.xml /SILENT", "out.xml")]
        public void SilentSwitch_PrintsNothing_AndWritesFeed(string sArguments, string sFeed)
        {
            string sDir = CopyGuide(NewDir(), "in.xml");
            // The expected output is empty: no banner, no usage and no Done.
            Assert.Equal("", Run(sDir, sArguments));
            Assert.Equal(3, Items(Path.Combine(sDir, sFeed)).Length);
        }
    }
}
