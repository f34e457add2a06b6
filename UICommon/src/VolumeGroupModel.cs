/*
 * Describes a volume group by name, storage and size, and loads its LUNs on demand. FetchInfo
 * sends Storage and the host's id in a GetVGInfo query and maps each returned LUN to a LunModel.
 * Unlike a background refresh, the query runs on the calling thread and blocks until it returns.
 */
using VdcCommon.VdcQueries;
using VdcDAL;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace UI.Common
{
    public class VolumeGroupModel : Model
    {
        public UICommand FetchInfoCommand { get; private set; }
        public VDS Host { get; set; }

        string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Name"));
                }
            }
        }
        string storage;
        public string Storage
        {
            get { return storage; }
            set
            {
                if (storage != value)
                {
                    storage = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Storage"));
                }
            }
        }
        int size;
        public int Size
        {
            get { return size; }
            set
            {
                if (size != value)
                {
                    size = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Size"));
                }
            }
        }
        IList<LunModel> luns;
        public IList<LunModel> Luns
        {
            get { return luns; }
            set
            {
                if (luns != value)
                {
                    luns = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Luns"));
                }
            }
        }

        public VolumeGroupModel()
        {
            FetchInfoCommand = new UICommand(FetchInfo);
        }



        void FetchInfo()
        {
            // LUNs are fetched at most once: the call is skipped when Luns is already set or Host
            // is missing, and a failed query leaves Luns null so a later call retries.
            if (Luns == null && Host != null)
            {
                VdcQueryReturnValue ret = VdcFrontend.Frontend.RunQuery(
                    VdcQueryType.GetVGInfo,
                    new VGQueryParametersBase(Storage, Host.vds_id));

                if (ret != null && ret.Succeeded)
                {
                    // Each LunModel gets ID, UUID and Multipathing, the number of connections;
                    // Targets and DeviceSize are not set here.
                    Luns =
                        ((IList<LUNs>)ret.ReturnValue).Select(
                            a =>
                            new LunModel
                                {
                                    ID = a.LUN_id,
                                    UUID = a.phisical_volume_id,
                                    Multipathing = a.LunConnections.Count
                                }).ToList();

                }
            }
        }

    }
}
