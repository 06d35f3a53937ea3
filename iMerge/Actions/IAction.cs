/*
 * Contract for actions that validate against a batch, run, and report a name.
 */
namespace iMerge.Actions
{
    public interface IAction
    {
        bool Validate(Batch batch);
        bool Run();
        string getName();
    }
}
