namespace TobiiPeltemex.SharedComponents.Application
{
    /// <summary>
    /// An application of which only one process runs at a time; see RunAsSingleInstance.
    /// </summary>
    public interface ISingleInstanceApplication
    {
        int Run();

        void InitializeArgumentInputDispatching(ArgumentInputDispatcher dispatcher);
    }
}
