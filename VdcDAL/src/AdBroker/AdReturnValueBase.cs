/*
 * Pairs a success flag with an untyped result that callers cast.
 */
namespace VdcDAL.AdBroker
{
    public class AdReturnValueBase
    {
        public bool Succeeded { get; set; }
        public object ReturnValue { get; set; }
    }
}
