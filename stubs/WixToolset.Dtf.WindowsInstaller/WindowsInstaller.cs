// Stand-in for the WixToolset.Dtf.WindowsInstaller package, which the NuGet registry here does not
// serve. It holds only what FileInfoBuilder calls, and does the work through the Windows Installer
// API in msi.dll, so it runs on Windows only.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

namespace WixToolset.Dtf.WindowsInstaller
{
    public enum DatabaseOpenMode
    {
        ReadOnly = 0 // MSIDBOPEN_READONLY
    }

    public class Database : IDisposable
    {
        private uint handle;

        /// <summary>
        /// Throws where the file does not open as an installer database.
        /// </summary>
        public Database(string filePath, DatabaseOpenMode mode)
        {
            uint result = NativeMethods.MsiOpenDatabase(filePath, (IntPtr)(int)mode, out handle);
            if (result != 0)
                throw new InvalidOperationException($"MsiOpenDatabase failed for {filePath}: error {result}");
        }

        public void Dispose()
        {
            if (handle != 0)
                NativeMethods.MsiCloseHandle(handle);
            handle = 0;
        }

        /// <summary>
        /// Every field of every row, in order.
        /// </summary>
        public IList ExecuteQuery(string sql)
        {
            ArrayList fields = new ArrayList();
            Execute(sql, null, record =>
            {
                uint count = NativeMethods.MsiRecordGetFieldCount(record);
                for (uint i = 1; i <= count; i++)
                    fields.Add(GetString(record, i));
                return true;
            });
            return fields;
        }

        /// <summary>
        /// The first field of the first row, or null where there is no row. The record's fields are
        /// bound to the ? markers of the query.
        /// </summary>
        public object? ExecuteScalar(string sql, Record parameters)
        {
            object? value = null;
            Execute(sql, parameters, record =>
            {
                value = GetString(record, 1);
                return false;
            });
            return value;
        }

        /// <summary>
        /// Runs the query and hands each fetched row to onRow until it returns false or the rows
        /// end.
        /// </summary>
        private void Execute(string sql, Record? parameters, Func<uint, bool> onRow)
        {
            Check(NativeMethods.MsiDatabaseOpenView(handle, sql, out uint view));
            try
            {
                Check(NativeMethods.MsiViewExecute(view, parameters?.Handle ?? 0));
                bool more = true;
                while (more && NativeMethods.MsiViewFetch(view, out uint record) == 0)
                {
                    try
                    {
                        more = onRow(record);
                    }
                    finally
                    {
                        NativeMethods.MsiCloseHandle(record);
                    }
                }
            }
            finally
            {
                NativeMethods.MsiCloseHandle(view);
            }
        }

        private static string GetString(uint record, uint field)
        {
            uint size = 256;
            StringBuilder buffer = new StringBuilder((int)size);
            uint result = NativeMethods.MsiRecordGetString(record, field, buffer, ref size);
            if (result == NativeMethods.ERROR_MORE_DATA)
            {
                // size now holds the length without the terminating null.
                size++;
                buffer = new StringBuilder((int)size);
                result = NativeMethods.MsiRecordGetString(record, field, buffer, ref size);
            }
            Check(result);
            return buffer.ToString();
        }

        private static void Check(uint result)
        {
            if (result != 0)
                throw new InvalidOperationException($"Windows Installer error {result}");
        }
    }

    public class Record : IDisposable
    {
        internal uint Handle { get; private set; }

        public Record(params object[] fields)
        {
            Handle = NativeMethods.MsiCreateRecord((uint)fields.Length);
            for (int i = 0; i < fields.Length; i++)
                NativeMethods.MsiRecordSetString(Handle, (uint)(i + 1), fields[i]?.ToString() ?? "");
        }

        public void Dispose()
        {
            if (Handle != 0)
                NativeMethods.MsiCloseHandle(Handle);
            Handle = 0;
        }
    }

    internal static class NativeMethods
    {
        internal const uint ERROR_MORE_DATA = 234;

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern uint MsiOpenDatabase(string szDatabasePath, IntPtr szPersist, out uint phDatabase);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern uint MsiDatabaseOpenView(uint hDatabase, string szQuery, out uint phView);

        [DllImport("msi.dll")]
        internal static extern uint MsiViewExecute(uint hView, uint hRecord);

        [DllImport("msi.dll")]
        internal static extern uint MsiViewFetch(uint hView, out uint phRecord);

        [DllImport("msi.dll")]
        internal static extern uint MsiRecordGetFieldCount(uint hRecord);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern uint MsiRecordGetString(uint hRecord, uint iField, StringBuilder szValueBuf, ref uint pcchValueBuf);

        [DllImport("msi.dll")]
        internal static extern uint MsiCreateRecord(uint cParams);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern uint MsiRecordSetString(uint hRecord, uint iField, string szValue);

        [DllImport("msi.dll")]
        internal static extern uint MsiCloseHandle(uint hAny);
    }
}
