using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace UI.Common
{
    /// <summary>
    /// Represents a translator.
    /// </summary>
    public class Translator : Dictionary<object, string>
    {
        /// <summary>
        /// The cache is keyed by className only. The first strategy used for a class decides its
        /// contents for the life of the process; Create&lt;T&gt;(values) filters the cached full
        /// translator instead of caching its own.
        /// </summary>
        protected static readonly Dictionary<string, Translator> cacheByClass;

        static Translator()
        {
            cacheByClass = new Dictionary<string, Translator>();
        }

        protected static Translator Create(string className, TranslationStrategy strategy)
        {
            // Double-checked lookup: the unlocked check skips the lock once a class is cached, and
            // the second check stops two threads from building and adding the same entry.
            // Dictionary reads are not synchronized against that Add.
            if (!cacheByClass.ContainsKey(className))
            {
                lock (cacheByClass)
                {
                    if (!cacheByClass.ContainsKey(className))
                    {
                        ResourceManager resourceManager = new ResourceManager("UI.Common.EnumTranslator.Enums",
                                                                              Assembly.GetExecutingAssembly());
                        Translator translator = new Translator();

                        strategy.Initialize();

                        // Only the current UI culture's resources are read, falling back through
                        // parent cultures because tryParents is true.
                        foreach (DictionaryEntry resource in resourceManager.GetResourceSet(CultureInfo.CurrentCulture,
                                                                                            true, true))
                        {
                            string resourceKey = resource.Key.ToString();

                            // This is a prefix match, so keys of a class whose full name begins
                            // with this one's are matched too. Only the text after the last '.' is
                            // kept. For example, "A.B.Color.Red" gives "Red".
                            if (resourceKey.StartsWith(className))
                            {
                                int index = resourceKey.LastIndexOf('.');
                                string key = resourceKey.Substring(index + 1);
                                object translatedKey = strategy.GetKey(key);

                                // A null key means the name is not among the allowed values. A
                                // duplicate key would make Add throw.
                                if (translatedKey != null)
                                    translator.Add(translatedKey, resource.Value.ToString());
                            }
                        }

                        cacheByClass.Add(className, translator);
                    }
                }
            }

            return cacheByClass[className];
        }
    }

    /// <summary>
    /// Represents a string translator.
    /// </summary>
    public class StringTranslator : Translator
    {
        public static Translator Create(System.Type type)
        {
            return Create(type.FullName, new TranslationStrategy());
        }
    }

    /// <summary>
    /// Represents an enum translator.
    /// </summary>
    public class EnumTranslator : Translator
    {
        /// <summary>
        /// Creates enum translator for all enum values
        /// </summary>
        /// <param name="type">Enum type</param>
        /// <returns>New enum translator</returns>
        public static Translator Create(System.Type type)
        {
            return Create(type.FullName, new EnumTranslationStrategy(type));
        }

        /// <summary>
        /// Creates enum translator for all enum values
        /// </summary>
        /// <returns>New enum translator</returns>
        public static Translator Create<T>()
        {
            return Create(typeof(T));
        }

        /// <summary>
        /// Creates enum translator for provided enum values
        /// </summary>
        /// <param name="values">Enum values to generate translator for</param>
        /// <returns>New enum translator</returns>
        public static Translator Create<T>(System.Array values)
        {
            System.Type type = typeof(T);
            Translator full = Create(type.FullName, new EnumTranslationStrategy(type));
            Translator translator = new Translator();
            foreach (object value in values)
            {
                if (value != null && full.ContainsKey(value))
                    translator[value] = full[value];
            }
            return translator;
        }
    }

    /// <summary>
    /// Represents a translation strategy.
    /// </summary>
    public class TranslationStrategy
    {
        /// <summary>
        /// Called once per translator build, before any GetKey call.
        /// </summary>
        public virtual void Initialize() { }

        public virtual object GetKey(string resourceKey)
        {
            // The plain string strategy uses the resource suffix itself as the dictionary key.
            return resourceKey;
        }
    }

    /// <summary>
    /// Represents an enum translation strategy.
    /// </summary>
    public sealed class EnumTranslationStrategy : TranslationStrategy
    {
        private readonly IEnumerable enumValues;
        private IList<object> keys;

        public EnumTranslationStrategy(System.Type type)
            :
                this(System.Enum.GetValues(type))
        {
        }

        public EnumTranslationStrategy(IEnumerable enumValues)
        {
            this.enumValues = enumValues;
        }

        public override void Initialize()
        {
            base.Initialize();
            // The value list is copied here rather than in the constructor, so GetKey called
            // before Initialize would throw.
            keys = enumValues.Cast<object>().ToList();
        }

        public override object GetKey(string resourceKey)
        {
            // Matches by the enum's ToString name and returns the boxed enum value, so callers can
            // look up translations with enum values. It returns null when no value matches.
            return keys.FirstOrDefault(a => a.ToString() == resourceKey);
        }
    }
}
