/*
 * Tests DBer's paged reads of the call-record table, each test on a new database file that the
 * constructor points DBer at before calling CheckFile.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using Client.BELROBEX;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The call-record database (sound\sounds.db, table SoundList). Under a test host the program folder is the test
    /// runner's, so the file is pointed at a folder of the test run.
    /// </summary>
    [Collection("client")]
    public class DBerTests
    {
        public DBerTests(ErpFixture erp)
        {
            // xUnit builds a new instance for each test, so each test gets its own folder and an
            // empty table.
            string file = Path.Combine(erp.DataFolder, Guid.NewGuid().ToString("N"), "sound", "sounds.db");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            DBer.fileName = file;
            // The private connection string is set alongside fileName so that queries open the
            // same new file.
            typeof(DBer).GetField("connectionStr", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "data source = " + file);
            DBer.CheckFile();
        }

        [Fact]
        public void Pages_the_call_records()
        {
            for (int i = 1; i <= 30; i++)
            {
                DBer.ExecuteNonQuery(string.Format("insert into SoundList (NGUID, PHONE, STATE, UPSTATE, CDATE, RENT) values ('{0}', '138001380{0:00}', 1, 0, '2024-06-01 10:{0:00}:00', 5022)", i));
            }
            int count = 0;
            // 30 rows sorted by CDATE desc at 26 a page: page 2 holds ranks 27 to 30, which are i
            // = 4 down to 1.
            DataTable page = DBer.ExecuteDatable("SoundList", "CDATE desc", 2, 26, ref count);

            Assert.Equal(30, count);
            Assert.Equal(4, page.Rows.Count);
            Assert.Equal("13800138004", page.Rows[0]["PHONE"]);
        }

        [Fact]
        public void An_empty_table_gives_no_page()
        {
            int count = -1;
            // An empty table yields null rather than an empty DataTable, and count is reset from
            // -1 to 0.
            Assert.Null(DBer.ExecuteDatable("SoundList", "CDATE desc", 1, 26, ref count));
            Assert.Equal(0, count);
        }
    }
}
