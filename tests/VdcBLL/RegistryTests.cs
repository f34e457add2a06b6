using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using Xunit;

namespace Tests.VdcBLL
{
    /// <summary>
    /// The backend finds the class that runs an action or query by name ("VdcBLL." + type + "Command"/"Query",
    /// CommandsFactory) and builds it from its parameters by reflection: every command and query class must be
    /// reachable that way.
    /// </summary>
    public class RegistryTests
    {
        private static readonly Assembly Bll = typeof(Backend).Assembly;

        private static IEnumerable<Type> Leaves(string baseName)
        {
            // The classes that run: the non-abstract ones no other class derives from (a base such as
            // FenceVdsBaseCommand is only run through its subclasses).
            Type baseType = Bll.GetType("VdcBLL." + baseName, true);
            Type[] all = Bll.GetTypes();
            return all.Where(t => !t.IsAbstract && baseType.IsAssignableFrom(t) && t != baseType && !all.Any(d => d.BaseType == t));
        }

        private static bool HasParametersConstructor(Type t, Type parametersBase)
        {
            return t.GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)
                .Any(c => c.GetParameters().Length == 1 && parametersBase.IsAssignableFrom(c.GetParameters()[0].ParameterType));
        }

        private static List<string> Unreachable(string baseName, string suffix, Type enumType, Type parametersBase)
        {
            var bad = new List<string>();
            foreach (Type t in Leaves(baseName))
            {
                string name = t.Name.EndsWith(suffix) ? t.Name.Substring(0, t.Name.Length - suffix.Length) : null;
                if (name == null || !Enum.IsDefined(enumType, name) || Bll.GetType("VdcBLL." + name + suffix) != t
                    || !HasParametersConstructor(t, parametersBase))
                {
                    bad.Add(t.Name);
                }
            }
            return bad;
        }

        [Fact]
        public void EveryCommandClassIsReachableByItsActionType()
        {
            Assert.Empty(Unreachable("CommandBase", "Command", typeof(VdcActionType), typeof(VdcActionParametersBase)));
        }

        [Fact]
        public void EveryQueryClassIsReachableByItsQueryType()
        {
            Assert.Empty(Unreachable("QueriesCommandBase", "Query", typeof(VdcQueryType), typeof(VdcQueryParametersBase)));
        }

        [Fact]
        public void FactoryBuildsAQueryWhoseConstructorTakesABaseParameterClass()
        {
            // GetAllBookmarksQuery is declared with VdcQueryParametersBase; it is asked with a derived class.
            MethodInfo create = Bll.GetType("VdcBLL.CommandsFactory", true)
                .GetMethod("CreateQueryCommand", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            object query = create.Invoke(null, new object[] { VdcQueryType.GetAllBookmarks, new GetBookmarkByNameParameters("x") });
            Assert.Equal("GetAllBookmarksQuery", query.GetType().Name);
            Assert.Null(create.Invoke(null, new object[] { (VdcQueryType)(-1), new VdcQueryParametersBase() }));
        }
    }
}
