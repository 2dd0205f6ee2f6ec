using Play_Renvitec.Models;
using SQLite;

namespace Play_Renvitec.Services
{
    public class DatabaseService
    {
        private readonly SQLiteConnection conn;

        public DatabaseService()
        {
            conn = new SQLiteConnection(Path.Combine(FileSystem.AppDataDirectory, "users.db"));
            conn.CreateTable<Users>();
        }

        /// <summary>
        /// Returns the new user's id, or null when the username is taken.
        /// </summary>
        public int? Register(string username, string password)
        {
            if (conn.Table<Users>().Any(u => u.username == username))
            {
                return null;
            }
            Users user = new Users { username = username, password = password };
            conn.Insert(user);
            return user.user_id;
        }

        /// <summary>
        /// Returns the user's id, or null when the username and password do not match.
        /// </summary>
        public int? Login(string username, string password)
        {
            return conn.Table<Users>().FirstOrDefault(u => u.username == username && u.password == password)?.user_id;
        }
    }
}
