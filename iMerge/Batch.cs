/*
 * Queues pairs of record IDs to merge and runs them one by one, logging to a BatchBox window.
 * Pairs come from duplicate-finder pairs, a tab-separated batch file or single instances.
 * ShowBatchFileDialog picks and checks a file through ReadBatchFile and asks whether to suppress
 * prompts. RunBatch then opens the window, points Log at it and drains the queue in
 * ProcessNextMerge, where each pair passes parent/child, company-state, known non-duplicate and
 * certification checks before doMerge. The shared properties.SuppressMessages flag and
 * HasBatchFile decide whether a check prompts, skips one pair or stops the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using iMerge.Enums;
using iMerge.Validations;
using Zenlelix.IdupeFinder.Domain;
using System.Linq;

namespace iMerge
{


    public class Batch
    {
        /// <summary>
        /// Pending merges, dequeued in order by ProcessNextMerge; pairs still here when a check
        /// stops the run stay queued.
        /// </summary>
        private readonly Queue<MergeInstance> _mergeQueue;
        /// <summary>
        /// Merges whose doMerge returned true, in the order they finished.
        /// </summary>
        private readonly Queue<MergeInstance> _mergeQueueCompleted;
        /// <summary>
        /// Shared merge settings; SuppressMessages on it is set by the prompt dialogs and cleared
        /// when a run ends.
        /// </summary>
        private readonly MergeProperties properties;
        /// <summary>
        /// Log window for the current run; null until RunBatch creates it, and ProcessNextMerge
        /// closes or updates it.
        /// </summary>
        private BatchBox _batchBox;
        /// <summary>
        /// Volatile so a reader on another thread sees the flag as soon as ProcessNextMerge sets
        /// it.
        /// </summary>
        private volatile bool _runBatchCompleted;

        /// <summary>
        /// Returns true if the RunBatch() call is complete. Use to ensure the
        /// BatchBox (and the log it contains) has complete its content.
        /// </summary>
        public bool RunBatchCompleted
        {
            get { return _runBatchCompleted; }
            protected set { _runBatchCompleted = value; }
        }

        /// <summary>
        /// Gets a read-only copy of the completed MergeInstances in this batch.
        /// </summary>
        /// <remarks>
        /// Returns a new, empty queue if no merges were performed.
        /// </remarks>
        public Queue<MergeInstance> MergeQueueCompleted
        {
            // Both constructors set the field, so this returns the queue itself: callers see later
            // completions, and changes they make reach this batch.
            get { return _mergeQueueCompleted ?? new Queue<MergeInstance>(); }
        }

        /// <summary>
        /// Set when any merge fails or a parent/child check rejects a pair; read at the end of
        /// ProcessNextMerge to show an error box.
        /// </summary>
        public bool HasError { get; set; }

        /// <summary>
        /// When true, company-state warnings go through MessageBoxEx and can skip a single pair
        /// instead of ending the run.
        /// </summary>
        public bool HasBatchFile { get; set; }

        /// <summary>
        /// IDs from the batch file with no row in the Name table; rebuilt on each ReadBatchFile
        /// call.
        /// </summary>
        public List<string> BadIds { get; set; }

        private string errorHeader = "The merge failed for the following reasons:\r\n\r\n";
        /// <summary>
        /// Shown after errorHeader at the end of a failed run; when blank, a generic message is
        /// shown instead.
        /// </summary>
        public string ErrorMessage = "";

        /// <summary>
        /// Starts with empty queues; pairs arrive later through ReadBatchData, ReadBatchFile or
        /// QueueMerge.
        /// </summary>
        public Batch(MergeProperties properties)
        {
            this.properties = properties;
            HasError = false;
            HasBatchFile = false;
            _mergeQueue = new Queue<MergeInstance>();
            _mergeQueueCompleted = new Queue<MergeInstance>();
        }

        /// <summary>
        /// Single-merge form: the queue starts with one pair and HasBatchFile stays false, so
        /// checks prompt with plain message boxes.
        /// </summary>
        public Batch(MergeProperties properties, MergeInstance mergeInstance)
        {
            this.properties = properties;
            HasError = false;
            _mergeQueue = new Queue<MergeInstance>();
            _mergeQueue.Enqueue(mergeInstance);
            _mergeQueueCompleted = new Queue<MergeInstance>();
        }


        public void ReadBatchData(List<IDuplicatePair> duplicatePairs)
        {
            // The prompt comes first so SuppressMessages is already set before any pair runs.
            ShowSuppressionMessage();

            foreach (IDuplicatePair pair in duplicatePairs)
            {
                // ContactId becomes the duplicate merged away and ReciprocalContactId the record
                // kept, following MergeInstance's argument order.
                _mergeQueue.Enqueue(new MergeInstance(pair.ContactId, pair.ReciprocalContactId, properties));
            }
        }

        /// <summary>
        /// Returns the lines that do not match the two-ID format; IDs missing from the database go
        /// to BadIds instead.
        /// </summary>
        public List<string> ReadBatchFile(string filePath)
        {
            BadIds = new List<string>();
            var unparseable = new List<string>();
            using (StreamReader sr = new StreamReader(filePath))
            {
                String line;

                while ((line = sr.ReadLine()) != null)
                {
                    // Exactly two letter-or-digit IDs split by one tab, e.g. "101\t202"; a blank
                    // line, spaces or a trailing tab make the line unparseable.
                    if (!Regex.IsMatch(line, @"^[A-Za-z0-9]+\t[A-Za-z0-9]+$"))
                    {
                        unparseable.Add(line);
                    }
                    else
                    {
                        // The pattern above guarantees exactly two parts here.
                        string[] ids = line.Split('\t');
                        
                        foreach (string id in ids)
                        {
                            // One database lookup per ID; no matching row marks the ID as bad.
                            if (SQL.SQLQuery(string.Format("SELECT ID from Name where ID in ('{0}')", id), null).Rows.Count < 1)
                            {
                                BadIds.Add(id);
                            }
                        }
                        
                        // BadIds spans the whole file, so once any ID is missing no later line is
                        // queued, though its IDs are still looked up.
                        if (ids.Length == 2 && BadIds.Count == 0)
                        {
                            _mergeQueue.Enqueue(new MergeInstance(ids[0], ids[1], properties));
                        }
                    }
                }
            }
            return unparseable;
        }


        /// <summary>
        /// Returns true only when a file was chosen, every line parsed and every ID was found; the
        /// caller then runs the batch.
        /// </summary>
        public bool ShowBatchFileDialog()
        {
            var path = OpenFile();
            // OpenFile returns an empty string when the dialog is not confirmed, which ends here
            // with false.
            if (path != "")
            {
                // Unparseable lines and missing IDs both block the run.
                var unparseable = ReadBatchFile(path);
                string message;
                if (unparseable.Count > 0)
                {
                    // Lists each bad line on its own row and refuses the batch.
                    MessageBox.Show("These lines of your batch file are not two IDs separated by a tab:\r\n" + string.Join("\r\n", unparseable) + "\r\nPlease edit your batch file or iMerge will not allow your batch to run!",
                        @"iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (BadIds.Count > 0)
                {
                    // Wording follows the count, so one missing ID gets the singular sentence.
                    message = BadIds.Count > 1
                              ? "There are IDs not found in your instance of iMIS. These IDs are:"
                              : "There is an ID not found in your instance of iMIS.This ID is:";
                    // Each bad ID is padded with spaces and joined by commas, e.g. IDs 7 and 9
                    // give " 7 , 9 ".
                    MessageBox.Show(
                        String.Format("{0}{1}. Please edit your batch file or iMerge will not allow your batch to run!",
                            
                                      message,

                                      string.Join(",", BadIds.Select(id => string.Format(" {0} ", id)))),
                        @"iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    var dialogResult = MessageBox.Show("Would you like to disable informational prompts during this batch?\r\n\r\nIf you select \"Yes\", any merges that require user interaction or confirmation (such as conflicting subscriptions or events) will not be performed. After the merge, a log will be displayed of each record that did not process because of a prompt.", "Disable prompts?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // Answering No leaves SuppressMessages as it was.
                    if (dialogResult == DialogResult.Yes) properties.SuppressMessages = true;
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Log output goes to the new BatchBox from here until ProcessNextMerge returns, when it is
        /// detached again and prompts are no longer suppressed, however the run ended.
        /// </summary>
        public void RunBatch()
        {
            // Cleared first so RunBatchCompleted reflects this run, not a previous one.
            RunBatchCompleted = false;
            _batchBox = new BatchBox { TopMost = true };
            _batchBox.Show();
            // Log must point at the window before the first merge logs, or BatchBox.UpdateLog
            // never receives the entries.
            Log.SetBox(_batchBox);
            // Disables the Close button and shows the loading image until ProcessNextMerge turns
            // them back.
            _batchBox.IsRunning(true);
            // Runs on the calling thread; when a check ends the run early, the lines below still
            // reset suppression and detach the log.
            ProcessNextMerge();
            // Suppression applies to one run only.
            properties.SuppressMessages = false;
            Log.SetBox(null);
        }

        /// <summary>
        /// Adds to the end of the pending queue; it runs only when ProcessNextMerge next drains it.
        /// </summary>
        public void QueueMerge(MergeInstance merge)
        {
            _mergeQueue.Enqueue(merge);
        }


        /// <summary>
        /// Drains the queue in order. A failed parent/child check, or a cancelled or blocked
        /// company warning in batch-file mode, skips only that pair. A blocked company check
        /// outside batch-file mode, a known non-duplicate or a shared certification closes the
        /// window and returns, leaving the rest queued and RunBatchCompleted false.
        /// </summary>
        public void ProcessNextMerge()
        {
            while (_mergeQueue.Count > 0)
            {
                var mergeInstance = _mergeQueue.Dequeue();

                #region Parent and child check
                // Logged and skipped rather than ending the run, so later pairs still proceed.
                if (!CompanyMerge.ValidateParentChildMerging(mergeInstance.DuplicateID, mergeInstance.MergeToID))
                {
                    Log.BeginMerge(mergeInstance.DuplicateID, mergeInstance.MergeToID);
                    Log.AddError(String.Format("Merge Failed! DuplicateID = {0} MergeToID = {1}{2}", mergeInstance.DuplicateID, mergeInstance.MergeToID, Environment.NewLine));
                    Log.AddError("The Duplicate ID is the Company Record for the Merge To ID therefore this merge can not be completed.");
                    HasError = true;
                    continue;
                }
                #endregion


                // Check Company Merge States
                CompanyMergeState currentCompState = CompanyMergeValidation.CompanyMergeState(mergeInstance.DuplicateID, mergeInstance.MergeToID);

                string comp_warning_log = string.Format("WARNING: You are about to merge a Company record (#{0}) to a non-Company record (#{1}).\r\rDO YOU WANT TO PROCEED?",
                                                          mergeInstance.DuplicateID, mergeInstance.MergeToID, Environment.NewLine);

                string non_comp_warning_log = string.Format("WARNING: You are about to merge a non-Company record (#{0}) to a Company record (#{1}).\r\rDO YOU WANT TO PROCEED?",
                                mergeInstance.DuplicateID, mergeInstance.MergeToID, Environment.NewLine);
                // Only the three warning states are handled here; other states go straight to the
                // next check.
                switch (currentCompState)
                {
                    // Without a batch file the run ends; with one, the error is logged and the
                    // final condition below keeps the pair from merging.
                    case CompanyMergeState.RosteredCoToNonCo:
                        // unsafe without more work
                        if (!HasBatchFile)
                        {
                            MessageBox.Show(string.Format("ERROR: You are trying to merge a Company record with an attached roster (#{0}), to a non-Company Record. This is not allowed.", mergeInstance.DuplicateID),
                                            "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            _batchBox.Close();
                            return;
                        }
                        else if (HasBatchFile)
                        {
                            Log.BeginMerge(mergeInstance.DuplicateID, mergeInstance.MergeToID);
                            MessageBoxEx.Show(string.Format("ERROR: You are trying to merge a Company record with an attached roster (#{0}), to a non-Company Record. This is not allowed.", mergeInstance.DuplicateID),
                                "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error, properties, mergeInstance.DuplicateID, mergeInstance.MergeToID, currentCompState);
                        }
                        break;
                    case CompanyMergeState.CoToNonCo:
                        // Short-circuit: the box appears only without a batch file, and OK falls
                        // through to the later checks.
                        if (!HasBatchFile && MessageBox.Show(comp_warning_log, "iMerge", MessageBoxButtons.OKCancel,
                                                             MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            _batchBox.Close();
                            return;
                        }
                        else if (HasBatchFile)
                        {
                            Log.BeginMerge(mergeInstance.DuplicateID, mergeInstance.MergeToID);
                            // MessageBoxEx also receives the properties and both IDs; Cancel skips
                            // just this pair.
                            var batchDialogResult1 = MessageBoxEx.Show(comp_warning_log, "iMerge",
                                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, properties,
                                                    mergeInstance.DuplicateID, mergeInstance.MergeToID,
                                                    CompanyMergeState.None);
                            // continue skips the remaining checks and the merge for this pair
                            // only.
                            if (batchDialogResult1 == DialogResult.Cancel) continue;
                        }
                        break;
                    case CompanyMergeState.NonCoToCo:
                        // Same flow as the company-to-non-company case, with the reverse warning
                        // text.
                        if (!HasBatchFile && MessageBox.Show(non_comp_warning_log, "iMerge", MessageBoxButtons.OKCancel,
                                                             MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            _batchBox.Close();
                            return;
                        }
                        else if (HasBatchFile)
                        {
                            Log.BeginMerge(mergeInstance.DuplicateID, mergeInstance.MergeToID);
                            var batchDialogResult2 = MessageBoxEx.Show(non_comp_warning_log, "iMerge",
                                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, properties,
                                                    mergeInstance.DuplicateID, mergeInstance.MergeToID,
                                                    CompanyMergeState.None);
                            if (batchDialogResult2 == DialogResult.Cancel) continue;
                        }
                        break;
                }

                #region Known non-duplicate check
                // Either ID being a known non-duplicate ends the whole run, even in batch-file
                // mode.
                switch (KnownNonDuplicateValidation.AreKnownNonDuplicates(mergeInstance.DuplicateID, mergeInstance.MergeToID))
                {
                    case IdDuplicateState.DuplicateIdNonDupe:
                        MessageBox.Show(string.Format("{0} is a Known Non-Duplicate ID and is not allowed to be merged!\r\r"
                                                      + "See Duplicate Finder to manage Known Non-Duplicates.", mergeInstance.DuplicateID), "iMerge", MessageBoxButtons.OK);
                        _batchBox.Close();
                        return;
                    case IdDuplicateState.MergeIdNonDupe:
                        MessageBox.Show(string.Format("{0} is a Known Non-Duplicate ID and is not allowed to be merged!\r\r"
                                                      + "See Duplicate Finder to manage Known Non-Duplicates.", mergeInstance.MergeToID), "iMerge", MessageBoxButtons.OK);
                        _batchBox.Close();
                        return;
                    case IdDuplicateState.ValidDuplicates:
                        break;
                    default:
                        break;
                }
                #endregion

                #region RiseCertMemberCheck
                // The certification check runs only when this returns true.
                if (RiseCertValidation.GetImisVersionForRiseCertMerge())
                {
                    switch (RiseCertValidation.AreMembersRegisteredToSameCert(mergeInstance.DuplicateID, mergeInstance.MergeToID))
                    {
                        case RiseCertMergeState.ValidMerge:
                            break;
                        case RiseCertMergeState.DuplicatedCerts:
                            // Ends the run for the whole queue, not only this pair.
                            MessageBox.Show(string.Format("ERROR: You are trying to merge members {0} and {1}, who are registered for the same certifications, this is not allowed.", mergeInstance.DuplicateID, mergeInstance.MergeToID), "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            _batchBox.Close();
                            return;
                        default:
                            break;
                    }
                }
                #endregion

                // Merge if:
                // - Not running batch (An individual merge will always merge after validation).
                // - Running batch with unrostered company records (inform user during show batch file dialog).
                if (HasBatchFile && properties.SuppressMessages &&
                    currentCompState == CompanyMergeState.ValidMerge ||
                    HasBatchFile && !properties.SuppressMessages &&
                    currentCompState != CompanyMergeState.RosteredCoToNonCo ||
                    !HasBatchFile)
                {
                    // doMerge receives this batch; true puts the pair on the completed queue,
                    // false sets HasError.
                    if (mergeInstance.doMerge(this))
                        _mergeQueueCompleted.Enqueue(mergeInstance);
                    else HasError = true;
                }
            }

            // Reached only when the queue emptied, so RunBatchCompleted marks a full pass.
            RunBatchCompleted = true;
            properties.SuppressMessages = false;
            // Re-enables Close and hides the loading image.
            _batchBox.IsRunning(false);
            Log.SetBox(null);
            if (HasError)
            {
                // A blank ErrorMessage gets a pointer to the log window; otherwise errorHeader
                // precedes it.
                if (String.IsNullOrWhiteSpace(ErrorMessage))
                {
                    MessageBoxEx.Show("The merge failed. See the log window for additional information.",
                                    "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBoxEx.Show(errorHeader + ErrorMessage,
                                    "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // Text that MessageBoxEx kept for suppressed prompts; an empty result means there is
            // nothing to show.
            string Message = MessageBoxEx.GetMessageBoxLog();
            if (!String.IsNullOrEmpty(Message))
            {
                BatchSuppressionLog log = new BatchSuppressionLog();
                log.TopMost = true;
                log.SetText(Message);
                // Modal, so ProcessNextMerge and RunBatch return only after the user closes it.
                log.ShowDialog();
            }
        }


        /// <summary>
        /// Prompt used for duplicate-finder pairs; Yes sets SuppressMessages and No leaves it
        /// unchanged.
        /// </summary>
        public void ShowSuppressionMessage()
        {
            var dialogResult = MessageBox.Show("Would you like to disable informational prompts during this batch?\r\n\r\nIf you select \"Yes\", any merges that require user interaction or confirmation (such as conflicting subscriptions or events) will be automatically rolled back. After the merge, a log will be displayed of each record that did not process because of a prompt.", "Disable prompts?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dialogResult == DialogResult.Yes) properties.SuppressMessages = true;
        }

        /// <summary>
        /// Returns the chosen path, or an empty string when the dialog is not confirmed.
        /// </summary>
        private string OpenFile()
        {
            OpenFileDialog fd = new OpenFileDialog
                                {
                                    Title = @"Select iMerge Batch File",
                                    Filter = @"Text Files (*.txt)|*.txt",
                                    RestoreDirectory = true,
                                };
            string filename = "";

            if (fd.ShowDialog() == DialogResult.OK)
            {
                filename = fd.FileName;
            }
            return filename;
        }
    }
}
