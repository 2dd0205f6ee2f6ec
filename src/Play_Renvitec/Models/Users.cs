/*
 * One account row: user_id is assigned on insert, and username must be unique.
 */
using SQLite;

namespace Play_Renvitec.Models
{
    public class Users
    {
        [PrimaryKey, AutoIncrement]
        public int user_id { get; set; }
        [Unique]
        public string username { get; set; }
        public string password { get; set; }
    }
}
