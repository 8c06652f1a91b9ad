/*
 * Formats a millisecond count as a clock string.
 */
namespace XUtils
{
    public static class Tools
    {
        // "hh:mm:ss"; for example, 3723000 ms gives "01:02:03".
        public static string convertToHourTime(int milliseconds)
        {
            int seconds = milliseconds / 1000;
            // Hours don't wrap: 90000000 ms gives 25:00:00.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
    }
}
