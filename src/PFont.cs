namespace BLEMeasure
{
    /// <summary>
    /// フォント名
    /// </summary>
    public static class PFont
    {
        public const string MSG = "MS Gothic";
        public const string MSPG = "MS PGothic";
    }
}
