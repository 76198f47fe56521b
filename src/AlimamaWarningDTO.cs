/*
 * Flat data holder for one warning entry: numeric ids and rule references, two status ints, a
 * showOrderDetail flag, text fields and timestamps. Every string property starts empty rather than
 * null.
 */
namespace obrifen.core;

public class AlimamaWarningDTO
{
    public int id { get; set; }


    public int filterRuleId { get; set; }


    public long gmtCreate { get; set; }


    public long ali_id { get; set; }


    public int mediaDimension { get; set; }


    public long mediaId { get; set; }


    public int violation_commission { get; set; }


    public long memberId { get; set; }


    public int noticeTemplateId { get; set; }


    public int punishRuleId { get; set; }


    public bool showOrderDetail { get; set; }


    public int ali_status { get; set; }


    public int status { get; set; }


    public string accountName { get; set; } = string.Empty;


    public string idStr { get; set; } = string.Empty;


    /// <summary>
    /// Both counts are strings, so they must be parsed before any arithmetic.
    /// </summary>
    public string abn_cnt { get; set; } = string.Empty;


    public string warning_cnt { get; set; } = string.Empty;


    public string mediaName { get; set; } = string.Empty;


    public string noticeCategory { get; set; } = string.Empty;


    public string noticeTemplateName { get; set; } = string.Empty;


    public string orderFile { get; set; } = string.Empty;


    public string pid { get; set; } = string.Empty;


    public string riskType { get; set; } = string.Empty;


    public string roleName { get; set; } = string.Empty;


    public string ruleLink { get; set; } = string.Empty;


    public string warningText { get; set; } = string.Empty;


    /// <summary>
    /// create_time and last_time default to the local clock when the object is constructed;
    /// gmtCreate is a separate long and gets no default.
    /// </summary>
    public DateTime create_time { get; set; } = DateTime.Now;


    public DateTime last_time { get; set; } = DateTime.Now;
}
