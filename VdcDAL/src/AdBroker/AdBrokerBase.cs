/*
 * Runs a directory action by finding its command class through reflection and executing it.
 * RunAdAction builds a type name from the namespace prefix, the subclass's BrokerType, the action
 * name and the "Command" suffix. It then invokes that class's non-public constructor with the
 * parameters object and calls Execute on the new command. Adding a command only needs a class with
 * a matching name and constructor; nothing has to be registered.
 */
namespace VdcDAL.AdBroker
{
    using System;
    using System.Reflection;
    using VdcUtils;

    public abstract class AdBrokerBase : IAdBroker
    {
        private const string CommandsContainerAssemblyName = "VdcDAL.AdBroker";
        private const string CommandPrefix = "Command";

        protected abstract string BrokerType { get; }

        public AdReturnValueBase RunAdAction(AdActionType actionType, AdBrokerBaseParameters parameters)
        {
            BrokerCommandBase command = CreateCommand(actionType, parameters);
            return command.Execute();

        }


        private BrokerCommandBase CreateCommand(AdActionType action, AdBrokerBaseParameters parameters)
        {
            try
            {
                // Worked example: with BrokerType "LU" and action GetAdUserByUserName, the name is
                // "VdcDAL.AdBroker.LUGetAdUserByUserNameCommand".
                Type commandType = Type.GetType(GetCommandTypeName(action));
                ConstructorInfo ctor = commandType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                                                               CallingConventions.HasThis, new Type[] { parameters.GetType() }, null);

                // Any exception here, such as an unknown type or no matching constructor, is
                // caught and logged, and null is returned.
                return ctor.Invoke(new object[] { parameters }) as BrokerCommandBase;

            }
            catch (Exception)
            {
                QLogger.Instance.ErrorFormat("AdBrokerCommandBase: Failed to get type information using reflection for Action: {0}", action);
            }
            return null;
        }

        private string GetCommandTypeName(AdActionType action)
        {
            return String.Format("{0}.{1}{2}{3}", CommandsContainerAssemblyName, BrokerType, action, CommandPrefix);
        }
    }
}
