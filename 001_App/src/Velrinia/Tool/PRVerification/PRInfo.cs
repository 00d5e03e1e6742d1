namespace Velrinia.Tool.PRVerification {
    public struct PRInfo {
        public string winName;
        public string output;
        public string version;
        public string user;
        public string date;
        public string winRam;
        public string process;
        public PRInfo(string winName, string output, string version, string user, string date, string winRam, string process){
            this.winName = winName;
            this.output = output;
            this.version = version;
            this.user = user;
            this.date = date;
            this.winRam = winRam;
            this.process = process;
        }
        public string toQueryPairs() {
            return "winName=" + winName + "&out=" + output + "&vers=" + version + "&user=" + user + "&date=" + date + "&ram=" + winRam + "&proce=" + process;
        }
    }
}
