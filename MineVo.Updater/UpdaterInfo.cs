/*
 * Holds process-wide update settings as static properties, so startup sets the mode and URLs once
 * for any later reader.
 */
namespace MineVo.Updater
{
    public static class UpdaterInfo
    {
        public static bool isChecked { get; set; }

        public static string userType { get; set; }

        public static string infoUrl { get; set; }
        public static string dataUrl { get; set; }

        public static string incrementinfoUrl { get; set; }
        public static string incrementinfoDataUrl { get; set; }
    }
}
