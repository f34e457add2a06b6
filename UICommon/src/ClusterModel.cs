/*
 * Holds the fields of a cluster dialog and keeps its choices consistent. Picking a storage pool
 * reloads the allowed versions, and picking a version reloads the CPU list for that version.
 * Validate checks the required fields, checks that the name has no spaces, and checks through
 * DataProvider that the name is unique.
 */
using System.Collections.Generic;
using System.Linq;
using VdcDAL;

namespace UI.Common
{
	#region Model

	public class ClusterModel : Model
	{
		public bool IsNew { get; set; }
		public string OriginalName { get; set; }
		public FieldModel Name { get; set; }
		public FieldModel Description { get; set; }
		public ChooseFieldModel MemoryOverCommit { get; set; }
		public ChooseFieldModel StoragePool { get; set; }
		public ChooseFieldModel CPU { get; set; }
		public ChooseFieldModel Version { get; set; }


		public ClusterModel()
		{
			Name = new FieldModel();
			Description = new FieldModel();
			MemoryOverCommit = new ChooseFieldModel();
			StoragePool = new ChooseFieldModel();
			StoragePool.ValueChanged += StoragePool_ValueChanged;
			CPU = new ChooseFieldModel();
			Version = new ChooseFieldModel();
			Version.ValueChanged += Version_ValueChanged;
		}

		/// <summary>
		/// Replaces the CPU options for the chosen version. If a CPU was chosen before, it
		/// reselects the CPU with the same name, and the value becomes null when the new list has
		/// no such CPU.
		/// </summary>
		void Version_ValueChanged(object sender, System.EventArgs e)
		{
			List<ServerCpu> cpuList = DataProvider.GetCPUList((System.Version)Version.Value);
			ServerCpu oldSelectedCpu = CPU.ValueAs<ServerCpu>();
			CPU.Options = cpuList;

			if (oldSelectedCpu != null)
			{
				CPU.Value = cpuList.FirstOrDefault(a => a.CpuName == oldSelectedCpu.CpuName);
			}
		}


		void StoragePool_ValueChanged(object sender, System.EventArgs e)
		{
			storage_pool storagePool = StoragePool.ValueAs<storage_pool>();

			// When no pool is chosen, the versions are requested with a null id.
			List<System.Version> versions = DataProvider.GetClusterVersions(storagePool == null ? (System.Guid?)null : storagePool.id);
			Version.Options = versions;

			// Keeps the current version if it is still offered. Otherwise it picks the first
			// version, or null when the list is empty.
			if (!versions.Contains(Version.ValueAs<System.Version>()))
			{
				Version.Value = versions.FirstOrDefault();
			}
		}


		internal bool Validate()
		{
			// Each field's validity is reset before its validators run, so a failure from an
			// earlier call does not linger.
			Name.IsValueValid = true;
			Name.Accept(new NotEmptyValidator());
			// Rejects a name that has whitespace anywhere in it.
			Name.Accept(new RegexValidator { Expression = @"^[^\s]+$", Message = "This field can't contain spaces." });
			StoragePool.IsValueValid = true;
			StoragePool.Accept(new NotEmptyValidator());
			CPU.IsValueValid = true;
			CPU.Accept(new NotEmptyValidator());
			Version.IsValueValid = true;
			Version.Accept(new NotEmptyValidator());

			string clusterName = Name.ValueAs<string>();
			// A name that already exists passes only if it equals OriginalName, ignoring case.
			// This lets an edited cluster keep its own name.
			if (!DataProvider.IsClusterNameUnique(clusterName) && string.Compare(clusterName, OriginalName, true) != 0)
			{
				Name.IsValueValid = false;
				Name.ValueInvalidityReasons.Add("Name must be unique.");
			}

			// MemoryOverCommit is neither reset nor checked here, so it counts with whatever
			// validity it already holds.
			return Name.IsValueValid && MemoryOverCommit.IsValueValid && StoragePool.IsValueValid && CPU.IsValueValid && Version.IsValueValid;
		}
	}

	#endregion
}
