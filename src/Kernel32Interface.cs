using System;
using System.Diagnostics;

namespace QuaviVex
{
    public static class Kernel32Interface
    {
        public static int GetPIDByProcessName(string processName)
        {
            var processes = Process.GetProcessesByName(processName);
            if (processes.Length == 0)
            {
                throw new ArgumentException($"No process named {processName} is running.");
            }
            return processes[0].Id;
        }

        // The host's number reaches here as a long, so the parameter is long for the dynamic call to bind.
        public static string GetProcessPathByPID(long pID)
        {
            return Process.GetProcessById((int)pID).MainModule.FileName;
        }

        public static string GetProcessPathByProcessName(string processName)
        {
            return GetProcessPathByPID(GetPIDByProcessName(processName));
        }
    }
}
