/*
 * Reads an XML guide file named at construction, turns each "show" element into an RSS item, and
 * writes a one-channel RSS feed to the output path. CreateRSS checks the input path, loads the
 * whole file as a string, then streams it with an XmlReader, collecting items whose titles get the
 * local recording time appended. Items are sorted newest first before they go into the channel,
 * and the channel's last build date comes from its items. Failures are reported by returning false
 * and leaving a message in the public sError field, not by throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using Rss;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace WiRNS_RSS
{
    public class ReplayToRss
    {
        string sInputFile;
        string sOutputFile;
        /// <summary>
        /// Cleared at the start of every CreateRSS call, so it is empty after a successful run.
        /// </summary>
        public string sError;

        public ReplayToRss(string sInput, string sOutput)
        {
            this.sInputFile = sInput;
            this.sOutputFile = sOutput;
        }

        public bool CreateRSS(bool bDisplayShowsWhileParsing)
        {
            bool bResult = true;
            int iFeed = 0;
            string sDoc = "";
            sError = "";
            DateTime dGmt, dLocal;
            XmlReader oxr;
            RssChannel oChannel;
            RssFeed oFeed;
            RssItem oItem;
            var lItems = new List<RssItem>();

            string sNodeName = "";
            string sTitle = "";
            string sDesc = "";
            try
            {

                // Blank or whitespace-only names are rejected before the file-existence check.
                if (Strings.Trim(sInputFile) == "")
                {
                    sError = "Input file name cannot be blank.";
                    return false;
                }
                if (!Module1.FileExists(sInputFile))
                {
                    sError = "Input file does not exist: " + sInputFile;
                    return false;
                }

                // The helper reports a failed read through sError, so any non-empty value after
                // this call stops the run.
                sDoc = Module1.GetFileContents(sInputFile, ref sError);
                if (sError != "")
                    return false;


                oChannel = new RssChannel();

                sTitle = "";
                sDesc = "";
                dGmt = DateAndTime.Now;
                dLocal = DateAndTime.Now;
                sNodeName = "";
                oItem = new RssItem();



                oxr = XmlReader.Create(new StringReader(sDoc));
                while (oxr.Read())
                {
                    sNodeName = oxr.Name;
                    // The lowercased compare accepts "Show" or "SHOW"; end tags and other elements
                    // are skipped.
                    if (oxr.NodeType == XmlNodeType.Element && Strings.LCase(sNodeName) == "show")
                    {
                        iFeed += 1;
                        sTitle = Module1.stit(oxr.GetAttribute("title"));
                        sDesc = Module1.stit(oxr.GetAttribute("description"));
                        // An unparsable start time throws, and the catch below turns that into a
                        // false result.
                        dGmt = Conversions.ToDate(Module1.stit(oxr.GetAttribute("startTimeGMT")));
                        dLocal = dGmt.ToLocalTime();
                        sTitle += " recorded " + Conversions.ToString(dLocal);
                        if (bDisplayShowsWhileParsing)
                            Console.WriteLine("Found show " + Strings.Format(iFeed, "000") + ": " + sTitle);
                        oItem = new RssItem();
                        oItem.Title = sTitle;
                        oItem.Description = sDesc;
                        // PubDate keeps the GMT value; only the title carries the local time.
                        oItem.PubDate = dGmt;
                        lItems.Add(oItem);
                    }
                }

                // Newest shows first; OrderByDescending is stable, so shows with the same start
                // time keep their guide order.
                foreach (RssItem oSorted in lItems.OrderByDescending(o => o.PubDate))
                    oChannel.Items.Add(oSorted);

                oxr = null;

                oChannel.Title = "ReplayTV Shows";
                oChannel.Description = "RSS feed of all shows found in a WiRNS ReplayTV Guide file.";
                oChannel.LastBuildDate = oChannel.Items.LatestPubDate();

                oFeed = new RssFeed();

                oChannel.Link = new Uri("http://" + "www.wirns.com/");
                oFeed.Channels.Add(oChannel);

                oFeed.Write(sOutputFile);

                oChannel = null;
                oFeed = null;


            }
            catch (Exception ex)
            {
                bResult = false;
                // Keeps the full exception text, including its stack trace.
                sError = "Exception: " + ex.ToString();
            }
            return bResult;
        }
    }
}
