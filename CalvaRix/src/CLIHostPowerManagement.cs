/*
 * Exposes a host's power-management settings for the command line as properties over a VdsStatic
 * record and a fencing-options object. The enabled flag, address, type, user and password read and
 * write the record directly. Port, slot and the secure flag live in a fencing-options object built
 * from the record's pm_type and pm_options. The constructor calls SetFencingOptions so that object
 * exists before any of those three properties is used. The Options setter writes the options text
 * back into the record.
 */
using System;
using VdcCommon.VDSCommands;
using VdcDAL;
using UI.Common;

namespace CalvaRix
{
    public class CLIHostPowerManagement : CLIObject
    {
        private const string PORT = "port";
        private const string SLOT = "slot";
        private const string SECURE = "secure";

        private VdsFencingOptions _fencingOptions;
        private VdsStatic _vdsStatic;

        internal CLIHostPowerManagement(VdsStatic VdsStatic)
        {
            _vdsStatic = VdsStatic;
            SetFencingOptions();
        }

        /// <summary>
        /// Rebuilds the options object from the record's current type and options text, then reads
        /// back only the keys that object reports as supported. When the wrapper returns null, the
        /// three properties are not touched.
        /// </summary>
        internal void SetFencingOptions()
        {
            _fencingOptions = FencingOptionsWrapper.GetFencingOptionsObject(_vdsStatic.pm_type, _vdsStatic.pm_options);
            if (_fencingOptions != null)
            {
                if (_fencingOptions.IsSupported(PORT))
                {
                    Port = (int?)_fencingOptions.Get(PORT);
                }
                if (_fencingOptions.IsSupported(SLOT))
                {
                    Slot = (int?)_fencingOptions.Get(SLOT);
                }
                if (_fencingOptions.IsSupported(SECURE))
                {
                    Secure = (bool?)_fencingOptions.Get(SECURE);
                }
            }
        }

        /// <summary>
        /// Rebuilds the options object from the record and then stores the given values in it. A
        /// null argument adds nothing for that key.
        /// </summary>
        internal void SetFencingOptions(int? managementPort, int? managementSlot, bool? managementSecure)
        {
            _fencingOptions = FencingOptionsWrapper.GetFencingOptionsObject(_vdsStatic.pm_type, _vdsStatic.pm_options);
            if (_fencingOptions != null)
            {
                Port = managementPort;
                Slot = managementSlot;
                Secure = managementSecure;

                if (Port.HasValue)
                {
                    _fencingOptions.Add(PORT, Port.ToString());
                }
                if (Slot.HasValue)
                {
                    _fencingOptions.Add(SLOT, Slot.ToString());
                }
                if (Secure.HasValue && Secure.Value)
                {
                    _fencingOptions.Add(SECURE, "true");
                }
            }
        }

        public bool Enabled
        {
            get { return _vdsStatic.pm_enabled; }
            set { _vdsStatic.pm_enabled = value; }
        }

        public string Address
        {
            get { return _vdsStatic.ManagmentIp; }
            set { _vdsStatic.ManagmentIp = value; }
        }

        public string Type
        {
            get { return _vdsStatic.pm_type; }
            set { _vdsStatic.pm_type = value; }
        }

        public string UserName
        {
            get { return _vdsStatic.pm_user; }
            set { _vdsStatic.pm_user = value; }
        }

        /// <summary>
        /// Never returns the stored password: a null or empty one reads as null and any other as a
        /// fixed mask. The setter stores the value as given.
        /// </summary>
        public string Password
        {
            get
            {
                if (string.IsNullOrEmpty(_vdsStatic.pm_password))
                {
                    return null;
                }
                return "**********";
            }
            set { _vdsStatic.pm_password = value; }
        }

        /// <summary>
        /// Stored as text through Add and read back through Get with a cast. A null assignment is
        /// ignored rather than clearing the key; Slot and Secure follow the same pattern.
        /// </summary>
        public int? Port
        {
            get { return (int?)_fencingOptions.Get(PORT); }
            set
            {
                if (value.HasValue)
                {
                    _fencingOptions.Add(PORT, value.ToString());
                }
            }
        }

        public int? Slot
        {
            get { return (int?)_fencingOptions.Get(SLOT); }
            set
            {
                if (value.HasValue)
                {
                    _fencingOptions.Add(SLOT, value.ToString());
                }
            }
        }

        public bool? Secure
        {
            get { return (bool?)_fencingOptions.Get(SECURE); }
            set
            {
                if (value.HasValue)
                {
                    _fencingOptions.Add(SECURE, value.ToString());
                }
            }
        }

        public string Options
        {
            get
            {
                if (_fencingOptions == null)
                {
                    return string.Empty;
                }
                return _fencingOptions.ToString();
            }
            // Replaces the options text and then copies the object's string form into pm_options,
            // so the record carries the new options. Nothing happens when no options object was
            // built.
            set
            {
                if (_fencingOptions == null)
                {
                    return;
                }
                _fencingOptions.FencingOptions = value;
                _vdsStatic.pm_options = _fencingOptions.ToString();
            }
        }
    }
}
