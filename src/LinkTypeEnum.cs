namespace obrifen.core;

public enum LinkTypeEnum
{
    none,
    url,
    token,
}
