using PhoneHost;
using Play_Renvitec.Services;

// The app's statics are process-wide, so the tests run one at a time on one data folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Play_Renvitec.Tests
{
    /// <summary>
    /// Starts the app through the phone host, as a fresh start of the program would, and types actions.
    /// </summary>
    public class Screen
    {
        static readonly string Folder = Directory.CreateTempSubdirectory("play_renvitec").FullName;

        readonly StringWriter output = new StringWriter();

        public Screen()
        {
            AuthenticationService.IsAuthenticated = false;
            Phone = Phone.Start(Folder, output);
        }

        public Phone Phone { get; }

        public string Printed => output.ToString();

        /// <summary>
        /// Types the actions and returns what the phone printed meanwhile (kept in Printed).
        /// </summary>
        public string Do(params string[] actions)
        {
            output.GetStringBuilder().Clear();
            foreach (string action in actions)
            {
                Phone.Do(action);
            }
            return output.ToString();
        }

        public string Register(string username, string password = "pw")
        {
            return Do("type usernameentry " + username, "type passwordentry " + password, "press Register");
        }

        /// <summary>
        /// Registers a new user, opens the sport in row sportRow and creates a game there.
        /// </summary>
        public static Screen WithGame(string username, int sportRow, string place, int players)
        {
            Screen screen = new Screen();
            screen.Register(username);
            screen.Do("press right.png " + sportRow, "tap itemIconImage", "type placeentry " + place,
                "type playersentry " + players, "type dateentry 2026-12-20", "type timeentry 18:00",
                "type desentry friendly", "press Create");
            return screen;
        }
    }
}
