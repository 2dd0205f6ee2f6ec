/*
 * Keeps games in a SQLite table on one connection and creates the table in the constructor if it
 * is absent. Reads filter by sport or by a user id inside joined_users. Writes go straight to the
 * connection, and updates and deletes are keyed by game_id.
 */
using Play_Renvitec.Models;
using SQLite;

namespace Play_Renvitec.Data
{
    public class GamesRep
    {
        private readonly SQLiteConnection conn;

        public GamesRep(string dbPath)
        {
            conn = new SQLiteConnection(dbPath);
            conn.CreateTable<Games>();
        }

        public List<Games> GetAllGames(int sportId)
        {
            return conn.Table<Games>().Where(g => g.sport_id == sportId).ToList();
        }

        public void Add(Games game)
        {
            conn.Insert(game);
        }

        public void Update(Games game)
        {
            conn.Update(game);
        }

        public void Delete(int gameId)
        {
            conn.Delete<Games>(gameId);
        }

        /// <summary>
        /// For example, "3,5" becomes ",3,5," and matches "%,5,%", while "15,50" becomes ",15,50,"
        /// and does not.
        /// </summary>
        public List<Games> GetJoinedGames(string userId)
        {
            // joined_users is a comma-separated list of ids, so the id must match a whole entry.
            return conn.Query<Games>("SELECT * FROM Games WHERE ',' || joined_users || ',' LIKE ?",
                "%," + userId + ",%");
        }
    }
}
