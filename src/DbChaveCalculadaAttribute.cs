/*
 * Marks a property, at most once, as a calculated key with an optional name and an AutoIncrement
 * flag; IsDefined checks a PropertyInfo for it.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Garlavel
{
    [ComVisible(false)]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DbChaveCalculadaAttribute : Attribute
    {
        private bool fAutoIncrement;
        private string fName;

        /// <summary>
        /// The parameterless and name constructors both chain to this(true), so AutoIncrement is
        /// true unless false is passed explicitly, and Name stays null unless the name constructor
        /// is used.
        /// </summary>
        public DbChaveCalculadaAttribute() : this(true) { }

        public DbChaveCalculadaAttribute(string name) : this(true) 
        { 
            fName = name;
        }

        public DbChaveCalculadaAttribute(bool autoIncrement)
        {
            fAutoIncrement = autoIncrement;
        }
        
        public bool AutoIncrement { get { return fAutoIncrement; } }
        public string Name {get { return fName; } }

        public static bool IsDefined(PropertyInfo info)
        {
            return Attribute.IsDefined(info, typeof(DbChaveCalculadaAttribute));
        }

    }

    
}
