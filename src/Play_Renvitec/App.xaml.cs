/*
 * Starts the app by storing the injected games repository statically, then choosing the first page
 * once from the static authentication flag: the shell when signed in, otherwise the login page
 * inside a navigation stack.
 */
using Play_Renvitec.Data;
using Play_Renvitec.Services;
using Play_Renvitec.Views;

namespace Play_Renvitec
{
    public partial class App : Application
    {
        private static Services.DatabaseService _databaseService;
        /// <summary>
        /// Created on first access; later reads return that same instance.
        /// </summary>
        public static Services.DatabaseService DatabaseService =>
            _databaseService ?? (_databaseService = new Services.DatabaseService());

        public static GamesRep GamesRep { get; private set; }

        public App(GamesRep gamesRep)
        {
            InitializeComponent();

            // Assigned before either page is constructed, so their constructors can already read
            // App.GamesRep.
            GamesRep = gamesRep;

            if (IsUserAuthenticated())
            {
                // Если пользователь уже авторизован, перейти на главную страницу
                MainPage = new AppShell();
            }
            else
            {
                // Иначе перейти на страницу входа
                MainPage = new NavigationPage(new LoginPage());
            }
        }
        private bool IsUserAuthenticated()
        {
            // Проверка авторизации пользователя
            return AuthenticationService.IsAuthenticated;
        }
    }
}
