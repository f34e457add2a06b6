/*
 * Keeps one shared ObjectIdentityChecker that records which VdsStatic fields an update may change,
 * always or only in certain host statuses. It also offers lookups that find existing hosts by
 * name, host name or IP, which AddVdsCommand uses through isVdsExist to reject duplicates. The
 * instance methods only forward to the static ones.
 */
using System;
using System.Collections.Generic;
using VdcUtils;

using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    class VdsHandler : VdcCommon.Interfaces.BaseHandler
    {
        #region fields
        /// <summary>
        /// Shared by every VdsHandler instance and every caller of IsUpdateValid and
        /// IsFieldsUpdated.
        /// </summary>
        internal static ObjectIdentityChecker mUpdateVdsStatic;
        #endregion

        #region Constructor

        static VdsHandler()
        {
            mUpdateVdsStatic = new ObjectIdentityChecker(typeof(VdsHandler),
                new string[] { "VDS", "VdsStatic", "VdsDynamic" }, typeof(VDSStatus));
            // These eight fields are added as permitted with no status attached.
            mUpdateVdsStatic.AddPermittedField("vds_name");
            mUpdateVdsStatic.AddPermittedField("ManagmentIp");
            mUpdateVdsStatic.AddPermittedField("pm_type");
            mUpdateVdsStatic.AddPermittedField("pm_user");
            mUpdateVdsStatic.AddPermittedField("pm_password");
            mUpdateVdsStatic.AddPermittedField("pm_port");
            mUpdateVdsStatic.AddPermittedField("pm_options");
            mUpdateVdsStatic.AddPermittedField("pm_enabled");
            // These six fields are registered together with six host statuses rather than as
            // always permitted.
            mUpdateVdsStatic.AddFields(
                new Enum[] { VDSStatus.NonResponsive, VDSStatus.Maintenance, VDSStatus.Down,
                             VDSStatus.Unassigned, VDSStatus.InstallFailed, VDSStatus.PendingApproval },
                new string[] { "ip", "vds_unique_id", "host_name", "port", "vds_group_id", "subnet_mask" });
        }

        public VdsHandler()
            : base()
        {
            // Each new instance overwrites Container on the shared checker, so it refers to the
            // most recently created handler.
            mUpdateVdsStatic.Container = this;
        }
        #endregion        

        #region External access to update validations

        internal static bool IsUpdateValid(VdsStatic source, VdsStatic distination, VDSStatus status)
        {
            return mUpdateVdsStatic.IsUpdateValid(source, distination, status);
        }

        internal static bool IsFieldsUpdated(VdsStatic source, VdsStatic distination, IEnumerable<string> list)
        {
            return mUpdateVdsStatic.IsFieldsUpdated(source, distination, list);
        }

        #endregion


        internal static void HandleVdsCpuFlagsOrClusterChanged(int vdsId)
        {
        }

        public bool isVdsWithSameNameExist(string vdsName)
        {
            return isVdsWithSameNameExistStatic(vdsName);
        }

        public bool isVdsWithSameHostExist(string hostName)
        {
            return isVdsWithSameHostExistStatic(hostName);
        }

        public bool isVdsWithSameIpExists(string ipAddress)
        {
            return isVdsWithSameIpExistsStatic(ipAddress);
        }

        internal static bool isVdsWithSameNameExistStatic(string vdsName)
        {
            VdsStatic vdsStatic = DbFacade.Instance.GetVdsStaticByName(vdsName);
            return vdsStatic != null;
        }

        public static bool isVdsWithSameHostExistStatic(string hostName)
        {
            List<VdsStatic> vdsList = DbFacade.Instance.GetVdsStaticByHost(hostName);
            // Any number of matching hosts, one or more, counts as a duplicate.
            return vdsList.Count != 0;
        }

        public static bool isVdsWithSameIpExistsStatic(string ipAddress)
        {
            List<VdsStatic> vdsList = DbFacade.Instance.GetVdsStaticByIp(ipAddress);
            return vdsList.Count != 0;
        }

        /// <summary>
        /// Name is checked before host name in an else-if, so at most one message is added. IP is
        /// not checked here. Returns true when a duplicate is found.
        /// </summary>
        public static bool isVdsExist(VdsStatic vdsStatic, List<string> messages)
        {
            bool returnValue = false;
            if (isVdsWithSameNameExistStatic(vdsStatic.vds_name))
            {
                messages.Add(VdcBllMessages.VDS_CANNOT_UPDATE_VDS_HOST_WITH_SAME_NAME_EXIST.ToString());
                returnValue = true;
            }
            else if (isVdsWithSameHostExistStatic(vdsStatic.host_name))
            {
                messages.Add(VdcBllMessages.VDS_CANNOT_ADDING_VDS_NAME_NOT_UNIQUE.ToString());
                returnValue = true;
            }
            return returnValue;
        }
    }
}
