/*
 * Attaches a size to a property; GetTamanho reads that size and returns -1 when the attribute is
 * absent.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Garlavel
{
    [ComVisible(false)]
    [AttributeUsage(AttributeTargets.Property)]
    public class DbTamanhoAttribute : Attribute
    {
        private int fTamanho;

        /// <summary>
        /// A size of 0 becomes 50, and any other value, negative ones included, is kept as given.
        /// </summary>
        public DbTamanhoAttribute(int tamanho)
        {
            if (tamanho == 0) { tamanho = 50; }

            fTamanho = tamanho;
        } 

        /// <summary>
        /// The parameterless form stores -2, which GetTamanho returns unchanged, so it stays
        /// distinct from the -1 returned for a missing attribute.
        /// </summary>
        public DbTamanhoAttribute() : this(-2) { }

        public int Tamanho
        {
            get { return fTamanho; }
        }

        public static bool IsDefined(PropertyInfo info)
        {
            return Attribute.IsDefined(info, typeof(DbTamanhoAttribute));
        }

        public static int GetTamanho(PropertyInfo info)
        {
            int result = -1;
            var atributo = (DbTamanhoAttribute)Attribute.GetCustomAttribute(info, typeof(DbTamanhoAttribute));
            if (atributo != null)
            {
                result = atributo.Tamanho;
            }
            return result;
        }
    }
}
