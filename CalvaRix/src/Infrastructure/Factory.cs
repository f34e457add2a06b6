/*
 * Keeps shared instances for the whole process behind one lock object, _locker, which both nested
 * brokers use. BasePSCmdletBroker creates one BasePSCmdlet when the type is first used and returns
 * that same object on every call. EnumTranslatorBroker keeps one translator per enum type, created
 * on the first request and reused after that.
 */
namespace CalvaRix.Infrastructure
{
    internal static class Factory
    {
        static readonly object _locker = new object();

        internal static class BasePSCmdletBroker
        {
            static BasePSCmdlet _BasePSCmdlet = null;

            static BasePSCmdletBroker()
            {
                // A static constructor runs once per type, so this creates the single instance
                // before GetInstance first returns.
                if (_BasePSCmdlet == null)
                {
                    lock (_locker)
                    {
                        if (_BasePSCmdlet == null)
                        {
                            _BasePSCmdlet = new BasePSCmdlet();
                        }
                    }
                }
            }

            internal static BasePSCmdlet GetInstance()
            {
                return _BasePSCmdlet;
            }
        }

        internal static class EnumTranslatorBroker
        {
            static System.Collections.Generic.Dictionary<System.Type, global::UI.Common.Translator> _Translators;

            static EnumTranslatorBroker()
            {
                if (_Translators == null)
                {
                    lock (_locker)
                    {
                        if (_Translators == null)
                        {
                            _Translators = new global::System.Collections.Generic.Dictionary<System.Type, global::UI.Common.Translator>();
                        }
                    }
                }
            }

            /// <summary>
            /// Lookup and creation both happen under the lock, so two threads asking for a new type
            /// get the same cached translator; for example, two calls with one enum type create it
            /// only once.
            /// </summary>
            internal static global::UI.Common.Translator GetInstance(System.Type type)
            {
                lock (_locker)
                {
                    if (!_Translators.ContainsKey(type))
                    {
                        _Translators[type] = global::UI.Common.EnumTranslator.Create(type);
                    }
                    return _Translators[type];
                }
            }
        }
    }
}
