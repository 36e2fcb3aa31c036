using System.Configuration;
using MySqlConnector;
using WalkinService;
using Xunit;

namespace FailService.Tests
{
    public class ProgramTests
    {
        static void Sql(string sql)
        {
            using (var connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["godrejcpmsConnectionString"].ConnectionString))
            {
                connection.Open();
                new MySqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        [Fact]
        public void GetEmpanelmentContactDetails_ReadsTheStoredContact()
        {
            Sql("REPLACE INTO EmpanelmentContact (EmplContID, Name, Pan_No, EmpanelmentID, Communication_Country) VALUES ('T-GET', 'Asha', 'ABCDE1234F', 'E-9', 'India')");

            var contact = Program.GetEmpanelmentContactDetails("T-GET");

            Assert.Equal("T-GET", contact.EmplContID);
            Assert.Equal("Asha", contact.Name);
            Assert.Equal("ABCDE1234F", contact.Pan_No);
            Assert.Equal("E-9", contact.EmpanelmentID);
            Assert.Equal("India", contact.Communication_Country);
            Assert.Equal("", contact.Email);
            Assert.Null(Program.GetEmpanelmentContactDetails("T-UNKNOWN"));
        }
    }
}
