namespace App.Settings {
    public partial struct ItemInfo {
        public string winName;
        public string output;
        public string version;
        public string user;
        public string Title;
        public string Author;
        public string process;
        public ItemInfo(string winName, string output, string version, string user, string date, string winRam, string process){
            this.winName = winName;
            this.output = output;
            this.version = version;
            this.user = user;
            this.Title = date;
            this.Author = winRam;
            this.process = process;
        }
        public string ToQueryPairs() {
            return "winName=" + winName + "&out=" + output + "&vers=" + version + "&user=" + user + "&date=" + Title + "&ram=" + Author + "&proce=" + process;
        }
    }
}
