using System;
using System.Text.Json.Serialization;

using dodohold.core;

namespace obrifen.core
{
    /// <summary>
    /// Maps to the tk_settle_bill table, with id as the key.
    /// </summary>
    [Table("tk_settle_bill")]
    public class TkSettleBillDTO
    {
        [Key]
        public int id { get; set; }

        public int accountId { get; set; } = 0;

        public string accountName { get; set; } = string.Empty;

        /// <summary>
        /// belongTime goes through the date converter; DateTime.MinValue means it was never filled.
        /// </summary>
        [JsonConverter(typeof(DateTimeConverterUsingDateTimeParse))]
        public DateTime belongTime { get; set; } = DateTime.MinValue;
        public int bizType { get; set; } = 0;
        public string bizTypeDesc { get; set; } = string.Empty;
        /// <summary>
        /// clearingPeriod and settleStatus are strings, while bizType and incomeType are ints with
        /// separate Desc text.
        /// </summary>
        public string clearingPeriod { get; set; } = string.Empty;
        public decimal expectedEarnings { get; set; } = 0.0m;
        public int incomeType { get; set; } = 0;
        public string incomeTypeDesc { get; set; } = string.Empty;
        public decimal settleIncomeTotal { get; set; } = 0.0m;
        public string settleStatus { get; set; } = string.Empty;
        public decimal dividedIncome { get; set; } = 0.0m;
        public decimal platformServiceFee { get; set; } = 0.0m;


        /// <summary>
        /// create_time carries IgnoreUpdate and last_time does not.
        /// </summary>
        [IgnoreUpdate]
        public DateTime create_time { get; set; } = DateTime.Now;
        public DateTime last_time { get; set; } = DateTime.Now;
    }
}
