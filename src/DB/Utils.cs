/*
 * Data-layer helpers that turn a date into an SQL literal, open Context objects from a file and
 * password, from the logged-in session or from a parent context, and read back the last inserted
 * row ID. GetLastInsertID goes through VytvoritContextPrihlaseny, so it shares that method's login
 * check and command setup.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Security.Cryptography;
using EvidenciaUctov.DB;

namespace EvidenciaUctov.DB
{
    static class Utils
    {
        public static string DateToSQLString(DateTime date)
        {
            // DateTime.MinValue means no date, so it becomes an unquoted NULL instead of a DATE()
            // call.
            if (date == DateTime.MinValue)
            {
                return "NULL";
            }
            else
            {
                return "DATE('" + date.ToString("yyyy-MM-dd") + "')";
            }
        }

        public static Context VytvoritContext(string subor, string heslo)
        {
            return ContextFactory.Create(subor, heslo);
        }

        public static Context VytvoritContextPrihlaseny(Context parentContext)
        {
            return VytvoritContextPrihlaseny(null, parentContext);
        }

        public static Context VytvoritContextPrihlaseny(string commandText = null, Context parentContext = null)
        {
            Context context;
            // Without a parent, the session's database and password are used, and that needs a
            // login. With a parent, no login check is made.
            if (parentContext == null)
            {
                if (Layer.JePrihlaseny() == false)
                {
                    throw new System.UnauthorizedAccessException("Užívateľ musí byť pripojený!");
                }
                context = ContextFactory.Create(Layer.Databaza, Layer.Heslo);
            }
            else
            {
                context = ContextFactory.Create(parentContext);
            }

            // A null or empty text keeps the command as it was created. Otherwise old parameters
            // are cleared so the caller can add its own.
            if (string.IsNullOrEmpty(commandText) == false)
            {
                context.Command.CommandText = commandText;
                context.Command.Parameters.Clear();
            }

            return context;
        }

        //POZOR: V jednom volaní nesmie byť vytvorený iný Context s Connection, v tom prípade by vrátilo ID posledného záznamu daného Contextu!!
        public static int GetLastInsertID(string tableName, Context parentContext = null)
        {
            // Quotes inside the name are doubled, so a"b becomes "a""b", and a null name becomes
            // an empty one.
            string tableIdentifier = "\"" + (tableName ?? string.Empty).Replace("\"", "\"\"") + "\"";
            using (Context context = Utils.VytvoritContextPrihlaseny("SELECT last_insert_rowid() AS Identity FROM " + tableIdentifier, parentContext))
            {
                using (DataReader dataReader = new DataReader(context.Command.ExecuteReader(CommandBehavior.SingleResult)))
                {
                    // last_insert_rowid() is returned once per row of the table, so an empty table
                    // gives no row and leads to the error below.
                    if (dataReader.Read())
                    {
                        return (int)dataReader.ReadInt32("Identity");
                    }
                    else
                    {
                        throw new Exception("Interná chyba: Tabuľka '" + tableName + "' neobsahuje žiaden záznam");
                    }
                }
            }
        }
    }
}
