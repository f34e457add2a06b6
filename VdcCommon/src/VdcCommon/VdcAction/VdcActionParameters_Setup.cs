/*
 * Parameter objects for two setup actions: one carries an event subscriber record together with a
 * domain name, and the other carries a single configuration option. Both take their values only in
 * the constructor. The properties have private setters and are the members marked for data
 * contract serialization.
 */
using VdcDAL;

namespace VdcCommon.VdcAction
{
    #region EventSubscriptionParametesBase

    /// <summary>
    /// base class for all parameters related to eventSubscribtion
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class EventSubscriptionParametesBase : VdcActionParametersBase
    {
        /// <summary>
        /// Both values are stored as given, with no null check.
        /// </summary>
        public EventSubscriptionParametesBase(event_subscriber event_subscriber, string domain)
        {
            this.EventSubscriber = event_subscriber;
            this.Domain = domain;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public event_subscriber EventSubscriber
        {
            get;
            private set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Domain
        {
            get;
            private set;
        }
    }

    #endregion


    #region SetConfigurationValue
    /// <summary>
    /// parameters for setting a configuration value
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class SetConfigurationValueParametes : VdcActionParametersBase
    {
        public SetConfigurationValueParametes(VdcOption option)
        {
            this.Option = option;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public VdcOption Option
        {
            get;
            private set;
        }

    }

    #endregion

}
