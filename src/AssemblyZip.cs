/*
 * Finds gzip-compressed assemblies stored as byte-array entries inside the executing assembly's
 * .resources, indexes each one by the file name in its gzip header, and loads one on request. Load
 * fills the static Assemblies list on first use through LoadResources. It then matches the
 * requested name ignoring case and asks that entry's AssemblyZipInfo for its Assembly, which is
 * decompressed and loaded once and then cached. The list is shared static state, so every caller
 * sees the same cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;

namespace Garlavel
{
    class AssemblyZip
    {
        /// <summary>
        /// Load rescans the resources on every call while this list stays empty, for example when
        /// no resource holds an entry that passes the header check.
        /// </summary>
        private static List<AssemblyZipInfo> Assemblies = new List<AssemblyZipInfo>();

        /// <summary>
        /// Inflates a whole gzip byte array into a new array, reading 4096-byte chunks into a
        /// MemoryStream until Read returns 0; a short read is not taken as the end. Invalid gzip
        /// input throws, which GetAssembly catches.
        /// </summary>
        internal static byte[] Decompress(byte[] gzip)
        {
            using (var strm = new GZipStream(new MemoryStream(gzip),CompressionMode.Decompress))
            {
                const int buffSize = 4096;
                var buffer = new byte[buffSize];

                using (var ms = new MemoryStream())
                {
                    int count = 0;
                    do
                    {
                        count = strm.Read(buffer, 0, buffSize);
                        if (count > 0)
                        {
                            ms.Write(buffer, 0, count);
                        }

                    }
                    while (count > 0);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Any exception during the scan is swallowed, so a failed scan keeps whatever entries were
        /// added before it and Load simply finds no match.
        /// </summary>
        private static void LoadResources()
        {
            try
            {
                var current = Assembly.GetExecutingAssembly();
                LoadResources(current);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only manifest resources whose name ends in .resources are opened, and only byte[] values
        /// inside them are examined.
        /// </summary>
        private static void LoadResources(Assembly assembly)
        {
            foreach (var nome in assembly.GetManifestResourceNames())
            {
                if (!nome.EndsWith(".resources"))
                    continue;
                using (var stream = assembly.GetManifestResourceStream(nome))
                {
                    using (var reader = new ResourceReader(stream))
                    {
                        foreach (DictionaryEntry entrada in reader)
                        {
                            if (entrada.Value is byte[])
                            {
                                var buf = (byte[])entrada.Value;

                                // Accepts a value only when it starts with the gzip signature, the
                                // deflate method and a flags byte of exactly 8, meaning only the
                                // original-file-name flag is set. The fixed gzip header is 10
                                // bytes, so the name starts at offset 10 and runs to the next zero
                                // byte.
                                if (buf[0] == 0x1F && buf[1] == 0x8B && buf[2] == 8 && buf[3] == 8)
                                {
                                    var pos = 10;
                                    var final = Array.FindIndex<byte>(buf, pos, x => x == 0);
                                    var temp = new byte[final - pos];
                                    Array.Copy(buf, pos, temp, 0, final - pos);
                                    // A header name of Foo.dll, for example, registers the entry
                                    // as Foo.dll, and Load must later be asked for that name,
                                    // ignoring case.
                                    var assemblyName = Encoding.Default.GetString(temp);
                                    // This duplicate check is case-sensitive and keeps the first
                                    // resource seen with a given name.
                                    if (!Assemblies.Exists(item => item.Nome == assemblyName))
                                    {
                                        Assemblies.Add(new AssemblyZipInfo(assemblyName, ref buf));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no entry matches or the matching entry fails to load; if two names
        /// differ only by case, the first in list order is used.
        /// </summary>
        public static Assembly Load(string nome)
        {
            if (Assemblies.Count == 0)
            {
                LoadResources();
            }

            return Assemblies
                  .Where(item => item.Nome.ToLower() == nome.ToLower())
                  .Select(item => item.GetAssembly())
                  .FirstOrDefault();
        }
    }

    /// <summary>
    /// Holds one compressed assembly and loads it lazily: the bytes stay compressed until the first
    /// GetAssembly call.
    /// </summary>
    class AssemblyZipInfo
    {
        private string fNome;
        private byte[] fBuffer;
        private Assembly fAssembly;
        private bool fError;

        public AssemblyZipInfo(string nome, ref byte[] buffer)
        {
            fNome = nome;
            fBuffer = buffer;
        }

        public string Nome
        {
            get { return fNome; }
        }

        public byte[] Buffer
        {
            get { return fBuffer; }
        }

        /// <summary>
        /// On failure it sets Error and returns null, and because fAssembly stays null, each later
        /// call retries the decompress and load.
        /// </summary>
        public Assembly GetAssembly()
        {
            if (fAssembly == null)
            {
                try
                {
                    fAssembly = Assembly.Load(AssemblyZip.Decompress(Buffer));
                }
                catch (Exception)
                {  
                    fError = true;
                    fAssembly = null;
                }
            }
            return fAssembly;
        }

        public bool Error
        {
            get { return fError; }
        }
    }
}
