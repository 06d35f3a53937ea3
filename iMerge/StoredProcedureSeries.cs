/*
 * Loads the pre-merge, beginning and end procedures, each of which may be null when its setting is
 * empty, and joins their status texts into one display string. Status is recomputed only by
 * SetStatus. Replacing a procedure through its setter does not update Status until SetStatus is
 * called again.
 */
using System;

namespace iMerge
{
    public class StoredProcedureSeries
    {
        private StoredProcedure _spPre;
        public StoredProcedure SPPre
        {
            get { return _spPre; }
            set { _spPre = value; }
        }
        private StoredProcedure _spBeginning;
        public StoredProcedure SPBeginning
        {
            get { return _spBeginning; }
            set { _spBeginning = value; }
        }
        private StoredProcedure _spEnd;
        public StoredProcedure SPEnd
        {
            get { return _spEnd; }
            set { _spEnd = value; }
        }
        private string _status;
        public string Status
        {
            get { return _status; }
        }

        public StoredProcedureSeries()
        {
            _spPre = StoredProcedure.RetrieveProcedure(StoredProcedure.WHEN.PREMERGE);
            _spBeginning = StoredProcedure.RetrieveProcedure(StoredProcedure.WHEN.BEGINNING);
            _spEnd = StoredProcedure.RetrieveProcedure(StoredProcedure.WHEN.END);
            SetStatus();
        }
        /// <summary>
        /// Joins the statuses of the procedures that are present with CRLF, in the order pre-merge,
        /// beginning, end, with no leading separator. When no procedure is set, the status is
        /// empty.
        /// </summary>
        public void SetStatus()
        {
            _status = "";
            if (_spPre != null)
                _status += _spPre.Status;
            if (_spBeginning != null)
            {
                if (!String.IsNullOrEmpty(_status))
                    _status += "\r\n";
                _status += _spBeginning.Status;
            }
            if (_spEnd != null)
            {
                if (!String.IsNullOrEmpty(_status))
                    _status += "\r\n";
                _status += _spEnd.Status;
            }
        }
    }
}
