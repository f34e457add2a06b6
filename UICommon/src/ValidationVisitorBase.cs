/*
 * Base for field validators; it captures the creating thread's current culture once, so later
 * changes to the thread's culture do not affect an existing validator.
 */
using System.Threading;
using System.Globalization;

namespace UI.Common
{
    public abstract class ValidationVisitorBase : IFieldVisitor
    {
        protected CultureInfo Culture { get; private set; }

        protected ValidationVisitorBase()
        {
            Culture = Thread.CurrentThread.CurrentCulture;
        }

        public abstract void Visit(FieldModel field);
    }
}
