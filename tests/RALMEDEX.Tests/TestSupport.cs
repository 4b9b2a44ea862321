/*
 * Helpers for the tests: find the repository root, make unique temporary folders, and build and
 * query SQLite files through Mono.Data.Sqlite.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;



namespace RALMEDEX.Tests
{
    internal static class TestSupport
    {
        public static string RepositoryRoot
        {
            get
            {
                // Walks up from the test assembly's folder until one holds RALMEDEX.slnx; if no
                // ancestor does, Parent becomes null at the root and dir.FullName throws.
                DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(typeof(TestSupport).Assembly.Location));
                while (!File.Exists(Path.Combine(dir.FullName, "RALMEDEX.slnx")))
                {
                    dir = dir.Parent;
                }
                return dir.FullName;
            }
        }

        public static string AdminDataFile(string name)
        {
            return Path.Combine(RepositoryRoot, "RALMEDEX.PerfSentry.Admin.Data", name);
        }

        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits without hyphens, so every call gets a new folder;
            // nothing here deletes it.
            string path = Path.Combine(Path.GetTempPath(), "ralmedex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Makes an SQLite database file from SQL text, as the README does with sqlite3.
        /// </summary>
        public static void CreateDatabase(string file, string sqlFile)
        {
            using (SqliteConnection con = new SqliteConnection("Data Source=" + file))
            {
                con.Open();
                // The whole SQL file is passed as one command text.
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(sqlFile), con))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public static string Query(string file, string sql)
        {
            using (SqliteConnection con = new SqliteConnection("Data Source=" + file))
            {
                con.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, con))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    // Rows are flattened to text with fields joined by commas and each row ended
                    // by ";". For example, rows (1,a) and (2,b) give "1,a;2,b;", and no rows give
                    // "". A DBNull field adds nothing.
                    string rows = "";
                    while (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            rows += (i > 0 ? "," : "") + reader.GetValue(i);
                        }
                        rows += ";";
                    }
                    return rows;
                }
            }
        }
    }
}
