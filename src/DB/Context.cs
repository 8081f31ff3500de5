/*
 * Holds one SQLite connection's shared command and an optional transaction, and gives begin,
 * commit and rollback over them. The command is created on first use and then reused, and every
 * change of Transaction is pushed onto it, so commands join an open transaction and leave it after
 * Commit or Rollback. BeginTransaction does nothing while a transaction is visible, and Dispose
 * rolls back any transaction still open.
 */
namespace EvidenciaUctov.DB
{
    using System;
    using System.Data.SQLite;

    public abstract class Context : IDisposable
    {
        protected SQLiteTransaction transaction;
        private SQLiteCommand command;

        public abstract SQLiteConnection Connection { get; }

        internal virtual SQLiteTransaction Transaction
        {
            get { return this.transaction; }
            set
            {
                this.transaction = value;
                // Keeps the cached command in step. The virtual getter is used here, so in a
                // subclass that falls back to another transaction, clearing this one hands the
                // command that fallback rather than null.
                if (this.command != null)
                {
                    this.command.Transaction = this.Transaction;
                }
            }
        }

        public SQLiteCommand Command
        {
            get
            {
                if (this.command == null)
                {
                    // Takes the current transaction at creation; later changes reach it through
                    // the Transaction setter.
                    this.command = new SQLiteCommand
                    {
                        Connection = this.Connection,
                        Transaction = this.Transaction
                    };
                }

                return this.command;
            }
        }

        public void BeginTransaction()
        {
            if (this.Transaction == null)
            {
                this.Transaction = this.Connection.BeginTransaction();
            }
        }

        public void Commit()
        {
            // Commit and Rollback check the field, not the property, so they only end a
            // transaction this context began itself.
            if (this.transaction != null)
            {
                this.transaction.Commit();
                this.Transaction = null;
            }
        }

        public void Rollback()
        {
            if (this.transaction != null)
            {
                this.transaction.Rollback();
                this.Transaction = null;
            }
        }

        public virtual void Dispose()
        {
            this.Rollback();
        }
    }
}
