/*
 * Marks a property as complementary. Complementar always returns 1000000, since no constructor
 * sets the field, and IsDefined checks a PropertyInfo for the attribute.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Garlavel
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    [ComVisible(false)]
    public class DbComplementarAttribute : Attribute
    {
        private int fComplementar = 1000000;

        public DbComplementarAttribute() { }

        public int Complementar
        {
            get { return fComplementar; }
        }

        public static bool IsDefined(PropertyInfo info)
        {
            return Attribute.IsDefined(info, typeof(DbComplementarAttribute));
        }

    }

}
