/*
 * Carries a VM ticket, its valid time and an IP. Code outside the assembly can read every value
 * except Ip and can change none of them.
 */
#region Using Directives

using System;
#endregion

namespace CalvaRix
{
    public class CLIVmTicket : CLIObject
    {
        public CLIVmTicket(Guid VmId, string Ticket, int ValidTime, string Ip)
        {
            this.VmId = VmId;
            this.Ticket = Ticket;
            this.ValidTime = ValidTime;
            this.Ip = Ip;
        }

        public Guid VmId { get; internal set; }

        public string Ticket { get; internal set; }

        public int ValidTime { get; internal set; }

        internal string Ip { get; private set; }
    }
}
