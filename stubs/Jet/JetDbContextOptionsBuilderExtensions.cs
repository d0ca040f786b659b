// Stand-in for the Jet provider, whose ACE OLEDB driver runs on Windows only: opens the file named
// by the connection string's Data Source through SQLite, so a stand-in .mdb is a SQLite database.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Microsoft.EntityFrameworkCore
{
    public static class JetDbContextOptionsBuilderExtensions
    {
        public static DbContextOptionsBuilder UseJet(this DbContextOptionsBuilder optionsBuilder, string connectionString)
        {
            DbConnectionStringBuilder jet = new DbConnectionStringBuilder { ConnectionString = connectionString };
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder { DataSource = (string) jet["Data Source"] };
            return optionsBuilder.UseSqlite(sqlite.ToString());
        }
    }
}
