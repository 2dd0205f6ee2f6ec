/*
 * Drives creating, listing, joining and deleting games through Screen, checking both the printed
 * page and the table behind App.GamesRep. Screen.WithGame registers a user, opens the sport in the
 * given MainPage row and creates one game there, leaving its creator signed in. A second user
 * comes from a new Screen followed by Register. The last test uses a GamesRep on a temporary
 * database of its own.
 */
using Play_Renvitec.Data;
using Play_Renvitec.Models;
using Play_Renvitec.Services;

namespace Play_Renvitec.Tests
{
    // Each test keeps to a sport of its own (MainPage's row), so its game is row 1 there.
    public class GameTests
    {
        [Fact]
        public void SportPageListsOnlyThatSportsGames()
        {
            Screen screen = Screen.WithGame("eve", 2, "eve-park", 2);

            // back leaves the sport page that WithGame left open. press right.png 2 then presses
            // that image button inside the second row of MainPage's collection, which opens sport
            // 2 again.
            Assert.Contains("Place: eve-park", screen.Do("back", "press right.png 2"));
            Assert.DoesNotContain("eve-park", screen.Do("back", "press right.png 1"));
            Assert.IsType<ItemPage>(screen.Phone.ShownPage);
            Assert.Contains("== UserPage (flyout: Home, User)", screen.Do("back", "press user.png"));
        }

        [Fact]
        public void TappingTheSportIconShowsThenHidesTheForm()
        {
            Screen screen = new Screen();
            screen.Register("fay");
            screen.Do("press right.png 3");

            Assert.Contains("entry placeentry", screen.Do("tap itemIconImage"));
            Assert.DoesNotContain("entry placeentry", screen.Do("tap itemIconImage"));
        }

        [Fact]
        public void CreateStoresTheGameListsItAndClearsTheFields()
        {
            Screen screen = Screen.WithGame("gus", 4, "gus-court", 3);

            Games game = Assert.Single(App.GamesRep.GetAllGames(4));
            Assert.Equal(AuthenticationService.UserId, game.user);
            // The creator is stored as the first joined user, so joined_users holds just the
            // creator's id.
            Assert.Equal(game.user.ToString(), game.joined_users);
            Assert.Equal(new DateTime(2026, 12, 20), game.game_date);
            Assert.Contains("row 1: label: Place: gus-court | label: Time: 18:00 | label: Need 3 player(s) | label: Date: 20/12/2026 | label: friendly", screen.Printed);
            // The place entry prints with nothing after its name, which shows the form was cleared
            // after Create.
            Assert.Contains("entry placeentry: " + Environment.NewLine, screen.Printed);
            // The cleared form is refused on a second Create, and the table still has one game.
            Assert.Contains("alert: Error: Enter the number of players", screen.Do("press Create"));
            Assert.Single(App.GamesRep.GetAllGames(4));
        }

        [Fact]
        public void JoinTakesAPlaceAndAddsTheUser()
        {
            Screen.WithGame("hal", 5, "hal-hall", 2);
            // The creator's id is read now, because ian's registration replaces
            // AuthenticationService.UserId.
            int creator = AuthenticationService.UserId.Value;
            Screen screen = new Screen();
            screen.Register("ian");

            // Joining lowers the need from 2 to 1 and appends ian's id after the creator's.
            Assert.Contains("Need 1 player(s)", screen.Do("press right.png 5", "press + 1"));
            Assert.Contains("alert: Sorry: You have already joined this game", screen.Do("press + 1"));
            Assert.Equal(creator + "," + AuthenticationService.UserId, Assert.Single(App.GamesRep.GetAllGames(5)).joined_users);
        }

        [Fact]
        public void CreatorDeletesTheGame()
        {
            Screen screen = Screen.WithGame("jon", 6, "jon-table", 2);

            Assert.DoesNotContain("jon-table", screen.Do("press x 1"));
            Assert.Empty(App.GamesRep.GetAllGames(6));
        }

        [Fact]
        public void ProfileShowsTheIdAndJoinedGames()
        {
            Screen.WithGame("kim", 7, "kim-field", 3);
            Screen screen = new Screen();
            screen.Register("lee");
            // lee joins kim's game, then goes back so that user.png on MainPage opens the profile.
            screen.Do("press right.png 7", "press + 1", "back");

            string profile = screen.Do("press user.png");
            Assert.Contains("label: ID #" + AuthenticationService.UserId, profile);
            Assert.Contains("Place: kim-field", profile);
        }

        [Fact]
        public void FullGameAndAnothersGameAreRefused()
        {
            // A game created with 0 players needed is already full.
            Screen.WithGame("max", 3, "max-beach", 0);
            Screen screen = new Screen();
            screen.Register("ned");
            screen.Do("press right.png 3");

            Assert.Contains("alert: Sorry: No more room for players", screen.Do("press + 1"));
            Assert.Contains("alert: Error: Don't have rights", screen.Do("press x 1"));
            Games game = Assert.Single(App.GamesRep.GetAllGames(3));
            // Neither refusal changed the game: it still needs 0 players and lists only its
            // creator.
            Assert.Equal(0, game.players_required);
            Assert.Equal(game.user.ToString(), game.joined_users);
        }

        [Fact]
        public void JoinedGamesMatchTheIdAsAWholeEntry()
        {
            GamesRep rep = new GamesRep(Path.Combine(Directory.CreateTempSubdirectory("play_renvitec").FullName, "game.db"));
            rep.Add(new Games { joined_users = "15,50" });
            rep.Add(new Games { joined_users = "3,5" });
            rep.Add(new Games { joined_users = "5" });

            // "15,50" is left out because 5 must match a whole entry, not part of 15 or 50.
            Assert.Equal(new[] { "3,5", "5" }, rep.GetJoinedGames("5").Select(g => g.joined_users));
        }
    }
}
