namespace App.Settings {
    public partial class FormBuilder {
        public BrowserDetector HeaderPanel;
        public UserSettings3 NavigationBar;
        public UserSettings StatusBar;
        public ProxyConfig ContentGrid;
        public SettingsStore2 TitleLabel;
        public PreferencesStore ListPanel;
        public RegistrySnapshot Splitter;
        public OptionsState ButtonRow;
        public UserSettings2 TreeArea;
        public CookieStore TextEntry;
        public SettingsStore SearchBox;

        public FormBuilder() {
            HeaderPanel = new BrowserDetector();
            NavigationBar = new UserSettings3();
            StatusBar = new UserSettings();
            ContentGrid = new ProxyConfig();
            TitleLabel = new SettingsStore2();
            ListPanel = new PreferencesStore();
            Splitter = new RegistrySnapshot();
            ButtonRow = new OptionsState();
            TreeArea = new UserSettings2();
            TextEntry = new CookieStore();
            SearchBox = new SettingsStore();
        }
        public static FormBuilder Build() {
            FormBuilder optionStore = new FormBuilder();

            optionStore.HeaderPanel.LoadBrowsers();
            optionStore.NavigationBar.Load();
            optionStore.StatusBar.Load();
            optionStore.ContentGrid.LoadSettings();
            optionStore.TitleLabel.Load();
            optionStore.ListPanel.Load();
            optionStore.Splitter.Load();
            optionStore.ButtonRow.Load();
            optionStore.TreeArea.Load();
            optionStore.TextEntry.Load();
            optionStore.SearchBox.LoadSettings();

            return optionStore;
        }
        public void Save() {
            HeaderPanel.SaveBrowserList();
            NavigationBar.Save();            
            StatusBar.Save();
            ContentGrid.SaveSettings();
            TitleLabel.Save();
            ListPanel.Save();
            Splitter.Save();
            ButtonRow.Save();
            TreeArea.Save();
            TextEntry.Save();
            SearchBox.SaveAll();
        }        
    }
}
