/*
 * Wraps a SQLiteDataReader so callers read columns by name and get null for SQL NULL, instead of
 * calling IsDBNull and an ordinal getter themselves. Each typed Read method looks up the name with
 * GetOrdinal, checks IsDBNull, and only then calls the typed getter. ReadChar is built on
 * ReadString, and ReadBoolean on ReadInt32. Callers step through rows with Read and finish with
 * Close or Dispose, and both act on the wrapped reader.
 */
using System;
using System.Data.SQLite;

namespace EvidenciaUctov.DB
{
    public class DataReader : IDisposable
    {

        /// <summary>
        /// The wrapper takes over the given reader, since Close and Dispose here act on it
        /// directly.
        /// </summary>
        public DataReader(SQLiteDataReader sqliteDataReader)
        {
            this.Reader = sqliteDataReader;
        }

        public SQLiteDataReader Reader { get; private set; }

        public bool Read()
        {
            return this.Reader.Read();
        }

        public void Close()
        {
            this.Reader.Close();
        }

        public bool IsDBNull(string fieldName)
        {
            return this.Reader.IsDBNull(this.Reader.GetOrdinal(fieldName));
        }

        public string ReadString(string fieldName)
        {
            int ordinal = this.Reader.GetOrdinal(fieldName);
            return this.Reader.IsDBNull(ordinal) ?
                null : this.Reader.GetString(ordinal);
        }

        /// <summary>
        /// Returns only the first character, so "AB" gives 'A'. NULL and an empty string both give
        /// null.
        /// </summary>
        public char? ReadChar(string fieldName)
        {
            String value = this.ReadString(fieldName);
            return string.IsNullOrEmpty(value) ?
                (char?)null : value[0];
        }

        public byte? ReadByte(string fieldName)
        {
            int ordinal = this.Reader.GetOrdinal(fieldName);
            return this.Reader.IsDBNull(ordinal) ?
                (byte?)null : this.Reader.GetByte(ordinal);
        }

        public short? ReadInt16(string fieldName)
        {
            int ordinal = this.Reader.GetOrdinal(fieldName);
            return this.Reader.IsDBNull(ordinal) ?
                (short?)null : this.Reader.GetInt16(ordinal);
        }

        public int? ReadInt32(string fieldName)
        {
            int ordinal = this.Reader.GetOrdinal(fieldName);
            return this.Reader.IsDBNull(ordinal) ?
                (int?)null : this.Reader.GetInt32(ordinal);
        }

        public long? ReadInt64(string fieldName)
        {
            int ordinal = this.Reader.GetOrdinal(fieldName);
            return this.Reader.IsDBNull(ordinal) ?
                (long?)null : this.Reader.GetInt64(ordinal);
        }

        /// <summary>
        /// The name overload looks up the ordinal once and passes it here, so the null check lives
        /// in one place.
        /// </summary>
        internal float? ReadFloat(int ordinal)
        {
            return this.Reader.IsDBNull(ordinal) ?
                (float?)null : this.Reader.GetFloat(ordinal);
        }

        public float? ReadFloat(string fieldName)
        {
            int ordinal = this.Reader.GetOrdinal(fieldName);
            return this.ReadFloat(ordinal);
        }

        /// <summary>
        /// Unlike most readers here, NULL yields defaultValue, so ReadDouble("x", 0) gives 0 for an
        /// empty cell.
        /// </summary>
        public double? ReadDouble(string fieldName, double? defaultValue = null)
        {
            int ordinal = this.Reader.GetOrdinal(fieldName);
            return this.Reader.IsDBNull(ordinal) ?
                defaultValue : this.Reader.GetDouble(ordinal);
        }

        public DateTime? ReadDateTime(string fieldName)
        {
            int ordinal = this.Reader.GetOrdinal(fieldName);
            return this.Reader.IsDBNull(ordinal) ?
                (DateTime?)null : this.Reader.GetDateTime(ordinal);
        }

        /// <summary>
        /// Reads the column as an integer: NULL gives defaultValue, 1 gives true, and any other
        /// number, 0 or 2 alike, gives false.
        /// </summary>
        public bool? ReadBoolean(string fieldName, bool? defaultValue = null)
        {
            int? value = this.ReadInt32(fieldName);
            return value == null ?
                defaultValue : (value == 1 ? true : false);
        }

        public object GetValue(string fieldName)
        {
            return this.Reader[fieldName];
        }

        public object GetValue(int fieldIndex)
        {
            return this.Reader[fieldIndex];
        }

        /// <summary>
        /// A float or float? type goes through ReadFloat, which gives a typed float or null. Any
        /// other type gets the raw indexer value, which for NULL is DBNull.Value rather than null.
        /// </summary>
        public object GetValue(string fieldName, Type type)
        {
            if (type.Equals(typeof(float?)) || type.Equals(typeof(float)))
            {
                return ReadFloat(fieldName);
            }
            return GetValue(fieldName);
        }

        public void Dispose()
        {
            // The check lets a wrapper built around a null reader still be disposed.
            if (this.Reader != null)
            {
                this.Reader.Dispose();
            }
        }
    }
}
