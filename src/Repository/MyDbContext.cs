/*
 * Entity Framework context over a single database file. The path is given per instance, so each
 * read can open a different daily file.
 */
using Microsoft.EntityFrameworkCore;
using Braroro.Elvovia.TC.Omnia.InstationAdapter.Repository.Model;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Repository
{
    internal class MyDbContext : DbContext
    {
        private readonly string databasePath;

        public DbSet<MACRecords> MACRecords { get; set; }
        
        public MyDbContext(string databasePath)
        {
            this.databasePath = databasePath;
        }

        /// <summary>
        /// Builds an OLE DB connection string from the stored path and hands it to the Jet
        /// provider. The path is concatenated as is, so it must not contain a semicolon.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            string configuration = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + this.databasePath +
                                   ";Persist Security Info=False;";
            optionsBuilder.UseJet(configuration);
        }
        
    }
}
