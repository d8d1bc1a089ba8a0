// Stand-in for BuildSum.exe (the host's graph builder, not rebuilt): called as
//   BuildSum.exe <project folder>\ /4
// it reads the .grf file that the report generator leaves in that folder (one load combination a
// line) and, for each combination, leaves blank placeholder graphs under the names the report
// embeds: <combination>_stress_top_, _stress_bottom_, _moment_ and _rebar_ followed by <file>.wmf.
using System;
using System.IO;

namespace BuildSumStandIn
{
    public static class BuildSum
    {
        public static int Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0].Replace('\\', '/') : ".";
            // Mono splits the argument string shell-style, which eats the backslashes of the folder;
            // the report generator starts the tool in that folder, so it is the current one then.
            if (!Directory.Exists(folder)) folder = ".";
            string[] graphFiles = Directory.GetFiles(folder, "*.grf");
            if (graphFiles.Length == 0)
            {
                Console.Error.WriteLine("BuildSum stand-in: no .grf file in " + folder);
                return 1;
            }
            foreach (string graphFile in graphFiles)
            {
                string file = Path.GetFileNameWithoutExtension(graphFile);
                foreach (string line in File.ReadAllLines(graphFile))
                {
                    string combination = line.Trim();
                    if (combination == "") continue;
                    foreach (string kind in new[] { "_stress_top_", "_stress_bottom_", "_moment_", "_rebar_" })
                        File.WriteAllBytes(Path.Combine(folder, combination + kind + file + ".wmf"), BlankMetafile());
                }
            }
            return 0;
        }

        // A Windows metafile holding only a white frame of 600 x 200 logical units.
        private static byte[] BlankMetafile()
        {
            using (MemoryStream data = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(data))
            {
                short[][] records =
                {
                    new short[] { 0x020B, 0, 0 },        // SetWindowOrg
                    new short[] { 0x020C, 200, 600 },    // SetWindowExt
                    new short[] { 0x041B, 200, 600, 0, 0 } // Rectangle
                };
                int words = 9 + 3;
                int largest = 3;
                foreach (short[] r in records) { words += r.Length + 2; largest = Math.Max(largest, r.Length + 2); }
                w.Write((short)1); w.Write((short)9); w.Write((short)0x0300);
                w.Write(words); w.Write((short)0); w.Write(largest); w.Write((short)0);
                foreach (short[] r in records)
                {
                    w.Write(r.Length + 2);
                    foreach (short value in r) w.Write(value);
                }
                w.Write(3); w.Write((short)0);
                return data.ToArray();
            }
        }
    }
}
