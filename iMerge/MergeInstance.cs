/*
 * Log.BeginMerge opens the log record and the optional pre-merge procedure runs. The list from
 * GetActions is then walked twice: once calling Validate with the batch, and once calling Run
 * inside the SQL transaction on the properties' connection string. The first failure in either
 * pass stops the merge and returns false, and a thrown exception is rolled back and passed on.
 * Status lines go to Log.UpdateMergeStatus throughout, and the result is whether the commit
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iMerge.Actions;

namespace iMerge
{
    /// <summary>
    /// One merge of a duplicate record into the record that is kept: every step is validated
    /// first, then all steps run in one transaction, which is rolled back when a step fails.
    /// </summary>
    public class MergeInstance
    {
        /// <summary>
        /// Passed unchanged to every action and stored procedure step; it also supplies the
        /// connection string and the optional procedure series.
        /// </summary>
        private readonly MergeProperties properties;

        public MergeInstance(string duplicateId, string mergeToId, MergeProperties properties)
        {
            DuplicateID = duplicateId;
            MergeToID = mergeToId;
            this.properties = properties;
        }

        public string DuplicateID { get; private set; }

        public string MergeToID { get; private set; }

        /// <summary>
        /// Returns true only when the pre-merge procedure, every validation, every run and the
        /// commit all succeed; a validation failure returns before any transaction is opened.
        /// </summary>
        public bool doMerge(Batch batch)
        {
            Log.BeginMerge(DuplicateID, MergeToID);
            // series may be null; the ?. accesses then yield null procedures, which
            // StoredProcedureStep turns into skipped steps.
            var series = properties.StoredProcedureSeries;

            // The pre-merge procedure runs before the checks, outside the merge transaction.
            var preMerge = StoredProcedureStep(series?.SPPre);
            if (preMerge != null && !preMerge.Run())
            {
                Log.UpdateMergeStatus("Merge failed: the pre-merge stored procedure returned an error");
                return false;
            }

            // One list serves both passes, so the steps that are validated are exactly the steps
            // that run.
            var actions = GetActions(series);
            foreach (var action in actions)
            {
                // Stops at the first step that fails validation; later steps are never checked.
                if (!action.Validate(batch))
                {
                    Log.UpdateMergeStatus("Merge failed: " + action.getName() + " did not validate");
                    return false;
                }
            }

            // Opened only after every step validates; from here on, each exit either rolls back or
            // completes the transaction.
            SQL.BeginTransaction(properties.ConnectionString);
            foreach (var action in actions)
            {
                Log.UpdateMergeStatus(action.getName());
                bool succeeded;
                // An exception is rolled back before it is rethrown, so no transaction is left
                // open, and throw; keeps the original exception and stack.
                try
                {
                    succeeded = action.Run();
                }
                catch
                {
                    SQL.RollbackTransaction();
                    throw;
                }
                // A false result also rolls back; for example, if the fifth step fails, the first
                // four steps' changes are undone too.
                if (!succeeded)
                {
                    SQL.RollbackTransaction();
                    Log.UpdateMergeStatus("Merge failed at " + action.getName() + "; all changes are rolled back");
                    return false;
                }
            }
            // A commit that fails is rolled back by CompleteTransaction itself.
            var completed = SQL.CompleteTransaction();
            Log.UpdateMergeStatus(completed ? "Merge completed" : "Merge failed: the transaction could not be committed");
            return completed;
        }

        /// <summary>
        /// The steps in the order they must run: checks first; names, orders and addresses before
        /// IDDataTransfers moves the IDs; the duplicate's own records removed near the end; the
        /// log entry last.
        /// </summary>
        private List<IAction> GetActions(StoredProcedureSeries series)
        {
            var actions = new List<IAction>
            {
                new BasicFieldValidation(DuplicateID, MergeToID, properties),
                new CheckRecordType(DuplicateID, MergeToID, properties),
                StoredProcedureStep(series?.SPBeginning),
                new DeleteSubscriptions(DuplicateID, MergeToID, properties),
                new DeleteMeetings(DuplicateID, MergeToID, properties),
                new DeleteCertifications(DuplicateID, MergeToID, properties),
                new DeleteDuplicateOrgAdmin(DuplicateID, MergeToID, properties),
                new UpdateTargetName(DuplicateID, MergeToID, properties),
                new TransferOrders(DuplicateID, MergeToID, properties),
                new AddressNumTransfers(DuplicateID, MergeToID, properties),
                new UpdateCOMemberType(DuplicateID, MergeToID, properties),
                new MemberFlowdown(DuplicateID, MergeToID, properties),
                new AddressFlowdown(DuplicateID, MergeToID, properties),
                new IDDataTransfers(DuplicateID, MergeToID, properties),
                new MergeStandardTables(DuplicateID, MergeToID, properties),
                new MergeAdditionalTables(DuplicateID, MergeToID, properties),
                new MergeEseries(DuplicateID, MergeToID, properties),
                new MergeNETTables(DuplicateID, MergeToID, properties),
                new MergeRiseCerts(DuplicateID, MergeToID, properties),
                new UpdateCommunications(DuplicateID, MergeToID, properties),
                new TransferEventFormResponse(DuplicateID, MergeToID, properties),
                new TransferEventRegistrationAnswers(DuplicateID, MergeToID, properties),
                new UpdateNamePicture(DuplicateID, MergeToID, properties),
                new MarkForDeletion(DuplicateID, MergeToID, properties),
                new DeleteOldNameInfo(DuplicateID, MergeToID, properties),
                StoredProcedureStep(series?.SPEnd),
                new AddToLog(DuplicateID, MergeToID, properties)
            };
            // Drops the nulls left by absent beginning or end procedures; with neither set, 25
            // steps remain, and with both set, 27.
            return actions.Where(a => a != null).ToList();
        }

        private IAction StoredProcedureStep(StoredProcedure storedProcedure)
        {
            // Null in gives null out, so callers can pass a missing procedure straight through and
            // filter it later.
            return storedProcedure == null ? null : new StoredProcedureAction(DuplicateID, MergeToID, storedProcedure, properties);
        }
    }
}
