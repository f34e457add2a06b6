/*
 * Supplies the "AD" broker type string to the shared broker base.
 */
namespace VdcDAL.AdBroker
{
    /// <summary>
    /// AdBroker class
    /// </summary>
    public class AdBroker : AdBrokerBase
    {
        protected override string BrokerType
        {
            get { return "AD"; }
        }
    }
}
