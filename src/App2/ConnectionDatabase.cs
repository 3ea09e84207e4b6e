/*
 * Each call opens a new SQLite connection to entries.db3 in the personal folder, which is created
 * if absent.
 */
using System;
using System.IO;
using SQLite;

namespace App2
{
    public class ConnectionDatabase
    {
        public SQLiteConnection DbConnection()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            return new SQLiteConnection(Path.Combine(folder, "entries.db3"));
        }
    }
}
