using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SELBEVAN.VisitStatistic.DAL
{
    /// <summary>
    /// One row per page view; TDID is a real terminal id or a negative temporary one.
    /// </summary>
    [Table("Roaming.VisitorStatistics")]
    public class VisitorStatistic
    {
        public int Id { get; set; }

        public Int64? TDID { get; set; }

        public DateTime Date { get; set; }

        [Required]
        [StringLength(256)]
        public string RequestedUrl { get; set; }

        public short Roaming { get; set; }

        [Required]
        [StringLength(255)]
        public string Host { get; set; }

        /// <summary>
        /// The year and month of Date; the monthly report filters on them.
        /// </summary>
        public int Year { get; set; }

        public int Month { get; set; }
    }
}
