/*
 * Wraps a SQLite table of Entry rows for the scan screen. The constructor opens a connection,
 * makes sure the table exists and loads the rows into Entries. Writes take a shared lock.
 * SaveEntry chooses between update and insert by Id, and DeleteAllEntries empties the table by
 * recreating it.
 */
using SQLite;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace App2
{
    public class EntriesDataAccess
    {
        SQLiteConnection database;

        /// <summary>
        /// Static, so every instance shares it: queries, saves and resets from separate instances
        /// run one at a time.
        /// </summary>
        static object collisionLock = new object();

        public ObservableCollection<Entry> Entries { get; set; }

        public EntriesDataAccess()
        {
            ConnectionDatabase connectionDatabase = new ConnectionDatabase();
            database = connectionDatabase.DbConnection();
            database.CreateTable<Entry>();

            Entries = new ObservableCollection<Entry>(database.Table<Entry>());
            // When the table is empty, the placeholder goes only into Entries; nothing is written
            // to the database.
            if (!database.Table<Entry>().Any())
            {
                AddNewEntry();
            }
        }
        public void AddNewEntry()
        {
            Entries.Add(new Entry
            {
                value = -1,
                sent = -1,
            });
        }
        public IEnumerable<Entry> GetFilteredEntries(string query)
        {
            lock (collisionLock)
            {
                return database.Query<Entry>(query);
            }
        }

        public int SaveEntry(Entry entryInstance)
        {
            lock (collisionLock)
            {
                // Id 0 marks an entry that was never stored, so it is inserted; any other Id
                // updates the existing row.
                if (entryInstance.Id != 0)
                {
                    database.Update(entryInstance);
                    return entryInstance.Id;
                }
                else
                {
                    database.Insert(entryInstance);
                    return entryInstance.Id;
                }
            }
            
        }
        public Entry GetSpecificEntry(int value)
        {
            return database.Table<Entry>().FirstOrDefault(entry => entry.value == value);
        }
        public void DeleteAllEntries()
        {
            lock (collisionLock)
            {
                // Dropping and recreating the table removes every row in one step and leaves an
                // empty table with the same schema.
                database.DropTable<Entry>();
                database.CreateTable<Entry>();
            }
            // Entries is replaced rather than cleared, so code still holding the previous
            // collection keeps its old items.
            Entries = new ObservableCollection<Entry>(database.Table<Entry>());
        }
    }
}
