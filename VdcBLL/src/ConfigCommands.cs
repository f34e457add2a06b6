/*
 * Changes a stored configuration option. CanDoAction fills a missing version with "general" and
 * rejects a name and version pair the database does not know. ExecuteCommand then reloads the
 * option, replaces its value, encrypts it when the name marks a password, and writes it back.
 */
using System;
using ObvoNor;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal abstract class ConfigCommandBase : CommandBase
    {
        protected ConfigCommandBase(VdcActionParametersBase parameters)
            : base(parameters)
        {
        }
    }

    internal class SetConfigurationValueCommand : ConfigCommandBase
    {
        internal SetConfigurationValueCommand(VdcActionParametersBase parameters)
            : base(parameters)
        {
        }

        protected SetConfigurationValueParametes SetConfigurationValueParametes
        {
            // Cast with as, so parameters of another type give null here.
            get { return Parameters as SetConfigurationValueParametes; }
        }


        protected override bool CanDoAction()
        {
            // The default is written into the parameters object, and ExecuteCommand's lookup
            // reuses that version, so CanDoAction must run first.
            if (string.IsNullOrEmpty(SetConfigurationValueParametes.Option.version))
                SetConfigurationValueParametes.Option.version = "general";
            VdcOption toUpdate = DbFacade.Instance.GetVdcOptionByName(SetConfigurationValueParametes.Option.option_name,
                                                                      SetConfigurationValueParametes.Option.version);

            bool retVal = (toUpdate != null);
            if (!retVal)
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CONFIG_ILLEGAL_PARAMETER.ToString());
            return retVal;
        }

        protected override void ExecuteCommand()
        {
            // Loaded again rather than kept from CanDoAction; validation has already shown that
            // the option exists.
            VdcOption toUpdate =
                DbFacade.Instance.GetVdcOptionByName(SetConfigurationValueParametes.Option.option_name,
                                                     SetConfigurationValueParametes.Option.version);
            toUpdate.option_value = SetConfigurationValueParametes.Option.option_value;
            // Password options are stored encrypted with the configured salt, and all other
            // options are stored as given.
            if (EncryptionUtils.IsPassword(toUpdate.option_name))
            {
                string errorMessage;
                string saltedPassword = Config.GetValue<string>(ConfigValues.PasswordSalt);
                toUpdate.option_value = EncryptionUtils.Encrypt(toUpdate.option_value, saltedPassword, out errorMessage);
                // A failed encryption is only logged; the value returned by Encrypt is still saved
                // and the command is marked succeeded.
                if(errorMessage != String.Empty)
                {
                    QLogger.Instance.ErrorFormat("Failed to encrypt {0}\n{1}", toUpdate.option_name, errorMessage);
                } // this shouldn't be able to happen unless the db has been messed up
            }
            DbFacade.Instance.UpdateVdcOption(toUpdate);
            Succeeded = true;
        }
    }
}
