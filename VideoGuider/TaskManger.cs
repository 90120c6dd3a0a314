namespace VideoGuider
{
    using System.Collections.Generic;
    using System.Threading;

    public class TaskManger
    {
        private List<IBHTask> tasks = new List<IBHTask>();

        public void AddTask(IBHTask task)
        {
            this.tasks.Add(task);
        }

        /// <summary>
        /// Returns at once; the tasks run one after another, in the order added, on one background
        /// thread, so their results arrive in that order.
        /// </summary>
        public void Start()
        {
            Thread thread = new Thread(delegate ()
            {
                foreach (IBHTask task in this.tasks)
                {
                    task.Run();
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
