namespace MyLittleWriter
{
    /// <summary>
    /// Language ids for RtfFile.DefaultLang.
    /// </summary>
    public enum LID
    {
        en_US = 1033
    }
}
