/// <summary> Delimiters of the save data strings. </summary>
public static class DataParser
{
    public const string PLUS_DELIMITER = "+";
    public const string PERCENT_DELIMITER = "%";
}
