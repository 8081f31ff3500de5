/*
 * Builds SQLite connection strings and hands out contexts: a root one that opens its own
 * connection, or a nested one that shares a parent's.
 */
namespace EvidenciaUctov.DB
{
    public static class ContextFactory
    {
        public static string ConnectionString(string databaza, string heslo)
        {
            // A null or empty password adds no Password key. For example, ("a.db", "x") gives
            // "Data Source=a.db;Version=3;Compress=True;Password=x".
            var sPassword = string.IsNullOrEmpty(heslo) ? string.Empty : ";Password=" + heslo;
            return "Data Source=" + databaza + ";Version=3;Compress=True" + sPassword;
        }

        public static Context Create(string databaza, string heslo)
        {
            return new BaseContext(ConnectionString(databaza, heslo));
        }

        public static Context Create(Context parentContext)
        {
            return new NestedContext(parentContext);
        }
    }
}
