/*
 * A context that uses its parent's connection and, while it has no transaction of its own, its
 * parent's transaction. So BeginTransaction opens nothing inside a parent transaction, and Commit,
 * Rollback and Dispose act only on a transaction this context began. The connection stays open.
 */
namespace EvidenciaUctov.DB
{
    using System.Data.SQLite;

    public class NestedContext : Context
    {
        private Context parentContext;

        internal NestedContext(Context parentContext)
        {
            this.parentContext = parentContext;
        }

        public override SQLiteConnection Connection
        {
            get { return this.parentContext.Connection; }
        }

        internal override SQLiteTransaction Transaction
        {
            get { return this.transaction ?? this.parentContext.Transaction; }
        }
    }
}
