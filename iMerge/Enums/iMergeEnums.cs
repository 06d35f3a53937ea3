/*
 * Enumerations for merge outcomes: company relationship cases, duplicate-ID checks and certificate
 * conflicts, alongside valid-merge states.
 */
namespace iMerge.Enums
{
    public enum CompanyMergeState 
    {
        None,
        RosteredCoToNonCo,
        CoToNonCo,
        NonCoToCo,
        ValidMerge
    }

    public enum IdDuplicateState
    {
        DuplicateIdNonDupe,
        MergeIdNonDupe,
        ValidDuplicates
    }

    public enum RiseCertMergeState
    {
        DuplicatedCerts,
        ValidMerge
    }
}
