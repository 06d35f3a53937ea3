namespace iMerge
{
    /// <summary>
    /// An element of MergeProperties.CustomMergeFields.
    /// </summary>
    public class CustomField
    {
    }
}
