/*
 * Wraps MessageBox.Show so that merge messages are either shown or suppressed and added to a
 * static text log, depending on the merge properties and merge state. The log keeps growing across
 * calls until GetMessageBoxLog reads and empties it.
 */
using iMerge.Enums;
using System;
using System.Windows.Forms;

namespace iMerge
{
    public static class MessageBoxEx
    {
        static MessageBoxEx()
        {
            TopMost = true;
            MessageBoxLog = "";
        }

        private static string MessageBoxLog { get; set; }
        private static bool TopMost { get; set; }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);    
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
                                        MergeProperties properties, string from, string to,
                                        CompanyMergeState mergeState = CompanyMergeState.None)
        {
            // Only the unsuppressed call with no merge state returns the user's real choice. Every
            // other path falls through to logging and answers No.
            if (!properties.SuppressMessages && mergeState == CompanyMergeState.None)
            {
                return MessageBox.Show(text, caption, buttons, icon);
            }

            // A rostered-company-to-non-company merge still shows the box when messages are not
            // suppressed, but it is logged too and the user's answer is ignored.
            if (!properties.SuppressMessages && mergeState == CompanyMergeState.RosteredCoToNonCo)
            {
                MessageBox.Show(text, caption, buttons, icon);
            }
            // For example, from "A1" and to "B2" appends "--> Duplicate ID: A1, Merge To ID: B2
            // failed with message: " plus the text and a CRLF.
            MessageBoxLog += "--> Duplicate ID: " + from + ", Merge To ID: " + to + " failed with message: " + text + "\r\n";
            return DialogResult.No;
        }

        public static String GetMessageBoxLog()
        {
            // Reading the log also resets it, so each entry is returned by one call only.
            string result = MessageBoxLog;
            MessageBoxLog = "";
            return result;
        }
    }
}
