/*
 * Row shape for a broker enquiry as sent to usp_BrokerEnquiry; every field, the date included, is
 * held as a string.
 */
namespace VALRIDORPartnerConnect.Model.Empanel
{
    public class mBrokerEnquiry
    {
        public string EmplID { get; set; }
        public string EmplContID { get; set; }
        public string EnquiryID { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string Project { get; set; }
        public string Status { get; set; }
        public string EnquiryDate { get; set; }
    }
}
