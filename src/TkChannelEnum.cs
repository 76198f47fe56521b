namespace obrifen.core;

public enum TkChannelEnum
{
    taobao,
    jd,
    dy,
    wemeet,
    bdpan,
}
