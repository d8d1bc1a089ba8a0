/*
 * Reads a single value by key from a Windows named shared-memory section whose name is ADAPT
 * followed by the given handle text. getMemItem opens and maps the section read-only and finds the
 * view's size with VirtualQuery. It then reads a 4-byte length prefix, and only when that length
 * fits inside the view does it copy the ASCII text after the prefix. The text is parsed as
 * %-separated key|value records. Any failure along the way gives an empty string.
 */
#region 'using'
using System;
using System.Text;
using System.Runtime.InteropServices;
#endregion 'using'

namespace ReportGenerator
{
    class SharedMemory
    {
        [DllImport("Kernel32", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr OpenFileMapping(FileMapAccess dwDesiredAccess, bool bInheritHandle, string lpName);

        [DllImport("Kernel32", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, FileMapAccess dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap);

        [DllImport("Kernel32", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool UnmapViewOfFile(IntPtr pvBaseAddress);

        [DllImport("Kernel32", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// The MEMORY_BASIC_INFORMATION buffer is passed as an array of pointer-sized slots, so the
        /// same code serves 32-bit and 64-bit processes.
        /// </summary>
        [DllImport("Kernel32", SetLastError = true)]
        private static extern UIntPtr VirtualQuery(IntPtr lpAddress, [In, Out] IntPtr[] lpBuffer, UIntPtr dwLength);

        // size in bytes of the mapped view starting at pView (RegionSize of MEMORY_BASIC_INFORMATION)
        private static long GetViewSize(IntPtr pView)
        {
            // Eight slots cover the structure in both layouts, and RegionSize is the fourth
            // pointer-sized field in each.
            IntPtr[] info = new IntPtr[8];
            // A failed query gives size 0, which makes the length check in getMemItem fail, so
            // nothing is read.
            if (VirtualQuery(pView, info, (UIntPtr)(uint)(info.Length * IntPtr.Size)) == UIntPtr.Zero) { return 0; }
            return info[3].ToInt64();
        }

        [Flags]
        public enum FileMapAccess : uint
        {
            FileMapCopy = 0x1,
            FileMapWrite = 0x2,
            FileMapRead = 0x4,
            FileMapAllAccess = 0x1f,
            fileMapExecute = 0x20
        }

        /// <summary>
        /// Returns the value of the first record whose key equals key, ignoring case, or an empty
        /// string. For example, prefix 8 and text a|1%B|22 give a 12-byte buffer. The records are
        /// a|1 and B|22, so key b returns 22.
        /// </summary>
        public static string getMemItem(string Handle, string key)
        {
            string valueout = "";
            string mapname = "ADAPT" + Handle;
            IntPtr hMap = OpenFileMapping(FileMapAccess.FileMapRead, false, mapname);

            if (hMap != IntPtr.Zero) 
            {
                 // Offset 0 and byte count 0 map the whole section.
                 IntPtr pData = MapViewOfFile(hMap, FileMapAccess.FileMapRead, 0, 0, 0);
                 if (pData != IntPtr.Zero)
                 {
                     long viewSize = GetViewSize(pData);
                     Int32[] temp = new Int32[1];
                     // In a view shorter than 4 bytes, temp[0] stays 0, and the check below fails
                     // because viewSize - 4 is negative.
                     if (viewSize >= 4) { Marshal.Copy(pData, temp, 0, 1); }
                     // The prefix is read in the machine's byte order, and it must be non-negative
                     // and leave room for itself within the view.
                     if (temp[0] >= 0 && temp[0] <= viewSize - 4)
                     {
                     // The buffer holds exactly the prefix and the counted text, so the last
                     // value gets no trailing NUL character.
                     byte[] memdata = new byte[temp[0] + 4];
                     Marshal.Copy(pData, memdata, 0, temp[0] + 4);

                     // replace the length prefix with spaces so trimming removes it
                     for (int i = 0; i < 4; i++)
                     { memdata[i] = 0x20;}
                     string strMem = Encoding.ASCII.GetString(memdata);
                     // Trim also strips whitespace at either end of the text itself.
                     strMem = strMem.Trim(); 

                     string[] str, str1;
                     // Empty records from doubled or trailing % signs are dropped by
                     // RemoveEmptyEntries.
                     str = strMem.Split("%".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                     foreach (string strItem in str)
                     {
                        str1 = strItem.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                        // Records with an empty key or value, or with more than one bar, split
                        // into some count other than two and are ignored.
                        if (str1.Length == 2)
                        {
                            if (str1[0].ToLower() == key.ToLower())
                            {
                                valueout = str1[1];
                                break;
                            }
                        }
                    }
                     }
                    // The view is unmapped whenever it was mapped, and the handle is closed
                    // whenever it was opened, including when the length check fails.
                    UnmapViewOfFile(pData);
                }
                CloseHandle(hMap);
            }

            return valueout;
        }
    }
}
