/*
 * Lists the games stored for one sport and lets the signed-in user create, delete or join them
 * through the shared App.GamesRep repository. The constructor keeps the sport's id and item name
 * in fields; creation stamps new games with them, and each change reloads the list by that id so
 * the page shows the stored state. Each handler except the panel toggle reads
 * AuthenticationService.UserId.Value, which throws if UserId holds no value, so a signed-in user
 * is a precondition.
 */
using Microsoft.Maui.Controls;
using Play_Renvitec.Models;
using Play_Renvitec.Services;
using System;

namespace Play_Renvitec
{
    public partial class ItemPage : ContentPage
    {
        /// <summary>
        /// Item name from the constructor, saved as game_name on every game created here.
        /// </summary>
        public string name;
        /// <summary>
        /// Sport id that filters the list and becomes sport_id of new games.
        /// </summary>
        public int id;

        public ItemPage(int ID, string itemIcon, string itemName)
        {
            InitializeComponent();

            gamesList.ItemsSource = App.GamesRep.GetAllGames(ID);
            itemIconImage.Source = itemIcon;
            name = itemName;
            id = ID;
        }

        /// <summary>
        /// The panel is made visible before it slides in so the animation can be seen, and is
        /// hidden only after it slides 300 units up.
        /// </summary>
        private async void OnAddNewGameTapped(object sender, EventArgs e)
        {
            if (!inputFrame.IsVisible)
            {
                inputFrame.IsVisible = true;

                await inputFrame.TranslateTo(0, 0, 250, Easing.SinInOut);
            }
            else
            {
                await inputFrame.TranslateTo(0, -300, 250, Easing.SinInOut);

                inputFrame.IsVisible = false;
            }
        }

        private async void OnCreateGame(object sender, EventArgs e)
        {
            // Only the player count is checked; non-integer text shows an alert and nothing is
            // saved, while the other fields are stored as entered.
            if (!int.TryParse(playersentry.Text, out int players))
            {
                await DisplayAlert("Error", "Enter the number of players", "OK");
                return;
            }
            // The creator's id is stored as user, which grants delete rights, and as the first
            // entry of joined_users, which blocks them from joining their own game.
            Games game = new Games
            {
                user = AuthenticationService.UserId.Value,
                game_name = name,
                sport_id = id,
                place = placeentry.Text,
                players_required = players,
                game_date = dateentry.Date,
                game_time = timeentry.Text,
                description = desentry.Text,
                joined_users = Convert.ToString(AuthenticationService.UserId.Value)
            };
            App.GamesRep.Add(game);
            ClearInputFields();
            // Reloading from the repository makes the new game appear.
            gamesList.ItemsSource = App.GamesRep.GetAllGames(id);
        }

        private async void OnDelete(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // The tapped button's BindingContext is cast to the Games row it belongs to.
            Games item = (Games)button.BindingContext;
            if (item.user == AuthenticationService.UserId.Value)
            {
                App.GamesRep.Delete(item.game_id);
                gamesList.ItemsSource = App.GamesRep.GetAllGames(id);
            }
            else
            {
                await DisplayAlert("Error", "Don't have rights", "OK");
            }
        }

        private async void OnJoin(object sender, EventArgs e)
        {
            var button = (Button)sender;
            Games item = (Games)button.BindingContext;

            // players_required counts places still open, so joining is refused at 0; with 3 open,
            // a join leaves 2 and shows "Need 2 player(s)". A user already in joined_users, the
            // creator too, can't join again.
            if (item.joined_users.Split(',').Contains(Convert.ToString(AuthenticationService.UserId.Value)))
            {
                await DisplayAlert("Sorry", "You have already joined this game", "OK");
            }
            else if (item.players_required > 0)
            {
                item.players_required -= 1;
                // The id is appended to a comma-separated list, so "5" becomes "5,8" when user 8
                // joins.
                item.joined_users += "," + AuthenticationService.UserId.Value;
                App.GamesRep.Update(item);
                gamesList.ItemsSource = App.GamesRep.GetAllGames(id);
            }
            else
            {
                await DisplayAlert("Sorry", "No more room for players", "OK");
            }
        }

        /// <summary>
        /// The date picker is not reset, so the last date stays selected.
        /// </summary>
        private void ClearInputFields()
        {
            placeentry.Text = "";
            playersentry.Text = "";
            timeentry.Text = "";
            desentry.Text = "";
        }
    }
}
