/*
 * Marks a property as a key column with the given name, at most once per property; the static
 * IsDefined checks whether a PropertyInfo carries it.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Garlavel
{
    [ComVisible(false)]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DbChaveAttribute : Attribute
    {
        private string fName;

        public DbChaveAttribute(string name)
        {
            fName = name;
        }

        public string Name { get { return fName; } }

        public static bool IsDefined(PropertyInfo info)
        {
            return Attribute.IsDefined(info, typeof(DbChaveAttribute));
        }

    }
}
