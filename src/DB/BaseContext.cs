namespace EvidenciaUctov.DB
{
    using System;
    using System.Data.SQLite;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Owns its connection: opens it when created and closes it on dispose, after the rollback.
    /// </summary>
    public class BaseContext : Context
    {
        private SQLiteConnection connection;

        /// <summary>
        /// System.Data.SQLite asks for the engine e_sqlite3; the engine with encryption (sqlite3mc) is
        /// loaded in its place, so that a Password in the connection string encrypts the file.
        /// </summary>
        static BaseContext()
        {
            NativeLibrary.SetDllImportResolver(typeof(SQLiteConnection).Assembly, (meno, assembly, cesta) =>
                meno == "e_sqlite3" ? NativeLibrary.Load("sqlite3mc", assembly, cesta) : IntPtr.Zero);
        }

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
