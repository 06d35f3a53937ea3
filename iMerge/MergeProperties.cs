/*
 * Holds the options for one merge run as settable properties. The constructor fills in defaults so
 * that a new instance describes a run with every optional switch off except additional tables, and
 * with the stored procedure running at the beginning.
 */
using System.Collections.Generic;

namespace iMerge
{
    public class MergeProperties
    {
        public MergeProperties()
        {
            // The custom field list starts empty rather than null, so callers can add to it
            // directly. ConnectionString, UserLogin and StoredProcedureSeries are not set here and
            // stay null until assigned.
            CustomMergeFields = new List<CustomField>();
            RunStoredProcedureAt = StoredProcedure.WHEN.BEGINNING;
            FlowdownCompanyNameAddress = false;
            DebugMode = false;
            DoAdditionalTables = true;
            MergeESeries = false;
            MarkForDeletion = false;
            DeleteNameInformation = false;
            SuppressMessages = false;
        }

        public bool DeleteNameInformation { get; set; }

        public bool MarkForDeletion { get; set; }
        public bool FlowdownCompanyNameAddress { get; set; }
        public bool MergeESeries { get; set; }
        public bool DebugMode { get; set; }
        public bool DoAdditionalTables { get; set; }
        public StoredProcedure.WHEN RunStoredProcedureAt { get; set; }
        public string ConnectionString { get; set; }
        public string UserLogin { get; set; }
        public List<CustomField> CustomMergeFields { get; set; }
        public StoredProcedureSeries StoredProcedureSeries { get; set; }
        public bool SuppressMessages { get; set; }
    }
}
