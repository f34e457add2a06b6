using System.Security.Cryptography;
using System.Text;

namespace VdcUtils
{
    /// <summary>
    /// One-time passwords for the consoles: the ticket set on a VM (SetVmTicket) and handed to the
    /// SPICE or VNC client.
    /// </summary>
    public static class Ticketing
    {
        const string Characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        const int Length = 12;

        public static string GenerateOTP()
        {
            byte[] random = new byte[Length];
            using (RNGCryptoServiceProvider generator = new RNGCryptoServiceProvider())
            {
                generator.GetBytes(random);
            }
            StringBuilder password = new StringBuilder(Length);
            foreach (byte value in random)
            {
                password.Append(Characters[value % Characters.Length]);
            }
            return password.ToString();
        }
    }
}
