/*
 * Handles the page's two buttons by passing the entries' text to App.DatabaseService. A returned
 * id signs the user in: the id is stored in AuthenticationService and the main page is replaced
 * with AppShell. A null id shows an error alert and leaves the page as it is. Register refuses
 * empty fields before it reaches the database.
 */
using Play_Renvitec.Services;

namespace Play_Renvitec.Views
{
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }

        private async void OnLoginClicked(object sender, EventArgs e)
        {
            int? userId = App.DatabaseService.Login(usernameentry.Text, passwordentry.Text);
            if (userId.HasValue)
            {
                SignIn(userId.Value);
            }
            else
            {
                await DisplayAlert("Error", "Wrong username or password", "OK");
            }
        }

        private async void OnRegisterClicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(usernameentry.Text) || string.IsNullOrEmpty(passwordentry.Text))
            {
                await DisplayAlert("Error", "Enter a username and a password", "OK");
                return;
            }
            // Register gives null only when the username already exists, so the alert below names
            // that as the cause.
            int? userId = App.DatabaseService.Register(usernameentry.Text, passwordentry.Text);
            if (userId.HasValue)
            {
                SignIn(userId.Value);
            }
            else
            {
                await DisplayAlert("Error", "Username is taken", "OK");
            }
        }

        private void SignIn(int userId)
        {
            AuthenticationService.UserId = userId;
            AuthenticationService.IsAuthenticated = true;
            Application.Current.MainPage = new AppShell();
        }
    }
}
