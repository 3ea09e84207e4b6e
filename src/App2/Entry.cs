/*
 * One stored code and its sent state, in a row keyed by an auto-incremented Id.
 */
using SQLite;

namespace App2
{
    public class Entry
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int value { get; set; }
        public int sent { get; set; }
    }
}
