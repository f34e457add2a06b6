/*
 * Turns an event_subscriber record into display properties. The event name and tag are copied as
 * they are, while the method name, method address and subscriber name are looked up through
 * helpers from the record's ids.
 */
using VdcCommon;
using VdcDAL;
using VdcFrontend;
using VdcUtils;

namespace CalvaRix
{
    using VdcCommon.VdcAction;
    using VdcCommon.VdcQueries;
    internal class CLIEventSubscriber : CLIObject
    {
        public CLIEventSubscriber(event_subscriber event_subscriber)
        {
            EventUp = event_subscriber.event_up_name;
            MethodName = GetMethodName(event_subscriber.method_id);
            MethodAddress = GetMethodAddress(event_subscriber.subscriber_id,event_subscriber.method_address);
            SubscriberId = event_subscriber.subscriber_id;
            // SubscriberName is looked up from the same id that SubscriberId keeps raw, so both
            // describe one subscriber.
            SubscriberName = GetUserName(event_subscriber.subscriber_id);
            TagName = event_subscriber.tag_name;
        }

        public string EventUp { get; set; }
        public string MethodName { get; set; }
        public string MethodAddress { get; set; }
        public System.Guid SubscriberId { get; set; }
        public string SubscriberName { get; set; }
        public string TagName { get; set; }
    }
}
