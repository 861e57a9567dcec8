/*
 * Shows update details through four string properties bound to the window itself. The hyperlink
 * hands DownloadUri to the shell.
 */
using System.Diagnostics;
using System.Windows;

namespace MinecraftLauncher
{
    /// <summary>
    /// Interaction logic for UpdateFoundWindow.xaml
    /// </summary>
    public partial class UpdateFoundWindow : Window
    {
        public UpdateFoundWindow()
        {
            // Empty strings are set as defaults so bindings show blank text instead of null.
            this.OldVer = "";
            this.NewVer = "";
            this.Changes = "";
            this.DownloadUri = "";
            InitializeComponent();
            this.DataContext = this;
        }

        public string OldVer { get; set; }
        public string NewVer { get; set; }
        public string Changes { get; set; }
        public string DownloadUri { get; set; }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(this.DownloadUri);
        }
    }
}
