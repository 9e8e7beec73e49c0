/*
 * Tests the trial bookkeeping of ProgramValidTools against a real config file: first start, later
 * starts, expiry by days or by items, trimming of imports to the free items, and storing the item
 * count. Each test points SoftwareInfo.CalrivioConfigPath at a fresh temp folder. Parallel runs
 * are disabled because that path is one static value shared by all tests. Stored values are
 * written and read back with AESManage in Base64 form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalrivioPodLib.Transfer.Util;
using ToolsHelper.RegisterInfo;
using ToolsHelper.Tool;
using TransferUI.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TransferUI.Tests
{
    /// <summary>
    /// The trial as ProgramValidTools keeps it, each test on a config file of its own.
    /// </summary>
    public class ProgramValidToolsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own GUID folder, which
        /// Dispose deletes.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string _config;

        public ProgramValidToolsTests()
        {
            _config = Path.Combine(_folder, "Config.xml");
            // Every test sets this before creating ProgramValidTools, so the tools read and write
            // this test's own file.
            SoftwareInfo.CalrivioConfigPath = _config;
        }

        public void Dispose()
        {
            // A test that writes nothing leaves no folder behind, hence the check.
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        private string Stored(string key)
        {
            // Decrypts Base64 cipher text; a value that does not decrypt comes back as an empty
            // string.
            return AESManage.AESDecrypt(CommonTools.GetConfigValue(_config, key), true);
        }

        /// <summary>
        /// A config as the program writes it after the first use.
        /// </summary>
        private void WriteTrial(bool isTimeLimit, DateTime runTime, int freeItems)
        {
            // IsTimeLimit is stored as plain text, while every other value is encrypted.
            CommonTools.WriteConfigValue(_config, "IsTimeLimit", isTimeLimit.ToString());
            CommonTools.WriteConfigValue(_config, "LimitDays", AESManage.AESEncrypt("7", true));
            CommonTools.WriteConfigValue(_config, "LimitItems", AESManage.AESEncrypt("50", true));
            CommonTools.WriteConfigValue(_config, "FreeDays", AESManage.AESEncrypt("7", true));
            CommonTools.WriteConfigValue(_config, "FreeItems", AESManage.AESEncrypt(freeItems.ToString(), true));
            CommonTools.WriteConfigValue(_config, "IsExpiredForever", AESManage.AESEncrypt("false", true));
            // The time is written in the current culture's format, which Convert.ToDateTime reads
            // back the same way.
            CommonTools.WriteConfigValue(_config, "RunTime", AESManage.AESEncrypt(runTime.ToString(), true));
        }

        [Fact]
        public void FirstStartRecordsTheStartTime()
        {
            var tools = new ProgramValidTools();
            tools.VerifyProgramValid();

            Assert.True(tools.InitialUse);
            // Duration makes the difference absolute, so the check passes whether the stored time
            // is slightly before or after now.
            Assert.True((DateTime.Now - Convert.ToDateTime(Stored("RunTime"))).Duration() < TimeSpan.FromMinutes(1));
            Assert.Equal("false", Stored("IsExpiredForever"));
        }

        [Fact]
        public void RunTimeThatDoesNotDecryptCountsAsFirstUse()
        {
            WriteTrial(true, DateTime.Now.AddDays(-3), 9);
            // This replaces a valid RunTime with text that does not decrypt; the tools are then
            // expected to behave as on a first start.
            CommonTools.WriteConfigValue(_config, "RunTime", "not a cipher text");
            var tools = new ProgramValidTools();
            tools.VerifyProgramValid();

            Assert.True(tools.InitialUse);
        }

        [Fact]
        public void LaterStartCountsTheDaysLeftAndResetsTheItems()
        {
            // The start was 3 days and 20 hours ago with 7 limit days. The expected 4 is 7 minus 3
            // whole days, so the partial day is not counted. FreeItems is expected back at
            // LimitItems 50 rather than the stored 9.
            WriteTrial(true, DateTime.Now.AddDays(-3).AddHours(-20), 9);
            var tools = new ProgramValidTools();
            tools.VerifyProgramValid();

            Assert.False(tools.InitialUse);
            Assert.Equal(4, tools.FreeDays);
            Assert.Equal(50, tools.FreeItems);
            Assert.False(tools.IsExpired);
            Assert.Equal("4", Stored("FreeDays"));
        }

        [Fact]
        public void TimeTrialExpiresForeverAfterItsDays()
        {
            // This is 8 days past the start of a 7-day trial. The test expects FreeDays to be 0
            // rather than negative, and IsExpiredForever to be written as true.
            WriteTrial(true, DateTime.Now.AddDays(-8), 9);
            var tools = new ProgramValidTools();
            tools.VerifyProgramValid();

            Assert.Equal(0, tools.FreeDays);
            Assert.True(tools.IsExpired);
            Assert.Equal("true", Stored("IsExpiredForever"));
        }

        [Fact]
        public void ItemTrialExpiresWithNoItemsLeft()
        {
            // An item trial that started now with 0 items left, so expiry can come only from the
            // item count.
            WriteTrial(false, DateTime.Now, 0);
            var tools = new ProgramValidTools();
            tools.VerifyProgramValid();

            Assert.True(tools.IsExpired);
        }

        [Fact]
        public void ImportIsTrimmedToTheFreeItems()
        {
            // No config is written here; FreeItems is set directly.
            var tools = new ProgramValidTools { FreeItems = 50 };

            string[] files = Enumerable.Range(0, 80).Select(i => "file" + i).ToArray();
            // With 80 names and 50 free items, the first 50 are kept in order and IsExceedLimit is
            // set.
            Assert.Equal(files.Take(50), tools.CheckImportDeviceData(files));
            Assert.True(tools.IsExceedLimit);

            var models = Enumerable.Range(0, 10).Select(i => new ImportAppleFileModel()).ToList();
            // With 10 models within the 50 free, the same list instance comes back and
            // IsExceedLimit is cleared, so the flag reflects only the latest call.
            Assert.Same(models, tools.CheckImportDeviceData(models));
            Assert.False(tools.IsExceedLimit);

            var data = new Dictionary<string, List<string>>
            {
                { "a", Enumerable.Repeat("x", 30).ToList() },
                { "b", Enumerable.Repeat("y", 40).ToList() }
            };
            // The count runs across keys: "a" uses 30 of the 50, leaving 20 for "b", which is cut
            // from 40 to 20.
            var trimmed = tools.CheckImportDictionaryData(data);
            Assert.Equal(30, trimmed["a"].Count);
            Assert.Equal(20, trimmed["b"].Count);
            Assert.True(tools.IsExceedLimit);
        }

        [Fact]
        public void RecordTransFreeCountStoresNoLessThanZero()
        {
            WriteTrial(false, DateTime.Now, 9);
            var tools = new ProgramValidTools();
            // A negative count is expected to end up as 0, both in the property and in the stored
            // value.
            tools.RecordTransFreeCount(-3);

            Assert.Equal(0, tools.FreeItems);
            Assert.Equal("0", Stored("FreeItems"));
        }
    }
}
