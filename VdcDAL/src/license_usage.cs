namespace VdcDAL
{
    /// <summary>
    /// One sample of licensed and used desktops and host sockets.
    /// </summary>
    [System.Serializable()]
    public class license_usage
    {
        /// <summary>
        /// Values are stored as given: nothing checks that used counts stay within licensed counts
        /// or that any count is non-negative.
        /// </summary>
        private System.DateTime DateField;
        private int LicenseDesktopsField;
        private int UsedDesktopsField;
        private int LicenseSocketsField;
        private int UsedSocketsField;

        public license_usage()
        {
        }

        /// <summary>
        /// The arguments run desktops before sockets, licensed before used; all four are int, so
        /// the compiler cannot catch a swapped pair.
        /// </summary>
        public license_usage(System.DateTime Date, int LicenseDesktops, int UsedDesktops, int LicenseSockets, int UsedSockets)
        {
            this.DateField = Date;
            this.LicenseDesktopsField = LicenseDesktops;
            this.UsedDesktopsField = UsedDesktops;
            this.LicenseSocketsField = LicenseSockets;
            this.UsedSocketsField = UsedSockets;
        }

        public System.DateTime Date
        {
            get { return this.DateField; }
            set { this.DateField = value; }
        }

        public int LicenseDesktops
        {
            get { return this.LicenseDesktopsField; }
            set { this.LicenseDesktopsField = value; }
        }

        public int UsedDesktops
        {
            get { return this.UsedDesktopsField; }
            set { this.UsedDesktopsField = value; }
        }

        public int LicenseSockets
        {
            get { return this.LicenseSocketsField; }
            set { this.LicenseSocketsField = value; }
        }

        public int UsedSockets
        {
            get { return this.UsedSocketsField; }
            set { this.UsedSocketsField = value; }
        }
    }
}
