/*
 * Writes hand histories to an export file, but only while GChangeHHDlg.IsExporting is set. A
 * missing file is first seeded with an XML declaration plus the general section of the first hand.
 * Each hand then adds its game element as one appended line. Errors are logged as warnings and
 * swallowed.
 */
using System.IO;
using System.Collections.Generic;
using System;
using Common;
using ZenreVex.ParseAndProcess;
using Gurock.SmartInspect;

namespace ZenreVex.Import
{
    public class IPokerArchiveHelper
    {
        #region Public methods

        public static void WriteHandsIntoFile(string fileName, IEnumerable<ZenreVex.ParseAndProcess.Hand> hands)
        {
            // When no export is running, the method returns before touching the file.
            if (!GChangeHHDlg.IsExporting)
                return;

            StreamWriter sw = null;
            try
            {
                foreach (ZenreVex.ParseAndProcess.Hand h in hands)
                {
                    // The header is written only before the writer opens and only for a missing
                    // file, so an existing file just gains game entries.
                    if (sw == null && !File.Exists(fileName))
                    {
                        StartFile(fileName, h);
                    }

                    if (sw == null)
                    {
                        sw = File.AppendText(fileName);
                    }

                    WtiteHand(sw, h);
                }
            }
            catch (Exception e)
            {
                Logger.Main.LogExceptionUnique("In WriteHandsIntoFile", e, "writehands", Level.Warning);
            }
            finally
            {
                if (sw != null)
                {
                    // The writer is disposed even after a failure, so the file is not left open.
                    sw.Dispose();
                }
            }
        }

        public static void WtiteHand(StreamWriter sw, ZenreVex.ParseAndProcess.Hand hand)
        {
            int sindex = hand.HHString.IndexOf("<game gamecode=", StringComparison.Ordinal);
            // Searching from sindex finds the closing tag of that same game, and adding the tag
            // length keeps the tag inside the substring.
            int eindex = hand.HHString.IndexOf("</game>", sindex, StringComparison.Ordinal) + "</game>".Length;

            sw.WriteLine(hand.HHString.Substring(sindex, eindex - sindex));
        }

        #endregion

        #region Private methods

        private static void StartFile(string file, ZenreVex.ParseAndProcess.Hand hand)
        {
            string st = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";

            int sindex = hand.HHString.IndexOf("<general>", StringComparison.Ordinal);
            int eindex = hand.HHString.IndexOf("</general>", StringComparison.Ordinal) + "</general>".Length;

            st = st + "\n" + hand.HHString.Substring(sindex, eindex - sindex);

            File.WriteAllText(file, st);
        }

        #endregion
    }
}
