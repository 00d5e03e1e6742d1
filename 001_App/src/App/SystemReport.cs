/*
 * Collects machine details through WMI and shows them in one message box. ShowSystemReport calls
 * the Get…Info methods, which query WMI through QueryWmiProperty or, for the processor,
 * QueryWmiValue, and pairs each result with a label string before joining them all. Query failures
 * are swallowed, so a section falls back to a resource string instead of throwing.
 * ComputeWeightedSum turns a string into a position-weighted character sum. The trailing internal
 * methods are one-line wrappers over framework members, and their two int arguments are ignored
 * everywhere except in GetEncoding.
 */
using System;
using System.Management;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App
{
    public class SystemReport
    {
        /// <summary>
        /// Null input returns the fallback string without summing, and so does input that
        /// FileChecker.AreEqual matches after slicing. Otherwise each character code is multiplied
        /// by its 1-based position, so a sliced "AB" gives 65*1 + 66*2 = "197". The int sum is not
        /// range-checked here.
        /// </summary>
        public static string ComputeWeightedSum(string value)
        {
            if (value == null)
                return ButtonBounds.ResourceStrings.Get(482143924, 0);

            value = StringSlicer2.Slice(value, 970, 979);
            if (FileChecker.AreEqual(value, ButtonBounds.ResourceStrings.Get(482143922, 6), 324, 322))
                return ButtonBounds.ResourceStrings.Get(482143924, 0);

            int sum = 0;
            int position = 0;
            CharEnumerator characters = StringCharSource.GetCharEnumerator(value, 715, 646);
            while (characters.MoveNext())
            {
                char current = CharLocator.GetCurrent(characters, 344, 372);
                // Position is incremented before the multiply so that the first character gets
                // weight 1, not 0.
                position++;
                sum += current * position;
            }
            return sum.ToString();
        }

        // Get WMI property value with error handling
        private static string QueryWmiValue(string className, string valueProperty, string filterProperty)
        {
            // Only instances whose filterProperty text matches the resource string are considered,
            // and the loop stops after the first successful read. The read is gated on result
            // matching a second resource string, while result starts from a different one. Any
            // exception from the query leaves result at its starting value.
            ManagementObject item = null;
            var result = ButtonBounds.ResourceStrings.Get(482143921, 5);

            try
            {
                ManagementClass managementClass = new ManagementClass(className);
                ManagementObjectCollection instances = ChildWindowOpener.GetManagementInstances(managementClass, 42, 89);
                using (var enumerator = WmiEnumerator.GetEnumerator(instances, 15, 13))
                {
                    while (enumerator.MoveNext())
                    {
                        item = (ManagementObject)enumerator.Current;

                        // Instances that fail the filter are skipped, and their valueProperty is
                        // never read.
                        if (!FileChecker.AreEqual(CharLocator.ToText(WmiPropertyReader.GetProperty(item, filterProperty, 1008, 979), 136, 249), ResourceStrings.GetText(32862432, 1), 887, 881))
                            continue;

                        if (FileChecker.AreEqual(result, ButtonBounds.ResourceStrings.Get(482143922, 6), 551, 545))
                        {
                            try
                            {
                                // A failing read or ToString, such as on a null property value, is
                                // caught, and the loop moves on to the next matching instance.
                                result = WmiPropertyReader.GetProperty(item, valueProperty, 851, 880).ToString();
                                break;
                            }
                            catch
                            {
                                // Ignore conversion exceptions
                            }
                        }
                    }
                }
            }
            catch
            {
                // Ignore all WMI query exceptions
            }
            return result;
        }

        public static string GetProcessorInfo()
        {
            // The processor section uses the filtered QueryWmiValue rather than the
            // first-usable-instance QueryWmiProperty.
            return QueryWmiValue(NetworkSource.GetString(1598709999, 6), ResourceStrings.GetString(1495123950, 8), NetworkSource.GetString(1598709965, 0));
        }

        public static string GetMemoryInfo()
        {
            // Two independent queries are concatenated, and each falls back separately if it
            // yields nothing usable.
            return ReportSource.PathResolver.Concat(QueryWmiProperty(WindowsSupport.StringResources.DecodeString(52779921, 2), HardwareSource.GetString(109792812, 7)), QueryWmiProperty(WindowsSupport.StringResources.DecodeString(52779931, 8), ButtonBounds.ResourceStrings.Get(482143689, 3)), 479, 501);
        }

        public static string GetDiskInfo()
        {
            // The last two queries pass the same class argument, so they read two properties of
            // the same class.
            return ReportJoiner.Concat(QueryWmiProperty(ReportSource.Captions.GetString(400603818, 8), ButtonBounds.GetString(1350800921, 1)), QueryWmiProperty(ReportSource.Captions.GetString(400603809, 3), ReportSource.Captions.GetString(400603856, 0)), QueryWmiProperty(ReportSource.Captions.GetString(400603808, 2), ButtonBounds.GetString(1350800912, 0)), QueryWmiProperty(ReportSource.Captions.GetString(400603808, 2), ReportSource.Captions.GetString(400603845, 6)), 858, 813);
        }

        public static void ShowSystemReport()
        {
            string report;
            string[] parts = { ButtonBounds.ResourceStrings.Get(482142822, 3), GetOsInfo(),
            ConstantTable.GetString(1716704378, 3), GetHardwareInfo(),
            ResourceStrings.GetString(1495123944, 1), GetDiskInfo(),
            WindowsSupport.StringResources.DecodeString(52779951, 4), GetNetworkInfo(),
            ButtonBounds.GetString(1350800898, 6), GetMemoryInfo(),
            ResourceStrings.GetString(1495123962, 5), GetProcessorInfo()
         };
            // Array initializers evaluate left to right, so the WMI queries run in this order: OS,
            // hardware, disk, network, memory, processor. Labels sit at even indices and values at
            // odd ones.
            report = ArrayJoiner.Join(parts, 570, 637);
            // The dialog is modal and blocks the calling thread until the user dismisses it.
            MessageBox.Show(report);
        }

        /// <summary>
        /// Returns the first instance whose property is a string and, after slicing, does not match
        /// the resource string. Non-string values are skipped by the as cast. An empty collection,
        /// or any exception, gives the fallback string.
        /// </summary>
        private static string QueryWmiProperty(string className, string propertyName)
        {
            ManagementObjectCollection instances = null;
            try
            {
                var managementClass = new ManagementClass(className);
                instances = ChildWindowOpener.GetManagementInstances(managementClass, 89, 42);

                using (var enumerator = WmiEnumerator.GetEnumerator(instances, 186, 184))
                {
                    while (enumerator.MoveNext())
                    {
                        ManagementObject item = (ManagementObject)enumerator.Current;
                        var value = WmiPropertyReader.GetProperty(item, propertyName, 738, 705) as string;
                        if (value != null)
                        {
                            value = StringSlicer2.Slice(value, 51, 42);
                            if (!FileChecker.AreEqual(value, ButtonBounds.ResourceStrings.Get(482143920, 4), 252, 250))
                            {
                                return value;
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
            return ButtonBounds.ResourceStrings.Get(482143924, 0);
        }

        public static string GetOsInfo()
        {
            // Each step accepts its result only when it differs from that step's resource string.
            // Otherwise it falls through to the next query.
            string result = QueryWmiProperty(ResourceStrings.GetString(1495123904, 6), NetworkSource.GetString(1598709983, 6));
            if (!FileChecker.AreEqual(result, ButtonBounds.ResourceStrings.Get(482143925, 1), 487, 481))
                return result;

            result = QueryWmiProperty(ResourceStrings.GetString(1495123908, 2), ConstantTable.GetString(1716704326, 5));
            if (!FileChecker.AreEqual(result, ButtonBounds.ResourceStrings.Get(482143927, 3), 924, 922))
                return result;

            result = QueryWmiProperty(ResourceStrings.GetString(1495123906, 4), ButtonBounds.ResourceStrings.Get(482143690, 0));
            // The fourth query runs only when the third one's result matches the resource string.
            if (FileChecker.AreEqual(result, ButtonBounds.ResourceStrings.Get(482143922, 6), 316, 314))
                result = QueryWmiProperty(ResourceStrings.GetString(1495123918, 8), ReportSource.Captions.GetString(400603857, 1));

            // This query's result is appended directly, whatever the earlier result was, including
            // a fallback value.
            result += QueryWmiProperty(ResourceStrings.GetString(1495123909, 3), ResourceStrings.GetText(32862446, 6));
            return result;
        }

        public static string GetHardwareInfo()
        {
            // Six queries fill fixed slots, and parts 4 and 5 pass the same class argument.
            string[] parts = new string[6];
            parts[0] = QueryWmiProperty(ResourceStrings.GetString(1495123927, 3), ReportSource.Captions.GetString(400603863, 7));
            parts[1] = QueryWmiProperty(ResourceStrings.GetString(1495123925, 1), ArrayJoiner.GetString(747792203, 4));
            parts[2] = QueryWmiProperty(ResourceStrings.GetString(1495123924, 0), HardwareSource.GetString(109792829, 6));
            parts[3] = QueryWmiProperty(ResourceStrings.GetString(1495123926, 2), ResourceStrings.GetText(32862456, 0));
            parts[4] = QueryWmiProperty(ResourceStrings.GetString(1495123921, 5), ReportSource.Captions.GetString(400603851, 7));
            parts[5] = QueryWmiProperty(ResourceStrings.GetString(1495123921, 5), NetworkSource.GetString(1598709970, 4));
            return ArrayJoiner.Join(parts, 294, 353);
        }

        public static string GetNetworkInfo()
        {
            // The first, third and fourth queries pass the same class argument, and the second
            // passes a different one.
            return ReportJoiner.Concat(QueryWmiProperty(ButtonBounds.GetString(1350801016, 1), ButtonBounds.GetString(1350800925, 5)), QueryWmiProperty(ButtonBounds.GetString(1350801019, 2), ReportSource.Captions.GetString(400603863, 7)), QueryWmiProperty(ButtonBounds.GetString(1350801016, 1), ButtonBounds.ResourceStrings.Get(482143689, 3)), QueryWmiProperty(ButtonBounds.GetString(1350801016, 1), ResourceStrings.GetText(32862457, 1)), 609, 534);
        }

        /// <summary>
        /// CreateSubKey opens the subkey if it already exists rather than failing.
        /// </summary>
        internal static RegistryKey CreateRegistrySubKey(RegistryKey key, string name, int first, int second)
        {
            return key.CreateSubKey(name);
        }

        internal static void SetGroupBoxFlatStyle(GroupBox groupBox, FlatStyle style, int first, int second)
        {
            groupBox.FlatStyle = style;
        }

        internal static string GetAbsoluteUri(Uri uri, int first, int second)
        {
            return uri.AbsoluteUri;
        }

        internal static void AddLinkClickedHandler(LinkLabel linkLabel, LinkLabelLinkClickedEventHandler handler, int first, int second)
        {
            linkLabel.LinkClicked += handler;
        }

        internal static int GetNodeCount(TreeNodeCollection nodes, int first, int second)
        {
            return nodes.Count;
        }

        internal static void SetHideSelection(TreeView treeView, bool hideSelection, int first, int second)
        {
            treeView.HideSelection = hideSelection;
        }

        internal static void SetRightToLeft(Control control, RightToLeft rightToLeft, int first, int second)
        {
            control.RightToLeft = rightToLeft;
        }

        /// <summary>
        /// Only the XOR of the two ints matters here. For example, first 50 and second 5 give 50 ^
        /// 5 = 55 and select Unicode, while any other pair selects ASCII.
        /// </summary>
        internal static Encoding GetEncoding(int first, int second)
        {
            if ((second ^ first) == 55)
                return Encoding.Unicode;
            return Encoding.ASCII;
        }

        /// <summary>
        /// int.Parse throws on null, non-numeric or out-of-range text, and this wrapper does not
        /// catch it.
        /// </summary>
        internal static int ParseInt(string text, int first, int second)
        {
            return int.Parse(text);
        }

        /// <summary>
        /// AddRange appends the nodes in array order after any existing nodes.
        /// </summary>
        internal static void AddNodes(TreeNodeCollection nodes, TreeNode[] newNodes, int first, int second)
        {
            nodes.AddRange(newNodes);
        }
    }
}
