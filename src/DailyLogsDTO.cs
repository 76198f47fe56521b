using System;
using System.ComponentModel.DataAnnotations;

namespace obrifen.core
{
    public class DailyLogsDTO
    {
        public int id { get; set; }
        public DateTime log_date { get; set; }
        public int channel { get; set; }
        /// <summary>
        /// accountName has no initialiser, so it is null until set, unlike the percentage strings.
        /// </summary>
        public string accountName { get; set; }
        public int total_count { get; set; }
        public int abandon_count { get; set; }
        public int success_count { get; set; }
        /// <summary>
        /// Percentages are stored as preformatted strings and are not computed from the counts
        /// here.
        /// </summary>
        public string abandon_percentage { get; set; } = string.Empty;
        public string success_percentage { get; set; } = string.Empty;
        public DateTime create_time { get; set; }
        public DateTime last_time { get; set; }
    }
}
