using System;
using System.Linq;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace CalvaRix.Infrastructure
{
    public class Providers
    {
        /// <summary>
        /// Respectively transform - Enum Object <-> UICommon.Translator Instance <-> Translated Values
        /// </summary>
        public static class EnumTranslatoinProvider
        {
            /// <summary>
            /// Formats the value with ToString and looks it up as an enum name, so a null source
            /// throws before any translation happens.
            /// </summary>
            public static string Translate<T>(T source)
            {
                return PerfomTranslation(typeof(T), source.ToString());
            }

            public static string Translate(Type T, string source)
            {
                return PerfomTranslation(T, source);
            }

            /// <summary>
            /// Throws ArgumentException for a non-enum type. When no translator exists or it has no
            /// entry for the member, the input name is returned unchanged.
            /// </summary>
            static string PerfomTranslation(Type T, string source)
            {
                if (!T.IsEnum)
                    throw new ArgumentException("<T> is not an Enum.");

                UI.Common.Translator Translator = Factory.EnumTranslatorBroker.GetInstance(T);

                return Translator != null && Translator.ContainsKey(Enum.Parse(T, source))
                    ? Translator[Enum.Parse(T, source)] : source.ToString();
            }

            public static string RevertTranslation(Type T, string destination)
            {
                return PerfomRevertTranslation(T, destination);
            }

            public static string RevertTranslation<T>(string destination)
            {
                return PerfomRevertTranslation(typeof(T), destination);
            }

            /// <summary>
            /// Inverse lookup that returns the first key whose translation equals the given text.
            /// Text that no translator maps is returned as given, so untranslated enum names pass
            /// straight through.
            /// </summary>
            static string PerfomRevertTranslation(Type T, string destination)
            {
                if (!T.IsEnum)
                    throw new ArgumentException("<T> is not an Enum.");

                UI.Common.Translator Translator = Factory.EnumTranslatorBroker.GetInstance(T);

                return Translator != null && Translator.ContainsValue(destination)
                    ? Translator.Keys.First(a => Translator[a] == destination).ToString() : destination;
            }
        }

        /// <summary>
        /// <remarks>
        /// This class ** should ** be a light weight version of reusable Extentions.Validation.
        /// One that will not be restricted by operator overloading from referenced GUI class libraries
        /// that also implement the same Extentions.Validation.
        /// 
        /// for future work should be enclosed by an interface.
        /// </remarks>
        /// </summary>
        public static class EnumManipulationProvider
        {
            /// <summary>
            /// Validates against translated member names, case-sensitively, before parsing, so the
            /// later Enum.Parse only ever sees a name that reverts to a real member. When
            /// validation returns false, the result is default(T).
            /// </summary>
            public static T ValidateAndRevertTranslation<T>(
                string Value, string Context, string Exceptions)
            {
                return Extentions.Validation.General.Validator.ValidateEnumMemeber<T>(Value, Context, Exceptions,
                    /*Translate*/ true, /*IgnoreCase*/ false) ? (T)Enum.Parse(typeof(T), EnumTranslatoinProvider.RevertTranslation<T>(Value)) : default(T);
            }
        }
    }
}
