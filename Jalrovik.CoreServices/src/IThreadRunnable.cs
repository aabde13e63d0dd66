/// <summary>
/// Declares one parameterless Run method as the unit of work to execute.
/// </summary>
public interface IThreadRunnable
{
    void Run();
}
