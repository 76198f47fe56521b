using System;

namespace obrifen.core
{
    public class TkReportDTO
    {
        /// <summary>
        /// Id is capitalised here, unlike id in the other DTOs, so name-based mapping must match
        /// it.
        /// </summary>
        public int Id { get; set; } = 0;
        public DateTime report_date { get; set; }
        public string accountName { get; set; } = string.Empty;
        /// <summary>
        /// The _56 fields and the eff_ fields without that suffix are kept as separate counts.
        /// </summary>
        public int fix_uclk_pv_56 { get; set; } = 0;
        public int uclk_uv_56 { get; set; } = 0;
        public int uclk_pv_56 { get; set; } = 0;
        public int uclt_uv_56 { get; set; } = 0;
        public int ucart_uv_56 { get; set; } = 0;
        public int dep_ord_num_56 { get; set; } = 0;
        public decimal dep_ord_dep_amt_56 { get; set; } = 0.0m;
        public int pay_ord_num_56 { get; set; } = 0;
        public decimal pay_ord_amt_56 { get; set; } = 0.0m;
        public decimal pay_tk_disp_tfee_56 { get; set; } = 0.0m;
        public int pay_ord_uv_56 { get; set; } = 0;
        public int eff_ord_num { get; set; } = 0;
        public decimal eff_ord_amt { get; set; } = 0.0m;
        public decimal eff_tk_disp_tfee { get; set; } = 0.0m;
        public int sett_ord_num_56 { get; set; } = 0;
        public decimal sett_ord_amt_56 { get; set; } = 0.0m;
        public decimal sett_tk_disp_tfee_56 { get; set; } = 0.0m;
        /// <summary>
        /// create_time has no initialiser here, unlike the order and bill DTOs.
        /// </summary>
        public DateTime create_time { get; set; }
        public DateTime last_time { get; set; }

        /// <summary>
        /// These totals and percentages match the fields of DailyLogsDTO, carried alongside the
        /// report figures.
        /// </summary>
        public int total_count { get; set; } = 0;
        public int abandon_count { get; set; } = 0;
        public int success_count { get; set; } = 0;
        public string abandon_percentage { get; set; } = string.Empty;
        public string success_percentage { get; set; } = string.Empty;
    }
}
