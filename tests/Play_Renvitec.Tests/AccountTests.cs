/*
 * Drives sign-up, sign-in and logout through Screen. Each Screen restarts the app on one data
 * folder shared by all tests, so accounts made earlier persist, and each test uses usernames of
 * its own. Checks look at the window's page, the page shown, or the alert lines printed.
 */
using Play_Renvitec.Views;

namespace Play_Renvitec.Tests
{
    public class AccountTests
    {
        [Fact]
        public void StartShowsLoginPageInsideNavigationPage()
        {
            new Screen();

            NavigationPage navigation = Assert.IsType<NavigationPage>(Application.Current.Windows[0].Page);
            Assert.IsType<LoginPage>(navigation.CurrentPage);
        }

        [Fact]
        public void RegisterThenSignInShowHome()
        {
            Screen first = new Screen();
            first.Register("ana", "pw1");
            Assert.IsType<AppShell>(Application.Current.Windows[0].Page);
            Assert.IsType<MainPage>(first.Phone.ShownPage);

            // A second Screen is a fresh start on the same folder, so signing in here proves that
            // ana was stored.
            Screen again = new Screen();
            again.Do("type usernameentry ana", "type passwordentry pw1", "press Login");
            Assert.IsType<MainPage>(again.Phone.ShownPage);
        }

        [Fact]
        public void EmptyFieldTakenNameAndWrongPasswordAreRefused()
        {
            new Screen().Register("bea", "pw1");
            Screen screen = new Screen();

            // Only the username is typed, so the password entry is still empty and Register stops
            // before reaching the database.
            Assert.Contains("alert: Error: Enter a username and a password", screen.Do("type usernameentry cid", "press Register"));
            Assert.Contains("alert: Error: Username is taken", screen.Register("bea", "other"));
            // The entries still hold bea and other from the previous action, and other does not
            // match bea's pw1.
            Assert.Contains("alert: Error: Wrong username or password", screen.Do("press Login"));
            Assert.IsType<LoginPage>(screen.Phone.ShownPage);
            // The empty-field refusal stored nothing, so cid is still free.
            screen.Register("cid", "pw1");
            Assert.IsType<MainPage>(screen.Phone.ShownPage);
        }

        [Fact]
        public void LogoutReturnsToLoginPageWithAlert()
        {
            Screen screen = new Screen();
            screen.Register("dan");

            // go selects the flyout item whose title is User, and Logout is pressed on the page it
            // opens.
            Assert.Contains("alert: Logged Out: You have been logged out. [OK]", screen.Do("go User", "press Logout"));
            Assert.IsType<LoginPage>(screen.Phone.ShownPage);
        }
    }
}
