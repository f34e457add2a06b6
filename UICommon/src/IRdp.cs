/*
 * Contract holding an address and guest identifier, with Connect to start a connection.
 */
namespace UI.Common
{
    public interface IRdp
    {
        string Address { get; set; }
        string GuestID { get; set; }
        void Connect();
    }
}
