/*
 * Plain holder describing one mapped property: its reflection info, column name, type, size, key
 * kind, and whether it is persisted or is an auto counter.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Garlavel
{
    [ComVisible(false)]
    public class DbCampo
    {
        public bool Autocontador { set; get; }
        public bool Persistir { set; get; }
        public PropertyInfo Info { set; get; }
        public DbCampoChaves Chave { set; get; }
        public string Nome { set; get; }
        public Type Tipo { set; get; }
        public int Tamanho { set; get; }
    }
}
