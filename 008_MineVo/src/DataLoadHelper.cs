namespace MineVo
{
    /// <summary>
    /// Loads and caches the data that the windows show (cloud, campus server and local SQLite file),
    /// reads the settings, and runs the background workers of the login and the local MySQL service.
    /// </summary>
    public static partial class DataLoadHelper
    {
    }
}
