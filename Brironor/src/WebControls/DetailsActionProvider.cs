/*
 * ActionProvider subclass that adds no members and inherits everything unchanged.
 */
namespace Brironor.WebControls
{
    public class DetailsActionProvider : ActionProvider
    {
    }
}
