/*
 * Shows a fixed list of seven sports and opens other pages from it. The page is its own binding
 * context, so the XAML binds to Sports, and tapping a sport pushes an ItemPage built from that
 * item's fields.
 */
using System.Collections.ObjectModel;

namespace Play_Renvitec;

public partial class MainPage : ContentPage
{
    public ObservableCollection<SportItem> Sports { get; set; }
    
    public MainPage()
    {
        InitializeComponent();

        Sports = new ObservableCollection<SportItem>
        {
            new SportItem { ID = 1, Name = "Basketball", Icon = "basketball.png" },
            new SportItem { ID = 2, Name = "Football", Icon = "football.png" },
            new SportItem { ID = 3, Name = "Volleyball", Icon = "volleyball.png" },
            new SportItem { ID = 4, Name = "Tennis", Icon = "tennis.png" },
            new SportItem { ID = 5, Name = "Badminton", Icon = "badminton.png" },
            new SportItem { ID = 6, Name = "Ping-Pon", Icon = "pingpong.png" },
            new SportItem { ID = 7, Name = "American", Icon = "american.png" }
        };
        
        // Set after Sports is filled, because Sports raises no change notice, so reassigning it
        // later would not reach the bindings.
        BindingContext = this;
    }

    private async void OnUserPageClicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new UserPage());
    }

    private async void OnItemClicked(object sender, EventArgs e)
    {
        // The casts throw unless the sender is an ImageButton whose BindingContext is a SportItem.
        var item = (SportItem)((ImageButton)sender).BindingContext;
        await Navigation.PushAsync(new ItemPage(item.ID, item.Icon, item.Name));
    }
}
