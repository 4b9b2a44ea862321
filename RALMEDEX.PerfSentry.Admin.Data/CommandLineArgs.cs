using System;
using System.IO;
using RALMEDEX.Common.Utils;

namespace RALMEDEX.PerfSentry.Admin.Data
{
    /// <summary>
    /// Holds the parsed start-up options in static fields, so their values last for the whole
    /// process and carry over if Process is called again.
    /// </summary>
    public class CommandLineArgs
    {
        /// <summary>
        /// An empty string means no path was given, and CheckDefaults then fills in the current
        /// folder.
        /// </summary>
        public static string OutputPath = "";
        public static string InputPath = "";
        public static bool EnableAlerts = false;
        public static bool MonitorOnly = false;

        /// <summary>
        /// Parse the command line.
        /// </summary>
        /// <returns>Returns true on success, otherwise false</returns>
        public static bool Process(string[] args)
        {
            // With no arguments, both checks are skipped and only the current-folder defaults are
            // applied.
            if (args.Length > 0)
            {
                // The count check runs before any parsing, so a malformed command line fails
                // without setting any of the static options.
                if (!CheckParamCount(args))
                {
                    return false;
                }

                if (!ParseParams(args))
                {
                    return false;
                }
            }

            // Check default OutputPath and InputPath args. This process assumes the defaults are to the current directory.
            if (!CheckDefaults())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check the OutputPath and InputPath args/options.
        /// </summary>
        private static bool CheckDefaults()
        {
            // If we don't have an OutputPath argument, "" set the output filename for the DCS file to be created 
            //  to the current directory.
            if (OutputPath == "")
            {
                // GetCurrentDirectory can throw, for example when the caller lacks permission. The
                // message is logged and Process returns false.
                try
                {
                    OutputPath = Directory.GetCurrentDirectory();
                }
                catch (System.Exception ex)
                {
                    Logger.LogLine(ex.Message);
                    return false;
                }
            }

            // This is filled in on its own, so giving only -OUTPUTPATH still leaves the input
            // folder as the current folder.
            if (InputPath == "")
            {
                try
                {
                    InputPath = Directory.GetCurrentDirectory();
                }
                catch (System.Exception ex)
                {
                    Logger.LogLine(ex.Message);
                    return false;
                }
            }
            return true;


        }

        /// <summary>
        /// Used to check the command line parameters.
        /// </summary>
        private static bool ParseParams(string[] args)
        {
            bool bSuccess = true;
            // Characters used to trim quotes from paths.
            char[] charsToTrim = { '\"' };

            // Start parsing the arguments at index 0.
            for (int i = 0; i < args.Length; i++)
            {
                // Option names are matched without regard to case, so -addalerts and -AddAlerts
                // are the same.
                if (args[i].ToUpper().CompareTo("-ADDALERTS") == 0)
                {
                    EnableAlerts = true;
                }
                else if (args[i].ToUpper().CompareTo("-OUTPUTPATH") == 0)
                {
                    if ((i + 1) > args[i].Length)
                    {
                        bSuccess = false;
                        break;
                    }
                    // This moves past the value so the loop does not read the path as an option.
                    i++;
                    OutputPath = args[i];

                    // This simple hack js so the user can enter the Outputpath =
                    // with or wwithout quotes.
                    OutputPath = OutputPath.TrimEnd(charsToTrim);
                    // Only double quotes at the two ends are removed. A quote inside the path is
                    // kept.
                    OutputPath = OutputPath.TrimStart(charsToTrim);
                }
                else if (args[i].ToUpper().CompareTo("-INPUTPATH") == 0)
                {
                    if ((i + 1) > args[i].Length)
                    {
                        bSuccess = false;
                        break;
                    }
                    i++;
                    InputPath = args[i];

                    // This simple hack js so the user can enter the Inputpath =
                    // with or wwithout quotes.
                    InputPath = InputPath.TrimEnd(charsToTrim);
                    InputPath = InputPath.TrimStart(charsToTrim);
                }
                else if (args[i].ToUpper().CompareTo("-MONITORONLY") == 0)
                {
                    MonitorOnly = true;
                }
                else
                {
                    // Any token that is not a known option or the value of a path option stops the
                    // parse and fails it.
                    bSuccess = false;
                    break;
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Check the parameter count. If any are wrong we report it and display usage
        /// </summary>
        /// <returns>True if parametre count is correct</returns>
        private static bool CheckParamCount(string[] args)
        {
            // Known options are counted with their expected size, one for flags and two for a path
            // option with its value. Unknown tokens add nothing. For example, "-OUTPUTPATH C:\out
            // -ADDALERTS" gives 2 + 1 = 3, which matches three arguments. "-ADDALERTS foo" gives 1
            // against 2 and fails.
            bool paramCheckPassed = false;

            // Run through the argument list, advancing the array index as we
            //  process each param. When the user has a typo, the parameter
            //  count will almost always work out to be wrong.
            int paramCount = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].ToUpper().CompareTo("-ADDALERTS") == 0)
                {
                    paramCount++;
                }
                else if (args[i].ToUpper().CompareTo("-OUTPUTPATH") == 0)
                {
                    paramCount += 2;
                }
                else if (args[i].ToUpper().CompareTo("-INPUTPATH") == 0)
                {
                    paramCount += 2;
                }
                else if (args[i].ToUpper().CompareTo("-MONITORONLY") == 0)
                {
                    paramCount++;
                }
            }

            if (paramCount == args.Length)
            {
                paramCheckPassed = true;
            }

            return paramCheckPassed;
        }
    }
}
