/*
 * Calls ReplayToRss directly, in process, on guide text built by Show. Convert writes that text
 * into a fresh folder, runs the conversion and hands back both the result and the feed path, so
 * the tests can check the ordering, empty and failure cases.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace WiRNS_RSS.Tests
{
    public class ReplayToRssTests
    {
        static string Show(string sTitle, string sStart)
        {
            // Attribute values are inserted without escaping, so sTitle and sStart must hold no
            // quote or ampersand.
            return "<show title=\"" + sTitle + "\" description=\"d\" startTimeGMT=\"" + sStart + "\"/>";
        }

        /// <summary>
        /// Writes sGuide to a new folder, converts it and returns the result; sFeed is the feed's path.
        /// </summary>
        static bool Convert(string sGuide, out string sFeed)
        {
            string sDir = ProgramTests.NewDir();
            string sInput = Path.Combine(sDir, "guide.xml");
            sFeed = Path.Combine(sDir, "feed.xml");
            // A null guide leaves the input file absent, which tests the missing-file case.
            if (sGuide != null)
                File.WriteAllText(sInput, sGuide);
            return new ReplayToRss(sInput, sFeed).CreateRSS(false);
        }

        [Fact]
        public void Items_AreNewestFirst_TiesInGuideOrder()
        {
            string sFeed;
            // B and D share the latest time, and C is written as an open and close pair rather
            // than a self-closing tag.
            Assert.True(Convert("<guide>" + Show("A", "2007-03-12 20:00:00") + Show("B", "2007-03-14 20:00:00")
                + Show("C", "2007-03-13 20:00:00").Replace("/>", "></show>") + Show("D", "2007-03-14 20:00:00") + "</guide>", out sFeed));
            // Only the first letter is compared because the feed's titles hold more than the show
            // title.
            Assert.Equal(new[] { "B", "D", "C", "A" }, ProgramTests.Items(sFeed).Select(o => o.Element("title").Value.Substring(0, 1)));
            // The build date equals the latest show start, 14 Mar at 20:00.
            Assert.Equal("Wed, 14 Mar 2007 20:00:00 GMT", XDocument.Load(sFeed).Root.Element("channel").Element("lastBuildDate").Value);
        }

        [Fact]
        public void GuideWithoutShows_GivesChannelWithoutItems()
        {
            string sFeed;
            Assert.True(Convert("<guide></guide>", out sFeed));
            XElement oChannel = XDocument.Load(sFeed).Root.Element("channel");
            Assert.Equal("ReplayTV Shows", oChannel.Element("title").Value);
            Assert.Empty(oChannel.Elements("item"));
            // With no shows there is no latest date, so the lastBuildDate element is left out.
            Assert.Null(oChannel.Element("lastBuildDate"));
        }

        /// <summary>
        /// The three cases are a missing file, truncated XML, and a show without startTimeGMT.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("<guide><show title=\"x\"")]
        [InlineData("<guide><show title=\"x\" description=\"d\"/></guide>")]
        public void BadGuide_ReturnsFalse_AndWritesNoFeed(string sGuide)
        {
            string sFeed;
            Assert.False(Convert(sGuide, out sFeed));
            Assert.False(File.Exists(sFeed));
        }
    }
}
