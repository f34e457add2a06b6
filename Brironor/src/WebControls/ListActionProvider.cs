/*
 * Derives from ActionProvider, adding only a constructor that calls the base one.
 */
namespace Brironor.WebControls
{
    public class ListActionProvider : ActionProvider
    {
        public ListActionProvider()
            : base()
        {
        }
    }
}
