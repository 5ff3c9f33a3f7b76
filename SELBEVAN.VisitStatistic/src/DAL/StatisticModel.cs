using System.Data.Entity;

namespace SELBEVAN.VisitStatistic.DAL
{
    /// <summary>
    /// Uses the connection string named StatisticModel from configuration.
    /// </summary>
    public class StatisticModel : DbContext
    {
        public StatisticModel()
            : base("name=StatisticModel")
        {
        }

        public virtual DbSet<VisitorStatistic> VisitorStatistics { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Maps the URL and host columns as non-Unicode (varchar), so characters outside the
            // column code page may not survive storage.
            modelBuilder.Entity<VisitorStatistic>()
                .Property(e => e.RequestedUrl)
                .IsUnicode(false);

            modelBuilder.Entity<VisitorStatistic>()
                .Property(e => e.Host)
                .IsUnicode(false);
        }
    }
}
