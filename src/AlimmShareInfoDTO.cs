namespace obrifen.core;

/// <summary>
/// The fee defaults are 0.04 yuan. The rate default 10.0 means 10%, inside the 1–50 range.
/// </summary>
public class AlimmShareInfoDTO
{
    /// <summary>
    /// 萌推股技术服务费预估收入，单位为元。
    /// </summary>
    public decimal alimmTechServiceFee { get; set; } = 0.04m;
    /// <summary>
    /// 萌推股技术服务费预估收入，单位为元。
    /// </summary>
    public decimal alimmTechServicePreFee { get; set; } = 0.04m;

    /// <summary>
    /// 预估服务费比例，单位为 %。取值范围：
    ///     1<= 自选服务费比例 < 50。
    ///     50 <= 官方服务费比例 <= 100。
    /// </summary>
    public decimal alimmTechServiceRate { get; set; } = 10.0m;

}
