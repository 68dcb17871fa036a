/*
 * Contract for a task driven through Initialize, Execute and Terminate, each handed a Context.
 */
namespace GeneralAlgorithmPlatform
{
    public interface ITask
    {
        void Initialize(Context context);

        void Terminate(Context context);

        void Execute(Context context);
    }
}
