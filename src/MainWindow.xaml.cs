/*
 * Serves as its own binding source and launches a chosen game jar. The constructor loads five user
 * settings straight into backing fields. Each property setter then writes its value back to
 * Properties.Settings, saves at once and raises PropertyChanged. RefreshJars fills
 * MinecraftVersions from the "*.O.jar" files in the bin folder under roaming application data. Run
 * copies the selected jar over minecraft.jar, can swap in a per-version mods folder, starts the
 * optional MinecraftAMPath program and then MinecraftPath, and closes the window. The replaced jar
 * and mods folder are kept with an ".old-mcl" suffix, and any earlier backup of that name is
 * deleted first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

namespace MinecraftLauncher
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        private ObservableCollection<string> _minecraftVersions;

        /// <summary>
        /// RefreshJars replaces the whole collection instead of editing it, so this notification is
        /// what makes bindings pick up the new list.
        /// </summary>
        public ObservableCollection<string> MinecraftVersions
        {
            get { return this._minecraftVersions; }
            set
            {
                this._minecraftVersions = value;
                this.OnPropertyChanged("MinecraftVersions");
            }
        }

        private string _minecraftVersionToRun;

        public string MinecraftVersionToRun
        {
            get { return this._minecraftVersionToRun; }
            set
            {
                this._minecraftVersionToRun = value;

                // Every assignment saves the settings file immediately; the constructor writes the
                // backing fields directly so that loading does not trigger saves.
                Properties.Settings.Default.MinecraftVersionToRun = value;
                Properties.Settings.Default.Save();

                OnPropertyChanged("MinecraftVersionToRun");
            }
        }

        private string _minecraftAMPath;

        public string MinecraftAMPath
        {
            get { return this._minecraftAMPath;}
            set
            {
                this._minecraftAMPath = value;

                Properties.Settings.Default.MinecraftAMPath = value;
                Properties.Settings.Default.Save();

                OnPropertyChanged("MinecraftAMPath");
            }
        }

        private bool _useMinecraftAM;

        public bool UseMinecraftAM
        {
            get { return this._useMinecraftAM; }
            set
            {
                this._useMinecraftAM = value;

                Properties.Settings.Default.UseMinecraftAM = value;
                Properties.Settings.Default.Save();

                OnPropertyChanged("UseMinecraftAM");
            }
        }

        private string _minecraftPath;

        public string MinecraftPath
        {
            get { return this._minecraftPath; }
            set
            {
                this._minecraftPath = value;

                Properties.Settings.Default.MinecraftPath = value;
                Properties.Settings.Default.Save();

                OnPropertyChanged("MinecraftPath");
            }
        }

        private bool _copyMods;

        public bool CopyMods
        {
            get { return this._copyMods; }
            set
            {
                this._copyMods = value;

                Properties.Settings.Default.CopyMods = value;
                Properties.Settings.Default.Save();

                this.OnPropertyChanged("CopyMods");
            }
        }

        public string SelectedModsFolder
        {
            get
            {
                // GetFileNameWithoutExtension strips only ".jar", so "minecraft-1.8.1.O.jar" gives
                // "mods.minecraft-1.8.1.O"; with no version chosen it returns null and the result
                // is "mods.".
                return "mods." + Path.GetFileNameWithoutExtension(this.MinecraftVersionToRun);
            }
        }

        private string _minecraftBinPath;
        private string _minecraftModsPath;

        public MainWindow()
        {
            // SelectedModsFolder has no setter, so its notification is chained here to every
            // MinecraftVersionToRun notification.
            this.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "MinecraftVersionToRun")
                {
                    this.OnPropertyChanged("SelectedModsFolder");
                }
            };

            Properties.Settings.Default.Reload();

            // Fields are assigned directly, bypassing the setters, so no Save or PropertyChanged
            // happens for values just read from settings.
            this._minecraftVersionToRun = Properties.Settings.Default.MinecraftVersionToRun;
            this._minecraftAMPath = Properties.Settings.Default.MinecraftAMPath;
            this._useMinecraftAM = Properties.Settings.Default.UseMinecraftAM;
            this._minecraftPath = Properties.Settings.Default.MinecraftPath;
            this._copyMods = Properties.Settings.Default.CopyMods;

            // Both paths share the parent ".minecraft" folder, which MoveMods uses to find the
            // per-version mods folders beside "mods".
            this._minecraftBinPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                ".minecraft/bin");

            this._minecraftModsPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                ".minecraft/mods");

            // The list is filled before InitializeComponent, and DataContext is set last, so
            // bindings resolve against populated properties.
            this.RefreshJars();
            InitializeComponent();
            this.DataContext = this;
        }

        private void RefreshJars()
        {
            DirectoryInfo di = new DirectoryInfo(this._minecraftBinPath);
            // Only file names are stored; Run and MoveJar combine the selected name with the bin
            // path again.
            MinecraftVersions = new ObservableCollection<string>(di.GetFiles("*.O.jar").Select(x => x.Name));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Opens the file dialog in the folder of the current value when there is one, and calls
        /// set only when the user confirms, so cancelling leaves the property unchanged.
        /// </summary>
        private void BrowseFor(string toBrowseFor, Action<string> set)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.FileName = toBrowseFor;

            if (toBrowseFor.Length > 0)
                ofd.InitialDirectory = Path.GetDirectoryName(toBrowseFor);

            ofd.CheckPathExists = true;
            ofd.CheckFileExists = true;
            ofd.Filter = "Executable files (.exe)|*.exe";

            if (ofd.ShowDialog(this) == true)
            {
                set(ofd.FileName);
            }
        }

        private void BrowseForAM(object sender, RoutedEventArgs e)
        {
            // The lambda goes through the property setter, so the chosen path is saved and bound
            // controls update.
            this.BrowseFor(MinecraftAMPath, (x) => MinecraftAMPath = x);
        }

        private void BrowseForMinecraft(object sender, RoutedEventArgs e)
        {
            this.BrowseFor(MinecraftPath, (x) => MinecraftPath = x);
        }

        /// <summary>
        /// Steps run in this order: checks, jar swap, optional mods swap, optional companion
        /// program, main executable, then close.
        /// </summary>
        private void Run(object sender, RoutedEventArgs e)
        {
            if (this.MinecraftPath.Length < 1)
            {
                MessageBox.Show("Please select the location of Minecraft.exe");
                // no "return" to give user flexibility in running
            }

            // Only a missing version stops the launch, because MoveJar needs a file name to copy.
            if (string.IsNullOrEmpty(this.MinecraftVersionToRun))
            {
                MessageBox.Show("Please select a version to run.");
                return;
            }

            // throw at the user before doing all this other stuff

            if (!File.Exists(this.MinecraftPath))
            {
                MessageBox.Show("Minecraft.exe is not there!");
                // no "return" for flexibility, see first if comment
            }

            // The jar is swapped before any process starts so that the executable finds the
            // selected version as minecraft.jar.
            this.MoveJar(this._minecraftBinPath, this.MinecraftVersionToRun);

            if (this.CopyMods)
            {
                MoveMods(this._minecraftModsPath, this.SelectedModsFolder);
            }

            // The length check comes before File.Exists so an empty path is rejected without a
            // file-system call.
            if (this.UseMinecraftAM &&
                this.MinecraftAMPath.Length > 0 &&
                File.Exists(this.MinecraftAMPath))
            {
                // The working directory is set to the program's own folder, so relative paths it
                // uses resolve there.
                Process.Start(new ProcessStartInfo
                {
                    FileName = this.MinecraftAMPath,
                    WorkingDirectory = Path.GetDirectoryName(this.MinecraftAMPath)
                });
            }

            // After the warnings above, the jar and mods are still swapped, but a missing Minecraft.exe
            // is not started.
            if (File.Exists(this.MinecraftPath))
                Process.Start(this.MinecraftPath);
            // The window closes whether or not either process was started.
            this.Close();
        }

        /// <summary>
        /// Renames minecraft.jar to "minecraft.jar.old-mcl" and deletes any older backup first,
        /// because File.Move does not overwrite. Then it copies the chosen jar into place.
        /// File.Copy without overwrite succeeds because the rename has just freed the name. The
        /// source ".O.jar" is left in place, so it stays in the list.
        /// </summary>
        private void MoveJar(string binPath, string versionToRun)
        {
            string mcSav = Path.Combine(binPath, "minecraft.jar");
            if (File.Exists(mcSav))
            {
                string newName = mcSav + ".old-mcl";
                if (File.Exists(newName)) File.Delete(newName);
                File.Move(mcSav, newName);
            }

            var use = Path.Combine(binPath, versionToRun);
            File.Copy(use, mcSav);
        }

        /// <summary>
        /// For example ".minecraft/mods" with "mods.minecraft-1.8.1.O" resolves to
        /// ".minecraft/mods.minecraft-1.8.1.O". If that folder is absent, the method returns before
        /// touching the current mods folder.
        /// </summary>
        private void MoveMods(string modsPath, string folderToUse)
        {
            DirectoryInfo mcModsFolder = new DirectoryInfo(modsPath);
            DirectoryInfo ourModsFolder = new DirectoryInfo(Path.Combine(mcModsFolder.Parent.FullName, folderToUse));
            if (!ourModsFolder.Exists) return;

            if (mcModsFolder.Exists)
            {
                string newName = mcModsFolder.FullName + ".old-mcl";
                if (Directory.Exists(newName)) Directory.Delete(newName, true);
                Directory.Move(mcModsFolder.FullName, newName);
                // Refresh updates the cached Exists to false, so FullCopyDir recreates the mods
                // folder from scratch.
                mcModsFolder.Refresh();
            }

            FullCopyDir(ourModsFolder, mcModsFolder);
        }

        /// <summary>
        /// Copies recursively, subfolders before files, and overwrites files that already exist in
        /// the destination.
        /// </summary>
        private void FullCopyDir(DirectoryInfo src, DirectoryInfo dest)
        {
            if (!src.Exists) return;
            if (!dest.Exists) dest.Create();

            foreach (var dir in src.EnumerateDirectories())
            {
                // CreateSubdirectory returns the existing folder if one is already there, so the
                // recursion also works into a folder that exists.
                FullCopyDir(dir, dest.CreateSubdirectory(dir.Name));
            }
            foreach (var file in src.EnumerateFiles())
            {
                file.CopyTo(Path.Combine(dest.FullName, file.Name), true);
            }
        }

        private void ExitClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ViewHelpClick(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(
    @"To use, put different versions of Minecraft jars in your %appdata%\.minecraft\bin folder (click Open Folder to go to the folder) and rename them to have the extension "".O.jar"". (Why .O.jar? So that MCL knows which jars to look at.)
For example: minecraft-1.8.1.O.jar and minecraft-1.9pre5.O.jar .

Then run this launcher and it will allow you to select which version to run.
You must also browse to Minecraft.exe which can be downloaded from the minecraft website.

If you want to use version-specific mods, place them into a mods.name-of-jar folder and check the Use mods folder checkbox.

If you want to run MinecraftAM, check the ""Run MinecraftAM"" checkbox and browse to the location of MinecraftAM.exe .");
        }

        private void CheckUpdates(object sender, RoutedEventArgs e)
        {
            // The fetch runs asynchronously, so this returns at once and the click does not block
            // the window.
            UpdateFetcher.FetchUpdates();
        }

        private void OpenBinFolder(object sender, RoutedEventArgs e)
        {
            // Passing a folder path opens it in the shell's file browser.
            Process.Start(this._minecraftBinPath);
        }

        private void RefreshList(object sender, RoutedEventArgs e)
        {
            this.RefreshJars();
        }
    }
}
