/*
 * Integration tests that run Program against a seeded MariaDB database. Sql runs raw statements on
 * the configured connection, both to seed tables and to read them back, and returns column 0 of
 * each row as a string. One test checks that a stored contact is read back by its ID. The other
 * empties both tables, seeds contacts and enquiries, clears today's failure log, runs Main by
 * reflection and compares the resulting rows and log lines.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using MySqlConnector;
using WalkinService;
using Xunit;

namespace FailService.Tests
{
    // Needs MariaDB with schema.sql loaded and stubs/EnquiryApi serving enquiries.json (see .ci/run).
    public class ProgramTests
    {
        static List<string> Sql(string sql)
        {
            var rows = new List<string>();
            using (var connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["godrejcpmsConnectionString"].ConnectionString))
            {
                connection.Open();
                // Seeding statements return no rows and so give an empty list; GetString(0) needs
                // the first column to be non-null.
                using (var reader = new MySqlCommand(sql, connection).ExecuteReader())
                    while (reader.Read())
                        rows.Add(reader.GetString(0));
            }
            return rows;
        }

        [Fact]
        public void GetEmpanelmentContactDetails_ReadsTheStoredContact()
        {
            // REPLACE overwrites a T-GET row left by an earlier run instead of failing on a
            // duplicate key.
            Sql("REPLACE INTO EmpanelmentContact (EmplContID, Name, Pan_No, EmpanelmentID, Communication_Country) VALUES ('T-GET', 'Asha', 'ABCDE1234F', 'E-9', 'India')");

            var contact = Program.GetEmpanelmentContactDetails("T-GET");

            Assert.Equal("T-GET", contact.EmplContID);
            Assert.Equal("Asha", contact.Name);
            Assert.Equal("ABCDE1234F", contact.Pan_No);
            Assert.Equal("E-9", contact.EmpanelmentID);
            Assert.Equal("India", contact.Communication_Country);
            // Email was never inserted, yet the contact must report it as an empty string rather
            // than null.
            Assert.Equal("", contact.Email);
            // An ID with no stored row must give null, not an empty contact.
            Assert.Null(Program.GetEmpanelmentContactDetails("T-UNKNOWN"));
        }

        [Fact]
        public void Main_ReplacesEachBrokersEnquiriesAndLogsFailedPans()
        {
            Sql("DELETE FROM EmpanelmentContact; DELETE FROM BrokerEnquiry;" +
                " INSERT INTO EmpanelmentContact (EmplContID, Pan_No, EmpanelmentID) VALUES ('T1', 'NOTHELD00X', 'E-1'), ('T2', 'ABCDE1234F', 'E-2'), ('T3', '', 'E-3');" +
                " INSERT INTO BrokerEnquiry (EmplID, EmplContID, EnquiryID) VALUES ('E-2', 'T2', 'OLD'), ('E-3', 'T3', 'KEEP')");
            string logs = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Logs");
            Directory.CreateDirectory(logs);
            // The failure log is named by today's date, so deleting it first leaves only lines
            // written by this run.
            string failed = Path.Combine(logs, "PAN_FAILED_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt");
            File.Delete(failed);

            // Main is non-public and static, so it is reached through reflection and given an
            // empty argument array.
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });

            // CONCAT_WS skips NULL columns, so the untouched row reads as E-3|T3|KEEP. E-2's OLD
            // row must be replaced by its two fetched enquiries, while T3, with an empty PAN,
            // keeps its row.
            Assert.Equal(new[] {
                "E-2|T2|E-1|Kiran|9800000001|kiran@example.com|Godrej Air|Open|2026-12-01",
                "E-2|T2|E-2|Neha|9800000002|neha@example.com|Godrej Park|Closed|2026-12-02",
                "E-3|T3|KEEP" },
                Sql("SELECT CONCAT_WS('|', EmplID, EmplContID, EnquiryID, Name, Mobile, Email, Project, Status, EnquiryDate) FROM BrokerEnquiry ORDER BY EmplContID, EnquiryID"));
            // Only T1's PAN is expected in the log.
            Assert.Equal(new[] { "NOTHELD00X" }, File.ReadAllLines(failed));
        }
    }
}
