// Stand-in for the maker's utility library Guodao: only the members the plug-ins call.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Guodao
{
    public static class Extensions
    {
        public static bool IsEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        public static bool IsNotEmpty(this string s)
        {
            return !s.IsEmpty();
        }

        /// <summary>
        /// null, DBNull, "" and a numeric zero count as empty, so an int id of 0 means "no id".
        /// </summary>
        public static bool IsEmpty(this object o)
        {
            if (o == null || o is DBNull) return true;
            if (o is string s) return s == "";
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return Convert.ToDecimal(o) == 0;
            }
            return false;
        }

        public static bool IsNotEmpty(this object o)
        {
            return !o.IsEmpty();
        }

        public static IEnumerable<R> Map<T, R>(this IEnumerable<T> list, Func<T, R> fn)
        {
            return list.Select(fn);
        }

        public static IEnumerable<T> Filter<T>(this IEnumerable<T> list, Func<T, bool> fn)
        {
            return list.Where(fn);
        }

        public static string Join(this IEnumerable<string> list, string separator)
        {
            return string.Join(separator, list);
        }

        public static void ForEach<T>(this IEnumerable<T> list, Action<T> fn)
        {
            foreach (var item in list) fn(item);
        }

        /// <summary>32 lower-case hex digits of the MD5 of the UTF-8 bytes.</summary>
        public static string md5(this string s)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
        }

        public static string MakeMD5(this string s)
        {
            return s.md5();
        }
    }
}

namespace Guodao.Database
{
    public class ORM
    {
        /// <summary>
        /// Sets each column that names a writable property (ignoring case); DBNull leaves it unset.
        /// </summary>
        public static void Row2Entity(DataRow dr, object entity)
        {
            foreach (DataColumn c in dr.Table.Columns)
            {
                if (!(dr[c] is DBNull)) SetProperty(entity, c.ColumnName, dr[c]);
            }
        }

        /// <summary>
        /// Sets the property named (ignoring case), converting the value to its type; null or ""
        /// gives a value type its default. A name with no writable property is left alone.
        /// </summary>
        public static void SetProperty(object entity, string name, object value)
        {
            PropertyInfo p = entity.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (p == null || !p.CanWrite) return;
            Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            if (value == null || value is DBNull || (value as string == "" && t != typeof(string)))
                value = p.PropertyType.IsValueType && t == p.PropertyType ? Activator.CreateInstance(t) : null;
            else if (!t.IsInstanceOfType(value))
                value = Convert.ChangeType(value, t);
            p.SetValue(entity, value, null);
        }
    }
}

namespace Guodao.Hardware
{
    public class NetCard
    {
        public string mac;
        public string ip;

        /// <summary>The machine's network cards that have a MAC, as AA-BB-CC-DD-EE-FF, with an IPv4 address.</summary>
        public static List<NetCard> GetMacAndIP()
        {
            var list = new List<NetCard>();
            foreach (var ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                byte[] bytes = ni.GetPhysicalAddress().GetAddressBytes();
                if (bytes.Length == 0 || bytes.All(b => b == 0)) continue;
                var ip = ni.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                list.Add(new NetCard
                {
                    mac = string.Join("-", bytes.Select(b => b.ToString("X2"))),
                    ip = ip == null ? "" : ip.Address.ToString(),
                });
            }
            return list;
        }
    }
}

namespace Guodao.IO
{
    public class File
    {
        /// <summary>Creates the folder that the file path lies in.</summary>
        public static void CreateFileDirectory(string filePath)
        {
            string dir = System.IO.Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir)) System.IO.Directory.CreateDirectory(dir);
        }
    }
}
