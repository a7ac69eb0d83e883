// Stand-in for the host SDK's second version of EX_Task: the same task start.
namespace CS_CommonAPI
{
    public static class EX_Task_1
    {
        public static int ExecuteTask(string FilePath, string Arguments, string TaskName, string UserName, bool RunHighest, int WaitMode)
        {
            return EX_Task.ExecuteTask(FilePath, Arguments, TaskName, UserName, RunHighest, WaitMode);
        }
    }
}
