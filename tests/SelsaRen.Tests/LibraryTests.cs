/*
 * Calls the decrypt tool's helpers directly, with plain values and temporary files, and checks
 * their output text. The backup test covers both script forms and name quoting, and the file and
 * SQL helpers are checked for escaping and splitting. The reporter and results form are checked
 * for how messages are joined, and the filter settings and data serializer for a save followed by
 * a load of the same file. Two tests touch process state: the time-stamp test changes TZ and
 * restores it in finally, and the tooltip test reads a private field by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using SelsaRen.Common.MsSQL.Db;
using SelsaRen.Common.Scripting;
using SelsaRen.Decrypt;
using SelsaRen.Decrypt.Backup;
using SelsaRen.Decrypt.Classes.Helpers;
using SelsaRen.Decrypt.Controls;
using SelsaRen.Decrypt.Extensions;
using SelsaRen.Decrypt.Helpers;
using SelsaRen.Decrypt.UI.Forms;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>
    /// The decrypt tool's helpers as its screens call them.
    /// </summary>
    public class LibraryTests
    {
        [Fact]
        public void BackupScriptUsesADumpDeviceOnlyWithABackupPath()
        {
            // The name ends in "]" and the path below holds a single quote, so the script's
            // escaping of both is checked.
            var database = new DbDescription { Name = "Sales]", ServerVersion = 90 };

            // A backup path makes the script create a dump device; an empty path makes it back up
            // straight to a disk file.
            Assert.True(new BackupHelper(database) { BackupPath = @"C:\Back'ups\" }.BackupScript(database, out string toDevice, out string restoreDevice));
            Assert.True(new BackupHelper(database) { BackupPath = string.Empty }.BackupScript(database, out string toDisk, out string restoreDisk));

            Assert.Contains("EXEC sp_addumpdevice @devtype = 'disk', @logicalname = 'ZenvoLiaBackup_Sales", toDevice);
            // The single quote in the path is doubled inside the SQL string literal.
            Assert.Contains(@"@physicalname = 'C:\Back''ups\ZenvoLiaBackup_Sales", toDevice);
            // Inside brackets the "]" is doubled, so Sales] becomes [Sales]]].
            Assert.Contains("BACKUP DATABASE [Sales]]]\r\n\tTO ZenvoLiaBackup_Sales", toDevice);
            // COPY_ONLY keeps this backup out of the database's regular backup sequence.
            Assert.Contains("\tWITH COPY_ONLY\r\n", toDevice);
            Assert.Contains("\t\tFROM ZenvoLiaBackup_Sales", restoreDevice);
            Assert.DoesNotContain("sp_addumpdevice", toDisk);
            Assert.Contains("\tTO DISK = 'ZenvoLiaBackup_Sales", toDisk);
            // The restore comment and Print text show the name as [Sales]], not in the doubled
            // form used inside the BACKUP statement.
            Assert.Contains("-- Restoring database [Sales]]\r\nPrint 'Restoring database [Sales]]'\r\n", restoreDisk);
            Assert.EndsWith("DROP TABLE #error_status\r\nGO\r\n", restoreDisk);

            // Double quotes are dropped from the device name and an underscore follows: a"b gives
            // ..._ab_, and "Q" gives ..._Q_.
            foreach (var (name, device) in new[] { ("a\"b", "ZenvoLiaBackup_ab_"), ("\"Q\"", "ZenvoLiaBackup_Q_") })
            {
                var quoted = new DbDescription { Name = name, ServerVersion = 90 };
                new BackupHelper(quoted) { BackupPath = string.Empty }.BackupScript(quoted, out string quotedBackup, out _);
                Assert.Contains("\tTO DISK = '" + device, quotedBackup);
            }
        }

        [Fact]
        public void FileHelperEncodesSplitsAndShortensPaths()
        {
            // Each character Windows forbids in file names maps to one substitute, as ":" to "-"
            // and "?" to ";".
            Assert.Equal("a-b}c{d'e@f&g^h%i;", FileHelper.EncodeFileName("a:b>c<d\"e\\f/g|h*i?"));
            Assert.Equal("file.txt", FileHelper.ExtractFileName(@"C:\dir\file.txt"));
            Assert.Equal("file.sql", FileHelper.ExtractFileName(@"\file.sql"));
            Assert.Equal(@"C:\dir", FileHelper.ExtractFilePath(@"C:\dir\file.txt"));
            // A bare file name with no folder gives an empty path.
            Assert.Equal(string.Empty, FileHelper.ExtractFilePath("file.txt"));
            // At a limit of 15, every middle folder is replaced by one "...", leaving the drive
            // and the file name.
            Assert.Equal(@"C:\...\file.txt", FileHelper.GetFilePathForMenu(@"C:\a\bb\cc\dd\file.txt", 15));
            // At 30, the long first folder becomes "..." and the short folders after it are kept.
            Assert.Equal(@"C:\...\b1\c2\file.txt", FileHelper.GetFilePathForMenu(@"C:\aaaaaaaaaaaaaaaaaaaa\b1\c2\file.txt", 30));
            Assert.Equal(@"C:\...\b\c\d\f.txt", FileHelper.GetFilePathForMenu(@"C:\aaaaaaaaaaaaaaaaaaaa\b\c\d\f.txt", 30));
            Assert.Equal("name", FileHelper.Dequote("\"name\""));
            // A limit of 0 is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => FileHelper.GetFilePathForMenu("x", 0));
        }

        [Fact]
        public void ExecutionResultsReporterSavesMessagesInTheFormatOfTheExtension()
        {
            string file = Path.Combine(TestFiles.NewFolder(), "results.txt");

            ExecutionResultsReporter.SaveResults(Messages("one", "two"), file);
            // Messages are joined by newlines with none trailing. The second save, with three
            // messages, replaces the file's text rather than appending to it.
            Assert.Equal("one" + Environment.NewLine + "two", File.ReadAllText(file));

            ExecutionResultsReporter.SaveResults(Messages("one", "two", "three"), file);
            Assert.Equal(string.Join(Environment.NewLine, "one", "two", "three"), File.ReadAllText(file));

            Assert.Equal("Text file (*.txt)|*.txt|Word document (*.docx)|*.docx|Web page (*.html)|*.html|PDF (*.pdf)|*.pdf",
                ExecutionResultsReporter.GetSaveDialogFilter());
            Assert.True(ExecutionResultsReporter.IsExtensionValid("a.pdf"));
            // The extension check is case-sensitive: .pdf passes but .TXT fails.
            Assert.False(ExecutionResultsReporter.IsExtensionValid("a.TXT"));
        }

        private static SqlServerMessage[] Messages(params string[] texts)
        {
            return texts.Select(text => new SqlServerMessage { Message = text }).ToArray();
        }

        [Fact]
        public void ResultsDialogShowsEachMessageOnItsOwnLine()
        {
            foreach (string[] texts in new[] { new[] { "one", "two" }, new[] { "one", "two", "three" } })
            {
                // The form takes the messages at construction into the control named reMessages,
                // found by name through nested containers.
                using (var form = new DecryptionResultsForm(Messages(texts)))
                {
                    Assert.Equal(string.Join(Environment.NewLine, texts), form.Controls.Find("reMessages", true)[0].Text);
                }
            }
        }

        [Fact]
        public void ResultsFileStampUsesTheTwentyFourHourClock()
        {
            // Local hours twelve hours apart: one of them is always 0 or past 12, where a
            // 12-hour clock differs.
            try
            {
                // TZ is switched between two zones and the cached zone data cleared each time, so
                // DateTime.Now follows each zone.
                foreach (string zone in new[] { "UTC", "Etc/GMT-12" })
                {
                    Environment.SetEnvironmentVariable("TZ", zone);
                    TimeZoneInfo.ClearCachedData();

                    // The stamp must parse with the HH pattern and lie within five seconds of
                    // local now; a 12-hour hour would fail the parse or fall outside the range.
                    DateTime stamp = DateTime.ParseExact(DecryptionResultsForm.GetFormattedDateTimeStamp, "yyyyMMdd_HH-mm-ss",
                        System.Globalization.CultureInfo.InvariantCulture);

                    Assert.InRange(DateTime.Now - stamp, TimeSpan.Zero, TimeSpan.FromSeconds(5));
                }
            }
            finally
            {
                // TZ is reset and the cache cleared again, so later tests see the machine's own
                // zone.
                Environment.SetEnvironmentVariable("TZ", null);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void ObjectFilterSettingsRoundTripThroughTheFilterFile()
        {
            string file = Path.Combine(TestFiles.NewFolder(), "filter.xml");
            var saved = new ObjectFilterSettings();
            // Only two flags are turned off. After loading they stay off while the untouched ones
            // read back true, so the load does not reset saved values.
            saved.ObjectFilterValues.Functions = false;
            saved.ObjectFilterValues.NotEncrypted = false;

            saved.Save(file);
            var loaded = new ObjectFilterSettings();
            loaded.Load(file);

            Assert.False(loaded.ObjectFilterValues.Functions);
            Assert.False(loaded.ObjectFilterValues.NotEncrypted);
            Assert.True(loaded.ObjectFilterValues.Procedures && loaded.ObjectFilterValues.Views && loaded.ObjectFilterValues.Encrypted);
            // The filter file is XML naming each kind in a Type attribute.
            Assert.Contains("Type=\"Procedures\"", File.ReadAllText(file));
        }

        [Fact]
        public void DataSerializerWithAPassphraseWritesCipherTextThatOnlyThePassphraseOpens()
        {
            string file = Path.Combine(TestFiles.NewFolder(), "values.dat");
            var values = new ObjectFilterValues { Views = false };

            new DataSerializer<ObjectFilterValues> { Passphrase = "secret" }.Save(values, file);

            // With a passphrase, the property name does not appear in the file text.
            Assert.DoesNotContain("Views", File.ReadAllText(file));
            Assert.False(new DataSerializer<ObjectFilterValues> { Passphrase = "secret" }.Load(file).Views);
            // Loading with another passphrase, or with none, throws instead of returning values.
            Assert.ThrowsAny<Exception>(() => new DataSerializer<ObjectFilterValues> { Passphrase = "other" }.Load(file));
            Assert.ThrowsAny<Exception>(() => new DataSerializer<ObjectFilterValues>().Load(file));
        }

        [Fact]
        public void SqlTextIsQuotedAndCommented()
        {
            // Single quotes are doubled inside the quoted literal, and "]" is doubled inside
            // brackets.
            Assert.Equal("'O''Brien'", SqlHelper.SqlQuoted("O'Brien"));
            Assert.Equal("[a]]b]", SqlHelper.SquareQuoted("a]b"));
            // CR and LF are dropped with no space put in their place, so the lines run together
            // after "-- " and one CRLF ends the comment.
            Assert.Equal("-- onetwo\r\n", CommentsHelper.GetComment("one\r\ntwo"));
            Assert.Equal("-- onetwothree\r\n", CommentsHelper.GetComment("one\ntwo\rthree"));
            // Null input throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => CommentsHelper.GetComment(null));
        }

        [Fact]
        public void DatabaseAndServerExtensions()
        {
            Assert.True(new DbDescription { Name = "msdb" }.IsSystemDatabase());
            // Name matching is case-sensitive, so Master is not taken as a system database; a null
            // description gives false rather than throwing.
            Assert.False(new DbDescription { Name = "Master" }.IsSystemDatabase());
            Assert.False(((DbDescription)null).IsSystemDatabase());

            var server = new MsSQLConnectionInfo("Data Source=localhost,1;Initial Catalog=Sales;Integrated Security=True");
            Assert.Contains("Initial Catalog=Stock", server.GetConnectionString("Stock"));
            // A null database gives an empty Initial Catalog in the connection string.
            Assert.Contains("Initial Catalog=;", server.GetConnectionString((DbDescription)null));
        }

        [Fact]
        public void InfoTipShowsItsTooltipOnTheIcon()
        {
            using (var infoTip = new InfoTip())
            {
                infoTip.SetTooltip("Title", "Description");

                // The tooltip controller is a private field, read by reflection.
                var controller = (ToolTipController)typeof(InfoTip).GetField("toolTipController1",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(infoTip);
                Control icon = infoTip.Controls[0];
                // SetTooltip gives the icon control a super tip holding title and description, and
                // a plain tooltip holding the description alone.
                Assert.Equal(new[] { "Title", "Description" }, controller.GetSuperTip(icon).Items.Select(i => i.Text));
                Assert.Equal("Description", controller.GetToolTip(icon));
            }
        }
    }
}
