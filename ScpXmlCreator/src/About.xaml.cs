using System.Windows;

namespace Lorrivan
{
    /// <summary>
    /// Shows a program's title, version, who it is licensed to and a free text, with OK.
    /// </summary>
    public partial class About : Window
    {
        public About(string title, string version, string users, string clients, string text)
        {
            InitializeComponent();
            this.tbTitle.Text = title;
            this.tbVersion.Text = "Version " + version;
            this.tbUsers.Text = "Users: " + users;
            this.tbClients.Text = "Clients: " + clients;
            this.tbText.Text = text;
        }
    }
}
