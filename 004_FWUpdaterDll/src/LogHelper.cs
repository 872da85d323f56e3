/*
 * Log and WriteFile have empty bodies, so every LogHelper.Log call here returns without recording
 * anything.
 */
namespace FWUpdaterDll
{
    class LogHelper
    {
        static string textStore = string.Empty;
        public static void Log(string logMessage)
        {
        }
        public static void WriteFile()
        {
        }
    }
}
