/*
 * Data-free flag marking a property as not persisted; IsDefined checks whether a PropertyInfo
 * carries it.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Garlavel
{
    [ComVisible(false)]
    [AttributeUsage(AttributeTargets.Property)]
    public class DbNaoPersistirAttribute : Attribute
    {
        public DbNaoPersistirAttribute() { }

        public static bool IsDefined(PropertyInfo info)
        {
            return Attribute.IsDefined(info, typeof(DbNaoPersistirAttribute));
        }
    }
}
