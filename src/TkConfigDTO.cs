/*
 * Holds one configuration row: an id, two integer percentages defaulting to zero, a salt string
 * and a city string.
 */
namespace obrifen.core;

public class TkConfigDTO
{
    public int id { get; set; }


    public int ignorePercentage { get; set; } = 0;


    public int jdIgnorePercentage { get; set; } = 0;


    public string pass_salt { get; set; } = string.Empty;


    public string ignorePercentageCity { get; set; } = string.Empty;
}
