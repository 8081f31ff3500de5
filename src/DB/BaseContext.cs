namespace EvidenciaUctov.DB
{
    using System.Data.SQLite;

    /// <summary>
    /// Owns its connection: opens it when created and closes it on dispose, after the rollback.
    /// </summary>
    public class BaseContext : Context
    {
        private SQLiteConnection connection;

        internal BaseContext(string connectionString)
        {
            this.connection = new SQLiteConnection(connectionString);
            this.connection.Open();
        }

        public override SQLiteConnection Connection
        {
            get { return this.connection; }
        }

        public override void Dispose()
        {
            base.Dispose();
            this.connection.Close();
        }
    }
}
