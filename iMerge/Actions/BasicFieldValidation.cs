/*
 * Runs two Utility checks on the ID pair during validation and, on failure, appends their combined
 * reply to the batch error and logs it; Run does nothing.
 */
namespace iMerge.Actions
{
    internal class BasicFieldValidation : IAction
    {
        private string mergeToID;
        private string duplicateID;
        MergeProperties properties;
        public string getName() { return "Basic Fields Validation";}

        public bool Validate(Batch batch)
        {
            string sReply = "";
            bool CanContinue = true;
            CanContinue = Utility.ValidateMergeIds(duplicateID, mergeToID, ref sReply, properties);
            // Deleting name information overrides marking for deletion; this flag is changed on
            // the shared properties before the second check runs.
            if (properties.MarkForDeletion && properties.DeleteNameInformation)
                properties.MarkForDeletion = false;
            // The call comes before && CanContinue, so the second check always runs and can add
            // its own text to sReply.
            CanContinue = Utility.ValidateNonManagerAndGuestAccounts(duplicateID, mergeToID, ref sReply, properties) && CanContinue;

            if (!CanContinue)
            {
                batch.ErrorMessage += sReply;
                batch.ErrorMessage += "\r\n";
                batch.HasError = true;

                Log.AddError(sReply);
                _nlogger.Error(sReply);

                return CanContinue;
            }

            return CanContinue;
        }


        public bool Run()
        {
            return true;
        }
        private static NLog.Logger _nlogger = NLog.LogManager.GetCurrentClassLogger();
        public BasicFieldValidation(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.mergeToID = mergeToID;
            this.duplicateID = duplicateID;
            this.properties = properties;
        }
    }
}
