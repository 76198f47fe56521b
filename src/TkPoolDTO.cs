using System;
using System.ComponentModel.DataAnnotations;

namespace obrifen.core
{
    public class TkPoolDTO
    {
        public int id { get; set; }
        public string name { get; set; } = string.Empty;
        public string company { get; set; } = string.Empty;
        public string phone { get; set; } = string.Empty;
        /// <summary>
        /// Amounts have no initialiser and start at 0.
        /// </summary>
        public decimal current_amt { get; set; }
        public decimal daily_income_limit { get; set; }
        public decimal draw_balance { get; set; }
        public string description { get; set; } = string.Empty;
        /// <summary>
        /// tb_token, cookies and user_agent are stored per pool entry.
        /// </summary>
        public string tb_token { get; set; } = string.Empty;
        public string floorId { get; set; } = string.Empty;
        public string refpid { get; set; } = string.Empty;
        public string cookies { get; set; } = string.Empty;
        public string user_agent { get; set; } = string.Empty;
        /// <summary>
        /// nodeName is a plain string, while api is paired with a numeric api_id.
        /// </summary>
        public string nodeName { get; set; } = string.Empty;
        public DateTime create_time { get; set; }
        public DateTime last_time { get; set; }
        public bool status { get; set; }
        public string api { get; set; } = string.Empty;
        /// <summary>
        /// api_id stays 0 until set.
        /// </summary>
        public int api_id { get; set; } = 0;
        public string end_point { get; set; } = string.Empty;
    }
}
