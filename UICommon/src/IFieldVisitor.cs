/*
 * Visitor contract that receives a FieldModel to inspect or update.
 */
namespace UI.Common
{
    public interface IFieldVisitor
    {
        void Visit(FieldModel field);
    }
}
