namespace SELBEVAN.VisitStatistic
{
    /// <summary>
    /// Stored in VisitorStatistic.Roaming as a short; reports use only Roaming.
    /// </summary>
    public enum ERoaming : short
    {
        None = 0,
        Roaming = 1,
        NoHeader = 2
    }
}
