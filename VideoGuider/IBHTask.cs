/*
 * Lets a caller start a check and receive its result string through an event.
 */
namespace VideoGuider
{
    using System;

    public interface IBHTask
    {
        event EventHandler<ResultEventArgs> ReceivedInfo;

        void Run();
    }
}
