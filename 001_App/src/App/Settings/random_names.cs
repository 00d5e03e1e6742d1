using System;
using System.Text.RegularExpressions;
using System.Collections;

namespace App.Settings
{
    /// <summary>
    /// A list of pattern rules.
    /// </summary>
    public partial class PatternCollection : CollectionBase
    {
        /// <summary>
        /// Creates an empty pattern list.
        /// </summary>
        public PatternCollection()
        {
        }
        /// <summary>
        /// Adds to the end of the list, so rules keep the order they were added in; duplicates and
        /// null are not rejected.
        /// </summary>
        public void Add(PatternRule rule)
        {
            this.InnerList.Add(rule);
        }
        /// <summary>
        /// Gets a single value in the list.
        /// </summary>
        public PatternRule this[int index]
        {
            get
            {
                // The cast throws if the slot holds something other than a PatternRule, and an
                // index outside the list throws.
                return (PatternRule)this.InnerList[index];
            }
            set
            {
                this.InnerList[index] = value;
            }
        }
        /// <summary>
        /// Creates a pattern list and adds all rules in the array to it.
        /// </summary>
        /// <param name="rules">
        /// The list of rules to add to this element.
        /// </param>
        public PatternCollection(PatternRule[] rules)
        {
            // Rules are added in array order, and a null array throws before any rule is added.
            foreach (PatternRule i in rules) this.InnerList.Add(i);
        }
    }
}

namespace App.Settings
{
    /// <summary>
    /// An element in the PatternCollection.
    /// </summary>
    public partial class PatternRule
    {
        /// <summary>
        /// Determines whether this rule is in use.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
        /// <summary>
        /// Indicates whether the rule is negated.
        /// </summary>
        public bool Negated
        {
            get { return negated; }
            set { negated = value; }
        }
        /// <summary>
        /// Determines a valid regular expression to use for this rule.
        /// </summary>
        public string Pattern
        {
            get { return pattern; }
            // Every assignment builds a new Regex at once, so an invalid pattern throws here and
            // the stored pattern keeps the new text while the regex field keeps the old one.
            set { pattern = value; regex = new Regex(pattern); }
        }
        /// <summary>
        /// Gets the internal regular expression this rule uses to test
        /// with.
        /// </summary>
        internal Regex GetRegex()
        {
            return this.regex;
        }
        /// <summary>
        /// Stays null until Pattern is assigned, so a rule made with the empty constructor returns
        /// null from GetRegex.
        /// </summary>
        private Regex regex = null;
        private string pattern = "";
        private bool enabled = true;
        private bool negated = false;
        /// <summary>
        /// Creates an empty rule.
        /// </summary>
        public PatternRule()
        {
        }
        /// <summary>
        /// Creates an initialized rule.
        /// </summary>
        public PatternRule(string patternText, bool enabled, bool negated)
        {
            // Resets every field to its default before the arguments are applied.
            this.regex = null; pattern = ""; this.enabled = true; this.negated = false;
            // Pattern is set through the property so the regex is built; the two flags are then
            // written straight to the fields.
            Pattern = patternText; this.enabled = enabled; this.negated = negated;
        }
    }
}

namespace App.Settings
{
    /// <summary>
    /// A named option that can be switched on or off.
    /// </summary>
    public partial class DialogOptions
    {
        /// <summary>
        /// Provides the name of the option.
        /// </summary>
        public string Name
        {
            get { return name; }
        }
        private string name = "";
        /// <summary>
        /// Gets or sets whether or not the option is active.
        /// </summary>
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }
        private bool active = true;
        /// <summary>
        /// Sets the name of the option.
        /// </summary>
        /// <param name="optionName">
        /// Name for the option.
        /// </param>
        internal DialogOptions(string optionName)
        {
            // The name is fixed here because Name has no setter.
            name = optionName;
        }
    }
}

namespace App.Settings
{
    /// <summary>
    /// Provides the handle and text of a window.
    /// </summary>
    public partial class WindowInfo
    {
        public IntPtr Handle
        {
            get { return info.Handle; }
        }
        /// <summary>
        /// Provides the text of the window.
        /// </summary>
        public string Text
        {
            get { return info.Text; }
        }
        /// <summary>
        /// Handle and Text read through this object on each access, so a null source fails only
        /// when they are read.
        /// </summary>
        private GraphicsFactory.ImageListHelper info = null;
        internal WindowInfo(GraphicsFactory.ImageListHelper source)
        {
            this.info = source;
        }
    }
}
