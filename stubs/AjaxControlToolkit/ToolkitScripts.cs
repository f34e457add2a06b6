// Stand-in for AjaxControlToolkit (not served): the shared client scripts that extenders name
// with [RequiredScript].
namespace AjaxControlToolkit
{
    [ClientScriptResource(null, "AjaxControlToolkit.ExtenderBase.BaseScripts.js")]
    internal static class ExtenderBaseScripts
    {
    }

    [RequiredScript(typeof(ExtenderBaseScripts))]
    [ClientScriptResource(null, "AjaxControlToolkit.Common.Common.js")]
    public static class CommonToolkitScripts
    {
    }

    [RequiredScript(typeof(CommonToolkitScripts))]
    [ClientScriptResource(null, "AjaxControlToolkit.Common.Threading.js")]
    public static class ThreadingScripts
    {
    }
}
