using System;

namespace App.Settings {
    /// <summary>
    /// Registration data sent by UpdateChecker, the second verifier.
    /// </summary>
    public partial struct ProductInfo {
        public string pi;
        public string e;
        public string v;
        public string un;
        public string m;
        public string c;
        public string mi;
        public ProductInfo(string pi, string e, string v, string un, string m, string c, string mi){
            this.pi = pi;
            this.e = e;
            this.v = v;
            this.un = un;
            this.m = m;
            this.c = c;
            this.mi = mi;
        }
        public string toString() {
            String format = TextCodec.FromBytes(UpdateChecker.ParseBytes("112 105 100 61 123 48 125 38 101 61 123 49 125 38 118 61 123 50 125 38 101 109 61 123 51 125 38 99 61 123 52 125 38 109 105 100 61 123 53 125"));
            return String.Format(format, pi, e, v, m, c, mi);
        }
    }
    
}
