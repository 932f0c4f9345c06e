/*
 * Base for persistent objects that carries a typed ID and treats an ID equal to the type's default
 * (0 for int, null for reference types) as transient.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{

    [Serializable]
    public abstract class DomainObject<IdT>
    {
        private IdT id = default(IdT);
        public IdT ID
        {
            get { return id; }
            set { id = value; }
        }
        public bool IsTransient()
        {
            if (ID != null)
                return ID.Equals(default(IdT));
            return true;
        }
    }
}
