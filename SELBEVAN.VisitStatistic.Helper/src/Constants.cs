/*
 * Holds shared constant values, here the JSON media type string.
 */
namespace SELBEVAN.VisitStatistic.Helper
{
    public static class Constants
    {
        public const string JSON_CONTENT_TYPE = "application/json";
    }
}
