namespace Licensing;

internal static class TrafficMonitor
{
    /// <summary>The group a process name is shown under, the same grouping as the CPU list.</summary>
    public static string CategorizeProcess(string name) => CpuMonitor.GroupProcessName(name);
}
