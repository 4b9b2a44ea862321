using System;
using System.Diagnostics;

namespace RALMEDEX.Common.Utils
{
    /// <summary>
    /// Help text of a performance object or counter, as the machine's performance counter
    /// categories give it.
    /// </summary>
    public static class ExplainText
    {
        /// <summary>
        /// A category of that name gives its CategoryHelp, else the first counter of that name
        /// gives its CounterHelp; a name the machine does not know gives "".
        /// </summary>
        public static string GetFormattedHelpText(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "";
            }
            try
            {
                if (PerformanceCounterCategory.Exists(name))
                {
                    return (new PerformanceCounterCategory(name).CategoryHelp ?? "").Trim();
                }
                foreach (PerformanceCounterCategory category in PerformanceCounterCategory.GetCategories())
                {
                    if (category.CounterExists(name))
                    {
                        string[] instances = category.GetInstanceNames();
                        PerformanceCounter[] counters = instances.Length > 0 ? category.GetCounters(instances[0]) : category.GetCounters();
                        foreach (PerformanceCounter counter in counters)
                        {
                            if (counter.CounterName == name)
                            {
                                return (counter.CounterHelp ?? "").Trim();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogLine("ExplainText.GetFormattedHelpText " + name + " " + e.Message);
            }
            return "";
        }
    }
}
