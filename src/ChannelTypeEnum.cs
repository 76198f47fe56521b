namespace obrifen.core;

public enum ChannelTypeEnum
{
    none,
}
