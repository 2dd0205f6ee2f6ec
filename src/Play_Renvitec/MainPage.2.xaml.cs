using System.Collections.ObjectModel;

namespace Play_Renvitec;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// The CollectionView binds to this; it is filled once in the constructor.
    /// </summary>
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
        
        // The page is its own binding context, so {Binding Sports} resolves against this page.
        BindingContext = this;
    }

    private async void OnUserPageClicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new UserPage());
    }

    private async void OnItemClicked(object sender, EventArgs e)
    {
        // The cast relies on the button sitting inside the item template, where its binding
        // context is that row's SportItem.
        var item = (SportItem)((ImageButton)sender).BindingContext;
        await Navigation.PushAsync(new ItemPage(item.ID, item.Icon, item.Name));
    }
}
