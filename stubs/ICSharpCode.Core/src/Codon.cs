// Stand-in for the add-in core library (ICSharpCode.Core): written from the project's calls only.

namespace ICSharpCode.Core
{
    /// <summary>
    /// One element under a Path of an .addin file: its element name, its attributes and the
    /// conditions of the Condition elements around it.
    /// </summary>
    public class Codon
    {
        readonly ICondition[] conditions;

        internal Codon(AddIn addIn, string name, Properties properties, ICondition[] conditions)
        {
            AddIn = addIn;
            Name = name;
            Properties = properties;
            this.conditions = conditions;
        }

        public string Name { get; private set; }

        public string Id
        {
            get { return Properties["id"]; }
        }

        public Properties Properties { get; private set; }

        public AddIn AddIn { get; private set; }

        public ICondition[] Conditions
        {
            get { return conditions; }
        }

        /// <summary>
        /// Nothing when every condition holds; otherwise the most severe Action of the failing ones
        /// (Exclude before Disable before Nothing).
        /// </summary>
        public ConditionFailedAction GetFailedAction(object caller)
        {
            ConditionFailedAction result = ConditionFailedAction.Nothing;
            foreach (Condition condition in conditions)
            {
                if (!condition.IsValid(caller))
                {
                    ConditionFailedAction action = condition.Action;
                    if (action == ConditionFailedAction.Exclude || (action == ConditionFailedAction.Disable && result == ConditionFailedAction.Nothing))
                    {
                        result = action;
                    }
                }
            }
            return result;
        }
    }
}
