/*
 * Contract for an object that wraps another model, exposed as DecoratedModel.
 */
namespace UI.Common
{
    public interface IModelDecorator
    {
        Model DecoratedModel { get; set; }
    }
}
