/*
 * Holds the state of one link-conversion request: its channel and link kind, the caller's ip and
 * oaid, the account used, raw and decoded input, item and coupon details, the generated links,
 * elapsed time, and a success flag with its message and reason.
 */
using dodohold.core;

namespace obrifen.core;

public class TkDataDTO
{
    public TkChannelEnum channel { get; set; }

    public LinkTypeEnum link_type { get; set; }

    public ChannelTypeEnum channel_type { get; set; } = ChannelTypeEnum.none;


    public string accountName { get; set; } = string.Empty;


    /// <summary>
    /// Starts true, so code filling this object only has to clear it on failure.
    /// </summary>
    public bool success { get; set; } = true;


    public string message { get; set; } = string.Empty;


    public string reason { get; set; } = string.Empty;


    public string content { get; set; } = string.Empty;


    public string rawContent { get; set; } = string.Empty;


    public string rawContent2 { get; set; } = string.Empty;


    public string shortLinkurl { get; set; } = string.Empty;


    public string deeplink_url { get; set; } = string.Empty;


    public int elapsedTime { get; set; } = 0;


    public string ip { get; set; } = string.Empty;


    public string oaid { get; set; } = string.Empty;


    public string taoToken { get; set; } = string.Empty;


    public string num_iid { get; set; } = string.Empty;


    public string itemId { get; set; } = string.Empty;


    public string itemName { get; set; } = string.Empty;


    public string pic { get; set; } = string.Empty;


    public string sellerNickName { get; set; } = string.Empty;


    public string shopTitle { get; set; } = string.Empty;

    public string qrCodeUrl { get; set; } = string.Empty;

    public DateTime create_time { get; set; } = DateTime.Now;

    /// <summary>
    /// These two carry IgnoreInsert and IgnoreUpdate, unlike every other field here.
    /// </summary>
    [IgnoreInsert, IgnoreUpdate]
    public string couponEffectiveStartTime { get; set; } = string.Empty;

    [IgnoreInsert, IgnoreUpdate]
    public string couponEffectiveEndTime { get; set; } = string.Empty;

    /// <summary>
    /// Plain backing fields: the getters and setters add no checks, so these act like
    /// auto-properties starting at 0.
    /// </summary>
    private decimal _couponAmount = 0m;
    public decimal couponAmount
    {
        get => _couponAmount;
        set => _couponAmount = value;
    }

    private decimal _promotionPrice = 0m;
    public decimal promotionPrice
    {
        get => _promotionPrice;
        set => _promotionPrice = value;
    }

}
