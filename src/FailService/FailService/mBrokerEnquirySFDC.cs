/*
 * Enquiry record named as in its JSON source, with a conversion into the stored enquiry shape.
 */
namespace VALRIDORPartnerConnect.Model.Empanel
{
    public class mBrokerEnquirySFDC
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Mobile__c { get; set; }
        public string Email__c { get; set; }
        public string Project__c { get; set; }
        public string Status__c { get; set; }
        public string CreatedDate { get; set; }

        /// <summary>
        /// Copies only the enquiry's own fields. EmplID and EmplContID stay null for the caller to
        /// fill, and CreatedDate is copied unchanged as text.
        /// </summary>
        public mBrokerEnquiry ToBrokerEnquiry()
        {
            mBrokerEnquiry obj = new mBrokerEnquiry();
            obj.EnquiryID = Id;
            obj.Name = Name;
            obj.Mobile = Mobile__c;
            obj.Email = Email__c;
            obj.Project = Project__c;
            obj.Status = Status__c;
            obj.EnquiryDate = CreatedDate;
            return obj;
        }
    }
}
