namespace UI.Common
{
    /// <summary>
    /// EntityModel holding an entity of a known type, made without a container (e.g. a marker
    /// value in a calendar dictionary).
    /// </summary>
    public class EntityModel<T> : EntityModel
    {
        public EntityModel(T entity)
            : base(null)
        {
            Entity = entity;
        }

        public new T Entity
        {
            get { return (T)base.Entity; }
            set { base.Entity = value; }
        }
    }
}
