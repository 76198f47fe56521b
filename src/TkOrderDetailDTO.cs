using System;
using System.Text.Json.Serialization;

using dodohold.core;

namespace obrifen.core
{
    /// <summary>
    /// Maps to the tk_order_details table, with id as the key.
    /// </summary>
    [Table("tk_order_details")]
    public class TkOrderDetailDTO
    {
        [Key]
        public int id { get; set; }

        /// <summary>
        /// accountId stays 0 until the order is tied to an account.
        /// </summary>
        public int accountId { get; set; } = 0;

        public string accountName { get; set; } = string.Empty;

        /// <summary>
        /// Time fields go through DateTimeConverterUsingDateTimeParse; DateTime.MinValue stands for
        /// a time that was never filled.
        /// </summary>
        [JsonConverter(typeof(DateTimeConverterUsingDateTimeParse))]
        public DateTime tkPaidTime { get; set; } = DateTime.MinValue;

        public string orderType { get; set; } = string.Empty;
        public long adzoneId { get; set; } = 0;
        public decimal incomeRate { get; set; } = 0.0m;
        /// <summary>
        /// subsidyType, flowSource, tkDepositTime and tbDepositTime default to "--" rather than
        /// empty.
        /// </summary>
        public string subsidyType { get; set; } = "--";
        public decimal totalCommissionFee { get; set; } = 0.0m;
        public decimal subsidyFee { get; set; } = 0.0m;
        public decimal pubShareFee { get; set; } = 0.0m;
        public string itemPlatformTypeText { get; set; } = string.Empty;
        public string marketingType { get; set; } = string.Empty;
        public decimal pubShareFeeForCommission { get; set; } = 0.0m;
        public decimal tkTotalRateForCommissionAndSdy { get; set; } = 0.0m;
        public decimal alipayTotalPrice { get; set; } = 0.0m;
        public int tkStatus { get; set; } = 0;
        public int tkBizTag { get; set; } = 0;
        public int tkOrderRole { get; set; } = 0;

        [JsonConverter(typeof(DateTimeConverterUsingDateTimeParse))]
        public DateTime tkCreateTime { get; set; } = DateTime.MinValue;
        public decimal pubShareFeeForSdy { get; set; } = 0.0m;

        [JsonConverter(typeof(DateTimeConverterUsingDateTimeParse))]
        public DateTime tkEarningTime { get; set; } = DateTime.MinValue;

        public string siteName { get; set; } = string.Empty;
        public int itemNum { get; set; } = 0;
        public string tradeParentId { get; set; } = string.Empty;
        public decimal payPrice { get; set; } = 0.0m;
        public string flowSource { get; set; } = "--";
        public string sellerNick { get; set; } = string.Empty;

        public string adzoneName { get; set; } = string.Empty;
        public decimal pubShareRate { get; set; } = 0.0m;
        public string mktId { get; set; } = string.Empty;
        /// <summary>
        /// isLx is a string holding "0" by default, not a bool.
        /// </summary>
        public string isLx { get; set; } = "0";
        public decimal pubSharePreFeeForSdy { get; set; } = 0.0m;
        public int preSell { get; set; } = 0;
        public decimal alimamaShareFee { get; set; } = 0.0m;
        public string mktItemLink { get; set; } = string.Empty;
        public decimal itemPrice { get; set; } = 0.0m;

        [JsonConverter(typeof(DateTimeConverterUsingDateTimeParse))]
        public DateTime modifiedTime { get; set; } = DateTime.MinValue;

        public decimal alimamaRate { get; set; } = 0.0m;
        public decimal pubSharePreFee { get; set; } = 0.0m;
        public string itemImg { get; set; } = string.Empty;
        public string tkOrderRoleText { get; set; } = string.Empty;
        public long pubId { get; set; } = 0;
        /// <summary>
        /// tkDepositTime is a plain string, so it gets no date converter.
        /// </summary>
        public string tkDepositTime { get; set; } = "--";
        public decimal tkCommissionFeeForMediaPlatform { get; set; } = 0.0m;
        public decimal subsidyRate { get; set; } = 0.0m;

        [JsonConverter(typeof(DateTimeConverterUsingDateTimeParse))]
        public DateTime clickTime { get; set; } = DateTime.MinValue;

        [JsonConverter(typeof(DateTimeConverterUsingDateTimeParse))]
        public DateTime tbPaidTime { get; set; } = DateTime.MinValue;

        public string terminalType { get; set; } = string.Empty;
        /// <summary>
        /// supportItemClick is the only flag here that defaults to true.
        /// </summary>
        public bool supportItemClick { get; set; } = true;
        public string tkStatusText { get; set; } = string.Empty;
        public string itemTitle { get; set; } = string.Empty;
        public decimal tkTotalRate { get; set; } = 0.0m;
        public decimal pubSharePreFeeForCommission { get; set; } = 0.0m;
        public decimal DepositPrice { get; set; } = 0.0m;
        public decimal pubShareRateForSdy { get; set; } = 0.0m;
        public string sellerShopTitle { get; set; } = string.Empty;
        public string itemCategoryName { get; set; } = string.Empty;
        public int refundTag { get; set; } = 0;
        public string tbDepositTime { get; set; } = "--";
        public decimal tkCommissionRateForMediaPlatform { get; set; } = 0.0m;
        public decimal tkTotalRateForSdy { get; set; } = 0.0m;
        public decimal tkCommissionPreFeeForMediaPlatform { get; set; } = 0.0m;
        public long siteId { get; set; } = 0;
        public decimal totalCommissionRate { get; set; } = 0.0m;
        
        /// <summary>
        /// alimmShareInfoDTO has no initialiser and is null unless set; alimmShareInfo is a
        /// separate string.
        /// </summary>
        public AlimmShareInfoDTO alimmShareInfoDTO { get; set; }
        public string alimmShareInfo { get; set; } = string.Empty;

        public string tradeId { get; set; } = string.Empty;


        /// <summary>
        /// create_time carries IgnoreUpdate and last_time does not, so only last_time is meant to
        /// change on update.
        /// </summary>
        [IgnoreUpdate]
        public DateTime create_time { get; set; } = DateTime.Now;
        /// <summary>
        /// last_time is set at construction, so a changed row needs it set again before saving.
        /// </summary>
        public DateTime last_time { get; set; } = DateTime.Now;
    }
}
