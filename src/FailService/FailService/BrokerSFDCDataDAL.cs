/*
 * Sends one broker enquiry and an operation flag to the usp_BrokerEnquiry stored procedure through
 * DataAccess, and returns the DataSet it produces.
 */
using System.Data;

using WalkingService;
using VALRIDORPartnerConnect.Model.Empanel;

namespace VALRIDORPartnerConnect.DAL.Empanel
{
    public class BrokerSFDCDataDAL
    {
        public DataSet BrokerEnquiryData(mBrokerEnquiry obj, string flag)
        {
            System.Data.Common.DbCommand dbCommand = null;
            DataAccess dataAccess = new DataAccess();
            // The array is read in groups of four: parameter name, type, value, direction. Every
            // field, the date included, goes as VarChar. The command that DataAccess sets through
            // ref is not used afterwards.
            return dataAccess.GetDataSet("usp_BrokerEnquiry", ref dbCommand, new object[]{
                "@EmplID", SqlDbType.VarChar,obj.EmplID, ParameterDirection.Input,
                "@EmplContID", SqlDbType.VarChar,obj.EmplContID, ParameterDirection.Input,
                "@EnquiryID", SqlDbType.VarChar,obj.EnquiryID, ParameterDirection.Input,
                "@Name", SqlDbType.VarChar,obj.Name, ParameterDirection.Input,
                "@Mobile", SqlDbType.VarChar,obj.Mobile, ParameterDirection.Input,
                "@Email", SqlDbType.VarChar,obj.Email, ParameterDirection.Input,
                "@Project", SqlDbType.VarChar,obj.Project, ParameterDirection.Input,
                "@Status", SqlDbType.VarChar,obj.Status, ParameterDirection.Input,
                "@EnquiryDate", SqlDbType.VarChar,obj.EnquiryDate, ParameterDirection.Input,
                "@flag", SqlDbType.VarChar,flag, ParameterDirection.Input});
        }
    }
}
