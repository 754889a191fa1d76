/*
 * Marks a property, at most once, as a simple key with an optional name and an AutoIncrement flag;
 * IsDefined checks a PropertyInfo for it.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Garlavel
{
    [ComVisible(false)]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DbChaveSimplesAttribute : Attribute
    {
        private bool fAutoIncrement;
        private string fName;

        /// <summary>
        /// Both this constructor and the name constructor chain to this(true), so AutoIncrement is
        /// false only when passed explicitly, and Name is null unless a name is given.
        /// </summary>
        public DbChaveSimplesAttribute() : this(true) { }

        public DbChaveSimplesAttribute(string name) : this(true) 
        {
            fName = name;
        }

        public DbChaveSimplesAttribute(bool autoIncrement)
        {
            fAutoIncrement = autoIncrement;
        }

        public bool AutoIncrement { get { return fAutoIncrement; } }
        public string Name {get { return fName; } }

        public static bool IsDefined(PropertyInfo info)
        {
            return Attribute.IsDefined(info, typeof(DbChaveSimplesAttribute));
        }

    }
}
