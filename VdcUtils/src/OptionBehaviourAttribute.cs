using System;

namespace VdcUtils
{

    /// <summary>
    /// This is an attribute that will define a behaviour that the engine should have after reading
    /// the value of configuration value that has this attribute within it's Enum description
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public class OptionBehaviourAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is true, but AppConfigUtils acts on the single attribute that
        /// ParseEnumValue returns.
        /// </summary>
        public OptionBehaviourAttribute(OptionBehaviour behaviour)
        {
            this.Behaviour = behaviour;
        }
        /// <summary>
        /// Behaviour that should be used when receiving This specific configuration value       
        /// </summary>
        public OptionBehaviour Behaviour { get; set; }
        /// <summary>
        /// Configuration value this control option depends on. This property is used when OptionBehaviour is
        /// ValueDependent. When ValueDependent behaviour is chosen, the engine ties between the value returned
        /// from the config file and RealValue property     
        /// </summary>
        public ConfigValues DependentOn { get; set; }
        /// <summary>
        /// The full string value the engine will use when reading config values whose value should be
        /// interperted by the engine according to a previously defined config value.
        /// </summary>
        public string RealValue { get; set; }


    }
}
