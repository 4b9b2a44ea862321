using System;
using System.IO;
using RALMEDEX.PerfSentry.Admin.Data;

namespace RALMEDEX.PerfSentry.Admin.Export
{
    /// <summary>
    /// Exports the legacy database to one .dcsx file per collection set, with the options that
    /// CommandLineArgs parses; the servers go to PerfSentry.sdf in the output folder.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (!CommandLineArgs.Process(args))
            {
                Console.WriteLine("Usage: DCSExport.exe [-ADDALERTS] [-MONITORONLY] [-INPUTPATH folder] [-OUTPUTPATH folder]");
                return 1;
            }
            string sqlCeConnString = "Data Source=" + Path.Combine(CommandLineArgs.OutputPath, "PerfSentry.sdf");
            bool exported = new DCSExporter().ExportDBToDCSx(sqlCeConnString, "", CommandLineArgs.EnableAlerts, CommandLineArgs.InputPath, CommandLineArgs.OutputPath);
            Console.WriteLine(exported ? "Export succeeded." : "Export failed.");
            return exported ? 0 : 1;
        }
    }
}
