/*
 * Collects named field values for one table row, keyed by the upper-cased field name so that adds
 * and lookups ignore case. The typed Add overloads create a field carrying the value's type, or
 * overwrite the value of an existing field, and the indexer returns a field or null. Fields
 * exposes the stored DbSqlField objects.
 */
using System;
using System.Collections.Generic;

namespace Garlavel
{
    public class DbSqlRow
    {
        private string fTableName;
        private bool fSingle; // Determina se a linha pode possuir valores duplicados em outra linha mesmo usando uma chave unica
        private Dictionary<string, DbSqlField> fFields = new Dictionary<string, DbSqlField>();

        public DbSqlRow(string tableName)
        {
            this.fTableName = tableName;
        }

        public string TableName
        {
            get { return fTableName; }
        }

        public bool Single
        {
            set { fSingle = value; }
            get { return fSingle; }
        }

        public IEnumerable<DbSqlField> Fields
        {
            get { return fFields.Values; }
        }

        /// <summary>
        /// Adds a ready-made field under its upper-cased name; unlike the typed overloads, it
        /// throws ArgumentException if that name is already present, and the field's own FieldName
        /// keeps its original case.
        /// </summary>
        public DbSqlField Add(DbSqlField field)
        {    
            fFields.Add(field.FieldName.ToUpper(), field);

            return field;
        }

        /// <summary>
        /// For an existing name only the value is replaced, and the stored DataType and
        /// Complementar keep their first values; Add("X", 1) followed by Add("x", "a") leaves an
        /// Int32 field holding a string.
        /// </summary>
        private DbSqlField Add<T>(string fieldName, T value, bool complementar)
        {
            DbSqlField result = null;

            fieldName = fieldName.ToUpper();
            if (fFields.ContainsKey(fieldName))
            {
                result = fFields[fieldName];
                fFields[fieldName].Value = value;
            }
            else
            {
                result = new DbSqlField(fieldName, value, typeof(T), complementar);

                fFields.Add(fieldName, result);
            }

            return result;
        }

        public DbSqlField Add(string fieldName, int value, bool complementar = false)
        {
            return Add<int>(fieldName, value, complementar);
        }

        public DbSqlField Add(string fieldName, string value, bool complementar = false)
        {
            return Add<string>(fieldName, value, complementar);
        }

        public DbSqlField Add(string fieldName, bool value, bool complementar = false)
        {
            return Add<bool>(fieldName, value, complementar);
        }

        public DbSqlField Add(string fieldName, DateTime value, bool complementar = false)
        {
            return Add<DateTime>(fieldName, value, complementar);
        }

        public DbSqlField Add(string fieldName, DateTime? value, bool complementar = false)
        {
            return Add<DateTime?>(fieldName, value, complementar);
        }

        /// <summary>
        /// Enum values are stored as their int value with type Int32, so HasValue treats a member
        /// equal to 0 as empty.
        /// </summary>
        public DbSqlField Add(string fieldName, Enum value, bool complementar = false)
        {
            return Add<int>(fieldName, Convert.ToInt32(value), complementar);
        }

        public DbSqlField Add(string fieldName, decimal value, bool complementar = false)
        {
            return Add<decimal>(fieldName, value, complementar);
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing.
        /// </summary>
        public DbSqlField this[string fieldName]
        {
            get
            {
                fieldName = fieldName.ToUpper();
                if (fFields.ContainsKey(fieldName))
                {
                    return fFields[fieldName];
                }
                return null;
            }
        }
    }
}
