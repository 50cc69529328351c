/*
 * Pairs an industry code with a business code; both are set by the constructor and remain
 * writable.
 */
namespace PRIBEZA.App.Models.Rates
{
    public class BusinessType : BaseModel
    {
        public IndustryCode IndustryCode { get; set; }

        public BusinessCode BusinessCode { get; set; }

        public BusinessType(IndustryCode industryCode, BusinessCode businessCode)
        {
            this.IndustryCode = industryCode;
            this.BusinessCode = businessCode;
        }
    }
}
