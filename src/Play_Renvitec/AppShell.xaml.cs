/*
 * Shell page that loads its XAML layout; App shows it when the user is authenticated.
 */
using Microsoft.Maui.Controls;

namespace Play_Renvitec
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
}
