using System;
using Common;
using LocksmithCore;

namespace DataObjects
{
    /// <summary>
    /// A data object: one row, keyed by ID, in the table its class names. DBVersion counts the
    /// saves of the row; State is the row's life-cycle state.
    /// </summary>
    public abstract class BaseDataObjects
    {
        protected BaseDataObjects()
        {
            this.State = State.Active;
        }

        [DBColumn("ID")]
        public Guid ID { get; set; }

        [DBColumn("DBVersion")]
        public long DBVersion { get; set; }

        [DBColumn("State")]
        public State State { get; set; }

        private DBSession db;

        /// <summary>
        /// The session the object was read or saved through; a new object gets a new session.
        /// </summary>
        public DBSession DB
        {
            get { return this.db ?? (this.db = new DBSession()); }
            set { this.db = value; }
        }

        /// <summary>
        /// When set, a save fails with ExceptionDatabaseStaleData if the row was saved by someone
        /// else after this object read it.
        /// </summary>
        protected internal virtual bool CheckVersionOnSave
        {
            get { return false; }
        }

        /// <summary>
        /// The object of the type with the ID; throws ExceptionNotFound when there is none.
        /// </summary>
        public static BaseDataObjects Get(Guid id, Type type)
        {
            DBSession session = new DBSession();
            try
            {
                BaseDataObjects o = session.GetByID(type, id);
                if (o == null)
                {
                    throw new ExceptionNotFound(type.Name + " not found: " + id);
                }
                return o;
            }
            finally
            {
                session.CloseSession();
            }
        }

        public virtual void Save()
        {
            DBSession session = this.DB;
            session.Save(this);
            session.CloseSession();
        }

        public virtual void Delete()
        {
            DBSession session = this.DB;
            session.Delete(this);
            session.CloseSession();
        }

        /// <summary>
        /// Deletes every row of the named data object class whose column equals the value
        /// (matchEqual) or differs from it (not matchEqual).
        /// </summary>
        public void DeleteAll(string typeName, string columnName, string value, bool matchEqual)
        {
            Type type = Array.Find(typeof(BaseDataObjects).Assembly.GetTypes(), t => t.Name == typeName && typeof(BaseDataObjects).IsAssignableFrom(t));
            DBSession session = this.DB;
            session.Execute("DELETE FROM " + DBTableMap.For(type).FullTableName + " WHERE " + columnName + (matchEqual ? " = " : " <> ") + "@value", "@value", value);
            session.CloseSession();
        }

        /// <summary>
        /// A copy of the object with the same row identity; subclasses copy their collections.
        /// </summary>
        protected internal virtual BaseDataObjects Copy()
        {
            return (BaseDataObjects)this.MemberwiseClone();
        }

        /// <summary>
        /// Brings derived columns up to date; runs before the object's row is written.
        /// </summary>
        protected internal virtual void BeforeSave()
        {
        }

        /// <summary>
        /// Reads the collections kept in the object's link tables.
        /// </summary>
        protected internal virtual void LoadCollections(DBSession session)
        {
        }

        /// <summary>
        /// Writes the collections kept in the object's link tables; runs after the object's row.
        /// </summary>
        protected internal virtual void SaveCollections(DBSession session)
        {
        }

        protected internal virtual void DeleteCollections(DBSession session)
        {
        }
    }
}
