// Stand-in for RSS.NET (namespace Rss), which no package registry here serves. It holds only the
// members that WiRNS-RSS calls, and writes a real RSS 2.0 file with System.Xml.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Rss
{
    /// <summary>
    /// One entry of a channel.
    /// </summary>
    public class RssItem
    {
        public string Title;
        public string Description;
        public DateTime PubDate;
    }

    /// <summary>
    /// The items of a channel, kept in the order they are added.
    /// </summary>
    public class RssItemCollection
    {
        internal readonly List<RssItem> lItems = new List<RssItem>();

        public void Add(RssItem oItem)
        {
            lItems.Add(oItem);
        }

        /// <summary>
        /// The latest PubDate of all items; DateTime.MinValue, a date never set, for no items.
        /// </summary>
        public DateTime LatestPubDate()
        {
            DateTime dLatest = DateTime.MinValue;
            foreach (RssItem oItem in lItems)
            {
                if (oItem.PubDate > dLatest)
                    dLatest = oItem.PubDate;
            }
            return dLatest;
        }
    }

    public class RssChannel
    {
        public string Title;
        public string Description;
        public Uri Link;
        public DateTime LastBuildDate;
        public readonly RssItemCollection Items = new RssItemCollection();
    }

    public class RssChannelCollection
    {
        internal readonly List<RssChannel> lChannels = new List<RssChannel>();

        public void Add(RssChannel oChannel)
        {
            lChannels.Add(oChannel);
        }
    }

    /// <summary>
    /// A feed of channels, written as one RSS 2.0 file.
    /// </summary>
    public class RssFeed
    {
        public readonly RssChannelCollection Channels = new RssChannelCollection();

        public void Write(string fileName)
        {
            var oSettings = new XmlWriterSettings();
            oSettings.Indent = true;
            using (XmlWriter oWriter = XmlWriter.Create(fileName, oSettings))
            {
                oWriter.WriteStartElement("rss");
                oWriter.WriteAttributeString("version", "2.0");
                foreach (RssChannel oChannel in Channels.lChannels)
                {
                    oWriter.WriteStartElement("channel");
                    oWriter.WriteElementString("title", oChannel.Title);
                    oWriter.WriteElementString("link", oChannel.Link.ToString());
                    oWriter.WriteElementString("description", oChannel.Description);
                    WriteDate(oWriter, "lastBuildDate", oChannel.LastBuildDate);
                    foreach (RssItem oItem in oChannel.Items.lItems)
                    {
                        oWriter.WriteStartElement("item");
                        oWriter.WriteElementString("title", oItem.Title);
                        oWriter.WriteElementString("description", oItem.Description);
                        WriteDate(oWriter, "pubDate", oItem.PubDate);
                        oWriter.WriteEndElement();
                    }
                    oWriter.WriteEndElement();
                }
                oWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Dates are already GMT and are written in RFC 822 form; a date never set is left out.
        /// </summary>
        private static void WriteDate(XmlWriter oWriter, string sName, DateTime dValue)
        {
            if (dValue != DateTime.MinValue)
                oWriter.WriteElementString(sName, dValue.ToString("r"));
        }
    }
}
