/*
 * Keeps a map of LSGroup objects in a join table, one row per entry holding this object's ID, the
 * map key and the group's ID. LoadCollections rebuilds the map from those rows, SaveCollections
 * replaces them and DeleteCollections removes them. The DBSession passed in runs the SQL and loads
 * or saves each group.
 */
using System;
using System.Collections.Generic;
using Common;

namespace DataObjects
{
    /// <summary>
    /// The root groups of the group tree, keyed by GroupID; saving it saves the whole tree.
    /// </summary>
    [DBTable("LSGroupsTable")]
    public class LSGroups : BaseDataObjects
    {
        private const string GROUPS_TABLE = "GroupsToGroupTable";

        public LSGroups()
        {
            this.Groups = new Dictionary<Guid, LSGroup>();
        }

        public Dictionary<Guid, LSGroup> Groups { get; private set; }

        protected internal override void LoadCollections(DBSession session)
        {
            // A fresh map, so a reload keeps no entries from before.
            this.Groups = new Dictionary<Guid, LSGroup>();
            foreach (Dictionary<string, object> row in session.Select("SELECT Group_ID, LSGroup FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + GROUPS_TABLE + " WHERE ID = @ID", "@ID", this.ID))
            {
                LSGroup group = (LSGroup)session.GetByID(typeof(LSGroup), (Guid)DBSession.FromDB(row["LSGroup"], typeof(Guid)));
                // Rows whose group GetByID does not return are skipped, so the map can hold fewer
                // entries than there are rows.
                if (group != null)
                {
                    // The key comes from the Group_ID column, not from the group's own ID; if two
                    // rows share a key, the later row wins.
                    this.Groups[(Guid)DBSession.FromDB(row["Group_ID"], typeof(Guid))] = group;
                }
            }
        }

        protected internal override void SaveCollections(DBSession session)
        {
            // Every row is removed first, so entries taken out of the map do not stay stored; an
            // empty map leaves no rows.
            this.DeleteCollections(session);
            foreach (KeyValuePair<Guid, LSGroup> group in this.Groups)
            {
                // The group is saved before its row is written, so the stored LSGroup ID names a
                // saved object.
                session.SaveObject(group.Value);
                session.Execute("INSERT INTO " + DataConstants.QUERY_TABLE_PREFIX + "." + GROUPS_TABLE + " (ID, Group_ID, LSGroup) VALUES (@ID, @key, @group)",
                    "@ID", this.ID, "@key", group.Key, "@group", group.Value.ID);
            }
        }

        protected internal override void DeleteCollections(DBSession session)
        {
            session.Execute("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + GROUPS_TABLE + " WHERE ID = @ID", "@ID", this.ID);
        }
    }
}
