using Velrinia.Tool.Registry;

namespace Velrinia.Application.DownloadAcceleratorManager.Model.Option {
    public class OptionStore {
        public GeneralOption generalOption;
        public DownloadToOption downloadToOption;
        public ConnectionOption connectionOption;
        public ProxyOption proxyOption;
        public AutomationOption automationOption;
        public UserInterfaceOption userInterfaceOption;
        public CookieOption cookieOption;
        public SchedulerOption schedulerOption;
        public DialUpOption dialUpOption;
        public SitesManagementOption sitesManagementOption;
        public SoundsOption soundsOption;

        public OptionStore() {
            generalOption = new GeneralOption();
            downloadToOption = new DownloadToOption();
            connectionOption = new ConnectionOption();
            proxyOption = new ProxyOption();
            automationOption = new AutomationOption();
            userInterfaceOption = new UserInterfaceOption();
            cookieOption = new CookieOption();
            schedulerOption = new SchedulerOption();
            dialUpOption = new DialUpOption();
            sitesManagementOption = new SitesManagementOption();
            soundsOption = new SoundsOption();
        }
        public static OptionStore loadFromRegistry() {
            OptionStore optionStore = new OptionStore();

            optionStore.generalOption.loadFromRegistry();
            optionStore.downloadToOption.loadFromRegistry();
            optionStore.connectionOption.loadFromRegistry();
            optionStore.proxyOption.loadFromRegistry();
            optionStore.automationOption.loadFromRegistry();
            optionStore.userInterfaceOption.loadFromRegistry();
            optionStore.cookieOption.loadFromRegistry();
            optionStore.schedulerOption.loadFromRegistry();
            optionStore.dialUpOption.loadFromRegistry();
            optionStore.sitesManagementOption.loadFromRegistry();
            optionStore.soundsOption.loadFromRegistry();

            return optionStore;
        }
        public void saveToRegistry() {
            generalOption.saveToRegistry();
            downloadToOption.saveToRegistry();            
            connectionOption.saveToRegistry();
            proxyOption.saveToRegistry();
            automationOption.saveToRegistry();
            userInterfaceOption.saveToRegistry();
            cookieOption.saveToRegistry();
            schedulerOption.saveToRegistry();
            dialUpOption.saveToRegistry();
            sitesManagementOption.saveToRegistry();
            soundsOption.saveToRegistry();
        }        
    }
}
