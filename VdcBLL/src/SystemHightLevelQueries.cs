/*
 * Query commands that each read event notification data through DbFacade and place the result in
 * QueryReturnValue.ReturnValue. Only the grouped subscriber query reshapes the data, merging
 * subscriptions to the same event into one entry with a combined tag list.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcCommon;
using VdcDAL;

namespace VdcBLL {
    internal class GetEventNotificationMethodsQuery : QueriesCommandBase {
        internal GetEventNotificationMethodsQuery(VdcQueryParametersBase parameters)
            : base(parameters) {
        }
        protected override void ExecuteQueryCommand() {
            this.QueryReturnValue.ReturnValue = DbFacade.Instance.GetAllFromevent_notification_methods();
        }
    }

    internal class GetEventNotificationMethodByTypeQuery : QueriesCommandBase {
        internal GetEventNotificationMethodByTypeQuery(GetEventNotificationMethodByTypeParameters parameters)
            : base(parameters) {
        }
        protected override void ExecuteQueryCommand() {
            // The lookup uses the enum member's name as a string, not its numeric value.
            // Enum.GetName returns null for a value with no defined member.
            string methodTypeString = System.Enum.GetName(typeof(EventNotificationMethods), ((GetEventNotificationMethodByTypeParameters)Parameters).MethodType);
            this.QueryReturnValue.ReturnValue = DbFacade.Instance.GetEventNotificationMethodsByType(methodTypeString);
        }
    }

    internal class GetNotificationEventMapQuery : QueriesCommandBase {
        internal GetNotificationEventMapQuery(VdcQueryParametersBase parameters)
            : base(parameters) {
        }
        protected override void ExecuteQueryCommand() {
            this.QueryReturnValue.ReturnValue = DbFacade.Instance.GetAllFromevent_map();
        }
    }

    internal class GetAllEventSubscribersQuery : QueriesCommandBase {
        internal GetAllEventSubscribersQuery(VdcQueryParametersBase parameters)
            : base(parameters) {
        }
        protected override void ExecuteQueryCommand() {
            this.QueryReturnValue.ReturnValue = DbFacade.Instance.GetAllFromevent_subscriber();
        }
    }

    internal class GetEventSubscribersBySubscriberIdQuery : QueriesCommandBase {
        internal GetEventSubscribersBySubscriberIdQuery(GetEventSubscribersBySubscriberIdParameters parameters)
            : base(parameters) {
        }
        protected override void ExecuteQueryCommand() {
            this.QueryReturnValue.ReturnValue = DbFacade.Instance.Getevent_subscribersBySubscriberId(((GetEventSubscribersBySubscriberIdParameters)Parameters).SubscriberId);
        }
    }

    internal class GetEventSubscribersBySubscriberIdGroupedQuery : QueriesCommandBase {
        internal GetEventSubscribersBySubscriberIdGroupedQuery(GetEventSubscribersBySubscriberIdParameters parameters)
            : base(parameters) {
        }
        protected override void ExecuteQueryCommand() {
            var list = DbFacade.Instance.Getevent_subscribersBySubscriberId(((GetEventSubscribersBySubscriberIdParameters)Parameters).SubscriberId);
            // Rows with the same event_up_name collapse into the first one seen, whose tag_name is
            // extended in place with ", " and each later tag. For example, rows (E1,"t1"),
            // (E1,"t2") and (E2,"t3") give E1 "t1, t2" and E2 "t3". The first row object itself is
            // modified, not a copy.
            if (list.Count > 0) {
                var dict = new Dictionary<string, event_subscriber>();
                foreach (var subscriber in list) {
                    if (dict.ContainsKey(subscriber.event_up_name)) {
                        var itemInDict = dict[subscriber.event_up_name];
                        itemInDict.tag_name = itemInDict.tag_name + ", " + subscriber.tag_name;
                    } else {
                        dict.Add(subscriber.event_up_name, subscriber);
                    }
                }
                var valList = new List<event_subscriber>(dict.Values);
                // Trimming commas and spaces removes separators left by empty tags: for example,
                // an empty tag followed by "t2" builds ", t2", which becomes "t2".
                valList.ForEach(item => item.tag_name = item.tag_name.Trim(',', ' '));
                this.QueryReturnValue.ReturnValue = valList;
            } else {
                // An empty list is returned as given.
                this.QueryReturnValue.ReturnValue = list;
            }
        }
    }
}
