using System.IO;

namespace RALMEDEX.PerformanceSentryProxy
{
    /// <summary>
    /// Watches one directory for files matching the pattern and routes all four event kinds to the
    /// supplied handlers.
    /// </summary>
    public class SMFFileWatcher : FileSystemWatcher
    {
        public SMFFileWatcher(
            string Path,
            FileSystemEventHandler FileCreated,
            FileSystemEventHandler FileChanged,
            FileSystemEventHandler FileDeleted,
            System.IO.RenamedEventHandler FileRenamed,
            string FilePattern)
                : base(Path, FilePattern)
        {

            this.EnableRaisingEvents = true;
            // Size, write-time and access-time changes raise Changed; file names are in the filter
            // so that Created, Deleted and Renamed are raised too.
            this.NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size| NotifyFilters.LastWrite | NotifyFilters.LastAccess;
            
            this.Changed += FileChanged;
            this.Created += FileCreated;
            this.Deleted += FileDeleted;
            this.Renamed += FileRenamed;
        }
    }
}
