/*
 * Hands out one shared syntax checker per kind, created on first request and cached in a static
 * dictionary under private string keys. Each factory method locks that dictionary, adds its
 * checker if the key is absent, then returns the cached entry, so repeated or concurrent calls get
 * the same object. The UI and backend methods build the same checker class and differ only in
 * constructor arguments.
 */
using System.Collections.Generic;
using VdcBLL.SearchBackend;
using VdcUtils;

namespace SearchBackend
{
    public class SyntaxCheckerFactory
    {
        /// <summary>
        /// Also serves as the lock object for every factory method; entries are never removed, so
        /// each checker lives as long as the process.
        /// </summary>
        private static readonly Dictionary<string, VdcBLL.SearchBackend.ISyntaxChecker> syntaxCheckers = new Dictionary<string, VdcBLL.SearchBackend.ISyntaxChecker>();

        private const string UISyntaxChecker = "UISyntaxChecker";
        private const string UISyntaxCheckerServersOnly = "UISyntaxCheckerServersOnly";
        private const string BackendSyntaxChecker = "BackendSyntaxChecker";
        private const string BackendSyntaxCheckerServersOnly = "BackendSyntaxCheckerServersOnly";
        private const string ADSyntaxChecker = "ADSyntaxChecker";


        public  static VdcBLL.SearchBackend.ISyntaxChecker CreateUISyntaxChecker() 
        {
            lock (syntaxCheckers)
            {
                if (!syntaxCheckers.ContainsKey(UISyntaxChecker))
                {
                    // The first argument is fixed at 100 for both UI variants; the second argument
                    // is true here and false in the ServersOnly method.
                    SyntaxChecker UICsyntaxChecker = new SyntaxChecker(100, true);
                    syntaxCheckers.Add(UISyntaxChecker, UICsyntaxChecker);
                }
                return syntaxCheckers[UISyntaxChecker];
            }
        }

        public static VdcBLL.SearchBackend.ISyntaxChecker CreateUISyntaxCheckerServersOnly()
        {
            lock (syntaxCheckers)
            {
                if (!syntaxCheckers.ContainsKey(UISyntaxCheckerServersOnly))
                {
                    SyntaxChecker UICsyntaxChecker = new SyntaxChecker(100, false);
                    syntaxCheckers.Add(UISyntaxCheckerServersOnly, UICsyntaxChecker);
                }
                return syntaxCheckers[UISyntaxCheckerServersOnly];
            }
        }


        public static VdcBLL.SearchBackend.ISyntaxChecker CreateBackendSyntaxChecker()
        {
            lock (syntaxCheckers)
            {
                if (!syntaxCheckers.ContainsKey(BackendSyntaxChecker))
                {
                    // The configured limit is read only when this entry is first created, so later
                    // changes to that setting never reach the cached checker.
                    SyntaxChecker UICsyntaxChecker = new SyntaxChecker(Config.GetValue<int>(ConfigValues.SearchResultsLimit), true);
                    syntaxCheckers.Add(BackendSyntaxChecker, UICsyntaxChecker);
                }
                return syntaxCheckers[BackendSyntaxChecker];
            }
        }

        public static VdcBLL.SearchBackend.ISyntaxChecker CreateBackendSyntaxCheckerServersOnly()
        {
            lock (syntaxCheckers)
            {
                if (!syntaxCheckers.ContainsKey(BackendSyntaxCheckerServersOnly))
                {
                    SyntaxChecker UICsyntaxChecker = new SyntaxChecker(Config.GetValue<int>(ConfigValues.SearchResultsLimit), false);
                    syntaxCheckers.Add(BackendSyntaxCheckerServersOnly, UICsyntaxChecker);
                }
                return syntaxCheckers[BackendSyntaxCheckerServersOnly];
            }
        }

        /// <summary>
        /// Shares the dictionary and lock with the other methods but builds a separate checker
        /// class through a parameterless constructor.
        /// </summary>
        public static VdcBLL.SearchBackend.ISyntaxChecker CreateADSyntaxChecker() 
        {
            lock (syntaxCheckers)
            {
                if (!syntaxCheckers.ContainsKey(ADSyntaxChecker))
                {
                    VdcBLL.SearchBackend.ADSyntaxChecker ADsyntaxChecker = new VdcBLL.SearchBackend.ADSyntaxChecker();
                    syntaxCheckers.Add(ADSyntaxChecker, ADsyntaxChecker);
                }
                return syntaxCheckers[ADSyntaxChecker];
            }
        }
    }
}
