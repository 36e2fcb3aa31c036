/*
 * Re-synchronises stored broker enquiries from a web API for each employee ID that a stored
 * procedure returns. Main takes the ID list through DataAccess. For each ID, UpdateData loads the
 * contact row and calls the enquiry API with the contact's PAN. It then deletes that contact's
 * stored enquiries and inserts the fetched ones through BrokerSFDCDataDAL. Progress and errors go
 * to the console and to a daily log file beside the executable, and PANs whose update threw go to
 * a separate daily file and to the shared static failedPanNo list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Data;
using System.IO;
using System.Reflection;

using WalkingService;
using VALRIDORPartnerConnect.CommonUtility;
using VALRIDORPartnerConnect.Model.Empanel;
using VALRIDORPartnerConnect.DAL.Empanel;

namespace WalkinService
{
    /// <summary>
    /// Console entry point; every member is static, so the static failedPanNo list is the only
    /// state shared between calls.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Collects the PAN of each contact whose update threw and for which a contact had been
        /// loaded; it is filled alongside the PAN_FAILED log file.
        /// </summary>
        public static List<string> failedPanNo = new List<string>();

        /// <summary>
        /// Runs one pass over all IDs; exits normally even when the ID query fails, because that
        /// failure is caught and logged.
        /// </summary>
        static void Main(string[] args)
        {
            System.Data.Common.DbCommand dbCommand = null;
            DataAccess dataAccess = new DataAccess();

            try
            {
                Log("Start", "===========================================================================");
                // No parameters are passed, so the parameter array is empty and
                // BuildSqlParameterArray adds nothing; the IDs are read from the first result
                // table.
                var bookingEmplIDs = dataAccess.GetDataSet("usp_GetBookingEmplID", ref dbCommand).Tables[0];
                int totalCount = bookingEmplIDs.Rows.Count;
                int i = 0;
                foreach (DataRow dr in bookingEmplIDs.Rows)
                {
                    i++;
                    // Writes the 1-based position over the total, e.g. "3/10" for the third of ten
                    // rows.
                    Log("Progess", i + "/" + totalCount);
                    // The EmplID column value is passed as the contact ID; UpdateData catches its
                    // own exceptions, so one failing row does not stop the loop.
                    UpdateData(dr["EmplID"].ToString());
                }

            }
            catch (Exception ex)
            {
                Log("Error", ex.Message + "\tStack error:" + ex.StackTrace);
            }
            Log("End", "===========================================================================");
            // An empty type makes getLogText return no timestamp, so this writes a blank console
            // line and a separator-only line to the log file.
            Log("", "");
        }

        /// <summary>
        /// Calls usp_EmpanelmentContact with every contact field plus a flag; the flag selects what
        /// the procedure does, and the caller reads the result set.
        /// </summary>
        public static DataSet EmpanelmentContactData(mEmpanelmentContact empl, string flag)
        {
            System.Data.Common.DbCommand dbCommand = null;
            DataAccess dataAccess = new DataAccess();
            // Each parameter takes four consecutive slots in the order name, type, value,
            // direction, which is the layout BuildSqlParameterArray reads in steps of four; a slot
            // out of place shifts every later parameter.
            return dataAccess.GetDataSet("usp_EmpanelmentContact", ref dbCommand, new object[]{
                "@EmplContID", SqlDbType.VarChar,empl.EmplContID, ParameterDirection.Input,
                "@Name", SqlDbType.VarChar,empl.Name, ParameterDirection.Input,
                "@Mobile", SqlDbType.VarChar,empl.Mobile, ParameterDirection.Input,
                "@Email", SqlDbType.VarChar,empl.Email, ParameterDirection.Input,
                "@Pan_No", SqlDbType.VarChar,empl.Pan_No, ParameterDirection.Input,
                "@Service_Tax_No", SqlDbType.VarChar,empl.Service_Tax_No, ParameterDirection.Input,
                "@TIN_No", SqlDbType.VarChar,empl.TIN_No, ParameterDirection.Input,
                "@Company_Name", SqlDbType.VarChar,empl.Company_Name, ParameterDirection.Input,
                "@Enterprise_Membership_ID", SqlDbType.VarChar,empl.Enterprise_Membership_ID, ParameterDirection.Input,
                "@Region", SqlDbType.VarChar,empl.Region, ParameterDirection.Input,
                "@BrokerID", SqlDbType.VarChar,empl.BrokerID, ParameterDirection.Input,
                "@SAP_Vendor_Code", SqlDbType.VarChar,empl.SAP_Vendor_Code, ParameterDirection.Input,
                "@username", SqlDbType.VarChar,empl.username, ParameterDirection.Input,
                "@password", SqlDbType.VarChar,empl.password, ParameterDirection.Input,
                "@createddate", SqlDbType.VarChar,empl.createddate, ParameterDirection.Input,
                "@Request_Pwd", SqlDbType.VarChar,empl.Request_Pwd, ParameterDirection.Input,
                "@Deviceid", SqlDbType.VarChar,empl.Deviceid, ParameterDirection.Input,
                "@platform", SqlDbType.VarChar,empl.platform, ParameterDirection.Input,
                "@mailsend", SqlDbType.VarChar,empl.mailsend, ParameterDirection.Input,
                "@pwdsend", SqlDbType.VarChar,empl.pwdsend, ParameterDirection.Input,
                "@ProfilePic", SqlDbType.VarChar,empl.ProfilePic, ParameterDirection.Input,
                "@BrokerAccountID", SqlDbType.VarChar,empl.BrokerAccountID, ParameterDirection.Input,
                "@BrokerContactID", SqlDbType.VarChar,empl.BrokerContactID, ParameterDirection.Input,
                "@Status", SqlDbType.VarChar,empl.Status, ParameterDirection.Input,
                "@PanCerti", SqlDbType.VarChar,empl.PanCerti, ParameterDirection.Input,
                "@EmpanelmentID", SqlDbType.VarChar,empl.EmpanelmentID, ParameterDirection.Input,
                "@Billing_City", SqlDbType.VarChar,empl.Billing_City, ParameterDirection.Input,
                "@Billing_Zip", SqlDbType.VarChar,empl.Billing_Zip, ParameterDirection.Input,
                "@Billing_Street", SqlDbType.VarChar,empl.Billing_Street, ParameterDirection.Input,
                "@Billing_State", SqlDbType.VarChar,empl.Billing_State, ParameterDirection.Input,
                "@Billing_Country", SqlDbType.VarChar,empl.Billing_Country, ParameterDirection.Input,
                "@Registered_City", SqlDbType.VarChar,empl.Registered_City, ParameterDirection.Input,
                "@Registered_Zip", SqlDbType.VarChar,empl.Registered_Zip, ParameterDirection.Input,
                "@Registered_Street", SqlDbType.VarChar,empl.Registered_Street, ParameterDirection.Input,
                "@Registered_State", SqlDbType.VarChar,empl.Registered_State, ParameterDirection.Input,
                "@Registered_Country", SqlDbType.VarChar,empl.Registered_Country, ParameterDirection.Input,
                "@Communication_City", SqlDbType.VarChar,empl.Communication_City, ParameterDirection.Input,
                "@Communication_Zip", SqlDbType.VarChar,empl.Communication_Zip, ParameterDirection.Input,
                "@Communication_Street", SqlDbType.VarChar,empl.Communication_Street, ParameterDirection.Input,
                "@Communication_State", SqlDbType.VarChar,empl.Communication_State, ParameterDirection.Input,
                "@Communication_Country", SqlDbType.VarChar,empl.Communication_Country, ParameterDirection.Input,
                "@flag", SqlDbType.VarChar,flag, ParameterDirection.Input});
        }

        /// <summary>
        /// Returns null when the procedure yields no rows, so callers must check before using the
        /// result.
        /// </summary>
        public static mEmpanelmentContact GetEmpanelmentContactDetails(string EmplContID)
        {
            mEmpanelmentContact empl = new mEmpanelmentContact();
            empl.EmplContID = EmplContID;
            // Only EmplContID is set on the object before the call, and flag "A" is used for this
            // lookup.
            DataSet ds = EmpanelmentContactData(empl, "A");
            // Only the first row is mapped; any further rows are ignored.
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];

                // ToString on a DBNull value yields an empty string, so NULL columns become ""
                // rather than null.
                empl.EmplContID = dr["EmplContID"].ToString();
                empl.Name = dr["Name"].ToString();
                empl.Mobile = dr["Mobile"].ToString();
                empl.Email = dr["Email"].ToString();
                empl.Pan_No = dr["Pan_No"].ToString();
                empl.Service_Tax_No = dr["Service_Tax_No"].ToString();
                empl.TIN_No = dr["TIN_No"].ToString();
                empl.Company_Name = dr["Company_Name"].ToString();
                empl.Enterprise_Membership_ID = dr["Enterprise_Membership_ID"].ToString();
                empl.Region = dr["Region"].ToString();
                empl.BrokerID = dr["BrokerID"].ToString();
                empl.SAP_Vendor_Code = dr["SAP_Vendor_Code"].ToString();
                empl.username = dr["username"].ToString();
                empl.password = dr["password"].ToString();
                empl.createddate = dr["createddate"].ToString();
                empl.Request_Pwd = dr["Request_Pwd"].ToString();
                empl.Deviceid = dr["Deviceid"].ToString();
                empl.platform = dr["platform"].ToString();
                empl.mailsend = dr["mailsend"].ToString();
                empl.pwdsend = dr["pwdsend"].ToString();
                empl.ProfilePic = dr["ProfilePic"].ToString();
                empl.BrokerAccountID = dr["BrokerAccountID"].ToString();
                empl.BrokerContactID = dr["BrokerContactID"].ToString();
                empl.Status = dr["Status"].ToString();
                empl.PanCerti = dr["PanCerti"].ToString();
                empl.EmpanelmentID = dr["EmpanelmentID"].ToString();
                empl.Billing_City = dr["Billing_City"].ToString();
                empl.Billing_Zip = dr["Billing_Zip"].ToString();
                empl.Billing_Street = dr["Billing_Street"].ToString();
                empl.Billing_State = dr["Billing_State"].ToString();
                empl.Billing_Country = dr["Billing_Country"].ToString();
                empl.Registered_City = dr["Registered_City"].ToString();
                empl.Registered_Zip = dr["Registered_Zip"].ToString();
                empl.Registered_Street = dr["Registered_Street"].ToString();
                empl.Registered_State = dr["Registered_State"].ToString();
                empl.Registered_Country = dr["Registered_Country"].ToString();
                empl.Communication_City = dr["Communication_City"].ToString();
                empl.Communication_Zip = dr["Communication_Zip"].ToString();
                empl.Communication_Street = dr["Communication_Street"].ToString();
                empl.Communication_State = dr["Communication_State"].ToString();
                empl.Communication_Country = dr["Communication_Country"].ToString();
                return empl;
            }
            else
                return null;
        }

        /// <summary>
        /// Replaces the stored enquiries of one contact with those returned by the API; it catches
        /// every exception, so the caller always continues with the next ID.
        /// </summary>
        private static void UpdateData(string EmplContID)
        {
            mEmpanelmentContact contact = null;
            try
            {
                // If no contact row exists this is null, the Pan_No access below throws, and the
                // catch logs only the error because there is no PAN to record.
                contact = GetEmpanelmentContactDetails(EmplContID);
                // An empty PAN, including one read from a NULL column, skips the API call and
                // leaves stored enquiries untouched.
                if (contact.Pan_No != "")
                {
                    // The PAN is appended directly to the configured base URL, so the setting must
                    // end where the PAN belongs.
                    string url = System.Configuration.ConfigurationManager.AppSettings["EnquiryApiUrl"] + contact.Pan_No;
                    string responseText;
                    using (HttpWebResponse response = (HttpWebResponse)WebRequest.Create(url).GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        responseText = reader.ReadToEnd();
                    }
                    // The response body is expected to be a JSON array of enquiries.
                    List<mBrokerEnquirySFDC> enquiries = Common.JSONDeSerialize<List<mBrokerEnquirySFDC>>(responseText);
                    Log("Count", "Enquiries fetched " + enquiries.Count());
                    Log("Activity", "Deleting Broker Enquiries");
                    // Deletion runs only after the fetch and parse succeed, so a failing API call
                    // leaves the existing enquiries in place.
                    DeleteBrokerEnquiry(contact.EmpanelmentID, EmplContID);
                    Log("Activity", "Adding Broker Enquiries");
                    // If an insert throws partway, the old rows are already gone and only the
                    // enquiries before it are stored; the catch then records the PAN as failed.
                    foreach (mBrokerEnquirySFDC enq in enquiries)
                    {
                        var obj = enq.ToBrokerEnquiry();
                        obj.EmplContID = EmplContID;
                        // The contact's EmpanelmentID is stored as EmplID, matching the key passed
                        // to DeleteBrokerEnquiry.
                        obj.EmplID = contact.EmpanelmentID;
                        AddBrokerEnquiry(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                if (contact != null)
                {
                    Log_Failed(contact.Pan_No);
                    failedPanNo.Add(contact.Pan_No);
                }
                Log("Error", ex.Message + "\tStack error:" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Flag "B" makes BrokerEnquiryData insert the given enquiry.
        /// </summary>
        public static void AddBrokerEnquiry(mBrokerEnquiry obj)
        {
            BrokerSFDCDataDAL brokerDAL = new BrokerSFDCDataDAL();
            brokerDAL.BrokerEnquiryData(obj, "B");
        }

        /// <summary>
        /// Builds an enquiry holding only the two keys and calls BrokerEnquiryData with flag "A" to
        /// delete that contact's rows.
        /// </summary>
        public static void DeleteBrokerEnquiry(string EmplID, string EmplContID)
        {
            BrokerSFDCDataDAL brokerDAL = new BrokerSFDCDataDAL();
            mBrokerEnquiry obj = new mBrokerEnquiry();
            obj.EmplContID = EmplContID;
            obj.EmplID = EmplID;
            brokerDAL.BrokerEnquiryData(obj, "A");
        }

        /// <summary>
        /// The console gets the bare message, while the file line is the timestamp, a tab-space-tab
        /// separator, then the message.
        /// </summary>
        static void Log(string type, string message)
        {
            Console.WriteLine(message);
            string timestamp = getLogText(type);
            // File.AppendText creates the daily file but not the folder, so a Logs directory must
            // already exist next to the executing assembly or this throws.
            using (StreamWriter w = File.AppendText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                "Logs", getLogFileName())))
            {
                w.WriteLine(timestamp + "\t \t" + message);
            }
        }

        /// <summary>
        /// Appends one PAN per line to the daily failed-PAN file in the same Logs folder.
        /// </summary>
        static void Log_Failed(string pan)
        {
            using (StreamWriter w = File.AppendText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                "Logs", getFailedPanLogFileName())))
            {
                w.WriteLine(pan);
            }
        }

        /// <summary>
        /// The timestamp uses DateTime.Now in the current culture's default format.
        /// </summary>
        static string getLogText(string type)
        {
            if (type != "")
            {
                return "[" + DateTime.Now.ToString() + "]";
            }
            else
                return "";
        }

        /// <summary>
        /// Naming by local date in yyyy_MM_dd form makes all runs on one day share a file, and a
        /// run crossing midnight continues in the next day's file.
        /// </summary>
        static string getLogFileName()
        {
            return "LOG_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt";

        }

        /// <summary>
        /// Uses the same daily naming as getLogFileName, so failed PANs from several runs on one
        /// day accumulate in one file.
        /// </summary>
        static string getFailedPanLogFileName()
        {
            return "PAN_FAILED_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt";

        }
    }
}
