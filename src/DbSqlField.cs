/*
 * Holds one column's name, value and declared type for a SQL row, with flags for complementary,
 * auto-increment and key kind. The constructor turns DBNull into null, so Value holds null for
 * missing data, and HasValue and GetIntValue interpret Value according to the declared type.
 */
using System;

namespace Garlavel
{
    public class DbSqlField
    {
        private bool fComplementar;
        private Type fDataType;
        private string fFieldName;
        private object fValue;
        private bool fAutoIncrement;

        public DbSqlField(string fieldName, object value, Type dataType, bool complementar)
        {
            if (value == DBNull.Value)
            {
                value = null;
            }
            this.fFieldName = fieldName;
            this.fValue = value;
            this.fDataType = dataType;
            this.fComplementar = complementar;
        }

        public DbCampoChaves Chave { set; get; }
        public bool Complementar { get { return fComplementar; } }
        public Type DataType { get { return fDataType; } }
        public string FieldName { set { fFieldName = value; } get { return fFieldName; } }
        public object Value { set { fValue = value; } get { return fValue; } }
        public bool AutoIncrement { set { fAutoIncrement = value; } get { return fAutoIncrement; } }

        /// <summary>
        /// For Int32 and Int64 fields only positive values count, so 0 and negatives read as empty.
        /// Any other type counts as set when its text form is non-empty; for example, false gives
        /// "False" and counts.
        /// </summary>
        public bool HasValue()
        {
            if (fDataType.Equals(typeof(Int32)) || fDataType.Equals(typeof(Int64)))
            {
                if (Value == null || Value == DBNull.Value)
                {
                    return false;
                }

                return Convert.ToInt64(Value) > 0;
            }
            else
            {
                return !string.IsNullOrEmpty(string.Format("{0}", Value));
            }
        }

        /// <summary>
        /// Returns 0 unless the declared type is one of the listed integer types and the value's
        /// text parses as an int; an Int64 above int.MaxValue fails TryParse and yields 0.
        /// </summary>
        public int GetIntValue()
        {
            var valor = 0;
            if (DataType == typeof(Int16) || DataType == typeof(Int32) ||
                DataType == typeof(UInt32) || DataType == typeof(Int64) ||
                DataType == typeof(UInt64))
            {
                if (Value != null && Value != DBNull.Value)
                {
                    int.TryParse(Value.ToString(), out valor);
                }
            }
            return valor;
        }
    }
}
