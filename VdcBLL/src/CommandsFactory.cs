using System;
using System.Collections.Generic;
using System.Reflection;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Factory for commmand objects
    /// It uses reflection to find the command type and create an instance of it
    /// 
    /// Assumption:
    /// All commands will be located under "VdcBLL" assembly
    /// Action name will have a prefix "Command" at the end, so for example "AostManagement" will be "AostManagementCommand"
    /// 
    /// </summary>
    internal static class CommandsFactory
    {
        #region Constants

        /// <summary>
        /// Used as the namespace prefix for the type name, so command and query classes must live
        /// in the VdcBLL namespace of this assembly; Type.GetType is given no assembly name.
        /// </summary>
        private const string CommandsContainerAssemblyName = "VdcBLL";
        /// <summary>
        /// Appended as a suffix: for example, action AddVds resolves to "VdcBLL.AddVdsCommand".
        /// </summary>
        private const string CommandPrefix = "Command";
        private const string QueryPrefix = "Query";
        /// <summary>
        /// The static check method is named "Can" followed by the action, for example CanAddVds.
        /// </summary>
        private const string CanDoCommandPrefix = "Can";

        #endregion

        /// <summary>
        /// Checks whether the command could be serviced by the system. 
        /// </summary>
        /// <param name="action">The requested action</param>
        /// <param name="reasons">The return explanation in case the given action cannot be serviced. In case <code>null</code> is returned, then this param's value is unspecified.</param>
        /// <param name="id">The given id</param>
        /// <param name="additionalParameters">The additional paramters</param>
        /// <returns>Returns whether the action can be serviced.</returns>
        public static bool canDoActionWithParameters(VdcActionType action, object id, out List<string> reasons, params object[] additionalParameters)
        {
            // Defaults to true, so a missing command type or a missing Can method allows the
            // action; an exception refuses it.
            bool result = true;
            reasons = null;
            try
            {
                Type t = Type.GetType(GetCommandTypeName(action));

                // An unknown command type returns true with reasons left null.
                if (t != null)
                {
                    string methodName = string.Format("{0}{1}", CanDoCommandPrefix, action);

                    // A fresh list is passed to the Can method, which fills it with the reasons
                    // the action is refused.
                    reasons = new List<string>();
                    object[] methodParams;
                    if (additionalParameters != null)
                    {
                        // Argument layout: slot 0 holds the id, slot 1 the reasons list, and slots
                        // 2 onward hold the additional parameters in order. Two extra parameters
                        // give an array of length 4.
                        methodParams = new object[2 + additionalParameters.Length];
                        for (int i = 0; i < additionalParameters.Length; i++)
                        {
                            methodParams[2 + i] = additionalParameters[i];
                        }
                    }
                    else
                    {
                        methodParams = new object[2];
                    }
                    methodParams[0] = id;
                    methodParams[1] = reasons;
                    // The Can method must be public and static, and its signature must match this
                    // argument layout, or Invoke throws and the result is false.
                    MethodInfo canDoCmd = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);

                    if (canDoCmd != null)
                    {
                        result = (bool)canDoCmd.Invoke(null, methodParams);
                    }                    
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed, so the caller gets false with a possibly partly filled
                // reasons list.
                QLogger.Instance.Error("Failed to check Action " , ex);
                result = false;
            }

            return result;
        }

        private static string GetCommandTypeName(VdcActionType action)
        {
            return string.Format("{0}.{1}{2}", CommandsContainerAssemblyName, action.ToString(), CommandPrefix);
        }

        private static string GetQueryTypeName(VdcQueryType action)
        {
            return string.Format("{0}.{1}{2}", CommandsContainerAssemblyName, action.ToString(), QueryPrefix);
        }

        /// <summary>
        /// Create a command based on the given action and the requested parameter
        /// </summary>
        /// <param name="action">The requested action - indicates the type of command to create</param>
        /// <param name="parameters">The requested action's parameter</param>
        /// <returns>Instance of CommandBase or null if action's type was not found</returns>
        public static CommandBase CreateCommand(VdcActionType action, VdcActionParametersBase parameters)
        {
            try //Reflection throws an exception in case method or type not found
            {
                // An unknown type leaves classType null, and the next line throws into the catch.
                Type classType = Type.GetType(GetCommandTypeName(action));
                // Needs a non-public instance constructor whose single parameter is the
                // runtime type of parameters or the nearest base type of it (GetConstructor below).
                // A null parameters argument throws and ends in the catch.
                ConstructorInfo constructor = GetConstructor(classType, parameters);
                return constructor.Invoke(new object[] { parameters }) as CommandBase;
            }
            catch
            {
                QLogger.Instance.Error("CommandsFactory [parameter: VdcActionParametersBase]: Failed to get type information using reflection for Action: " + action);
                // Null signals that the command could not be built; callers must check for it.
                return null;
            }
        }

        public static QueriesCommandBase CreateQueryCommand(VdcQueryType query, VdcQueryParametersBase parameters)
        {
            Type classType = null;
            try //Reflection throws an exception in case method or type not found
            {
                // classType is declared outside the try so the log below can name it; it is still
                // null when the type lookup fails.
                classType = Type.GetType(GetQueryTypeName(query));

                // Same constructor rule as for commands: non-public, instance, with the
                // parameter's runtime type.
                ConstructorInfo constructor = GetConstructor(classType, parameters);
                return constructor.Invoke(new object[] { parameters }) as QueriesCommandBase;
            }
            catch(Exception exc)
            {
                QLogger.Instance.ErrorFormat("Command Factory: Failed to create command {0} using reflection\n. {1}", classType, exc);
                return null;
            }
        }


        /// <summary>
        /// The non-public instance constructor that takes the parameters' runtime type or, when
        /// the class declares it on a base parameter class, the nearest base type of it.
        /// </summary>
        private static ConstructorInfo GetConstructor(Type classType, object parameters)
        {
            for (Type parametersType = parameters.GetType(); parametersType != null; parametersType = parametersType.BaseType)
            {
                ConstructorInfo constructor = classType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance,
                        null, CallingConventions.HasThis, new Type[] { parametersType }, null);
                if (constructor != null)
                {
                    return constructor;
                }
            }
            return null;
        }
    }


}
