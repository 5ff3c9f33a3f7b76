using System;
using System.Globalization;

namespace SELBEVAN.VisitStatistic.DTO
{
    public class StatisticItemDTO
    {
        public int PageShowsCount { get; set; }
        public long? ClientId { get; set; }
        public DateTime VisitDate { get; set; }
        public string Host { get; set; }

        /// <summary>
        /// The month name follows the current thread culture, so output depends on the server
        /// locale.
        /// </summary>
        public string Month
        {
            get
            {
                return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(VisitDate.Month);
            }
        }

        public int Year
        {
            get
            {
                return VisitDate.Year;
            }
        }

        public string RequestedUrl { get; set; }
    }
}
