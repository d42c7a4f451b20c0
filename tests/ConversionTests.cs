/*
 * Checks three parts with no running program: the .dld to I2C script converter, the .mbm mailbox
 * import, and the ConfigData variable store. Each test gets its own temporary folder, created in
 * the constructor and deleted with its contents in Dispose, and writes its input files there
 * through Write. Scripts that the converters produce are also preparsed by CScriptEngine, so a
 * test fails both when the text differs and when the engine rejects it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using I2C_ScriptEngine;
using Xunit;

namespace USBtoI2C.Tests
{
    /// <summary>
    /// The converters and the variable store: DLD2IICConverter (.dld to I2C script),
    /// MailboxImport (.mbm XML to variables and script) and ConfigData (index tables, values).
    /// </summary>
    public class ConversionTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form gives each test instance its own folder, so tests never see each
        /// other's files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));

        public ConversionTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        private static ConfigData NewConfigData()
        {
            // as MainForm.InitStruct builds it
            ConfigData data = new ConfigData();
            // Fills 32 variable slots and 16 flag slots. The tests read slot 7 and flag 15, so
            // smaller lists would throw.
            for (int i = 0; i < 32; i++)
            {
                data.VarSettings.Add(new VariableSettings());
                if (i < 16)
                    data.FlagsSettings.Add(default(FlagSettings));
            }
            return data;
        }

        private static void AssertCompiles(string script, IVariableInfo vars)
        {
            // Variables may be null, as for the bootloader script, which names none.
            CScriptEngine engine = new CScriptEngine();
            engine.SetVariables(vars);
            List<CmdInfo> commands = new List<CmdInfo>();
            RunResult res = engine.GetPreparsedInfo(script, ref commands);
            // Success means a non-negative result and at least one preparsed command. On failure
            // the message gives the row and column of the error.
            Assert.True(res.result >= 0, "syntax error at " + res.RowPos + ":" + res.ColPos);
            Assert.NotEmpty(commands);
        }

        [Fact]
        public void DldBecomesTheBootloaderScriptTheEngineRuns()
        {
            // Three records after FF: command 38, command 39 with 18 data bytes, and the closing
            // 3B, each carrying the key AABB.
            string dld = Write("boot.dld", "FF38AABB\r\nFF39AABB000102030405060708090A0B0C0D0E0F1011\r\nFF3BAABB\r\n");
            string script, err;

            Assert.True(new DLD2IICConverter().ConvertDLDToIICScript(0x08, enumBootloaderType.SW, dld, out script, out err), err);

            // The 22-byte 39 record (ff 39 aa bb plus 00..11) is split in two. The first write
            // carries 16 bytes with offset 00, and the rest, 0c..11, follow with offset 10. Both
            // the 38 and the 39 records are followed by a delay (300 and 100) and a three-byte
            // status read; the closing 3B record is not.
            Assert.Equal(
                "w 08 08 00 ff 38 aa bb p\r\n[delay=300] \r\nw 08 00 p \r\nr 08 x x x p\r\n" +
                "w 08 08 00 ff 39 aa bb 00 01 02 03 04 05 06 07 08 09 0a 0b p\r\n" +
                "w 08 08 10 0c 0d 0e 0f 10 11 p\r\n[delay=100] \r\nw 08 00 p \r\nr 08 x x x p\r\n" +
                "w 08 08 00 ff 3b aa bb p\r\n", script);
            AssertCompiles(script, null);
        }

        [Fact]
        public void DldConverterRefusesBadAddressMissingFileAndBadLines()
        {
            DLD2IICConverter conv = new DLD2IICConverter();
            string good = Write("good.dld", "FF38AABB\r\nFF39AABB0001\r\n");
            string script, err;

            // 0x80 lies outside the 7-bit range 1..7F.
            Assert.False(conv.ConvertDLDToIICScript(0x80, enumBootloaderType.HW, good, out script, out err));
            Assert.Equal("Incorrect address! It should be in 1..7f range.", err);

            Assert.False(conv.ConvertDLDToIICScript(0x08, enumBootloaderType.HW, Path.Combine(dir, "none.dld"), out script, out err));
            Assert.Equal("DLD file does not exists!", err);

            Assert.False(conv.ConvertDLDToIICScript(0x08, enumBootloaderType.HW, Write("cmd.dld", "FF37AABB\r\n"), out script, out err));
            Assert.Equal("Fail as getting correct bootloader commands (38) from dld file. 1 line error!", err);

            Assert.False(conv.ConvertDLDToIICScript(0x08, enumBootloaderType.HW, Write("len.dld", "FF38AABB\r\nFF39AABB0001\r\nFF39AABB00\r\n"), out script, out err));
            Assert.Equal("Fail as getting correct line length from dld file. 3 line error!", err);
            Assert.Equal("", script);

            // a closing FF3B line shorter than its bootloader key
            Assert.False(conv.ConvertDLDToIICScript(0x08, enumBootloaderType.HW, Write("end.dld", "FF38AABB\r\nFF39AABB0001\r\nFF3BAA\r\n"), out script, out err));
            Assert.Equal("Fail as getting correct line length from dld file. 3 line error!", err);
        }

        [Fact]
        public void MailboxMapGivesTheScriptAndTheOutboxVariables()
        {
            // One inbox register, Cmd, one byte at 0x00, and two outbox registers: Speed, two
            // bytes at 0x10, and Count, four bytes at 0x12.
            string mbm = Write("map.mbm",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<MailboxMap>\r\n" +
                "  <ProductionRegMap Offset=\"0x00\" Type=\"byte\" Access=\"W\" Name=\"Cmd\" Size=\"1\" Default=\"0\" Box=\"Inbox\" />\r\n" +
                "  <ProductionRegMap Offset=\"0x10\" Type=\"int\" Access=\"R\" Name=\"Speed\" Size=\"2\" Default=\"0\" Box=\"Outbox\" />\r\n" +
                "  <ProductionRegMap Offset=\"0x12\" Type=\"long\" Access=\"R\" Name=\"Count\" Size=\"4\" Default=\"0\" Box=\"Outbox\" />\r\n" +
                "</MailboxMap>\r\n");
            MailboxImport mailbox = new MailboxImport();
            ConfigData vars = NewConfigData();
            string err, script;

            // The map is read first, because the sizes, the script and the variables below all
            // come from it.
            Assert.Equal(0, mailbox.ReadMBM(mbm, out err));
            Assert.Equal(1, mailbox.GetInboxSize());
            Assert.Equal(2, mailbox.GetOutboxSize());
            Assert.Equal(0, mailbox.GetScript(0x08, out script));
            // The finally block runs even when LoadVarsToStruct throws, so the variables INI
            // setting is restored for later tests either way.
            try
            {
                mailbox.LoadVarsToStruct(ref vars);
            }
            finally
            {
                // LoadVarsToStruct points the variables INI at the .mbm, as the program does
                VariablesPersistantData.SetVarsIniFileName(VariablesPersistantData.GetVarsIniFileName());
            }

            string[] lines = script.Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Contains("w 08 00 01 p", lines);
            // Outbox reads fill the most significant byte first: @1Speed then @0Speed, and for
            // Count @3 down to @0.
            Assert.Contains("w 08 10 p r 08 @1Speed @0Speed p", lines);
            Assert.Contains("w 08 12 p r 08 @3Count @2Count @1Count @0Count p", lines);
            // An address outside the 7-bit range makes GetScript return -1.
            Assert.Equal(-1, mailbox.GetScript(0x80, out script));

            // Only the outbox registers become variables, in slots 0 and 1; the map's "long"
            // appears as "long int". Later slots stay inactive with default names, and flag 15
            // gets one too.
            Assert.True(vars.VarSettings[0].Active);
            Assert.Equal("Speed", vars.VarSettings[0].VariableName);
            Assert.Equal("int", vars.VarSettings[0].Type);
            Assert.Equal("long int", vars.VarSettings[1].Type);
            Assert.False(vars.VarSettings[2].Active);
            Assert.Equal("Key3", vars.VarSettings[2].VariableName);
            Assert.Equal("Var8", vars.VarSettings[7].VariableName);
            Assert.Equal("gfF", vars.FlagsSettings[15].FlagName);

            // The index table is built from the loaded settings before the script naming Speed and
            // Count is compiled against them.
            vars.CreateIndexTable();
            AssertCompiles(string.Join("\r\n", lines), vars);
        }

        [Fact]
        public void MailboxMapOfAnotherFormatIsRefused()
        {
            string err;
            // Text that is not XML gives -1; the message keeps the program's own spelling.
            Assert.Equal(-1, new MailboxImport().ReadMBM(Write("bad.mbm", "not xml"), out err));
            Assert.Contains("Cann't load file", err);
            // Well-formed XML whose entry lacks the other attributes gives -2 and a format
            // message.
            Assert.Equal(-2, new MailboxImport().ReadMBM(Write("short.mbm", "<?xml version=\"1.0\"?>\r\n<Map><ProductionRegMap Offset=\"0x00\" /></Map>"), out err));
            Assert.Contains("format", err);
        }

        [Fact]
        public void ConfigDataIndexesActiveVariablesAndFlags()
        {
            ConfigData data = NewConfigData();
            string[] names = { "a", "b", "c", "d" };
            for (int i = 0; i < names.Length; i++)
            {
                data.VarSettings[i].VariableName = names[i];
                data.VarSettings[i].Active = (i == 1 || i == 3);
            }
            // The entry is read, changed and stored back, so the change lands in the list even if
            // the list hands out copies.
            FlagSettings flag = data.FlagsSettings[2];
            flag.Active = true;
            data.FlagsSettings[2] = flag;

            data.CreateIndexTable();

            int[] indexes = null, aux = null, flags = null;
            data.GetIndexTable(ref indexes);
            data.GetAuxIndexTable(ref aux);
            data.GetFlagsIndexTable(ref flags);
            // The main table lists the slots of the active variables in order, then -1: b and d
            // are active, so it starts 1, 3, -1.
            Assert.Equal(new[] { 1, 3, -1 }, new[] { indexes[0], indexes[1], indexes[2] });
            // The aux table maps each slot to its position among the active ones, or -1: a → -1, b
            // → 0, c → -1, d → 1.
            Assert.Equal(new[] { -1, 0, -1, 1 }, new[] { aux[0], aux[1], aux[2], aux[3] });
            Assert.Equal(new[] { 2, -1 }, new[] { flags[0], flags[1] });
            Assert.Equal(2, data.GetActiveVarsCount());
            Assert.Equal(1, data.GetActiveFlagsCount());
            // A name lookup answers only for active variables: inactive "a" gives -1.
            Assert.Equal(3, data.GetIndexByName("d"));
            Assert.Equal(-1, data.GetIndexByName("a"));
        }

        [Fact]
        public void ConfigDataValueFollowsTypeSignScaleAndOffset()
        {
            ConfigData data = NewConfigData();
            Func<string, bool, byte[], double> value = (type, sign, bytes) =>
            {
                // Each call rewrites slot 0 with scale 2 and offset 1, so every case gives raw * 2
                // + 1 and the cases do not affect each other.
                VariableSettings v = data.VarSettings[0];
                v.Type = type;
                v.Sign = sign;
                v.Scale = 2;
                v.Offset = 1;
                for (int i = 0; i < 4; i++)
                    data.SetVariable(0, i, bytes[i]);
                return data.GetValue(0);
            };

            // A byte uses only the first byte. Signed 0xFF is -1, and -1 * 2 + 1 = -1; unsigned it
            // is 255, and 255 * 2 + 1 = 511. The 0x12 is ignored.
            Assert.Equal(-1, value("byte", true, new byte[] { 0xFF, 0x12, 0, 0 }));
            Assert.Equal(511, value("byte", false, new byte[] { 0xFF, 0x12, 0, 0 }));
            // Int reads two bytes little-endian. FE FF signed is -2, and -2 * 2 + 1 = -3; 34 12
            // unsigned is 0x1234, while the third byte is ignored.
            Assert.Equal(-3, value("int", true, new byte[] { 0xFE, 0xFF, 0x12, 0 }));
            Assert.Equal(2 * 0x1234 + 1, value("int", false, new byte[] { 0x34, 0x12, 0xFF, 0 }));
            // All four FF bytes give -1 signed, so -1 * 2 + 1 = -1, or uint.MaxValue unsigned.
            Assert.Equal(-1, value("long int", true, new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }));
            Assert.Equal(2.0 * uint.MaxValue + 1, value("long int", false, new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }));
            // The four bytes are read as an IEEE float: 1.5 * 2 + 1 = 4.
            Assert.Equal(4, value("float", true, BitConverter.GetBytes(1.5f)));
        }
    }
}
