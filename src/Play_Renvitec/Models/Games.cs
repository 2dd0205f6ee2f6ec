/*
 * One game row for sqlite-net: game_id is assigned on insert, sport_id groups games by sport, and
 * joined_users holds comma-separated user ids.
 */
using SQLite;

namespace Play_Renvitec.Models
{
    public class Games
    {
        [PrimaryKey, AutoIncrement]
        public int game_id { get; set; }
        public int user { get; set; }
        public string game_name { get; set; }
        public int sport_id { get; set; }
        public string place { get; set; }
        public int players_required { get; set; }
        public DateTime? game_date { get; set; }
        public string game_time { get; set; }
        public string description { get; set; }
        public string joined_users { get; set; }
    }
}
