/*
 * Shows the signed-in user's joined games, loaded once when the page is built, and handles logout
 * by clearing the authentication flag and returning to a login page.
 */
using Microsoft.Maui.Controls;
using Play_Renvitec.Data;
using Play_Renvitec.Models;
using Play_Renvitec.Services;
using Play_Renvitec.Views;
using System;
using System.Collections.Generic;



namespace Play_Renvitec
{
    public partial class UserPage : ContentPage
    {

        public class UserViewModel
        {
            public int UserId { get; set; }
            public List<Games> JoinedGames { get; set; }
            public UserViewModel(int userId)
            {
                UserId = userId;
                // The numeric id is passed as text; the list is not refreshed afterwards.
                JoinedGames = App.GamesRep.GetJoinedGames(Convert.ToString(userId));
            }
        }


        public UserPage()
        {
            InitializeComponent();
            BindingContext = new UserViewModel(AuthenticationService.UserId.Value);
        }

        private async void OnLogoutClicked(object sender, EventArgs e)
        {
            AuthenticationService.IsAuthenticated = false;
            Application.Current.MainPage = new NavigationPage(new LoginPage());
            // The alert is shown on the new login page, after the replacement.
            await Application.Current.MainPage.DisplayAlert("Logged Out", "You have been logged out.", "OK");
        }
       



    }
}
